/*
 * Checks the extras: what scenario commands, inspector flags and the extras buttons store in
 * PlayerPrefs as unlocks; the background and event galleries with their pages and bundles; the
 * music room's controls; the credits and link buttons; and which asset bundles an episode keeps
 * loaded. Commands go through a Session: send passes a message with arguments to a named object,
 * call runs a method on the object at a path. Pref reads an unlock as 0 and a missing key as -1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J19-J23 and J25: unlocks, galleries, music room, extras menu and episode bundles
public class ExtrasTests
{
    /// <summary>
    /// Gallery and Room are built on Extras, so each ends in a slash and takes a child name.
    /// </summary>
    private const string Extras = "Canvas/Title/Extras/ExtrasMenu/";
    private const string Gallery = Extras + "Gallery/";
    private const string Room = Extras + "MusicRoom/";

    private static Session Title()
    {
        // Opens scene 1 and waits 2 seconds, so every test starts on the title.
        Session s = new Session("--scene", "1");
        s.Run("wait 2");
        return s;
    }

    private static int Pref(string key)
    {
        // The default -1 separates a key never set from an unlock, which is stored as 0.
        return PlayerPrefs.GetInt(key, -1);
    }

    // The slot a page placed at a location: the last one parented there
    private static GallerySlot SlotAt(int location)
    {
        Transform place = Host.Resolve(Gallery + "SlotLocation" + location).transform;
        // Replaced slots can remain as inactive children, so only active ones count. When no slot
        // is active the result is null, which tests use for an empty place.
        return place.Cast<Transform>().Select(t => t.GetComponent<GallerySlot>()).LastOrDefault(g => g.gameObject.activeSelf);
    }

    [Fact]
    public void ScenarioUnlocksDefaultsAndTheUnlockAllButton()
    {
        using Session s = Title();
        // To Esaria and Crystal Skies are unlocked before any command runs.
        Assert.Equal(0, Pref("MusicTo Esaria"));
        Assert.Equal(0, Pref("MusicCrystal Skies"));
        // UnlockGalleryItem stores 0 for its key whether it gets one argument or three. Keys it is
        // not given, such as CG01, stay unset.
        s.Run("send GalleryManager UnlockGalleryItem Beach 0 false", "send GalleryManager UnlockGalleryItem CG02", "send GalleryManager UnlockGalleryItem Beach");
        Assert.Equal(0, Pref("Beach"));
        Assert.Equal(0, Pref("CG02"));
        Assert.Equal(-1, Pref("CG01"));
        // UnlockForPreviousChapters 2 unlocks CG01 to CG04 but not CG05 or Forest. UnlockMusic
        // stores its key with the Music prefix, not the bare name.
        s.Run("send GalleryManager UnlockForPreviousChapters 2", "send GalleryManager UnlockMusic Encounter");
        Assert.Equal(new[] { 0, 0, 0, 0, -1 }, new[] { "CG01", "CG02", "CG03", "CG04", "CG05" }.Select(Pref));
        Assert.Equal(-1, Pref("Forest"));
        Assert.Equal(0, Pref("MusicEncounter"));
        Assert.Equal(-1, Pref("Encounter"));
        // Chapter 1 with false unlocks Bazada but not Campfire. UnlockAllMusic reaches
        // MusicDiscourse.
        s.Run("send GalleryManager UnlockForPreviousChapters 1 false", "send GalleryManager UnlockAllMusic");
        Assert.Equal(0, Pref("Bazada"));
        Assert.Equal(-1, Pref("Campfire"));
        Assert.Equal(0, Pref("MusicDiscourse"));
        // ClearUnlocks removes keys such as Beach. UnlockAll then sets backgrounds and event
        // images and hides its own button.
        s.Run("press Canvas/Title/TitleButtons/Extras", "press " + Extras + "ExtrasOptions/ClearUnlocks");
        Assert.Equal(-1, Pref("Beach"));
        s.Run("press " + Extras + "ExtrasOptions/UnlockAll");
        Assert.Equal(0, Pref("Earth_Library"));
        Assert.Equal(0, Pref("CG08"));
        Assert.False(Host.Resolve(Extras + "ExtrasOptions/UnlockAll").activeSelf);
    }

    [Fact]
    public void InspectorFlagsUnlockAndClearAtStart()
    {
        using Session s = new Session("--scene", "1");
        GalleryManager gallery = s.Find<GalleryManager>("GalleryManager");
        // The flags are set before the first frame runs. Clearing removes a key set by hand, the
        // music defaults come back after the clear, and unlockAllBG opens Forest but no event
        // image.
        PlayerPrefs.SetInt("Stale", 0);
        gallery.clearGalleryData = true;
        gallery.unlockAllBG = true;
        s.Run("frame");
        Assert.Equal(-1, Pref("Stale"));
        Assert.Equal(0, Pref("MusicTo Esaria"));
        Assert.Equal(0, Pref("Forest"));
        Assert.Equal(-1, Pref("CG01"));
        gallery.unlockAllCG = gallery.unlockAllMusic = true;
        gallery.clearGalleryData = false;
        // Scene 1 is loaded again, and the flags are set on the GalleryManager it brings before
        // that manager's first frame.
        s.Run("scene 1");
        s.Find<GalleryManager>("GalleryManager").unlockAllCG = true;
        s.Find<GalleryManager>("GalleryManager").unlockAllMusic = true;
        s.Run("frame");
        Assert.Equal(0, Pref("CG01"));
        Assert.Equal(0, Pref("MusicTravels"));
    }

    [Fact]
    public void BackgroundGalleryLoadsUnlockedSlotsFromTheirBundlesAcrossPages()
    {
        using Session s = Title();
        // Only Forest and Open_Field are unlocked. On the first page of six slots, slot 1 shows
        // Loading while its bundle loads and slot 2 shows Locked. Previous is hidden on the first
        // page.
        s.Run("send GalleryManager UnlockGalleryItem Forest 0 false", "send GalleryManager UnlockGalleryItem Open_Field 0 false",
            "press Canvas/Title/TitleButtons/Extras", "press " + Extras + "ExtrasOptions/BGGallery");
        Assert.Equal("Loading", SlotAt(1).GetComponent<Image>().sprite.name);
        Assert.Equal("Locked", SlotAt(2).GetComponent<Image>().sprite.name);
        Assert.Equal(6, Enumerable.Range(1, 6).Count(i => SlotAt(i) != null));
        Assert.False(Host.Resolve(Gallery + "Previous").activeSelf);
        // After five frames the bundle has loaded and slot 1 shows forest_day.
        s.Run("frame 5");
        Assert.Equal("forest_day", SlotAt(1).GetComponent<Image>().sprite.name);
        Assert.Equal("Locked", SlotAt(2).GetComponent<Image>().sprite.name);
        Sprite forest = SlotAt(1).GetComponent<Image>().sprite;
        // Pressing a locked slot opens nothing. Pressing an unlocked slot opens Expanded with its
        // image, and a press on Expanded closes it.
        s.Run("press " + Gallery + "SlotLocation2/GallerySlot(Clone)/Hover");
        Assert.False(Host.Resolve(Gallery + "Expanded").activeSelf);
        s.Run("press " + Gallery + "SlotLocation1/GallerySlot(Clone)/Hover");
        Assert.Equal("forest_day", s.Find<Image>(Gallery + "Expanded").sprite.name);
        s.Run("press " + Gallery + "Expanded");
        Assert.False(Host.Resolve(Gallery + "Expanded").activeSelf);

        // Page 2 holds only Open_Field, so slot 3 is empty and Next is hidden. Only the page 2
        // button is marked clicked.
        s.Run("press " + Gallery + "Next", "frame 5");
        Assert.Equal("open_field_day", SlotAt(1).GetComponent<Image>().sprite.name);
        Assert.Null(SlotAt(3));
        Assert.False(Host.Resolve(Gallery + "Next").activeSelf);
        Assert.True(s.Find<GalleryPageButton>(Gallery + "BGPages/Page2").isClicked);
        Assert.False(s.Find<GalleryPageButton>(Gallery + "BGPages/Page1").isClicked);
        s.Run("press " + Gallery + "Previous");
        Assert.Equal("Forest", SlotAt(1).unlockKey);
        Assert.False(Host.Resolve(Gallery + "Previous").activeSelf);
        // From page 1, LoadPreviousGalleryPage wraps to the last page, which shows Open_Field.
        s.Run("call Canvas/Title/Extras LoadPreviousGalleryPage");
        Assert.Equal("Open_Field", SlotAt(1).unlockKey);
        s.Run("press " + Gallery + "BGPages/Page1");
        Assert.Equal("Forest", SlotAt(1).unlockKey);
        Assert.True(s.Find<GalleryPageButton>(Gallery + "BGPages/Page1").isClicked);

        // Two Returns leave the gallery and then the extras menu. The forest sprite has been
        // destroyed, which Unity's == null reports, and no bundle stays loaded.
        s.Run("press " + Extras + "Return", "press " + Extras + "Return");
        Assert.False(Host.Resolve(Extras.TrimEnd('/')).activeSelf);
        Assert.True(forest == null);
        Assert.Empty(Session.ActiveBundles());
    }

    [Fact]
    public void EventGalleryStepsThroughItsImagesLeavingBlurOut()
    {
        using Session s = Title();
        // A slot keeps its images in order and its thumbnail shows the first. A press on Expanded
        // steps to cg01_b, and a press after the last image closes it.
        s.Run("send GalleryManager UnlockAllCG", "press Canvas/Title/TitleButtons/Extras", "press " + Extras + "ExtrasOptions/CGGallery");
        Assert.Equal(new[] { "cg01_a", "cg01_b" }, SlotAt(1).textures.Select(t => t.name));
        Assert.Equal("cg01_a", SlotAt(1).GetComponent<Image>().sprite.name);
        s.Run("press " + Gallery + "SlotLocation1/GallerySlot(Clone)/Hover", "press " + Gallery + "Expanded");
        Assert.Equal("cg01_b", s.Find<Image>(Gallery + "Expanded").sprite.name);
        s.Run("press " + Gallery + "Expanded");
        Assert.False(Host.Resolve(Gallery + "Expanded").activeSelf);
        // Page 2 starts at cg07_a, six images after page 1's first. It is the last page, so Next
        // is hidden and Previous is shown.
        s.Run("press " + Gallery + "CGPages/Page2");
        Assert.Equal("cg07_a", SlotAt(1).GetComponent<Image>().sprite.name);
        Assert.True(Host.Resolve(Gallery + "Previous").activeSelf);
        Assert.False(Host.Resolve(Gallery + "Next").activeSelf);
    }

    private static MusicRoomTrack TrackAt(int location)
    {
        // Like SlotAt, but throws when no track at the location is active.
        return Host.Resolve(Room + "TrackLocation" + location).transform.Cast<Transform>().Select(t => t.GetComponent<MusicRoomTrack>()).Last(t => t.gameObject.activeSelf);
    }

    [Fact]
    public void MusicRoomPlaysPausesSkipsAndSeeks()
    {
        using Session s = Title();
        AudioSource title = s.Find<AudioSource>("TitleMusic");
        AudioSource room = s.Find<AudioSource>(Room.TrimEnd('/'));
        // Entering the music room stops the title music. Travels and Discourse are unlocked, so
        // track 1 shows Travels and track 2 shows Locked. The seventh track's diamond sits at
        // (700, 200, 0).
        s.Run("send GalleryManager UnlockMusic Travels", "send GalleryManager UnlockMusic Discourse", "press Canvas/Title/TitleButtons/Extras", "press " + Extras + "ExtrasOptions/MusicRoom", "wait 0.5");
        Assert.False(title.isPlaying);
        Assert.Equal("Travels", TrackAt(1).trackName.text);
        Assert.Equal("Locked", TrackAt(2).trackName.text);
        Assert.Equal("6", TrackAt(6).numberText.text);
        Assert.Equal(new Vector3(400 + 300, 200, 0), TrackAt(7).diamondParent.transform.position);
        // PlayPause stays disabled until a track is picked.
        Assert.False(s.Find<Button>(Room + "PlayPause").enabled);

        s.Run("press " + Room + "TrackLocation1/MusicRoomTrack(Clone)/TrackButton", "wait 1");
        Assert.Equal("BGM01-Open_Meadow_V4", room.clip.name);
        Assert.True(room.isPlaying);
        Assert.Equal("Travels", s.Find<Text>(Room + "TrackName").text);
        Assert.Equal("Pause", s.Find<Image>(Room + "PlayPause/Icon").sprite.name);
        // After 1 second the bar is 71.7 wide, and at 5 seconds it is 358.5 wide below, so it
        // grows 71.7 for each second of the clip.
        Assert.Equal(71.7f, s.Find<RectTransform>(Room + "PlayBar/Progress").sizeDelta.x, 0);
        // Pausing keeps the position: after half a second paused, playback resumes at about 1
        // second.
        s.Run("press " + Room + "PlayPause");
        Assert.False(room.isPlaying);
        Assert.Equal("Play", s.Find<Image>(Room + "PlayPause/Icon").sprite.name);
        s.Run("wait 0.5", "press " + Room + "PlayPause");
        Assert.True(room.isPlaying);
        Assert.Equal(1f, room.time, 1);

        // A click with the mouse at x 959.5 seeks to 5 seconds.
        s.Run("mouse 959.5", "call " + Room + "PlayBar ClickPlayBar");
        Assert.Equal(5f, room.time, 2);
        Assert.Equal(358.5f, s.Find<RectTransform>(Room + "PlayBar/Progress").sizeDelta.x, 0);
        // PreviousSong at 5 seconds restarts the clip at 0 and keeps the same clip.
        s.Run("press " + Room + "PreviousSong");
        Assert.Equal(0f, room.time);
        Assert.Equal("BGM01-Open_Meadow_V4", room.clip.name);

        // NextSong passes over locked tracks, from BGM01 to BGM11 and then BGM27. The list scrolls
        // with the playing track, so its first place shows 11, and 1 again once BGM01 plays.
        // PreviousSong from the first track wraps to BGM28.
        s.Run("press " + Room + "NextSong");
        Assert.Equal("BGM11-NeutralIdle_Crystalline_V3", room.clip.name);
        Assert.Equal("11", TrackAt(1).numberText.text);
        s.Run("press " + Room + "NextSong");
        Assert.Equal("BGM27-To_Esaria", room.clip.name);
        s.Run("press " + Room + "PreviousSong", "press " + Room + "PreviousSong");
        Assert.Equal("BGM01-Open_Meadow_V4", room.clip.name);
        Assert.Equal("1", TrackAt(1).numberText.text);
        s.Run("press " + Room + "PreviousSong");
        Assert.Equal("BGM28-Crystal_Skies", room.clip.name);

        // Return stops the room's source and clears its clip and the track name. The title music
        // starts again one frame later.
        s.Run("press " + Extras + "Return");
        Assert.False(room.isPlaying);
        Assert.Null(room.clip);
        Assert.Equal(string.Empty, s.Find<Text>(Room + "TrackName").text);
        s.Run("frame");
        Assert.True(title.isPlaying);
    }

    [Fact]
    public void BeforeAPickThePlayButtonShowsPlayAndPreviousWrapsToTheLastUnlockedTrack()
    {
        using Session s = Title();
        // With no track picked the icon shows Play, and hovering puts PlayHover on both the button
        // and its icon.
        s.Run("press Canvas/Title/TitleButtons/Extras", "press " + Extras + "ExtrasOptions/MusicRoom", "frame");
        Assert.Equal("Play", s.Find<Image>(Room + "PlayPause/Icon").sprite.name);
        s.Run("call " + Room + "PlayPause MouseEnter", "call Canvas/Title/Extras HoverPlayPauseButton");
        Assert.Equal("PlayHover", s.Find<Image>(Room + "PlayPause").sprite.name);
        Assert.Equal("PlayHover", s.Find<Image>(Room + "PlayPause/Icon").sprite.name);
        // Previous with nothing picked wraps to the last unlocked track, Crystal Skies, which is
        // unlocked by default.
        s.Run("press " + Room + "PreviousSong");
        Assert.Equal("BGM28-Crystal_Skies", s.Find<AudioSource>(Room.TrimEnd('/')).clip.name);
        Assert.Equal("Crystal Skies", s.Find<Text>(Room + "TrackName").text);
    }

    [Fact]
    public void SoundTestButtonLoopsItsParentsClipOnTheGalleryManager()
    {
        using Session s = Title();
        // The SoundTest Play button plays its parent's clip, looping, on GalleryManager's
        // AudioSource.
        s.Run("press Canvas/Title/TitleButtons/Extras", "press " + Extras + "ExtrasOptions/MusicRoom", "frame", "press " + Room + "SoundTest/Play");
        AudioSource source = s.Find<AudioSource>("GalleryManager");
        Assert.Equal("SoundTestClip", source.clip.name);
        Assert.True(source.loop && source.isPlaying);
    }

    [Fact]
    public void ExtrasMenuCreditsAndLinks()
    {
        using Session s = Title();
        // Credits hides the options. Return resets the scrollbar to 0 and shows the options again.
        s.Run("press Canvas/Title/TitleButtons/Extras", "press " + Extras + "ExtrasOptions/Credits");
        Assert.False(Host.Resolve(Extras + "ExtrasOptions").activeSelf);
        s.Find<Scrollbar>(Extras + "Credits/CreditsBar").value = 0.6f;
        s.Run("press " + Extras + "Return");
        Assert.Equal(0f, s.Find<Scrollbar>(Extras + "Credits/CreditsBar").value);
        Assert.True(Host.Resolve(Extras + "ExtrasOptions").activeSelf);
        // Each link button writes an open url line, with its address, to the session output.
        Assert.Contains("open url: https://example.com/discord", s.Run("press " + Extras + "ExtrasOptions/Discord"));
        Assert.Contains("open url: https://example.com/patreon", s.Run("press " + Extras + "ExtrasOptions/Patreon"));
        // A Return from the options closes the extras menu.
        s.Run("press " + Extras + "Return");
        Assert.False(Host.Resolve(Extras.TrimEnd('/')).activeSelf);
    }

    [Fact]
    public void EpisodeBundlesKeepTheEpisodesAndUnloadTheOtherGalleryBundles()
    {
        using Session s = Title();
        // Bundles take two frames to load, and ActiveBundles lists them by name.
        s.Run("send AssetBundleLoader LoadAssetBundle beach", "send AssetBundleLoader LoadAssetBundle campfire", "frame 2");
        Assert.Equal(new[] { "beach", "campfire" }, Session.ActiveBundles());
        s.Run("send AssetBundleLoader UnloadAssetBundle beach");
        Assert.Equal(new[] { "campfire" }, Session.ActiveBundles());
        // Loading E1S12's bundles unloads campfire and leaves bazada and forest. Switching to E1S1
        // swaps them for its own two.
        s.Run("call AssetBundleLoader LoadBundlesForEpisode E1S12", "frame 2");
        Assert.Equal(new[] { "bazada", "forest" }, Session.ActiveBundles());
        s.Run("call AssetBundleLoader LoadBundlesForEpisode E1S1", "frame 2");
        Assert.Equal(new[] { "earth_library", "open_field" }, Session.ActiveBundles());
        // A bundle loaded by file path is held next to the episode's bundles. beach comes first
        // although it loaded last, so the list is in name order, not load order.
        AssetManager.LoadAssetBundleByFilePath("Backgrounds/Beach/beach_day");
        s.Run("frame 2");
        Assert.Equal(new[] { "beach", "earth_library", "open_field" }, Session.ActiveBundles());
    }

    [Fact]
    public void BundlesThatAreNotShippedAreNotHeldAndTheNightInnIsTheInn()
    {
        using Session s = Title();
        // After E5S13 only inn is held. Unloading mageacademylab, which is not held, and then
        // loading E1S1 must write no error.
        s.Run("call AssetBundleLoader LoadBundlesForEpisode E5S13", "frame 2");
        Assert.Equal(new[] { "inn" }, Session.ActiveBundles());
        Assert.DoesNotContain("error", s.Run("send AssetBundleLoader UnloadAssetBundle mageacademylab", "call AssetBundleLoader LoadBundlesForEpisode E1S1"));
    }
}
