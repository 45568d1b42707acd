/*
 * On every enable, fills the input field with one of two default names chosen by isFirstName, then
 * waits fadeDelay seconds and activates the field for typing.
 */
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
        inputField = GetComponent<InputField>();
        if (isFirstName)
        {
            inputField.text = "Pixel";
        }
        else
        {
            inputField.text = "Fade";
        }
        // Each enable restarts the delay, and the default name replaces any text entered earlier.
        StartCoroutine(FocusOnInput());
    }

    /// <summary>
    /// Focuses the field once fadeDelay seconds have passed.
    /// </summary>
    public IEnumerator FocusOnInput()
    {
		yield return new WaitForSeconds(fadeDelay);
        InputField inputField = GetComponent<InputField>();
        inputField.ActivateInputField();
	}
}
