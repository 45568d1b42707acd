using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utage;
using System;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Drives the startup sequence: splash and version number fade out, then the white cover fades away
/// to reveal the title logo and buttons.
/// </summary>
public class SplashScreenManager : MonoBehaviour {

    public GameObject titleButtons;
    public Image whiteFade;
    public Image titleImage;
    public GameObject titleLogo;
    public UIAssetFadeOut titleFader;
    public UIAssetFadeOut splashScreenFader;
    public UIAssetFadeOut versionNumberFader;
    public Image blackScreen;
    public Sprite titleBackground;
    public GameObject loadingObject;
    public GameObject titleVideo;

    private Color startingColor;
    private bool isClickEnabled = true;
    /// <summary>
    /// Stays true until the white fade starts, so the enable and disable handlers skip the splash
    /// objects on the first run.
    /// </summary>
    private bool isStartup = true;
    private bool isFadeFinished;
    private float timer;

	// Use this for initialization
	private void Start () {
        startingColor = titleImage.color;
        StartCoroutine(EnableTitleButtons());
        LoadCompleted();
	}

    /// <summary>
    /// When the project is turned on, this method is called.
    /// </summary>
    private void OnEnable() {
        // On later enables the splash and version number have already played, so they are hidden
        // rather than faded again; the splash may already have been destroyed.
        if (!isStartup) {
            if (splashScreenFader != null)
                splashScreenFader.gameObject.SetActive(false);
            versionNumberFader.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called when the object gets deactivated, destroys the assets at the given time.
    /// </summary>
    private void OnDisable()
    {
        if (!isStartup)
        {
            // These objects may already have been destroyed by DisableWhiteImage, so the destroy
            // calls sit in a try block and any exception is ignored.
            try
            {
                //Only destroys if assets were not destroyed already
                Destroy(whiteFade.gameObject);
                Destroy(blackScreen.gameObject);
                Destroy(splashScreenFader.gameObject);
            }
            catch (Exception e)
            {
                //Do nothing
            }
        }
    }

    /// <summary>
    /// Waits for the splash screen fade to complete, then marks the fade as finished.
    /// </summary>
    /// <returns></returns>
    public IEnumerator EnableTitleButtons() {
        // The wait is the splash fader's delay plus its duration, read from the UIAssetFader on
        // the same object.
        yield return new WaitForSeconds(splashScreenFader.gameObject.GetComponent<UIAssetFader>().duration + splashScreenFader.GetComponent<UIAssetFader>().delay);

        isFadeFinished = true;
    }

    /// <summary>
    /// Fades out the splash screen, then it would fade in the title.
    /// </summary>
    private void StartWhiteFade()
    {
        //Fade out the title
        splashScreenFader.StartFadeOut();
        versionNumberFader.StartFadeOut();

        // Every fader under the loading object fades out together with the splash screen.
        UIAssetFadeOut [] fadersInLoadingObject =  loadingObject.GetComponentsInChildren<UIAssetFadeOut>();
        foreach (UIAssetFadeOut faderInLoadingObject in fadersInLoadingObject)
            faderInLoadingObject.StartFadeOut();

        //Start the coroutine to delay the title next after the fade is complete
        StartCoroutine(StartTitleFade(splashScreenFader.duration));

        isClickEnabled = false;
        // Clearing isStartup here makes later OnEnable and OnDisable calls treat the splash as
        // finished.
        isStartup = false;
    }

    /// <summary>
    /// Fade to the title background and logo.
    /// </summary>
    private void FadeInTitle() {
        //Start the fade out on the white image
        whiteFade.GetComponent<UIAssetFadeOut>().StartFadeOut();

        //Fade in the title
        titleLogo.SetActive(true);
        // The buttons wait for the white fade's delay, so they appear once the white cover starts
        // fading.
        StartCoroutine (FadeInTitleButtons());
    }

    /// <summary>
    /// After the logo is faded in, fade in the settings.
    /// </summary>
    /// <returns></returns>
    private IEnumerator FadeInTitleButtons() {
        yield return new WaitForSeconds(whiteFade.GetComponent<UIAssetFadeOut>().delay);
        titleButtons.SetActive(true);
        // The white image is destroyed only after its full fade, which is delay plus duration;
        // destroying it sooner cuts the fade short.
        StartCoroutine (DisableWhiteImage(whiteFade.GetComponent<UIAssetFadeOut>().duration + whiteFade.GetComponent<UIAssetFadeOut>().delay));
    }

    /// <summary>
    /// Coroutine to delay the title image.
    /// </summary>
    /// <param name="delay">Time in seconds before starting the title.</param>
    /// <returns></returns>
    private IEnumerator StartTitleFade(float delay) {
        //Wait for seconds
        yield return new WaitForSeconds(delay);

        FadeInTitle();
    }

    /// <summary>
    /// Coroutine to destroy the white fade, black cover and splash screen after a delay.
    /// </summary>
    /// <param name="delay">Time in seconds before destroying the images.</param>
    /// <returns></returns>
    private IEnumerator DisableWhiteImage(float delay) {
        //Wait for seconds
        yield return new WaitForSeconds(delay);
        // Any of these objects may already have been destroyed in OnDisable, so failures here are
        // ignored.
        try
        {
            //After the white fade, it destroys the white fade, black cover, and splash screen image
            Destroy(whiteFade.gameObject);
            Destroy(blackScreen.gameObject);
            Destroy(splashScreenFader.gameObject);
        }
        catch (Exception e)
        {
            //Do nothing
        }
    }

    /// <summary>
    /// Hides the black screen and starts the white fade.
    /// </summary>
    private void LoadCompleted() {
        // The black cover is hidden before the white fade starts, so it does not hide the fade.
        blackScreen.gameObject.SetActive(false);
        StartWhiteFade();
    }
}
