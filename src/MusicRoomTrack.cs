/*
 * Drives one track row in the music room: hover and selection styling, a left or right layout, and
 * a single button that plays or pauses its clip on a shared AudioSource. A locked track ignores
 * hover and clicks. The clip is fetched through its SoundTestItem on first play. The row makes
 * itself the only selected track by unselecting every other MusicRoomTrack in the scene. After
 * each toggle it tells ExtrasUI which track is selected and whether it is playing.
 */
using UnityEngine;
using UnityEngine.UI;
using Utage;

public class MusicRoomTrack : MonoBehaviour
{
    public Text numberText;
    public Text trackName;
    
    public AudioSource trackAudioSource;

    public AudioClip trackClip;

    public bool isUnlocked;

    public GameObject diamond;

    public GameObject diamondParent;
    public GameObject leftDiamondLoc;
    public GameObject rightDiamondLoc;

    public GameObject leftTextLoc;
    public GameObject rightTextLoc;

    public GameObject trackButton;
    public GameObject trackButtonRightLoc;

    public SoundTestItem item;

    /// <summary>
    /// The selected state; while it is set, hover and unhover leave the styling alone.
    /// </summary>
    private bool isClicked;

    public void setNumberText(string newNumberText)
    {
        numberText.text = newNumberText;
    }
    
    public void setTrackName(string newTrackName)
    {
        trackName.text = newTrackName;
    }

    public void setAudioSource(AudioSource source)
    {
        this.trackAudioSource = source;
    }

    public void setAudioClip(AudioClip clip)
    {
        this.trackClip = clip;
    }

    /// <summary>
    /// Toggles if music starts/stops in one button
    /// </summary>
    public void ToggleAudioSource()
    {
        if(isUnlocked == true)
        {
            if (trackClip == null)
            {
                // The clip is fetched only on first play, while trackClip is still null.
                LoadTrack();
            }
            UnclickOtherTracks();
            SelectTrack();
            // Switching to a different clip restarts at 0, while the same clip keeps its position,
            // which lets a second press resume after a pause.
            if (trackAudioSource.clip != trackClip)
            {
                trackAudioSource.clip = trackClip;
                trackAudioSource.time = 0;
            }

            var isTrackPlaying = trackAudioSource.isPlaying;
            if (!isTrackPlaying)
            {
                trackAudioSource.Play();
                // Example: a 180-second clip paused at 179 seconds restarts from 0 because 179 is
                // past 178, and ExtrasUI is told to reset its displayed time.
                if (trackAudioSource.time >= trackClip.length - 2)
                {
                    trackAudioSource.time = 0;
                    ExtrasUI extras = FindObjectOfType<ExtrasUI>();
                    extras.ResetCurrentSongTime();
                }
            }
            else
            {
                trackAudioSource.Pause();
            }

            // Reported after play or pause, so ExtrasUI receives the new playing state.
            SetSelectedTrack();
        }
    }
    public void StopAudioSource()
    {
        if (trackAudioSource != null)
        {
            trackAudioSource.Stop();
            // Clearing the clip makes the next toggle see a different clip and start over from 0.
            trackAudioSource.clip = null;
        }
    }

    public void SetSelectedTrack()
    {
        ExtrasUI extras = FindObjectOfType<ExtrasUI>();
        extras.TrackSelected(this.gameObject, trackAudioSource.isPlaying);
    }

    public void DisplayHoverImage()
    {
        if (isUnlocked)
        {
            if (!this.isClicked)
            {
                MouseOverButton button = diamond.GetComponent<MouseOverButton>();
                Sprite newSprite = button.hoverImage;
                diamond.GetComponent<Image>().sprite = newSprite;

                // The same colour SelectTrack uses, so hovering previews the selected look.
                this.trackName.color = new Color(0.988f, 0.953f, 0.196f);
            }
        }
    }

    public void HideHoverImage()
    {
        if (isUnlocked)
        {
            if (!this.isClicked)
            {
                MouseOverButton button = diamond.GetComponent<MouseOverButton>();
                Sprite newSprite = button.unhoverImage;
                diamond.GetComponent<Image>().sprite = newSprite;

                this.trackName.color = new Color(0.996f, 0.953f, 1f);
            }
        }
    }

    public void UseRightDiamond()
    {
        diamondParent.transform.position = rightDiamondLoc.transform.position;
        this.trackName.alignment = TextAnchor.MiddleRight;
        // A pivot at the right edge anchors the text to rightTextLoc from its right side.
        this.trackName.gameObject.GetComponent<RectTransform>().pivot = new Vector2(1f, 1f);
        this.trackName.transform.position = rightTextLoc.transform.position;

        this.trackButton.transform.position = trackButtonRightLoc.transform.position;
    }

    public void UnselectTrack()
    {
        this.isClicked = false;
        MouseOverButton button = diamond.GetComponent<MouseOverButton>();
        Sprite newSprite = button.unhoverImage;
        diamond.GetComponent<Image>().sprite = newSprite;

        this.trackName.color = new Color(0.996f, 0.953f, 1f);
    }

    public void SelectTrack()
    {
        this.isClicked = true;
        MouseOverButton button = diamond.GetComponent<MouseOverButton>();
        Sprite newSprite = button.hoverImage;
        diamond.GetComponent<Image>().sprite = newSprite;

        this.trackName.color = new Color(0.988f, 0.953f, 0.196f);
    }

    public void UnclickOtherTracks()
    {
        var allTracks = FindObjectsOfType<MusicRoomTrack>();
        foreach (MusicRoomTrack track in allTracks)
        {
            if (track != this)
            {
                track.UnselectTrack();
            }
        }
    }

    //Takes in a value that represents where in the track to start at
    //1 = no music
    //0 = from beginning
    public void MoveAudioSource(float trackPct)
    {
        if(trackPct < 1f)
        {
            // Example: a 200-second clip with trackPct 0.25 starts playing at 50 seconds.
            var startingTime = trackClip.length * trackPct;
            trackAudioSource.time = startingTime;
        }
    }

    public void LoadTrack()
    {
        item.LoadTrackWithUnlock();
        // Uses only the first clip in the song's musicTrack list.
        AudioClip clip = item.song.musicTrack[0];
        this.trackClip = clip;
    }
}
