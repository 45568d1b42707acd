/*
 * Loads and unloads Unity asset bundles for the gallery and for story commands, and keeps the
 * sprites of loaded gallery bundles in a static map keyed by unlock. FixedUpdate works through a
 * queue one bundle at a time: it hands each load to AssetManager coroutines, then polls
 * AssetManager until sprites for that unlock key exist. LoadGalleryBundlesAsync loads six
 * backgrounds per page straight from StreamingAssets, fills the map and unloads every other
 * gallery bundle. GetSpriteListForUnlock reads the map back.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Utage;
using System.Linq;

public class AssetBundleLoader : MonoBehaviour {
    /// <summary>
    /// Static, so every loader instance shares it. Only LoadGalleryBundlesAsync writes it, and each
    /// write first drops any entry with the same unlock key, so each key has at most one entry.
    /// </summary>
    public static Dictionary<AssetManager.BundleUnlock, Sprite[]> unlockToSprite = new Dictionary<AssetManager.BundleUnlock, Sprite[]>();
    /// <summary>
    /// Bundles waiting to load, which FixedUpdate takes from the front in order.
    /// </summary>
    public List<AssetManager.BundleUnlock> loadQueue = new List<AssetManager.BundleUnlock>();
    /// <summary>
    /// Bundles whose load has started but whose sprites AssetManager has not yet returned.
    /// FixedUpdate only adds to this list when it is empty, so its own loads run one at a time.
    /// </summary>
    public List<AssetManager.BundleUnlock> loadingBundles = new List<AssetManager.BundleUnlock>();

    public void FixedUpdate() {
        if (loadQueue.Count > 0 && loadingBundles.Count < 1) {
            var bundle = loadQueue.First();
            loadingBundles.Add(bundle);
            loadQueue.Remove(bundle);

            StartCoroutine(AssetManager.LoadAssetBundleByName(bundle.bundleName));
            StartCoroutine(AssetManager.LoadAllSpritesForBundle(bundle.bundleName, bundle.unlockKey));
        }

        // Rebuilds the loading list from the bundles whose sprite list AssetManager still reports
        // as null. Once a bundle's sprites exist it leaves the list, and the next queued bundle
        // can start on a later fixed step. The check runs in the same step as the start, so a
        // bundle whose sprites are already present leaves at once.
        if (loadingBundles.Count > 0) {
            List<AssetManager.BundleUnlock> bundlesNotLoaded = new List<AssetManager.BundleUnlock>();
            foreach (AssetManager.BundleUnlock bundle in loadingBundles) {
                var sprite = AssetManager.GetSpriteListForUnlock(bundle.unlockKey);
                if (sprite == null) {
                    bundlesNotLoaded.Add(bundle);
                }
            }

            loadingBundles = bundlesNotLoaded;
        }
    }

    public void LoadAssetBundle(AdvCommandSendMessageByName command) {
        // Reads the bundle name from the command's Arg3 column and starts AssetManager's load
        // coroutine on this component.
        string arg3 = command.ParseCellOptional<string>(AdvColumnName.Arg3, "arg3");
        StartCoroutine(AssetManager.LoadAssetBundleByName(arg3));
    }

    public void UnloadAssetBundle(AdvCommandSendMessageByName command) {
        string arg3 = command.ParseCellOptional<string>(AdvColumnName.Arg3, "arg3");
        AssetManager.UnloadAssetBundleByName(arg3);
    }

    public void UnloadAllAssetBundles() {
        // Unloads, by file path, every unlock key listed in the scene's GalleryManager.
        var fileNames = FindObjectOfType<GalleryManager>().bgsByEpisode.Select(b => b.unlockKey);
        foreach (string fileName in fileNames) {
            AssetManager.UnloadAssetBundleByFilePath(fileName);
        }
    }

    public void LoadGalleryBundlesForPage(int pageIndex) {
    }

    public IEnumerator LoadGalleryBundlesAsync(int pageIndex) {
        // Each page holds six entries: page 2 covers indices 12 to 17, and the loop stops early at
        // the end of the list.
        int startingIndex = pageIndex * 6;
        int endIndex = startingIndex + 6;
        // Starts as every gallery key, and each key on this page is removed from it. Whatever
        // remains is unloaded after the loop, so only this page's bundles stay loaded. Two lists
        // are built because this one shrinks while bgs is being indexed.
        var otherBgs = FindObjectOfType<GalleryManager>().bgsByEpisode.Select(b => b.unlockKey).ToList();
        var bgs = FindObjectOfType<GalleryManager>().bgsByEpisode.Select(b => b.unlockKey).ToList();
        for (int i = startingIndex; i < endIndex; i++) {
            if (i >= bgs.Count) {
                break;
            }

            //Load
            string currentBg = bgs[i];
            otherBgs.Remove(currentBg);
            var assetBundleName = AssetManager.GetAssetBundleName(currentBg);
            // Reads the bundle file from StreamingAssets under the name AssetManager maps the key
            // to, and waits for the load before reading its assets.
            AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromFileAsync(Path.Combine(Application.streamingAssetsPath, assetBundleName));
            yield return bundleRequest;
            AssetBundle bundle = bundleRequest.assetBundle;
            var allSprites = bundle.GetAllAssetNames();
            List<Sprite> loadedSprites = new List<Sprite>();
            foreach (string path in allSprites) {
                // Assets whose path contains "blur" are skipped, and every other asset is loaded
                // as a Sprite in the bundle's asset-name order.
                if (!path.Contains("blur")) {
                    var sprite = bundle.LoadAsset<Sprite>(path);
                    loadedSprites.Add(sprite);
                }
            }

            // Entries from an earlier load of this key are dropped so lookups see the new sprites
            unlockToSprite = unlockToSprite.Where(u => u.Key.unlockKey != currentBg).ToDictionary(t => t.Key, t => t.Value);
            unlockToSprite.Add(new AssetManager.BundleUnlock(currentBg, assetBundleName), loadedSprites.ToArray());
        }

        foreach (string unused in otherBgs) {
            AssetManager.UnloadAssetBundleByFilePath(unused);
        }
    }

    public void UnloadGalleryBundlesForPage(int pageIndex) {
        // Uses the same six-per-page window as LoadGalleryBundlesAsync and unloads those keys by
        // file path.
        int startingIndex = pageIndex * 6;
        int endIndex = startingIndex + 6;
        var bgs = FindObjectOfType<GalleryManager>().bgsByEpisode.Select(b => b.unlockKey).ToList();

        for (int i = startingIndex; i < endIndex; i++) {
            if (i >= bgs.Count) {
                break;
            }

            string currentBg = bgs[i];
            AssetManager.UnloadAssetBundleByFilePath(currentBg);
        }
    }

    public void LoadBundlesForEpisode(string episode) {
        var bundlesNeeded = AssetManager.GetBundlesForEpisode(episode);
        var fileNames = FindObjectOfType<GalleryManager>().bgsByEpisode.Select(b => b.unlockKey);
        // Any gallery key whose bundle name the episode does not need is unloaded first, and then
        // every needed bundle gets a load coroutine.
        List<string> bundlesToUnload = new List<string>();
        foreach (string fileName in fileNames) {
            string bundleName = AssetManager.GetAssetBundleName(fileName);
            if (!bundlesNeeded.Contains(bundleName)) {
                bundlesToUnload.Add(bundleName);
            }
        }

        foreach (string bundle in bundlesToUnload) {
            AssetManager.UnloadAssetBundleByName(bundle);
        }

        foreach (string bundle in bundlesNeeded) {
            StartCoroutine(AssetManager.LoadAssetBundleByName(bundle));
        }
    }

    public IEnumerator AssetBundleTest() {
        // Loads a bundle with a fixed name from StreamingAssets, then loads all its sprites
        // asynchronously. Unload(false) releases the bundle but leaves the loaded sprites in
        // memory.
        AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromFileAsync(Path.Combine(Application.streamingAssetsPath, "airtempleplatforms"));
        yield return bundleRequest;

        AssetBundle bundle = bundleRequest.assetBundle;
        AssetBundleRequest assetRequest = bundle.LoadAllAssetsAsync<Sprite>();
        yield return assetRequest;
        Object[] asset = assetRequest.allAssets;
        bundle.Unload(false);
    }

    public Sprite[] GetSpriteListForUnlock(string unlockKey) {
        // The map is keyed by BundleUnlock objects, so the lookup scans the keys for the first
        // whose unlock key string matches, and it returns null when none does.
        var matchingKey = unlockToSprite.Keys.FirstOrDefault(k => k.unlockKey == unlockKey);
        if (matchingKey != null) {
            return unlockToSprite[matchingKey];
        } else {
            return null;
        }
    }
}
