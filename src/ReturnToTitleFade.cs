using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each time the title screen is re-enabled, it clears leftover title screen content and fades in
/// from black.
/// </summary>
public class ReturnToTitleFade : MonoBehaviour {

    public Image blackScreen;

    private int timesEnabled;
    private bool isFirstEnable = true;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// When the project is turned on, this method is called.
    /// </summary>
    private void OnEnable() {
        //Clear different images from the title screen we want to display
        ClearParticles();
        ClearPortrait();

        //Reset eve assets
        UnloadAssetBundles();

        // The black fade is skipped on the first two enables and runs from the third enable
        // onward.
        if (!isFirstEnable)
        {
            blackScreen.gameObject.SetActive(true);
            blackScreen.enabled = true;

            // The black screen must be active before StartFadeOut, because that method does
            // nothing while its object is inactive.
            blackScreen.GetComponent<UIAssetFadeOut>().StartFadeOut();

            StartCoroutine(DisableBlackAfterFade());
        }

        timesEnabled++;

        if (timesEnabled >= 2)
            isFirstEnable = false;
    }

    /// <summary>
    /// Called when the object gets deactivated, disables the black screen.
    /// </summary>
    private void OnDisable()
    {
        blackScreen.gameObject.SetActive(false);
        blackScreen.enabled = false;
    }

    /// <summary>
    /// Waits for the black screen to fade, then disables the black screen gameobject.
    /// </summary>
    /// <returns></returns>
    private IEnumerator DisableBlackAfterFade() {
        yield return new WaitForSeconds(blackScreen.GetComponent<UIAssetFadeOut>().delay + blackScreen.GetComponent<UIAssetFadeOut>().duration);

        blackScreen.gameObject.SetActive(false);
        blackScreen.enabled = false;
    }

    /// <summary>
    /// Clears any leftover title card particles the player has spawned on the title screen.
    /// </summary>
    private void ClearParticles()
    {
        // Each of these lookups needs exactly one manager in the scene; if none is found the call
        // throws.
        FindObjectOfType<ParticleManager>().ResetParticleManager();
    }

    /// <summary>
    /// Clears and left over title card the player has selected.
    /// </summary>
    private void ClearPortrait()
    {
        FindObjectOfType<PortraitManager>().RemovePortraitNoFade();
    }

    /// <summary>
    /// Unloads any eve asset bundles that was still loaded
    /// </summary>
    private void UnloadAssetBundles()
    {
        FindObjectOfType<AssetBundleLoader>().UnloadAllAssetBundles();
    }
}
