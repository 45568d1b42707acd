/*
 * Maps background file paths and story episode codes to asset bundle names, loads those bundles
 * from StreamingAssets and caches them, and keeps sprites taken from them per unlock key.
 * GetAssetBundleName turns a path into a bundle name. LoadAssetBundleByName, directly or through
 * LoadAssetBundleByFilePath, then loads it in a coroutine, moving the name from loadingBundles to
 * activeBundles when done. LoadAllSpritesForBundle waits for that name to be active, then stores a
 * sprite in unlockToSprite, which GetSpriteListForUnlock reads. Unloading drops the bundle and its
 * unlockToSprite entries, and all of this state is static and shared by every caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using static AssetManager;

public static class AssetManager
{
    /// <summary>
    /// Pairs an unlock key with the bundle its sprites came from. It does not override Equals or
    /// GetHashCode, so as a dictionary key it compares by reference; lookups by key text therefore
    /// scan the keys for a matching unlockKey instead of indexing.
    /// </summary>
    public class BundleUnlock{

        public string unlockKey;
        public string bundleName;

        public BundleUnlock(string unlockKey, string bundleName){
            this.unlockKey = unlockKey;
            this.bundleName = bundleName;
        }
    }

    /// <summary>
    /// Bundles that finished loading, keyed by the name from GetAssetBundleName; only entries here
    /// are released by UnloadAssetBundleByName and awaited by LoadAllSpritesForBundle.
    /// </summary>
    private static Dictionary<string, AssetBundle> activeBundles = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Requests still in flight from LoadAssetBundleByName, so a second call for the same name does
    /// not start another load and GetAssetBundleForFile can hand back the request's bundle.
    /// </summary>
    private static Dictionary<string, AssetBundleCreateRequest> loadingBundles = new Dictionary<string, AssetBundleCreateRequest>();
    /// <summary>
    /// Filled by LoadAllSpritesForBundle with one entry per unlock key and pruned by
    /// UnloadAssetBundleByName. It is public and replaced by a new dictionary on unload, so a
    /// reference held from before an unload no longer sees later changes.
    /// </summary>
    public static Dictionary<BundleUnlock, Sprite[]> unlockToSprite = new Dictionary<BundleUnlock, Sprite[]>();

    /// <summary>
    /// Returns the cached bundle when one is active or loading; otherwise starts a load and caches
    /// the bundle it gives, unless that failed.
    /// </summary>
    public static AssetBundle GetAssetBundleForFile(string filePath)
    {
        string bundleName = GetAssetBundleName(filePath);

        if (activeBundles.ContainsKey(bundleName)){
            return activeBundles[bundleName];
        }
        else if (loadingBundles.ContainsKey(bundleName)){
            // The pending entry stays in loadingBundles; LoadAssetBundleByName moves it to
            // activeBundles when it finishes.
            return loadingBundles[bundleName].assetBundle;
        }
        else{
            // Unlike LoadAssetBundleByName, this branch does not register the request in
            // loadingBundles and reads its bundle at once instead of waiting across frames.
            AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromFileAsync(Path.Combine(Application.streamingAssetsPath, bundleName));
            // Caching the bundle here means later LoadAssetBundleByName calls for the same name
            // skip loading it again; a bundle that failed to load is not cached.
            if (bundleRequest.assetBundle != null){
                activeBundles.Add(bundleName, bundleRequest.assetBundle);
            }
            return bundleRequest.assetBundle;
        }
    }

    /// <summary>
    /// Coroutine that starts an asynchronous load and yields once per frame until it completes. It
    /// does nothing when the name is already active or loading, so repeated calls for one bundle
    /// share a single load; code that needs the bundle should wait on activeBundles, as
    /// LoadAllSpritesForBundle does.
    /// </summary>
    public static IEnumerator LoadAssetBundleByName(string bundleName)
    {
        if (!activeBundles.ContainsKey(bundleName) && !loadingBundles.ContainsKey(bundleName)){
            AssetBundleCreateRequest bundle = AssetBundle.LoadFromFileAsync(Path.Combine(Application.streamingAssetsPath, bundleName));

            // Registered before the first yield, so any call made while the load runs sees it in
            // progress.
            loadingBundles.Add(bundleName, bundle);
            while (!bundle.isDone){
                yield return null;
            }
            // Removed from loadingBundles before adding to activeBundles, keeping the name in only
            // one dictionary at a time; a bundle that failed to load is not made active.
            loadingBundles.Remove(bundleName);
            if (bundle.assetBundle != null){
                activeBundles.Add(bundleName, bundle.assetBundle);
            }
        }
    }

    /// <summary>
    /// Does nothing for names that are only loading or not loaded at all. Unload(true) also
    /// destroys objects already loaded from the bundle, such as sprites held in unlockToSprite,
    /// which is why those entries are dropped next.
    /// </summary>
    public static void UnloadAssetBundleByName(string bundleName)
    {
        if (activeBundles.ContainsKey(bundleName)){
            AssetBundle ab = activeBundles[bundleName];
            ab.Unload(true);
            activeBundles.Remove(bundleName);

            // Remove all references to that bundle as well
            unlockToSprite = unlockToSprite.Where(u => u.Key.bundleName != bundleName).ToDictionary(t => t.Key, t => t.Value);
        }
    }

    /// <summary>
    /// LoadAssetBundleByName is an iterator, so it is run as a coroutine on the scene's
    /// AssetBundleLoader.
    /// </summary>
    public static void LoadAssetBundleByFilePath(string filePath)
    {
        string bundleName = GetAssetBundleName(filePath);
        // FindObjectOfType returns null when no active AssetBundleLoader is in the scene, and this
        // line then throws; the coroutine runs on that loader, so it stops if the loader's
        // GameObject is deactivated or destroyed.
        UnityEngine.Object.FindObjectOfType<AssetBundleLoader>().StartCoroutine(LoadAssetBundleByName(bundleName));
    }

    /// <summary>
    /// Uses the same name mapping as loading, so one path loads and unloads the same bundle.
    /// </summary>
    public static void UnloadAssetBundleByFilePath(string filePath)
    {
        string bundleName = GetAssetBundleName(filePath);
        UnloadAssetBundleByName(bundleName);
    }

    /// <summary>
    /// Coroutine that waits, one frame at a time, until bundleName is active, then loads a sprite
    /// for unlockName unless that unlock already has an entry. The wait has no limit, so it only
    /// finishes once some load has put the name in activeBundles. The check goes by unlock key
    /// only: a later call with the same unlockName and another bundle keeps the first entry.
    /// </summary>
    public static IEnumerator LoadAllSpritesForBundle(string bundleName, string unlockName)
    {
        while (!activeBundles.ContainsKey(bundleName))
        {
            yield return null;
        }

        if (unlockToSprite.Keys.FirstOrDefault(k => k.unlockKey == unlockName) == null){
            AssetBundle bundle = activeBundles[bundleName];
            List<Sprite> sprites = new List<Sprite>();

            foreach (string name in bundle.GetAllAssetNames())
            {
                Debug.Log("BUNDLE FILE = " + name);
            }

            Sprite asset = bundle.LoadAsset<Sprite>(bundle.GetAllAssetNames().First()); // only load the first asset since the asset bundle will only be loaded if it is going to be used

            // The stored array always holds exactly one element, from the first name
            // GetAllAssetNames returns; First() throws on a bundle with no assets, and LoadAsset
            // gives null when that asset is not a Sprite, which is stored as it stands.
            sprites.Add(asset);
            BundleUnlock b = new BundleUnlock(unlockName, bundleName);
            unlockToSprite.Add(b, sprites.ToArray());
        }
    }

    /// <summary>
    /// Returns the sprites stored for the first key whose unlockKey matches, or null when none
    /// does, including after the bundle was unloaded, so callers must check for null.
    /// </summary>
    public static Sprite[] GetSpriteListForUnlock(string unlockKey)
    {
        BundleUnlock b = unlockToSprite.Keys.FirstOrDefault(k => k.unlockKey == unlockKey);
        if (b != null){
            return unlockToSprite[b];
        }
        else return null;
    }

    /// <summary>
    /// Standalone coroutine that loads one named bundle and one sprite from it, yielding on each
    /// request so it resumes only when that request is done. Its path is relative rather than under
    /// streamingAssetsPath like the other loads, and the bundle never enters the caches.
    /// </summary>
    public static IEnumerator AssetBundleTest()
    {
        AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromFileAsync("airtempleplatforms");

        yield return bundleRequest;

        AssetBundle bundle = bundleRequest.assetBundle;
        AssetBundleRequest assetRequest = bundle.LoadAssetAsync<Sprite>("assets/backgrounds/airtempleplatforms/airtempleplatforms_day.png");

        yield return assetRequest;

        Sprite asset = assetRequest.asset as Sprite;
        // Unload(false) releases the bundle but keeps the sprite already loaded from it alive.
        bundle.Unload(false);
    }

    /// <summary>
    /// Maps a path to a bundle name by case-insensitive substring tests taken in order, returning
    /// the first match or an empty string when none matches. Where one name is a prefix of another,
    /// the shorter test excludes the longer name: a path containing "AmysHomeBalcony" fails the
    /// amyshome test and returns amyshomebalcony. Since the first match wins, a path containing two
    /// names gets the earlier one. filePath must not be null, as ToLower is called on it.
    /// </summary>
    public static string GetAssetBundleName(string filePath)
    {
        if (filePath.ToLower().Contains("airtempleplatforms")){
            return "airtempleplatforms";
        }
        else if (filePath.ToLower().Contains("amyshome") && !filePath.ToLower().Contains("amyshomebalcony")){
            return "amyshome";
        }
        else if (filePath.ToLower().Contains("amyshomebalcony")){
            return "amyshomebalcony";
        }
        else if (filePath.ToLower().Contains("bazada")){
            return "bazada";
        }
        else if (filePath.ToLower().Contains("beach")){
            return "beach";
        }
        else if (filePath.ToLower().Contains("blacksmith shop") || filePath.ToLower().Contains("blacksmith_shop")){
            return "blacksmithshop";
        }
        else if (filePath.ToLower().Contains("bridgewick")){
            return "bridgewick";
        }
        else if (filePath.ToLower().Contains("brotherhoodhideout")){
            return "brotherhoodhideout";
        }
        else if (filePath.ToLower().Contains("campfire")){
            return "campfire";
        }
        else if (filePath.ToLower().Contains("costacoral")){
            return "costacoral";
        }
        else if (filePath.ToLower().Contains("earth_library")){
            return "earth_library";
        }
        else if (filePath.ToLower().Contains("earthtempleentrance")){
            return "earthtempleentrance";
        }
        else if (filePath.ToLower().Contains("earthtemplepassage")){
            return "earthtemplepassage";
        }
        else if (filePath.ToLower().Contains("elendalecity")){
            return "elendalecity";
        }
        else if (filePath.ToLower().Contains("embermyst") && !filePath.ToLower().Contains("embermysthut")){
            return "embermyst";
        }
        else if (filePath.ToLower().Contains("embermysthut")){
            return "embermysthut";
        }
        else if (filePath.ToLower().Contains("etherterra")){
            return "etherterra";
        }
        else if (filePath.ToLower().Contains("firetemplemain")){
            return "firetemplemain";
        }
        else if (filePath.ToLower().Contains("firetemplepassage")){
            return "firetemplepassage";
        }
        else if (filePath.ToLower().Contains("forest")){
            return "forest";
        }
        else if (filePath.ToLower().Contains("hearthdawnbedroom")){
            return "hearthdawnbedroom";
        }
        else if (filePath.ToLower().Contains("hearthdawncity")){
            return "hearthdawncity";
        }
        else if (filePath.ToLower().Contains("hearthdawncourtyard")){
            return "hearthdawncourtyard";
        }
        else if (filePath.ToLower().Contains("hearthdawnmanor")){
            return "hearthdawnmanor";
        }
        else if (filePath.ToLower().Contains("hearthpoint")){
            return "hearthpoint";
        }
        else if (filePath.ToLower().Contains("hotsprings")){
            return "hotsprings";
        }
        else if (filePath.ToLower().Contains("illumia")){
            return "illumia";
        }
        else if (filePath.ToLower().Contains("inn") && !filePath.ToLower().Contains("inn_room") && !filePath.ToLower().Contains("inn_roomfancy") && !filePath.ToLower().Contains("inncoral") && !filePath.ToLower().Contains("innelendale") && !filePath.ToLower().Contains("innmejuhh") && !filePath.ToLower().Contains("innwolfsden")){
            return "inn";
        }
        else if (filePath.ToLower().Contains("inn_room") && !filePath.ToLower().Contains("inn_roomfancy")){
            return "inn_room";
        }
        else if (filePath.ToLower().Contains("inn_roomfancy")){
            return "inn_roomfancy";
        }
        else if (filePath.ToLower().Contains("inncoral")){
            return "inncoral";
        }
        else if (filePath.ToLower().Contains("innelendale")){
            return "innelendale";
        }
        else if (filePath.ToLower().Contains("innmejuhh")){
            return "innmejuhh";
        }
        else if (filePath.ToLower().Contains("innwolfsden")){
            return "innwolfsden";
        }
        else if (filePath.ToLower().Contains("leannashome")){
            return "leannashome";
        }
        else if (filePath.ToLower().Contains("mageacademylab")){
            return "mageacademylab";
        }
        else if (filePath.ToLower().Contains("mageacademyoutside")){
            return "mageacademyoutside";
        }
        else if (filePath.ToLower().Contains("meadowhill_village")){
            return "meadowhill_village";
        }
        else if (filePath.ToLower().Contains("mejuhhbalcony")){
            return "mejuhhbalcony";
        }
        else if (filePath.ToLower().Contains("mejuhhcity")){
            return "mejuhhcity";
        }
        else if (filePath.ToLower().Contains("merchant_shop")){
            return "merchant_shop";
        }
        else if (filePath.ToLower().Contains("open_field") && !filePath.ToLower().Contains("open_field2")){
            return "open_field";
        }
        else if (filePath.ToLower().Contains("open_field2")){
            return "open_field2";
        }
        else if (filePath.ToLower().Contains("raven_pass") && !filePath.ToLower().Contains("raven_pass_manor")){
            return "raven_pass";
        }
        else if (filePath.ToLower().Contains("raven_pass_manor")){
            return "raven_pass_manor";
        }
        else if (filePath.ToLower().Contains("shadowtemple")){
            return "shadowtemple";
        }
        else if (filePath.ToLower().Contains("stonecrestcity")){
            return "stonecrestcity";
        }
        else if (filePath.ToLower().Contains("stonecrestorphanage")){
            return "stonecrestorphanage";
        }
        else if (filePath.ToLower().Contains("trailercook")){
            return "trailercook";
        }
        else if (filePath.ToLower().Contains("traincabinet")){
            return "traincabinet";
        }
        else if (filePath.ToLower().Contains("trainstation")){
            return "trainstation";
        }
        else if (filePath.ToLower().Contains("valleypath")){
            return "valleypath";
        }
        else if (filePath.ToLower().Contains("watertemplemain")){
            return "watertemplemain";
        }
        else if (filePath.ToLower().Contains("watertemplepassage")){
            return "watertemplepassage";
        }
        else if (filePath.ToLower().Contains("wolfsdencity")){
            return "wolfsdencity";
        }
        else if (filePath.ToLower().Contains("wolfsdencourtyard")){
            return "wolfsdencourtyard";
        }
        else if (filePath.ToLower().Contains("wolfsdenmanor")){
            return "wolfsdenmanor";
        }
        else if (filePath.ToLower().Contains("wolfsdenroom")){
            return "wolfsdenroom";
        }
        else{
            // An unknown path yields an empty name rather than null.
            return string.Empty;
        }
    }

    // True when the code occurs in the episode name and is not the start of a longer scene number
    private static bool ContainsEpisode(string episode, string code){
        // Example: episode "E1S10" with code "E1S1" finds index 0, sees the digit 0 at index 4 and
        // searches again from 1, finds nothing and returns false, so E1S10 falls through to its
        // own branch; with "E1S1_intro" the next char is not a digit and it returns true.
        int index = episode.IndexOf(code, StringComparison.Ordinal);
        // Each retry starts one past the last hit, so a later occurrence not followed by a digit
        // is still found.
        while (index >= 0){
            int end = index + code.Length;
            if (end >= episode.Length || !char.IsDigit(episode[end])){
                return true;
            }
            index = episode.IndexOf(code, index + 1, StringComparison.Ordinal);
        }
        return false;
    }

    /// <summary>
    /// Lists the bundle names an episode needs, chosen by the first branch whose code occurs in the
    /// episode string, or an empty list when none does. Only the S1 codes use ContainsEpisode,
    /// because E1S1 is also a prefix of E1S10 to E1S14, and likewise for the other episodes; the
    /// rest are plain substring tests. The names match those GetAssetBundleName returns, so each
    /// can be passed to LoadAssetBundleByName, and a new list is built on every call.
    /// </summary>
    public static List<string> GetBundlesForEpisode(string episode){
        List<string> bundles = new List<string>();
        if (ContainsEpisode(episode, "E1S1")){
            bundles.Add("earth_library");
            bundles.Add("open_field");
        }
        else if (episode.Contains("E1S2")){
            bundles.Add("open_field2");
        }
        else if (episode.Contains("E1S3")){
            bundles.Add("meadowhill_village");
            bundles.Add("merchant_shop");
            bundles.Add("blacksmithshop");
            bundles.Add("inn");
        }
        else if (episode.Contains("E1S4")){
            bundles.Add("meadowhill_village");
            bundles.Add("open_field2");
            bundles.Add("open_field");
            bundles.Add("inn");
        }
        else if (episode.Contains("E1S5")){
            bundles.Add("open_field");
        }
        else if (episode.Contains("E1S6")){
            bundles.Add("open_field");
        }
        else if (episode.Contains("E1S7")){
            bundles.Add("open_field2");
            bundles.Add("raven_pass");
            bundles.Add("merchant_shop");
            bundles.Add("raven_pass_manor");
            bundles.Add("blacksmithshop");
        }
        else if (episode.Contains("E1S8")){
            bundles.Add("raven_pass");
            bundles.Add("inn");
            bundles.Add("inn_room");
        }
        else if (episode.Contains("E1S9")){
            bundles.Add("illumia");
            bundles.Add("mageacademyoutside");
            bundles.Add("mageacademylab");
            bundles.Add("inn");
        }
        else if (episode.Contains("E1S10")){
            bundles.Add("trainstation");
            bundles.Add("traincabinet");
            bundles.Add("inn");
        }
        else if (episode.Contains("E1S11")){
            bundles.Add("bazada");
            bundles.Add("inn");
        }
        else if (episode.Contains("E1S12")){
            bundles.Add("forest");
            bundles.Add("bazada");
        }
        else if (episode.Contains("E1S13")){
            bundles.Add("embermyst");
            bundles.Add("embermysthut");
        }
        else if (episode.Contains("E1S14")){
            bundles.Add("firetemplemain");
            bundles.Add("firetemplepassage");
        }
        else if (ContainsEpisode(episode, "E2S1")){
            bundles.Add("firetemplepassage");
            bundles.Add("valleypath");
        }
        else if (episode.Contains("E2S2")){
            bundles.Add("embermysthut");
            bundles.Add("bazada");
            bundles.Add("trainstation");
        }
        else if (episode.Contains("E2S3")){
            bundles.Add("stonecrestcity");
            bundles.Add("inn");
            bundles.Add("inn_room");
            bundles.Add("stonecrestorphanage");
        }
        else if (episode.Contains("E2S4")){
            bundles.Add("inn");
            bundles.Add("stonecrestorphanage");
            bundles.Add("trailercook");
            bundles.Add("stonecrestcity");
            bundles.Add("inn_room");
        }
        else if (episode.Contains("E2S5")){
            bundles.Add("open_field");
            bundles.Add("inn_room");
        }
        else if (episode.Contains("E2S6")){
            bundles.Add("campfire");
        }
        else if (episode.Contains("E2S7")){
            bundles.Add("hearthpoint");
            bundles.Add("inn");
            bundles.Add("amyshome");
            bundles.Add("inn_room");
            bundles.Add("amyshomebalcony");
            bundles.Add("campfire");
        }
        else if (episode.Contains("E2S8")){
            bundles.Add("amyshome");
            bundles.Add("open_field2");
        }
        else if (episode.Contains("E2S9")){
            bundles.Add("campfire");
        }
        else if (episode.Contains("E2S10")){
            bundles.Add("forest");
            bundles.Add("earthtempleentrance");
        }
        else if (ContainsEpisode(episode, "E3S1")){
            bundles.Add("earthtemplepassage");
        }
        else if (episode.Contains("E3S2")){
            bundles.Add("earthtempleentrance");
        }
        else if (episode.Contains("E3S3")){
            bundles.Add("open_field");
        }
        else if (episode.Contains("E3S4")){
            bundles.Add("wolfsdencity");
            bundles.Add("innwolfsden");
            bundles.Add("valleypath");
        }
        else if (episode.Contains("E3S5")){
            bundles.Add("innwolfsden");
            bundles.Add("wolfsdenmanor");
            bundles.Add("wolfsdencity");
            bundles.Add("merchant_shop");
            bundles.Add("inn_room");
            bundles.Add("blacksmithshop");
        }
        else if (episode.Contains("E3S6")){
            bundles.Add("innwolfsden");
            bundles.Add("wolfsdenmanor");
            bundles.Add("wolfsdencourtyard");
            bundles.Add("wolfsdenroom");
            bundles.Add("wolfsdencity");
        }
        else if (episode.Contains("E3S7")){
            bundles.Add("campfire");
        }
        else if (episode.Contains("E3S8")){
            bundles.Add("open_field");
            bundles.Add("campfire");
        }
        else if (episode.Contains("E3S9")){
            bundles.Add("valleypath");
        }
        else if (episode.Contains("E3S10")){
            bundles.Add("elendalecity");
            bundles.Add("mageacademylab");
        }
        else if (episode.Contains("E3S11")){
            bundles.Add("inn_roomfancy");
            bundles.Add("hotsprings");
        }
        else if (episode.Contains("E3S12")){
            bundles.Add("innelendale");
            bundles.Add("inn_room");
            bundles.Add("valleypath");
        }
        else if (episode.Contains("E3S13")){
            bundles.Add("airtempleplatforms");
            bundles.Add("firetemplepassage");
        }
        else if (episode.Contains("E3S14")){
            bundles.Add("valleypath");
            bundles.Add("campfire");
        }
        else if (episode.Contains("E3S15")){
            bundles.Add("campfire");
        }
        else if (ContainsEpisode(episode, "E4S1")){
            bundles.Add("campfire");
            bundles.Add("bridgewick");
            bundles.Add("blacksmithshop");
            bundles.Add("brotherhoodhideout");
            bundles.Add("inn_room");
            bundles.Add("inn");
        }
        else if (episode.Contains("E4S2")){
            bundles.Add("campfire");
        }
        else if (episode.Contains("E4S3")){
            bundles.Add("campfire");
        }
        else if (episode.Contains("E4S4")){
            bundles.Add("illumia");
            bundles.Add("mageacademyoutside");
            bundles.Add("mageacademylab");
            bundles.Add("inn");
            bundles.Add("leannashome");
            bundles.Add("inn_room");
        }
        else if (episode.Contains("E4S5")){
            bundles.Add("open_field");
        }
        else if (episode.Contains("E4S6")){
            bundles.Add("open_field2");
            bundles.Add("inncoral");
            bundles.Add("costacoral");
            bundles.Add("beach");
        }
        else if (episode.Contains("E4S7")){
            bundles.Add("inncoral");
        }
        else if (episode.Contains("E4S8")){
            bundles.Add("inncoral");
            bundles.Add("open_field2");
            bundles.Add("campfire");
        }
        else if (episode.Contains("E4S9")){
            bundles.Add("campfire");
        }
        else if (episode.Contains("E4S10")){
            bundles.Add("valleypath");
            bundles.Add("watertemplepassage");
            bundles.Add("watertemplemain");
        }
        else if (episode.Contains("E4S11")){
            bundles.Add("watertemplepassage");
            bundles.Add("valleypath");
        }
        else if (ContainsEpisode(episode, "E5S1")){
            bundles.Add("valleypath");
            bundles.Add("campfire");
        }
        else if (episode.Contains("E5S2")){
            bundles.Add("inn");
            bundles.Add("valleypath");
            bundles.Add("costacoral");
        }
        else if (episode.Contains("E5S3")){
            bundles.Add("open_field");
            bundles.Add("costacoral");
            bundles.Add("inn");
        }
        else if (episode.Contains("E5S4")){
            bundles.Add("hearthdawncity");
            bundles.Add("hearthdawncourtyard");
            bundles.Add("inn");
            bundles.Add("merchant_shop");
        }
        else if (episode.Contains("E5S5")){
            bundles.Add("hearthdawncourtyard");
            bundles.Add("hearthdawnmanor");
            bundles.Add("hearthdawnbedroom");
        }
        else if (episode.Contains("E5S6")){
            bundles.Add("open_field");
            bundles.Add("campfire");
        }
        else if (episode.Contains("E5S7")){
            bundles.Add("mejuhhcity");
            bundles.Add("campfire");
            bundles.Add("valleypath");
            bundles.Add("innmejuhh");
            bundles.Add("inn_room");
            bundles.Add("mejuhhbalcony");
        }
        else if (episode.Contains("E5S8")){
            bundles.Add("campfire");
            bundles.Add("open_field2");
        }
        else if (episode.Contains("E5S9")){
            bundles.Add("earthtemplepassage");
            bundles.Add("valleypath");
            bundles.Add("campfire");
            bundles.Add("shadowtemple");
            bundles.Add("earth_library");
            bundles.Add("open_field");
            bundles.Add("hearthdawnmanor");
            bundles.Add("stonecrestorphanage");
            bundles.Add("inn");
        }
        else if (episode.Contains("E5S10")){
            bundles.Add("shadowtemple");
        }
        else if (episode.Contains("E5S11")){
            bundles.Add("forest");
        }
        else if (episode.Contains("E5S12")){
            bundles.Add("valleypath");
            bundles.Add("earth_library");
            bundles.Add("etherterra");
            bundles.Add("forest");
        }
        else if (episode.Contains("E5S13")){
            bundles.Add("inn");
            bundles.Add("mageacademylab");
            bundles.Add("mageacademyoutside");
        }

        return bundles;
    }
}
