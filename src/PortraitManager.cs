/*
 * Shows one portrait image for scenario commands and keeps its Resources path in save data so that
 * a loaded game restores it. AddPortrait and SwitchPortrait load the texture named in the
 * command's Arg3 cell. RemovePortrait fades the portrait out through a coroutine tracked in
 * removal. OnWrite and OnRead carry the path through IAdvCustomSaveDataIO.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utage;
using System.IO;

public class PortraitManager : MonoBehaviour, IAdvCustomSaveDataIO {
    public string SaveKey {
        get { return "PortraitManager"; }
    }

    public GameObject portraitObject;
    public RawImage portraitImage;
	public string activePortraitLoc;
    /// <summary>
    /// Non-null only while a DisablePortrait fade is pending; the coroutine clears it when it
    /// finishes.
    /// </summary>
    private Coroutine removal;

	// Use this for initialization
	void Awake () {
        portraitImage = portraitObject.GetComponent<RawImage>();
    }
	
	void Start ()
    {
        portraitObject.SetActive(false);
    }

    public void AddPortrait(AdvCommandSendMessageByName command) {
        // A removal still fading out would clear this portrait; it is cut short instead
        if (removal != null) {
            RemovePortraitNoFade();
        }
		activePortraitLoc = command.ParseCellOptional<string>(AdvColumnName.Arg3,string.Empty);
		Texture2D newPortrait = Resources.Load<Texture2D>(activePortraitLoc);
		portraitImage.texture = newPortrait;
		portraitObject.SetActive(true);
    }

    public void RemovePortrait(AdvCommandSendMessageByName command) {
		activePortraitLoc = string.Empty;
        // An inactive portrait needs no fade, so removal stays null and the current texture is
        // left in place.
        if (portraitObject.activeInHierarchy) {
            removal = StartCoroutine(DisablePortrait());
        }
    }

    public void RemovePortraitNoFade() {
        // Any removal still fading out is done by this one
        if (removal != null) {
            StopCoroutine(removal);
            removal = null;
        }
        portraitImage.texture = null;
        portraitObject.SetActive(false);
    }

    public void SwitchPortrait(AdvCommandSendMessageByName command) {
        if (removal != null) {
            RemovePortraitNoFade();
        }
		activePortraitLoc = command.ParseCellOptional<string>(AdvColumnName.Arg3,string.Empty);
		Texture2D newPortrait = Resources.Load<Texture2D>(activePortraitLoc);
		portraitImage.texture = newPortrait;

        if (!portraitObject.activeSelf) {
            portraitObject.SetActive(true);
        }
    }

    public IEnumerator DisablePortrait() {
        if (portraitObject.activeInHierarchy)
        {
            UIAssetFadeOut fader = portraitObject.GetComponent<UIAssetFadeOut>();
            fader.StartFadeOut();
            // Waits the fader's own duration, so the object is hidden only after the fade has
            // played out.
            yield return new WaitForSeconds(fader.duration);
            portraitImage.texture = null;
            portraitObject.SetActive(false);
        }
        removal = null;
    }

    public void OnClear() {

	}

    public void OnWrite(BinaryWriter writer) {
    	// A leading zero int32 precedes the path; OnRead reads and discards it, so writer and
    	// reader must stay in step.
    	writer.Write(0);
        writer.Write(activePortraitLoc);
    }

    public void OnRead(BinaryReader reader) {
        int ignore = reader.ReadInt32();
        activePortraitLoc = reader.ReadString();
        // An empty path means no portrait was showing when the game was saved, so the portrait is
        // hidden rather than left as it was before loading.
        if (!string.IsNullOrEmpty(activePortraitLoc)) {
            Texture2D newPortrait = Resources.Load<Texture2D>(activePortraitLoc);
            portraitImage.texture = newPortrait;
            portraitObject.SetActive(true);
        } else {
            activePortraitLoc = string.Empty;
            portraitImage.texture = null;
            portraitObject.SetActive(false);
        }
    }
}
