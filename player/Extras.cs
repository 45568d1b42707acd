/*
 * Builds the extras screen under the title and fills the gallery's unlock tables. BuildExtras
 * makes the ExtrasUI object and its menu, whose submenus start inactive. It wires each button to a
 * named method on ExtrasUI, the GalleryManager or a slot, and then hands the same ExtrasUI to
 * BuildMusicRoom. FillGallery derives the background, CG and music unlock entries from the two
 * name tables, and the background count also sizes the gallery page diamonds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

// The extras reached from the title: unlocks, BG and CG galleries, music room, credits
public static partial class Scenes
{
    /// <summary>
    /// Eight background names; their count also sets how many CG unlocks and page diamonds are
    /// made.
    /// </summary>
    private static readonly string[] Backgrounds = { "Forest", "Bazada", "Campfire", "Beach", "Inn", "Inn_Room", "Open_Field", "Earth_Library" };
    private static readonly string[] Tracks = { "Travels", "Encounter", "Small Village", "New Day", "Unfolding", "Dark Omen", "Presence of a Foe",
        "Winding Down", "Good Times", "Mischievous", "Discourse", "To Esaria", "Crystal Skies" };

    private static void FillGallery(GalleryManager gallery)
    {
        for (int i = 0; i < Backgrounds.Length; i++)
        {
            // Index i yields a background keyed by its name and a CG keyed CG01 upward, both in
            // chapter i / 2, so the entries pair up per chapter. For example, i = 5 gives Inn_Room
            // and CG06 in chapter 2. The sprite lists start empty.
            gallery.bgsByEpisode.Add(new GalleryManager.GalleryUnlock { unlockKey = Backgrounds[i], chapterIndex = i / 2, spriteList = new List<Sprite>() });
            gallery.cgsByEpisode.Add(new GalleryManager.GalleryUnlock { unlockKey = "CG" + (i + 1).ToString("00"), chapterIndex = i / 2, spriteList = new List<Sprite>() });
        }
        foreach (string track in Tracks)
        {
            // One music unlock per track name, thirteen in all, each with an empty clip list.
            gallery.musicUnlocks.Add(new GalleryManager.MusicUnlock { unlockKey = track, musicTrack = new List<AudioClip>() });
        }
    }

    private static void BuildExtras(GameObject title, GameObject titleButtons, Camera camera)
    {
        ExtrasUI extras = Obj<ExtrasUI>("Extras", title);
        Button("Extras", titleButtons, extras, "OpenExtras");
        extras.extrasMenu = Obj("ExtrasMenu", extras.gameObject, false);
        extras.returnButton = Button("Return", extras.extrasMenu);
        extras.discordURL = "https://example.com/discord";
        extras.patreonURL = "https://example.com/patreon";
        GameObject options = extras.extrasOptionsMenu = Obj("ExtrasOptions", extras.extrasMenu);
        // The GalleryManager is looked up rather than built, so one must already be in the scene
        // for UnlockAll to be wired below.
        GalleryManager gallery = Object.FindObjectOfType<GalleryManager>();
        Button("BGGallery", options, extras, "OpenBGGallery");
        Button("CGGallery", options, extras, "OpenCGGallery");
        Button("MusicRoom", options, extras, "OpenMusicRoom");
        Button("Credits", options, extras, "OpenCredits");
        Button("Discord", options, extras, "ClickDiscordButton");
        Button("Patreon", options, extras, "ClickPatreonButton");
        // Two listeners run in order: the gallery unlocks everything, then ExtrasUI hides this
        // button.
        extras.unlockAllButton = Button("UnlockAll", options, gallery, "UnlockAll", extras, "HideUnlockAll").gameObject;
        Button("ClearUnlocks", options, extras, "ClearAllUnlocks");
        extras.creditsMenu = Obj("Credits", extras.extrasMenu, false);
        extras.creditsBar = Obj<Scrollbar>("CreditsBar", extras.creditsMenu);

        GameObject galleryMenu = extras.galleryMenu = Obj("Gallery", extras.extrasMenu, false);
        extras.galleryLabel = Image("Label", galleryMenu, true);
        extras.BGGalleryLabel = Sprite("BGLabel");
        extras.CGGalleryLabel = Sprite("CGLabel");
        extras.lockedGalleryImage = Sprite("Locked");
        // Six slot locations, matching the six slots per page that PageDiamonds counts with.
        for (int i = 1; i <= 6; i++)
        {
            extras.gallerySlotLocations.Add(Obj("SlotLocation" + i, galleryMenu));
        }
        extras.galleryNextPageButton = Button("Next", galleryMenu, extras, "LoadNextGalleryPage").gameObject;
        extras.galleryPreviousPageButton = Button("Previous", galleryMenu, extras, "LoadPreviousGalleryPage").gameObject;
        // Both diamond rows are sized from the background count, because there is one CG per
        // background. Eight entries give 2 pages.
        extras.bgPageButtons = PageDiamonds("BGPages", galleryMenu, Backgrounds.Length);
        extras.cgPageButtons = PageDiamonds("CGPages", galleryMenu, Backgrounds.Length);
        extras.expandedGalleryImage = Image("Expanded", galleryMenu, false);
        Wire(extras.expandedGalleryImage.gameObject.AddComponent<Button>().onClick, extras, "ClickExpandedGalleryImage");
        // The builder receives the prefab's root. Each slot's frame child swaps sprites on hover
        // and forwards its clicks to that slot's ClickGalleryImage.
        extras.gallerySlotPrefab = Engine.Prefab("GallerySlot", slot =>
        {
            GallerySlot gallerySlot = slot.AddComponent<Image>().gameObject.AddComponent<GallerySlot>();
            gallerySlot.loadingSprite = Sprite("Loading");
            Image hover = Image("Hover", slot, true, Sprite("SlotFrame"));
            MouseOverImage mouseOver = hover.gameObject.AddComponent<MouseOverImage>();
            mouseOver.unhoverImage = hover.sprite;
            mouseOver.hoverImage = Sprite("SlotFrameHover");
            Wire(hover.gameObject.AddComponent<Button>().onClick, gallerySlot, "ClickGalleryImage");
        });

        BuildMusicRoom(extras, camera);
    }

    // A diamond per page of six slots
    private static GameObject PageDiamonds(string name, GameObject parent, int entries)
    {
        GameObject pages = Obj(name, parent, false);
        // One diamond per started page of six. With 8 entries, page 0 (0 < 8) and page 1 (6 < 8)
        // are made and the loop stops at 12. With 0 entries no diamond is made. Object names count
        // from 1, while pageNumber counts from 0.
        for (int page = 0; page * 6 < entries; page++)
        {
            GalleryPageButton diamond = Image("Page" + (page + 1), pages, true, Sprite("Diamond")).gameObject.AddComponent<GalleryPageButton>();
            diamond.pageNumber = page;
            diamond.diamondImage = diamond.GetComponent<Image>();
            diamond.unclickedDiamond = diamond.diamondImage.sprite;
            diamond.clickedDiamond = Sprite("DiamondClicked");
            Wire(diamond.gameObject.AddComponent<Button>().onClick, diamond, "ClickPageDiamond");
        }
        return pages;
    }

    private static void BuildMusicRoom(ExtrasUI extras, Camera camera)
    {
        GameObject room = extras.musicRoomMenu = Obj("MusicRoom", extras.extrasMenu, false);
        extras.extrasAudioSource = room.AddComponent<AudioSource>();
        extras.trackName = Text("TrackName", room);
        // Ten locations in two columns of five: i 1 to 5 sit at x = -400 and 6 to 10 at x = 400,
        // while y steps 300, 200, 100, 0, -100 down each column. For example, i = 7 lands at (400,
        // 200).
        for (int i = 1; i <= 10; i++)
        {
            extras.musicTrackLocations.Add(Obj("TrackLocation" + i, room));
            extras.musicTrackLocations[i - 1].transform.localPosition = new Vector3(i <= 5 ? -400 : 400, 300 - 100 * ((i - 1) % 5), 0);
        }
        extras.musicRoomNextPageButton = Button("NextPage", room, extras, "LoadNextMusicRoomPage").gameObject;
        extras.musicRoomPreviousPageButton = Button("PreviousPage", room, extras, "LoadPreviousMusicRoomPage").gameObject;
        extras.playButtonIdle = Sprite("Play");
        extras.playButtonHover = Sprite("PlayHover");
        // Before a track is picked the button shows Play
        extras.playPauseButton = Button("PlayPause", room, extras, "ToggleCurrentTrack").gameObject;
        // Button gave this image a sprite named PlayPause; it is swapped for the idle sprite so it
        // matches the hover component's unhover sprite.
        extras.playPauseButton.GetComponent<Image>().sprite = extras.playButtonIdle;
        MouseOverButton playPauseMouseOver = extras.playPauseButton.AddComponent<MouseOverButton>();
        playPauseMouseOver.unhoverImage = extras.playButtonIdle;
        playPauseMouseOver.hoverImage = extras.playButtonHover;
        extras.playPauseButtonImage = Image("Icon", extras.playPauseButton, true, extras.playButtonIdle).gameObject;
        extras.pauseButtonIdle = Sprite("Pause");
        extras.pauseButtonHover = Sprite("PauseHover");
        extras.prevSongButton = Button("PreviousSong", room, extras, "LoadPreviousMusicTrack").gameObject;
        extras.nextSongButton = Button("NextSong", room, extras, "LoadNextMusicTrack").gameObject;
        extras.prevSongUnhover = Sprite("Previous");
        extras.prevSongHover = Sprite("PreviousHover");
        extras.nextSongUnhover = Sprite("Next");
        extras.nextSongHover = Sprite("NextHover");

        MusicPlayBar bar = extras.playBar = Obj<MusicPlayBar>("PlayBar", room);
        bar.uiCamera = camera;
        bar.emptyBarImage = Image("EmptyBar", bar.gameObject, true);
        // Both bars share a 717 by 10 size. Only the empty bar is moved, to (959.5, 100) in the
        // play bar's space, and the progress bar stays at the origin.
        bar.emptyBarImage.rectTransform.sizeDelta = new Vector2(717, 10);
        bar.emptyBarImage.transform.localPosition = new Vector3(959.5f, 100, 0);
        bar.progressImage = Image("Progress", bar.gameObject, true);
        bar.progressImage.rectTransform.sizeDelta = new Vector2(717, 10);

        AudioSource soundTest = Obj<AudioSource>("SoundTest", room);
        soundTest.clip = Clip("SoundTestClip", 30f);
        // The sound test's Play button calls PlaySong on a SoundTestButton that sits in a child of
        // the audio source, whose clip has length 30.
        Button("Play", soundTest.gameObject, Obj<SoundTestButton>("SoundTestButton", soundTest.gameObject), "PlaySong");

        // Each track prefab keeps its own AudioSource and anchor objects for the diamond, text and
        // button. The left anchors stay at the origin, and the right ones sit at x = 300, 280 and
        // 150.
        extras.musicTrackPrefab = Engine.Prefab("MusicRoomTrack", track =>
        {
            AudioSource source = track.AddComponent<AudioSource>();
            MusicRoomTrack musicTrack = track.AddComponent<MusicRoomTrack>();
            musicTrack.trackAudioSource = source;
            musicTrack.numberText = Text("Number", track);
            musicTrack.trackName = Text("Name", track);
            musicTrack.diamondParent = Obj("DiamondParent", track);
            musicTrack.diamond = Image("Diamond", musicTrack.diamondParent, true, Sprite("TrackDiamond")).gameObject;
            MouseOverButton diamond = musicTrack.diamond.AddComponent<MouseOverButton>();
            diamond.unhoverImage = Sprite("TrackDiamond");
            diamond.hoverImage = Sprite("TrackDiamondLit");
            musicTrack.leftDiamondLoc = Obj("LeftDiamond", track);
            musicTrack.rightDiamondLoc = Obj("RightDiamond", track);
            musicTrack.rightDiamondLoc.transform.localPosition = new Vector3(300, 0, 0);
            musicTrack.leftTextLoc = Obj("LeftText", track);
            musicTrack.rightTextLoc = Obj("RightText", track);
            musicTrack.rightTextLoc.transform.localPosition = new Vector3(280, 0, 0);
            musicTrack.trackButton = Button("TrackButton", track, musicTrack, "ToggleAudioSource").gameObject;
            musicTrack.trackButtonRightLoc = Obj("TrackButtonRight", track);
            musicTrack.trackButtonRightLoc.transform.localPosition = new Vector3(150, 0, 0);
        });
    }
}
