/*
 * Records which gallery images and music tracks the player has unlocked. Each one is stored as a
 * PlayerPrefs integer: 0 means unlocked, and a missing key reads back as -1 and counts as locked.
 * Image keys are the unlockKey itself, and music keys are "Music" plus the unlockKey, so the two
 * kinds never share a key. Utage scenario commands call the public unlock methods, and the extras
 * menu reads the state back through GetUnlockedImages and GetUnlockedSongs. It also pauses the
 * scenario for an end video and resumes it after a fade, so PlayEndVideo must run before
 * ResumeFromEndVideo.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utage;

/// <summary>
/// Pairs an unlock key with whether its PlayerPrefs value marked it unlocked, as built by
/// GetUnlockedImages.
/// </summary>
public class GalleryItem
{
    public bool isUnlocked;
    public string unlockKey;

    public GalleryItem(bool isUnlocked, string unlockKey)
    {
        this.isUnlocked = isUnlocked;
        this.unlockKey = unlockKey;
    }
}

public class GalleryManager : MonoBehaviour
{
    /// <summary>
    /// One inspector entry per unlockable image set; chapterIndex groups entries so
    /// UnlockForPreviousChapters can unlock whole earlier chapters at once.
    /// </summary>
    [System.Serializable]
    public class GalleryUnlock
    {
        public string unlockKey;
        public int chapterIndex;
        public List<Sprite> spriteList;
    }

    [System.Serializable]
    public class MusicUnlock
    {
        public string unlockKey;
        public List<AudioClip> musicTrack;
    }

    [System.Serializable]
    public class SpriteListWrapper
    {
        public List<Texture> variants;
    }

    [System.Serializable]
    public class AudioListWrapper
    {
        public List<AudioClip> soundList;
    }

    /// <summary>
    /// Background and CG entries live in separate lists, and the isCG flag read from commands picks
    /// between them.
    /// </summary>
    public List<GalleryUnlock> bgsByEpisode = new List<GalleryUnlock>();

    public List<GalleryUnlock> cgsByEpisode = new List<GalleryUnlock>();

    public List<MusicUnlock> musicUnlocks = new List<MusicUnlock>();

    /// <summary>
    /// Inspector switches that are read once, in Start.
    /// </summary>
    public bool clearGalleryData;
    public bool unlockAllCG;
    public bool unlockAllBG;
    public bool unlockAllMusic;

    public List<GameObject> gallerySlots;
    public List<GameObject> cgGallerySlots;

    public GameObject endVideo;

    public Utage.AdvEngine engine;

    public GameObject videoParent;
    public GameObject videoFader;

    private GameObject instantiatedVideo;

    // Start is called before the first frame update
    void Start()
    {
        // Default tracks are unlocked after the optional clear, so they stay unlocked.
        if (clearGalleryData)
        {
            // DeleteAll wipes every PlayerPrefs key in the project, not only the gallery and music
            // unlocks.
            ClearPlayerPrefs();
        }
        HandleDefaultUnlocks();

        if (unlockAllCG)
        {
            // The unlock-all methods never read their command, so null is passed here.
            UnlockAllCG(null);
        }

        if (unlockAllBG)
        {
            UnlockAllBG(null);
        }

        if (unlockAllMusic)
        {
            UnlockAllMusic(null);
        }
    }

    void Update()
    {
        
    }

    public void UnlockGalleryItem(Utage.AdvCommandSendMessageByName command)
    {
        // Arg3 names the key to unlock; when Arg5 is omitted the CG list is searched.
        string unlockString = command.ParseCellOptional(AdvColumnName.Arg3, "arg3");
        int chapterIndex = command.ParseCellOptional(AdvColumnName.Arg4, 0);
        bool isCG = command.ParseCellOptional<bool>(AdvColumnName.Arg5, true);

        List<GalleryUnlock> unlockList;

        if (isCG)
        {
            unlockList = cgsByEpisode;
        }
        else
        {
            unlockList = bgsByEpisode;
        }

        // Every entry whose key matches is marked, and a key that matches nothing changes nothing.
        foreach (GalleryUnlock unlock in unlockList)
        {
            if (unlock.unlockKey == unlockString)
            {
                PlayerPrefs.SetInt(unlock.unlockKey, 0);
            }
        }
    }

    public void UnlockForPreviousChapters(Utage.AdvCommandSendMessageByName command)
    {
        int chapterIndex = command.ParseCellOptional(AdvColumnName.Arg3, 0);
        bool isCG = command.ParseCellOptional<bool>(AdvColumnName.Arg4, true);
        var unlockList = GetGalleryUnlocks(isCG);

        // Walks the chapters below chapterIndex down to 0, so chapterIndex 3 unlocks chapters 2, 1
        // and 0 but not 3 itself; chapterIndex 0 or less unlocks nothing.
        for(int i = chapterIndex - 1; i >= 0; i--)
        {
            var unlockuBlockList = unlockList.Where(g => g.chapterIndex == i).ToList();
            foreach (GalleryUnlock unlock in unlockuBlockList)
            {
                PlayerPrefs.SetInt(unlock.unlockKey, 0);
            }
        }
    }

    public void UnlockAllCG(Utage.AdvCommandSendMessageByName command)
    {
        foreach (GalleryUnlock unlock in cgsByEpisode)
        {
            PlayerPrefs.SetInt(unlock.unlockKey, 0);
        }
    }

    public void UnlockAllBG(Utage.AdvCommandSendMessageByName command)
    {
        foreach (GalleryUnlock unlock in bgsByEpisode)
        {
            PlayerPrefs.SetInt(unlock.unlockKey, 0);
        }
    }

    public void PlayEndVideo(Utage.AdvCommandSendMessageByName command)
    {
        // The scenario stays paused until EndVideoFade resumes it.
        engine.ScenarioPlayer.Pause();
        // The instance is kept so EndVideoFade can destroy it later.
        instantiatedVideo = Instantiate(endVideo, videoParent.transform);
        videoParent.SetActive(true);
        instantiatedVideo.GetComponent<EndVideo>().StartVideo();
    }

    private void CheckForGalleryPlayerPrefs()
    {
        var check = PlayerPrefs.GetInt(cgsByEpisode[0].unlockKey, -1);
    }

    private void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    public List<GalleryItem> GetUnlockedImages(bool isCG)
    {
        List<GalleryUnlock> unlockList;
        if (isCG)
        {
            unlockList = cgsByEpisode;
        }
        else
        {
            unlockList = bgsByEpisode;
        }
        List<GalleryItem> images = new List<GalleryItem>();
        foreach (GalleryUnlock unlock in unlockList)
        {
            bool isUnlocked = false;

            // -1 is the default for a key never written, so only an explicit 0 counts as unlocked.
            var playerPrefsInt = PlayerPrefs.GetInt(unlock.unlockKey, -1);
            if (playerPrefsInt == 0) isUnlocked = true;

            var item = new GalleryItem(isUnlocked, unlock.unlockKey);
            images.Add(item);
        }
        return images;
    }

    public void UnlockMusic(Utage.AdvCommandSendMessageByName command)
    {
        string unlockString = command.ParseCellOptional<string>(AdvColumnName.Arg3, "arg3");
        int chapterIndex = command.ParseCellOptional<int>(AdvColumnName.Arg4, 0);

        var unlockList = musicUnlocks;

        foreach (MusicUnlock unlock in unlockList)
        {
            if (unlock.unlockKey == unlockString)
            {
                // The "Music" prefix keeps a track key from colliding with an image key of the
                // same name.
                PlayerPrefs.SetInt("Music" + unlock.unlockKey, 0);
            }
        }
    }

    public void UnlockAllMusic(Utage.AdvCommandSendMessageByName command)
    {
        foreach (MusicUnlock unlock in musicUnlocks)
        {
            PlayerPrefs.SetInt("Music" + unlock.unlockKey, 0);
        }
    }

    public List<SoundTestItem> GetUnlockedSongs()
    {
        List<SoundTestItem> images = new List<SoundTestItem>();
        foreach (MusicUnlock unlock in musicUnlocks)
        {
            bool isUnlocked = false;

            var playerPrefsInt = PlayerPrefs.GetInt("Music" + unlock.unlockKey, -1);
            if (playerPrefsInt == 0) isUnlocked = true;

            // Builds one SoundTestItem per musicUnlocks entry, in list order, locked ones
            // included.
            var item = new SoundTestItem(isUnlocked, unlock);
            images.Add(item);
        }
        return images;
    }

    private List<GalleryUnlock> GetGalleryUnlocks(bool isCG)
    {
        if (isCG)
        {
            return cgsByEpisode;
        }
        else
        {
            return bgsByEpisode;
        }
    }

    public void UnlockAll()
    {
        this.UnlockAllBG(null);
        this.UnlockAllCG(null);
        this.UnlockAllMusic(null);
    }

    public void HandleDefaultUnlocks()
    {
        // Uses the same key format as UnlockMusic, so these two tracks read as unlocked in
        // GetUnlockedSongs.
        PlayerPrefs.SetInt("MusicTo Esaria", 0);
        PlayerPrefs.SetInt("MusicCrystal Skies", 0);
    }

    public void ResumeFromEndVideo()
    {
        // Runs as a coroutine because the fade must wait out its duration before the scenario
        // resumes.
        StartCoroutine(EndVideoFade());
    }

    public IEnumerator EndVideoFade()
    {
        videoFader.SetActive(true);
        // The video is removed at once while the fader covers the view.
        Destroy(instantiatedVideo);
        videoFader.GetComponent<UIAssetFadeOut>().StartFadeOut();

        // Waits for the fader's own duration, so the scenario resumes only after the fade has
        // finished.
        yield return new WaitForSeconds(videoFader.GetComponent<UIAssetFadeOut>().duration);

        engine.ScenarioPlayer.Resume();
        videoFader.SetActive(false);
        videoParent.SetActive(false);
    }
}
