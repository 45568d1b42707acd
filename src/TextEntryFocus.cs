using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextEntryFocus : MonoBehaviour
{
    public float fadeDelay;
    public bool isFirstName;
    private InputField inputField;

    public void OnEnable()
    {
        // The field is cached here, but FocusOnInput looks it up again on its own.
        inputField = GetComponent<InputField>();
        // Each enable resets the field to its default name, overwriting anything typed earlier.
        if (isFirstName)
        {
            inputField.text = "Pixel";
        }
        else
        {
            inputField.text = "Fade";
        }
        StartCoroutine(FocusOnInput());
    }

    /// <summary>
    /// Yielding a float waits a single frame, not fadeDelay seconds; Unity treats unknown yield
    /// values as one frame.
    /// </summary>
    public IEnumerator FocusOnInput()
    {
		yield return fadeDelay;
        InputField inputField = GetComponent<InputField>();
        inputField.ActivateInputField();
	}
}
