/*
 * Classifies the running platform as mobile, desktop or editor, and lets the editor pose as mobile
 * or desktop through two inspector flags.
 */
using UnityEngine;

public class PlatformCheck : MonoBehaviour {
	public bool simulateMobile;
	/// <summary>
	/// Both flags can be on at once, and this one starts on, so in the editor IsDesktop returns
	/// true by default and both checks may answer true together.
	/// </summary>
	public bool simulateDesktop = true;

	public bool IsMobilePlatform() {
		bool isMobile = false;
		RuntimePlatform currPlatform = Application.platform;

		// Outside an editor the simulate flags are ignored.
		if (currPlatform == RuntimePlatform.Android ||
		    currPlatform == RuntimePlatform.IPhonePlayer ||
            (IsEditor() && simulateMobile)) {
			isMobile = true;
        }

		return isMobile;
	}

	public bool IsDesktop() {
		bool isDesktop = false;
		RuntimePlatform currPlatform = Application.platform;

		if (currPlatform == RuntimePlatform.OSXPlayer ||
		    currPlatform == RuntimePlatform.WindowsPlayer ||
            (IsEditor() && simulateDesktop)) {
			isDesktop = true;
        }

		return isDesktop;
	}

    public bool IsEditor()
    {
        bool isEditor = false;
        RuntimePlatform currPlatform = Application.platform;

        if (currPlatform == RuntimePlatform.OSXEditor ||
            currPlatform == RuntimePlatform.WindowsEditor ||
            currPlatform == RuntimePlatform.LinuxEditor)
        {
            isEditor = true;
        }

        return isEditor;
    }
}
