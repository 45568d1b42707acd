using UnityEngine;
using Utage;

/// <summary>
/// Creates a title screen music object that plays across scenes
/// when the game starts. Contains fade ins and fade outs for the music.
/// </summary>
public class TitleScreenMusic : MonoBehaviour {

    public bool useBgmVolume;

    public float maxVolume = 1f;
    public float fadeInIncrement = 0.05f;
    public float fadeOutIncrement = 0.05f;

    /// <summary>
    /// Each fade step below runs once per FixedUpdate, so the fade speed depends on the fixed
    /// timestep. With 0.05 per step and a target of 1, the fade takes 20 steps.
    /// </summary>
    private AudioSource titleMusic;
    private bool isFadeIn;
    private bool isFadeOut;
    private AdvConfig config;
    private float finalVolume;

	// Use this for initialization
	private void Awake () {
        titleMusic = GetComponent<AudioSource>();
        config = FindObjectOfType<AdvConfig>();

        // finalVolume is computed once here, because a fade that starts before the first
        // FixedUpdate compares against it.
        CalculateVolume();
	}
	
	// Called every fixed framerate frame
	void FixedUpdate () {

		if (isFadeIn)
        {
            FadeInMusic();
        }
        else if (isFadeOut)
        {
            FadeOutMusic();
        }

        CheckConfigVolume();
	}

    public void StartFadeIn()
    {
        titleMusic.Play();
        isFadeOut = false;
        isFadeIn = true;

        // Playback restarts at volume 0 and ramps up to finalVolume.
        titleMusic.volume = 0f;
    }

    private void FadeInMusic()
    {
        titleMusic.volume += fadeInIncrement;

        // The last step can overshoot, so the volume is clamped to the target.
        if (titleMusic.volume >= finalVolume)
        {
            isFadeIn = false;
            titleMusic.volume = finalVolume;
        }
    }

    public void StartFadeOut()
    {
        isFadeIn = false;
        isFadeOut = true;
    }

    private void FadeOutMusic()
    {
        titleMusic.volume -= fadeOutIncrement;

        if (titleMusic.volume <= 0f)
        {
            isFadeOut = false;
            titleMusic.volume = 0f;
            // Playback stops only once the volume reaches 0, so a fade-in during a fade-out
            // continues the same playback.
            titleMusic.Stop();
        }
    }

    /// <summary>
    /// Calculates the final volume of the music.
    /// </summary>
    private void CalculateVolume()
    {
        float configVolume = 1f;
        if (useBgmVolume)
        {
            configVolume = config.BgmVolume;
        }

        finalVolume = maxVolume * configVolume;
    }

    /// <summary>
    /// Calculates the volume of the title screen music while
    /// checking for changes to the config volume.
    /// </summary>
    private void CheckConfigVolume()
    {
        float configVolume = 1f;
        if (useBgmVolume)
        {
            configVolume = config.BgmVolume;
        }

        // Recomputed each step so changes to the config BGM volume take effect while the music
        // plays.
        finalVolume = maxVolume * configVolume;

        //Only adjusts volume if it's not fading in or out and the final volume changed
        if (!isFadeIn && !isFadeOut && titleMusic.volume != finalVolume)
        {
            titleMusic.volume = finalVolume;
        }
    }
}
