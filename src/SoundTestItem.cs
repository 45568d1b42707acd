/*
 * Pairs a music-gallery entry with its unlocked state and loads the entry's audio clip on request.
 * LoadTrackWithUnlock maps the entry's unlockKey to a file name under a fixed BGM folder in
 * Resources. It loads that file as an AudioClip and replaces the entry's musicTrack with a fresh
 * list that holds only that clip.
 */
using System.Collections.Generic;
using UnityEngine;
using Utage;

public class SoundTestItem {
    /// <summary>
    /// Carried alongside the entry for callers; LoadTrackWithUnlock loads the clip whatever this
    /// value is.
    /// </summary>
    public bool isUnlocked = false;
    public GalleryManager.MusicUnlock song;

    /// <summary>
    /// Stores both arguments as given; nothing is loaded until LoadTrackWithUnlock runs, so
    /// musicTrack keeps its earlier contents until then.
    /// </summary>
    public SoundTestItem(bool isUnlocked, GalleryManager.MusicUnlock song) {
        this.isUnlocked = isUnlocked;
        this.song = song;
    }

    public void LoadTrackWithUnlock() {
        // Resources.Load paths are relative to a Resources folder and omit the file extension, so
        // each case appends a bare asset name.
        string path = "SampleLive2D/Sound/BGM/";

        // Keys must match these titles exactly, including case, spaces and punctuation, because a
        // string switch compares ordinally.
        switch(song.unlockKey) {
            case "Travels":
                path += "BGM01-Open_Meadow_V4";
                break;
            case "Encounter":
                path += "BGM02-BattleTheme1_V5_Crystalline";
                break;
            case "Small Village":
                path += "BGM03-SmallVillage_Crystalline_V5";
                break;
            case "New Day":
                path += "BGM04-NewDayNewAdventure_Crystalline_V5";
                break;
            case "Unfolding":
                path += "BGM05-Exposition_Crystalline_NorteNo_V2";
                break;
            case "Dark Omen":
                path += "BGM06-DarkOmen_L_Crystalline_V2";
                break;
            case "Presence of a Foe":
                path += "BGM07-PresenceOfAFoe_L_Crystalline_V2";
                break;
            case "Winding Down":
                path += "BGM08-WindingDown_Crystalline_NorteNo_V2";
                break;
            case "Good Times":
                path += "BGM09-SillyGoodTimes_Crystalline_V4";
                break;
            case "Mischievous":
                path += "BGM10-Mischief_Crystalline_V3";
                break;
            case "Discourse":
                path += "BGM11-NeutralIdle_Crystalline_V3";
                break;
            case "Fun Hangout":
                path += "BGM12-FunHangout_Crystalline_V1";
                break;
            case "Love Theme":
                path += "BGM13-LoveTheme_Crystalline_V1";
                break;
            case "Carefree":
                path += "BGM14-Carefree_Crystalline_V2";
                break;
            case "In The Pocket":
                path += "BGM15-InThePocket_Crystalline_V2";
                break;
            case "Crystal Crash":
                path += "BGM16-RayCrash_Crystalline_V3";
                break;
            case "Sneaking for Clues":
                path += "BGM17-SneakingForClues_Crystalline_V2";
                break;
            case "Hardships Within":
                path += "BGM18-HardshipsWithin_Crystalline_V1";
                break;
            case "Void Sighted":
                path += "BGM19-SeriousBattleTheme_Crystalline_V2";
                break;
            case "Blossoming":
                path += "BGM20-Blossoming_Crystalline_V2";
                break;
            case "Longing":
                path += "BGM21-Longing_Crystalline_V1";
                break;
            case "Enter Broodman":
                path += "BGM22-EnterBroodman_Crystalline_V1";
                break;
            case "Water Temple":
                path += "BGM23-WaterTemple_Crystalline_V1";
                break;
            case "Tales of Gingalain":
                path += "BGM24-TalesOfGingalain_Crystalline_V1";
                break;
            case "Steps Toward Valor":
                path += "BGM25-StepsTowardValor_Crystalline_V1";
                break;
            case "Epilogue":
                path += "BGM26-Epilogue_Crystalline_V1";
                break;
            //bonus tracks
            case "To Esaria":
                path += "BGM27-To_Esaria";
                break;
            case "Crystal Skies":
                path += "BGM28-Crystal_Skies";
                break;
            case "Take Off!":
                path += "BGM29-Take_Off";
                break;
        }
        // A key with no matching case leaves path as the bare folder prefix. When nothing is found
        // at the path, Resources.Load returns null, and that null becomes the list's only entry.
        // An asset of another type makes the cast throw.
        AudioClip track = (AudioClip) Resources.Load(path);
        // A new list is made on every call, so repeated loads never stack clips; any list the
        // entry held before is replaced, not cleared.
        song.musicTrack = new List<AudioClip>();
        song.musicTrack.Add(track);
    }
}
