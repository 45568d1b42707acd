/*
 * Checks AssetManager's two lookups: the bundle names an episode code maps to, and the bundle name
 * a path or asset name maps to. The last test checks that the two tables agree for the episodes
 * that use the inns.
 */
using Xunit;

// The rules the episode bundles rest on
public class AssetManagerTests
{
    [Fact]
    public void EpisodeCodesDoNotTakeLongerSceneNumbers()
    {
        // E1S10 must get its own list and not E1S1's, so the code match cannot stop at a prefix. A
        // code inside a longer name, such as Chapter_E3S1, still finds its episode. An unknown
        // code gives an empty list.
        Assert.Equal(new[] { "earth_library", "open_field" }, AssetManager.GetBundlesForEpisode("E1S1"));
        Assert.Equal(new[] { "trainstation", "traincabinet", "inn" }, AssetManager.GetBundlesForEpisode("E1S10"));
        Assert.Equal(new[] { "earthtemplepassage" }, AssetManager.GetBundlesForEpisode("Chapter_E3S1"));
        Assert.Empty(AssetManager.GetBundlesForEpisode("E9S9"));
    }

    [Fact]
    public void BundleNamesTellSimilarPlacesApart()
    {
        // The more specific name wins: inn_room_night maps to inn_room, not inn. Case and spaces
        // are folded away, so Blacksmith Shop gives blacksmithshop. A name that matches nothing
        // gives the empty string.
        Assert.Equal("inn", AssetManager.GetAssetBundleName("Backgrounds/Inn/inn_day"));
        Assert.Equal("inn_room", AssetManager.GetAssetBundleName("inn_room_night"));
        Assert.Equal("inn_roomfancy", AssetManager.GetAssetBundleName("Inn_RoomFancy"));
        Assert.Equal("blacksmithshop", AssetManager.GetAssetBundleName("Blacksmith Shop"));
        Assert.Equal("embermysthut", AssetManager.GetAssetBundleName("embermysthut_day"));
        Assert.Equal(string.Empty, AssetManager.GetAssetBundleName("nowhere"));
    }

    [Fact]
    public void EpisodesNameTheInnsAsTheirPathsDo()
    {
        foreach (string episode in new[] { "E3S4", "E3S6", "E3S12", "E4S6", "E5S7", "E5S13" })
        {
            // Each bundle an episode lists, given back as a name, must map to itself.
            Assert.All(AssetManager.GetBundlesForEpisode(episode), b => Assert.Equal(b, AssetManager.GetAssetBundleName(b)));
        }
    }
}
