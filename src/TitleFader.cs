using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a black cover from alphaStart to alphaEnd, shows the title, then hides the cover after the
/// title fader's duration.
/// </summary>
public class TitleFader : MonoBehaviour {

    public Image blackImage;
    public GameObject titleObject;

    public float alphaStart;
    public float alphaEnd;
    public float duration;

    public UIAssetFader titleFader;

    /// <summary>
    /// Starts the title fade coroutine.
    /// </summary>
    public void StartTitleFade() {
        StartCoroutine(FadeTitle());
    }

    /// <summary>
    /// Fades out and in the title.
    /// </summary>
    /// <returns></returns>
    private IEnumerator FadeTitle () {
        //Black box fades in
        blackImage.GetComponent<CanvasRenderer>().SetAlpha(alphaStart);
        // The alpha is set before the object is activated, so the first rendered frame already
        // uses alphaStart.
        blackImage.gameObject.SetActive(true);

        blackImage.CrossFadeAlpha(alphaEnd, duration, false);

        //Wait for the black image to fade in
        yield return new WaitForSeconds(duration);

        titleObject.SetActive(true);

        //Wait for the title to load
        yield return new WaitForSeconds(titleFader.duration);

        // The cover stays up until the title's own fade has had time to finish.
        blackImage.gameObject.SetActive(false);
    }
}
