/*
 * Sets sound volumes on the scene's AdvEngine SoundManager: each Adjust method reads a float from
 * a scenario command's Arg3 column, defaulting to 0.1, and writes it to one volume channel. On
 * mobile the master volume is set to mobileVolume at start, and quitting puts the BGM volume back
 * to 0.1.
 */
using UnityEngine;
using Utage;

/// <summary>
/// Script used to adjust volumes on the ADV Config through scenarios. Reseting of
/// the config file is needed when the game turns off, since the config resets on startup
/// and is written in real time.
/// </summary>
public class VolumeControlManager : MonoBehaviour {

    public bool isMobile;
    public float mobileVolume = 0.7f;

	// Use this for initialization
	void Start () {
        if (isMobile)
        {
            AdjustMasterVolumeMobile();
        }
	}

    private void OnApplicationQuit()
    {
        ReturnToDefaults();
    }

    public void ReturnToDefaults()
    {
        // Only the BGM volume is reset here; the other channels keep whatever a scenario last set.
        FindObjectOfType<AdvEngine>().SoundManager.BgmVolume = 0.1f;
    }

    public void AdjustBgmVolume(AdvCommandSendMessageByName command)
    {
        // A command with 0.5 in Arg3 sets the BGM volume to 0.5; without a value it falls back to
        // 0.1.
        float volume = command.ParseCellOptional<float>(AdvColumnName.Arg3, 0.1f);
        // The engine is looked up in the scene on each call, so an AdvEngine must be present when
        // the command runs.
        FindObjectOfType<AdvEngine>().SoundManager.BgmVolume = volume;
    }

    public void AdjustAmbienceVolume(AdvCommandSendMessageByName command)
    {
        float volume = command.ParseCellOptional<float>(AdvColumnName.Arg3, 0.1f);
        FindObjectOfType<AdvEngine>().SoundManager.AmbienceVolume = volume;
    }

    public void AdjustBgmVoiceFilterVolume(AdvCommandSendMessageByName command)
    {
        float volume = command.ParseCellOptional<float>(AdvColumnName.Arg3, 0.1f);
        FindObjectOfType<AdvEngine>().SoundManager.BgmVolumeFilterOfPlayingVoice = volume;
    }

    public void AdjustSeVolume(AdvCommandSendMessageByName command)
    {
        float volume = command.ParseCellOptional<float>(AdvColumnName.Arg3, 0.1f);
        FindObjectOfType<AdvEngine>().SoundManager.SeVolume = volume;
    }

    public void AdjustMasterVolume(AdvCommandSendMessageByName command)
    {
        float volume = command.ParseCellOptional<float>(AdvColumnName.Arg3, 0.1f);
        FindObjectOfType<AdvEngine>().SoundManager.MasterVolume = volume;
    }

    public void AdjustVoiceVolume(AdvCommandSendMessageByName command)
    {
        float volume = command.ParseCellOptional<float>(AdvColumnName.Arg3, 0.1f);
        FindObjectOfType<AdvEngine>().SoundManager.VoiceVolume = volume;
    }

    public void AdjustMasterVolumeMobile() {
        // Sets the master volume to a fixed inspector value, unlike AdjustMasterVolume, which
        // reads it from a command.
        FindObjectOfType<AdvEngine>().SoundManager.MasterVolume = mobileVolume;
    }
}
