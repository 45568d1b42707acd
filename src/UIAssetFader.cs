using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utage;

/// <summary>
/// This script fades in visual assets.
/// </summary>
public class UIAssetFader : MonoBehaviour {

    /// <summary>
    /// Fades from alphaStart to alphaEnd after the delay, and blocks input on this object until the
    /// fade ends.
    /// </summary>
    public float alphaStart;
    public float alphaEnd;
    public float duration;
    public float delay;

    private bool isFadeEnabled = true;

    /// <summary>
    /// Calls on the gameobject to start fade. Disables the button to prevent any interactions with the game during the fade.
    /// </summary>
    private void OnEnable()
    {
        // Objects with no CanvasRenderer are skipped, because InitiateFade needs one.
        if (isFadeEnabled && GetComponent<CanvasRenderer>() != null)
        {
            // Interaction stays off for delay plus duration, so clicks cannot land on a half-faded
            // control.
            DisableEventTriggers();
            StartCoroutine(InitiateFade());
            StartCoroutine(EnableEventTriggers());
        }
        else if (GetComponent<CanvasRenderer>() != null)
        {
            // With fades off, a fade cut short by a disable must not leave the controls off or the
            // alpha part way
            SkipFade();
            StartCoroutine(EnableEventTriggers());
        }
    }

    /// <summary>
    /// Fades in the asset.
    /// </summary>
    /// <returns></returns>
    public IEnumerator InitiateFade()
    {
        GetComponent<CanvasRenderer>().SetAlpha(alphaStart);
        yield return new WaitForSeconds(delay);

        GetComponent<UnityEngine.UI.Graphic>().CrossFadeAlpha(alphaEnd, duration, false);
    }

    /// <summary>
    /// Fades out the asset.
    /// </summary>
    /// <returns></returns>
    public IEnumerator InitiateFadeOut()
    {
        // Fade-out snaps to alphaEnd and then crosses back to alphaStart, so it reverses
        // InitiateFade.
        GetComponent<CanvasRenderer>().SetAlpha(alphaEnd);
        yield return new WaitForSeconds(delay);

        GetComponent<UnityEngine.UI.Graphic>().CrossFadeAlpha(alphaStart, duration, false);
    }


    /// <summary>
    /// Starts the fade on the gameobject.
    /// </summary>
    public void StartFade()
    {
        StartCoroutine(InitiateFade());
    }

    /// <summary>
    /// Disables the event triggers on the UI object.
    /// </summary>
    private void DisableEventTriggers()
    {
        // Only components on this object are disabled; child controls stay interactive.
        EventTrigger[] eventTriggers =  GetComponents<EventTrigger>();
        foreach (EventTrigger eventTrigger in eventTriggers)
        {
            eventTrigger.enabled = false;
        }

        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.enabled = false;
        }

        Slider slider = GetComponent<Slider>();
        if (slider != null)
        {
            slider.enabled = false;
        }

        Toggle toggle = GetComponent<Toggle>();
        if (toggle != null)
        {
            toggle.enabled = false;
        }

        UguiButtonSe buttonSe = GetComponent<UguiButtonSe>();
        if (buttonSe != null)
        {
            GetComponent<UguiButtonSe>().enabled = false;
        }
    }

    /// <summary>
    /// Enables the event triggers after delay.
    /// </summary>
    private IEnumerator EnableEventTriggers()
    {
        // enableDelay is clamped at 0, but the wait below uses delay plus duration directly.
        float enableDelay = delay + duration - 0.2f;
        if (enableDelay < 0f)
        {
            enableDelay = 0f;
        }

        // With a delay of 0.5 and a duration of 1, controls come back 1.5 seconds after enabling.
        yield return new WaitForSeconds(delay + duration);

        EventTrigger[] eventTriggers = GetComponents<EventTrigger>();
        foreach (EventTrigger eventTrigger in eventTriggers)
        {
            eventTrigger.enabled = true;
        }

        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.enabled = true;
        }

        Slider slider = GetComponent<Slider>();
        if (slider != null)
        {
            slider.enabled = true;
        }

        Toggle toggle = GetComponent<Toggle>();
        if (toggle != null)
        {
            toggle.enabled = true;
        }

        UguiButtonSe buttonSe = GetComponent<UguiButtonSe>();
        if (buttonSe != null)
        {
            GetComponent<UguiButtonSe>().enabled = true;
        }
    }

    /// <summary>
    /// Immediately skips the fade to the final alpha.
    /// </summary>
    public void SkipFade()
    {
        // The very short cross-fade replaces any running cross-fade, so it cannot pull the alpha
        // away from alphaEnd.
        GetComponent<CanvasRenderer>().SetAlpha(alphaEnd);
        GetComponent<UnityEngine.UI.Graphic>().CrossFadeAlpha(alphaEnd, 0.01f, false);
    }

    /// <summary>
    /// Sets if the fade is enabled.
    /// </summary>
    /// <param name="isFadeEnabled"></param>
    public void SetIsFadeEnabled(bool isFadeEnabled)
    {
        this.isFadeEnabled = isFadeEnabled;
    }

    /// <summary>
    /// Starts the fade out of the gameobject.
    /// </summary>
    public void StartFadeOut()
    {
        StartCoroutine(InitiateFadeOut());
    }
}
