/*
 * Drives the extras screen: credits, a background gallery, a CG gallery and a music room, each
 * opened from the extras options menu. One shared return button is rewired on every transition, so
 * it closes whichever sub-screen opened last, and each close points it back at CloseExtras.
 * Gallery and music entries are instantiated from GalleryManager data into flat lists and then
 * placed page by page into fixed slot locations, six gallery slots and ten tracks per page.
 * Playback progress is kept locally in currentSongTime: FixedUpdate advances it, and track changes
 * and seeks reset or move it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class ExtrasUI : MonoBehaviour
{
    public GameObject extrasMenu;
    public GameObject extrasOptionsMenu;
    public GameObject musicRoomMenu;
    public GameObject galleryMenu;
    public Button returnButton;
    public string discordURL;
    public string patreonURL;
    public Sprite BGGalleryLabel;
    public Sprite CGGalleryLabel;
    public Image galleryLabel;

    public GameObject gallerySlotPrefab;
    public GameObject musicTrackPrefab;
    public Sprite lockedGalleryImage;
    public List<GameObject> gallerySlotLocations;
    public List<GameObject> musicTrackLocations;

    public AudioSource extrasAudioSource;
    public GameObject playPauseButton;
    public Sprite playButtonIdle;
    public Sprite playButtonHover;
    public Sprite pauseButtonIdle;
    public Sprite pauseButtonHover;

    public Image expandedGalleryImage;
    public GameObject galleryNextPageButton;
    public GameObject galleryPreviousPageButton;
    public GameObject musicRoomNextPageButton;
    public GameObject musicRoomPreviousPageButton;

    public GameObject unlockAllButton;
    public GameObject creditsMenu;
    public Text trackName;
    public Scrollbar creditsBar;
    public GameObject bgPageButtons;
    public GameObject cgPageButtons;

    public MusicPlayBar playBar;

    public GameObject prevSongButton;
    public GameObject nextSongButton;
    public GameObject playPauseButtonImage;
    public Sprite prevSongUnhover;
    public Sprite prevSongHover;
    public Sprite nextSongUnhover;
    public Sprite nextSongHover;

    /// <summary>
    /// Every instantiated gallery slot, in the order GalleryManager returned the items;
    /// activeGallerySlots holds only the ones placed on the current page.
    /// </summary>
    private List<GameObject> galleryGameObjects = new List<GameObject>();
    private List<GameObject> activeGallerySlots = new List<GameObject>();
    private GalleryManager galleryManager;
    /// <summary>
    /// Zero-based gallery page currently shown.
    /// </summary>
    private int galleryIndex;

    private List<GameObject> musicRoomGameObjects = new List<GameObject>();
    private List<GameObject> activeMusicTracks = new List<GameObject>();
    private int musicRoomIndex;
    /// <summary>
    /// Index of the selected track in musicRoomGameObjects across all pages, not its position on a
    /// page.
    /// </summary>
    private int currentSelectedTrackIndex;

    /// <summary>
    /// Seconds played. The value is tracked here rather than read from the audio source, and it is
    /// compared against currentSongLength to end the play state.
    /// </summary>
    private float currentSongTime;
    private float currentSongLength;
    private bool isMusicPlaying;

    private GallerySlot selectedGalleryObject;
    /// <summary>
    /// Which texture of selectedGalleryObject the expanded view is showing.
    /// </summary>
    private int selectedGalleryIndex;

    private void Awake()
    {
        galleryManager = FindObjectOfType<GalleryManager>();
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime is the fixed timestep, so the counter moves in fixed
    /// steps; once it reaches the clip length, playback is marked stopped and the button shows play
    /// again.
    /// </summary>
    private void FixedUpdate()
    {
        if (isMusicPlaying)
        {
            currentSongTime += Time.deltaTime;
            playBar.UpdateMinigameBarCurrentTime(currentSongTime);
            if (currentSongTime >= currentSongLength)
            {
                isMusicPlaying = false;
                SwitchPlayButton(false);
            }
        }
    }

    public void OpenExtras()
    {
        // Cleared first, so opening extras again leaves one CloseExtras listener.
        returnButton.onClick.RemoveAllListeners();
        returnButton.onClick.AddListener(CloseExtras);
        extrasMenu.SetActive(true);
    }

    public void CloseExtras()
    {
        // All asset bundles are unloaded before the menu hides, and Resources.UnloadUnusedAssets
        // then frees assets nothing references any longer.
        AssetBundleLoader bundleLoader = FindObjectOfType<AssetBundleLoader>();
        bundleLoader.UnloadAllAssetBundles();
        extrasMenu.SetActive(false);
        Resources.UnloadUnusedAssets();
    }

    public void OpenCredits()
    {
        extrasOptionsMenu.SetActive(false);
        creditsMenu.SetActive(true);
        returnButton.onClick.RemoveAllListeners();
        returnButton.onClick.AddListener(CloseCredits);
    }

    public void CloseCredits()
    {
        creditsMenu.SetActive(false);
        extrasOptionsMenu.SetActive(true);
        returnButton.onClick.RemoveAllListeners();
        returnButton.onClick.AddListener(CloseExtras);
        // Puts the credits scrollbar back at 0, so the credits reopen from the same position.
        creditsBar.value = 0;
    }

    public void OpenMusicRoom()
    {
        TitleScreenMusic titleScreenMusicScript = FindObjectOfType<TitleScreenMusic>();
        // The title music fades out while the music room is open, and CloseMusicRoom fades it back
        // in.
        titleScreenMusicScript.StartFadeOut();
        PopulateMusicRoom();
        
        extrasOptionsMenu.SetActive(false);
        musicRoomMenu.SetActive(true);
        returnButton.onClick.RemoveAllListeners();
        returnButton.onClick.AddListener(CloseMusicRoom);

        // The room opens on page 0, so the previous-page button is hidden; the next-page button
        // keeps the state CloseMusicRoom left it in.
        musicRoomPreviousPageButton.SetActive(false);
        playBar.SetProgressBarMin();
    }

    public void CloseMusicRoom()
    {
        TitleScreenMusic titleScreenMusicScript = FindObjectOfType<TitleScreenMusic>();
        titleScreenMusicScript.StartFadeIn();
        // Clearing the name and setting the play icon leaves the player bar blank for the next
        // visit; DestroyMusicRoom below stops the selected track before removing every track.
        trackName.text = string.Empty;
        SwitchPlayButton(false);

        extrasOptionsMenu.SetActive(true);
        musicRoomMenu.SetActive(false);
        DestroyMusicRoom();
        returnButton.onClick.RemoveAllListeners();
        returnButton.onClick.AddListener(CloseExtras);

        // Both page buttons are shown again on close, and the open methods then hide the
        // previous-page button, so each visit starts from the same button state.
        musicRoomNextPageButton.SetActive(true);
        musicRoomPreviousPageButton.SetActive(true);

        currentSongLength = 0f;
        currentSongTime = 0f;
        isMusicPlaying = false;
    }

    public void OpenBGGallery()
    {
        galleryMenu.SetActive(true);
        PopulateGallery(false);
        extrasOptionsMenu.SetActive(false);
        galleryLabel.sprite = BGGalleryLabel;
        returnButton.onClick.RemoveAllListeners();
        returnButton.onClick.AddListener(CloseBGGallery);

        galleryPreviousPageButton.SetActive(false);
        bgPageButtons.SetActive(true);

        // Marks the page-0 diamond among the background gallery's page buttons as selected.
        bgPageButtons.GetComponentsInChildren<GalleryPageButton>().FirstOrDefault(g => g.pageNumber == 0).SetClick();
    }

    public void CloseBGGallery()
    {
        extrasOptionsMenu.SetActive(true);
        galleryMenu.SetActive(false);
        DestroyGallery();
        returnButton.onClick.RemoveAllListeners();
        returnButton.onClick.AddListener(CloseExtras);

        galleryNextPageButton.SetActive(true);
        galleryPreviousPageButton.SetActive(true);

        bgPageButtons.SetActive(false);
    }

    public void OpenCGGallery()
    {
        PopulateGallery(true);
        extrasOptionsMenu.SetActive(false);
        galleryLabel.sprite = CGGalleryLabel;
        galleryMenu.SetActive(true);
        returnButton.onClick.RemoveAllListeners();
        returnButton.onClick.AddListener(CloseCGGallery);

        galleryPreviousPageButton.SetActive(false);
        cgPageButtons.SetActive(true);

        cgPageButtons.GetComponentsInChildren<GalleryPageButton>().FirstOrDefault(g => g.pageNumber == 0).SetClick();
    }

    public void CloseCGGallery()
    {
        extrasOptionsMenu.SetActive(true);
        galleryMenu.SetActive(false);
        DestroyGallery();
        returnButton.onClick.RemoveAllListeners();
        returnButton.onClick.AddListener(CloseExtras);

        galleryNextPageButton.SetActive(true);
        galleryPreviousPageButton.SetActive(true);

        cgPageButtons.SetActive(false);
    }

    public void ClickDiscordButton()
    {
        Application.OpenURL(discordURL);
    }

    public void ClickPatreonButton()
    {
        Application.OpenURL(patreonURL);
    }

    public void PopulateGallery(bool isCGGallery)
    {
        // Each item returned becomes one slot, with locked items included, since each item's
        // isUnlocked is copied onto its slot. Item i uses GalleryManager's i-th slot object when
        // one exists and gallerySlotPrefab otherwise; for example, 8 items and 5 slot objects give
        // items 5 to 7 the generic prefab.
        List<GalleryItem> unlockedImages = galleryManager.GetUnlockedImages(isCGGallery);

        List<GameObject> galleryObjectList;
        if (isCGGallery)
        {
            galleryObjectList = galleryManager.cgGallerySlots;
        }
        else
        {
            galleryObjectList = galleryManager.gallerySlots;
        }

        for (int i = 0; i < unlockedImages.Count; i++)
        {
            GalleryItem imageItem = unlockedImages[i];
            GameObject galleryToUse = gallerySlotPrefab;
            if (i < galleryObjectList.Count)
            {
                galleryToUse = galleryObjectList[i];
            }

            // Slots are created under extrasMenu and hidden; PlaceGallerySlotsForPage reparents
            // and shows only the ones for the current page.
            GameObject newGalleryObject = Instantiate(galleryToUse, extrasMenu.transform);
            GallerySlot gallerySlot = newGalleryObject.GetComponent<GallerySlot>();
            gallerySlot.SetIsUnlocked(imageItem.isUnlocked);
            gallerySlot.unlockKey = imageItem.unlockKey;
            gallerySlot.isCG = isCGGallery;

            galleryGameObjects.Add(newGalleryObject);
            Image galleryImage = newGalleryObject.GetComponentInChildren<Image>();
            newGalleryObject.SetActive(false);
        }

        
        PlaceGallerySlotsForPage(0);
    }

    /// <summary>
    /// Page p starts at item p*6, and a page past the end wraps to page 0: with 13 items, page 3
    /// would start at 18 &gt;= 13, so page 0 is shown. The slots on screen unload their images and
    /// hide before the new page's slots load theirs, so only one page of images is held at a time.
    /// Placement stops when items run out, so a last page can fill fewer locations; with 13 items,
    /// page 2 holds just one slot.
    /// </summary>
    public void PlaceGallerySlotsForPage(int pageIndex)
    {
        galleryIndex = pageIndex;
        int actualIndex = pageIndex * 6;
        if (actualIndex >= galleryGameObjects.Count)
        {
            galleryIndex = 0;
            actualIndex = 0;
        }

        foreach (GameObject galleryObject in activeGallerySlots)
        {
            GallerySlot gallerySlot = galleryObject.GetComponent<GallerySlot>();
            gallerySlot.UnloadImages();
            galleryObject.SetActive(false);
        }
        activeGallerySlots.Clear();

        foreach (GameObject galleryLocation in gallerySlotLocations)
        {
            if (actualIndex >= galleryGameObjects.Count)
            {
                break;
            }

            GameObject galleryObject = galleryGameObjects[actualIndex];
            Image galleryObjectImage = galleryObject.GetComponentInChildren<Image>();
            GallerySlot gallerySlot = galleryObject.GetComponent<GallerySlot>();
            gallerySlot.LoadImages();
            galleryObject.transform.SetParent(galleryLocation.transform);
            galleryObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            galleryObject.SetActive(true);
            activeGallerySlots.Add(galleryObject);

            actualIndex++;

            // An unlocked slot shows its first texture, and a locked slot shows the shared locked
            // sprite.
            if (gallerySlot.isUnlocked)
            {
                galleryObjectImage.sprite = gallerySlot.textures[0];
            }
            else
            {
                galleryObjectImage.sprite = lockedGalleryImage;
            }
        }
    }

    public void LoadNextGalleryPage()
    {
        // After placement, galleryIndex is the page actually shown, which is 0 if the request
        // wrapped. The next button hides when the following page would start past the last item;
        // for example, with 12 items on page 1, (1+1)*6 = 12 >= 12.
        PlaceGallerySlotsForPage(galleryIndex + 1);

        int actualIndex = (galleryIndex + 1) * 6;
   
        if (actualIndex >= galleryGameObjects.Count)
        {
            galleryNextPageButton.SetActive(false);
        }

        galleryPreviousPageButton.SetActive(true);

        TogglePageDiamond(galleryIndex);
    }

    public void LoadPreviousGalleryPage()
    {
        // The previous button hides on reaching page 0. Decrementing from 0 wraps to the last
        // page, ceil(count/6)-1; for example, 13 items give ceil(2.17)-1 = 2.
        galleryIndex--;
        if (galleryIndex == 0)
        {
            galleryPreviousPageButton.SetActive(false);
        }

        if (galleryIndex < 0)
        {
            galleryIndex = (int)Mathf.Ceil(galleryGameObjects.Count / 6f) - 1;
        }

        PlaceGallerySlotsForPage(galleryIndex);

        galleryNextPageButton.SetActive(true);

        TogglePageDiamond(galleryIndex);
    }

    public void GoToGalleryPage(int index)
    {
        // The direction is worked out before placement, because PlaceGallerySlotsForPage
        // overwrites galleryIndex. A request for the page already shown returns early, so its
        // images are not unloaded and reloaded.
        bool isAfter = (index > galleryIndex);
        if (index == galleryIndex)
        {
            return;
        }

        PlaceGallerySlotsForPage(index);

        if (isAfter)
        {
            int actualIndex = (galleryIndex + 1) * 6;

            if (actualIndex >= galleryGameObjects.Count)
            {
                galleryNextPageButton.SetActive(false);
            }

            galleryPreviousPageButton.SetActive(true);
        }
        else
        {
            if (galleryIndex == 0)
            {
                galleryPreviousPageButton.SetActive(false);
            }

            galleryNextPageButton.SetActive(true);
        }
    }

    public void PopulateMusicRoom()
    {
        // One hidden track is created per song returned. A locked track gets the name "Locked" and
        // no audio source or item.
        List<SoundTestItem> unlockedSongs = galleryManager.GetUnlockedSongs();

        foreach (SoundTestItem song in unlockedSongs)
        {
            
            GameObject newTrack = Instantiate(musicTrackPrefab, extrasMenu.transform);
            musicRoomGameObjects.Add(newTrack);
            AudioSource trackAudioSource = newTrack.GetComponent<AudioSource>();
            MusicRoomTrack musicRoomTrack = newTrack.GetComponent<MusicRoomTrack>();
            if (song.isUnlocked)
            {
                musicRoomTrack.setAudioSource(extrasAudioSource);
                musicRoomTrack.setTrackName(song.song.unlockKey);
                musicRoomTrack.item = song;
            }
            else
            {
                musicRoomTrack.setTrackName("Locked");
            }
            
            musicRoomTrack.isUnlocked = song.isUnlocked;
            newTrack.SetActive(false);
        }
        // Play/pause stays disabled until TrackSelected enables it, so it can't act before a track
        // has been chosen.
        playPauseButton.GetComponent<Button>().enabled = false;
        PlaceMusicTracksForPage(0);
    }

    /// <summary>
    /// Page p starts at track p*10 and wraps to page 0 past the end, as the gallery does. Each
    /// track other than the selected one is unselected, and a track in the sixth or a later
    /// location on the page uses the right-hand diamond. Each track shows its 1-based overall
    /// number; for example, the first track of page 1 shows 11.
    /// </summary>
    public void PlaceMusicTracksForPage(int pageIndex)
    {
        musicRoomIndex = pageIndex;
        int actualIndex = pageIndex * 10;
        if (actualIndex >= musicRoomGameObjects.Count)
        {
            musicRoomIndex = 0;
            actualIndex = 0;
        }

        foreach (GameObject track in activeMusicTracks)
        {
            track.SetActive(false);
        }
        activeMusicTracks.Clear();

        int trackIndex = 0;
        foreach (GameObject musicLocation in musicTrackLocations)
        {
            if (actualIndex >= musicRoomGameObjects.Count)
            {
                break;
            }

            GameObject musicObject = musicRoomGameObjects[actualIndex];
            MusicRoomTrack musicRoomTrack = musicObject.GetComponent<MusicRoomTrack>();
            if (actualIndex != currentSelectedTrackIndex)
            {
                musicRoomTrack.UnselectTrack();
            }

            if (trackIndex >= 5)
            {
                musicRoomTrack.UseRightDiamond();
            }

            musicRoomTrack.setNumberText((actualIndex + 1).ToString());

            musicObject.transform.SetParent(musicLocation.transform);
            musicObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            musicObject.SetActive(true);
            activeMusicTracks.Add(musicObject);

            actualIndex++;
            trackIndex++;
        }
    }

    public void LoadNextMusicRoomPage()
    {
        PlaceMusicTracksForPage(musicRoomIndex + 1);

        // The next button hides when the following page would start at or past the last track; for
        // example, with 20 tracks on page 1, (1+1)*10 = 20 >= 20.
        int actualIndex = (musicRoomIndex + 1) * 10;

        if (actualIndex >= musicRoomGameObjects.Count)
        {
            musicRoomNextPageButton.SetActive(false);
        }

        musicRoomPreviousPageButton.SetActive(true);
    }

    public void LoadPreviousMusicRoomPage()
    {
        // The previous button hides on reaching page 0, and decrementing from 0 wraps to
        // ceil(count/10)-1; for example, 25 tracks give page 2.
        musicRoomIndex--;
        if (musicRoomIndex == 0)
        {
            musicRoomPreviousPageButton.SetActive(false);
        }

        if (musicRoomIndex < 0)
        {
            musicRoomIndex = (int)Mathf.Ceil(musicRoomGameObjects.Count / 10f) - 1;
        }

        PlaceMusicTracksForPage(musicRoomIndex);

        musicRoomNextPageButton.SetActive(true);
    }

    /// <summary>
    /// Destroys every instantiated slot and empties both lists, so the next PopulateGallery starts
    /// from none; the expanded view's texture position goes back to 0.
    /// </summary>
    public void DestroyGallery()
    {
        foreach (GameObject galleryObject in galleryGameObjects)
        {
            GameObject.Destroy(galleryObject);
        }
        activeGallerySlots.Clear();
        galleryGameObjects.Clear();
        selectedGalleryIndex = 0;

        if (selectedGalleryObject != null)
        {
            GameObject.Destroy(selectedGalleryObject);
        }
    }

    public void DestroyMusicRoom()
    {
        // The selected track is stopped and its clip cleared before every track is destroyed. The
        // call indexes musicRoomGameObjects, so the list needs at least one track.
        GameObject trackObject = musicRoomGameObjects[currentSelectedTrackIndex];
        trackObject.GetComponent<MusicRoomTrack>().StopAudioSource();
        trackObject.GetComponent<MusicRoomTrack>().setAudioClip(null);
        foreach (GameObject trackObjects in musicRoomGameObjects)
        {
            GameObject.Destroy(trackObjects);
        }
        activeMusicTracks.Clear();
        musicRoomGameObjects.Clear();
        currentSelectedTrackIndex = 0;
        musicRoomIndex = 0;
    }

    /// <summary>
    /// Stops the current track, then walks forward from the next index, wrapping to 0, until it
    /// finds an unlocked track. The search gives up after 100 steps, and if it finds none the
    /// selection stays where it was.
    /// </summary>
    public void LoadNextMusicTrack()
    {
        GameObject currentTrack = musicRoomGameObjects[currentSelectedTrackIndex];
        currentTrack.GetComponent<MusicRoomTrack>().StopAudioSource();
        List<MusicRoomTrack> musicRoomTracks = new List<MusicRoomTrack>();
        foreach (GameObject trackObject in musicRoomGameObjects)
        {
            musicRoomTracks.Add(trackObject.GetComponent<MusicRoomTrack>());
        }
        int newTrackIndex = currentSelectedTrackIndex + 1;
        for (int i = 0; i < 100; i++)
        {
            if (newTrackIndex >= musicRoomTracks.Count)
            {
                newTrackIndex = 0;
            }

            MusicRoomTrack checkingTrack = musicRoomTracks[newTrackIndex];
            if (checkingTrack.isUnlocked)
            {
                currentSelectedTrackIndex = newTrackIndex;
                break;
            }

            newTrackIndex++;
        }

        // The page of the new selection is ceil(i/10 + 0.01) - 1. The 0.01 lifts exact multiples
        // of 10 onto their own page: i=10 gives ceil(1.01)-1 = 1, i=9 gives ceil(0.91)-1 = 0, and
        // i=0 gives ceil(0.01)-1 = 0.
        int currentPageIndex = (int)Mathf.Ceil((currentSelectedTrackIndex / 10f) + 0.01f) - 1;
        if (currentPageIndex <= -1)
        {
            currentPageIndex = 0;
        }

        // The page is placed again only when the new track is on another page than the one shown,
        // meaning the selection crossed a page edge.
        if (currentPageIndex != this.musicRoomIndex)
        {
            PlaceMusicTracksForPage(currentPageIndex);
        }

        // The local musicRoomIndex hides the page field and holds the track index. The selected
        // track's audio is toggled, and the local timer restarts at 0.
        int musicRoomIndex = currentSelectedTrackIndex;
        GameObject track = musicRoomGameObjects[musicRoomIndex];
        track.GetComponent<MusicRoomTrack>().ToggleAudioSource();
        currentSelectedTrackIndex = musicRoomIndex;

        currentSongTime = 0;
    }

    public void LoadPreviousMusicTrack()
    {
        GameObject currentTrack = musicRoomGameObjects[currentSelectedTrackIndex];
        MusicRoomTrack currentMusicRoomTrack = currentTrack.GetComponent<MusicRoomTrack>();
        // At 3 seconds or more into the track, Previous seeks back to the start of the current
        // track instead of moving to another track.
        if (currentMusicRoomTrack.trackAudioSource.time >= 3f)
        {
            MoveTrackAudioSource(0f);
            return;
        }

        currentTrack.GetComponent<MusicRoomTrack>().StopAudioSource();

        List<MusicRoomTrack> musicRoomTracks = new List<MusicRoomTrack>();
        foreach (GameObject trackObject in musicRoomGameObjects)
        {
            musicRoomTracks.Add(trackObject.GetComponent<MusicRoomTrack>());
        }
        // Walks backward, wrapping to the last track, until it finds an unlocked track, with the
        // same 100-step limit as LoadNextMusicTrack.
        int newTrackIndex = currentSelectedTrackIndex - 1;
        for (int i = 0; i < 100; i++)
        {
            if (newTrackIndex < 0)
            {
                newTrackIndex = musicRoomTracks.Count - 1;
            }

            MusicRoomTrack checkingTrack = musicRoomTracks[newTrackIndex];
            if (checkingTrack.isUnlocked)
            {
                currentSelectedTrackIndex = newTrackIndex;
                break;
            }

            newTrackIndex--;
        }

        int currentPageIndex = (int) Mathf.Ceil(currentSelectedTrackIndex / 10f + 0.01f) - 1;
        if (currentPageIndex <= -1)
        {
            currentPageIndex = 0;
        }

        if (currentPageIndex != this.musicRoomIndex)
        {
            PlaceMusicTracksForPage(currentPageIndex);
        }

        int musicRoomIndex = currentSelectedTrackIndex;
        GameObject track = musicRoomGameObjects[musicRoomIndex];
        track.GetComponent<MusicRoomTrack>().ToggleAudioSource();
        currentSelectedTrackIndex = musicRoomIndex;

        currentSongTime = 0;
    }

    /// <summary>
    /// After the toggle, the button icon follows the audio source's isPlaying.
    /// </summary>
    public void ToggleCurrentTrack()
    {
        GameObject track = musicRoomGameObjects[currentSelectedTrackIndex];
        MusicRoomTrack musicRoomTrack = track.GetComponent<MusicRoomTrack>();
        musicRoomTrack.ToggleAudioSource();
        if (musicRoomTrack.trackAudioSource.isPlaying)
        {
            SwitchPlayButton(true);
        }
        else
        {
            SwitchPlayButton(false);
        }
    }

    /// <summary>
    /// currentTrack is read before currentSelectedTrackIndex is overwritten, so the timer resets
    /// only when a different track was picked; picking the same track again keeps the elapsed time.
    /// The clip length sets both the end point FixedUpdate checks and the play bar's duration.
    /// </summary>
    public void TrackSelected(GameObject trackObject, bool isPlaying)
    {
        isMusicPlaying = isPlaying;
        playPauseButton.GetComponent<Button>().enabled = true;
        GameObject currentTrack = musicRoomGameObjects[currentSelectedTrackIndex];
        currentSelectedTrackIndex = musicRoomGameObjects.IndexOf(trackObject);
        MusicRoomTrack musicRoomTrack = trackObject.GetComponent<MusicRoomTrack>();
        Text trackNameText = musicRoomTrack.trackName;
        trackName.text = trackNameText.text;

        currentSongLength = musicRoomTrack.trackClip.length;
        playBar.SetSongDuration(currentSongLength);

        if (currentTrack != trackObject)
        {
            currentSongTime = 0f;
        }

        SwitchPlayButton(isPlaying);
    }

    /// <summary>
    /// true shows the pause icon and false the play icon. The hover and unhover sprites on
    /// MouseOverButton are swapped too, so hovering matches the current icon.
    /// </summary>
    public void SwitchPlayButton(bool isSwitchToPause)
    {
        if (!isSwitchToPause)
        {
            playPauseButton.GetComponentInChildren<Image>().sprite = playButtonIdle;
            playPauseButtonImage.GetComponent<Image>().sprite = playButtonIdle;
            MouseOverButton mouseOverButton = playPauseButton.GetComponent<MouseOverButton>();
            mouseOverButton.hoverImage = playButtonHover;
            mouseOverButton.unhoverImage = playButtonIdle;
        }
        else
        {
            playPauseButton.GetComponentInChildren<Image>().sprite = pauseButtonIdle;
            playPauseButtonImage.GetComponent<Image>().sprite = pauseButtonIdle;
            MouseOverButton mouseOverButton = playPauseButton.GetComponent<MouseOverButton>();
            mouseOverButton.hoverImage = pauseButtonHover;
            mouseOverButton.unhoverImage = pauseButtonIdle;
        }
    }

    public void ClickGalleryImage(GallerySlot clickedImage)
    {
        // Opens the expanded view on the slot's first texture, which matches selectedGalleryIndex
        // 0.
        selectedGalleryObject = clickedImage;

        Sprite galleryImageSprite = clickedImage.textures[0];
        expandedGalleryImage.sprite = galleryImageSprite;
        expandedGalleryImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each click moves to the slot's next texture, and a click past the last texture closes the
    /// view and resets the index. For example, with 2 textures, the first click shows texture 1 and
    /// the second click closes.
    /// </summary>
    public void ClickExpandedGalleryImage()
    {
        selectedGalleryIndex++;
        if (selectedGalleryIndex < selectedGalleryObject.textures.Count)
        {
            expandedGalleryImage.sprite = selectedGalleryObject.textures[selectedGalleryIndex];
        }
        else
        {
            selectedGalleryIndex = 0;
            selectedGalleryObject = null;
            expandedGalleryImage.gameObject.SetActive(false);
        }
    }

    public void HideUnlockAll()
    {
        unlockAllButton.SetActive(false);
    }

    /// <summary>
    /// Searches every active GalleryPageButton in the scene, from the background and CG sets alike;
    /// only the set currently active is found, because FindObjectsOfType skips inactive objects.
    /// </summary>
    public void TogglePageDiamond(int index)
    {
        GalleryPageButton[] galleryPageButtons = FindObjectsOfType<GalleryPageButton>();
        foreach (GalleryPageButton galleryPage in galleryPageButtons)
        {
            if (galleryPage.pageNumber == index)
            {
                galleryPage.SetClick();
            }
        }
    }

    /// <summary>
    /// trackPct is a fraction of the song from 0 to 1, and the local timer is set to match; for
    /// example, 0.5 of a 200-second clip gives 100 seconds.
    /// </summary>
    public void MoveTrackAudioSource(float trackPct)
    {
        GameObject currentTrack = musicRoomGameObjects[currentSelectedTrackIndex];
        MusicRoomTrack musicRoomTrack = currentTrack.GetComponent<MusicRoomTrack>();
        musicRoomTrack.MoveAudioSource(trackPct);
        currentSongTime = currentSongLength * trackPct;
        playBar.UpdateMinigameBarCurrentTime(currentSongTime);
    }

    public void ResetCurrentSongTime()
    {
        currentSongTime = 0;
    }

    public void HoverPrevSongButton()
    {
        Image prevSongButtonImage = prevSongButton.GetComponent<Image>();
        prevSongButtonImage.sprite = prevSongHover;
    }

    public void UnhoverPrevSongButton()
    {
        MouseOverButton mouseOverButton = prevSongButton.GetComponent<MouseOverButton>();
        Image prevSongButtonImage = prevSongButton.GetComponentInChildren<Image>();
        prevSongButtonImage.sprite = prevSongUnhover;
    }

    public void HoverNextSongButton()
    {
        MouseOverButton mouseOverButton = nextSongButton.GetComponent<MouseOverButton>();
        Image nextSongButtonImage = nextSongButton.GetComponentInChildren<Image>();
        nextSongButtonImage.sprite = nextSongHover;
    }

    public void UnhoverNextSongButton()
    {
        MouseOverButton mouseOverButton = nextSongButton.GetComponent<MouseOverButton>();
        Image nextSongButtonImage = nextSongButton.GetComponentInChildren<Image>();
        nextSongButtonImage.sprite = nextSongUnhover;
    }

    /// <summary>
    /// Uses the sprites SwitchPlayButton last stored, so the hover shows the play or the pause
    /// version to match the current state.
    /// </summary>
    public void HoverPlayPauseButton()
    {
        Image playPauseButtonImage = this.playPauseButtonImage.GetComponent<Image>();
        MouseOverButton mouseOverButton = playPauseButton.GetComponent<MouseOverButton>();
        playPauseButtonImage.sprite = mouseOverButton.hoverImage;
    }

    public void UnhoverPlayPauseButton()
    {
        Image playPauseButtonImage = this.playPauseButtonImage.GetComponent<Image>();
        MouseOverButton mouseOverButton = playPauseButton.GetComponent<MouseOverButton>();
        playPauseButtonImage.sprite = mouseOverButton.unhoverImage;
    }

    /// <summary>
    /// PlayerPrefs.DeleteAll removes every stored key, not only unlock keys, so all other saved
    /// preferences are erased as well.
    /// </summary>
    public void ClearAllUnlocks()
    {
        PlayerPrefs.DeleteAll();
    }
}
