/*
 * Fades in a toggle's visuals when enabled while the toggle is on and fades are enabled, or
 * through StartFade. InitiateFade sets alpha to alphaStart, waits delay seconds, then cross-fades
 * to alphaEnd over duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIToggleFader : MonoBehaviour
{

    public float alphaStart;
    public float alphaEnd;
    public float duration;
    public float delay;

    public Toggle toggle;

    private bool isStartUp = true;
    private bool isFadeEnabled = true;

    //When gameobject gets called
    private void OnEnable()
    {
        if(toggle.isOn && isFadeEnabled) {
            StartCoroutine(InitiateFade ());
        }
    }

    public IEnumerator InitiateFade()
    {
        // The toggle's graphic is switched off until the end of the frame and back on before the
        // alpha is set.
        toggle.graphic.enabled = false;
        yield return new WaitForEndOfFrame();
        toggle.graphic.enabled = true;

        GetComponent<CanvasRenderer>().SetAlpha(alphaStart);

        yield return new WaitForSeconds(delay);

        GetComponent<UnityEngine.UI.Graphic>().CrossFadeAlpha(alphaEnd, duration, false);

        isStartUp = false;
    }

    public void StartFade()
    {
        // isStartUp clears only once a fade reaches its cross-fade, so StartFade then does
        // nothing; a call during a running fade starts a second one.
        if (isStartUp)
        {
            StartCoroutine(InitiateFade());
        }
    }

    /// <summary>
    /// Sets if the fade is enabled.
    /// </summary>
    /// <param name="isFadeEnabled"></param>
    public void SetIsFadeEnabled(bool isFadeEnabled) {
        this.isFadeEnabled = isFadeEnabled;
    }
}
