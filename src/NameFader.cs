/*
 * Fades the name-entry background, input box, title and outline in from fully transparent to
 * opaque over one second when the panel starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NameFader : MonoBehaviour
{
	public Image nameBackground;
	public InputField nameInput;
	public Image nameTitle;
	public Text nameText;
	public Text namePlaceholder;
	public Image outline;
	public TextEntryFocus textFocus;

    private void Start()
	{
		nameBackground.GetComponent<CanvasRenderer>().SetAlpha(0f);
		nameBackground.CrossFadeAlpha(1f, 1f, false);

		nameInput.GetComponent<CanvasRenderer>().SetAlpha(0f);
		nameInput.GetComponent<Image>().CrossFadeAlpha(1f, 1f, false);

		nameTitle.GetComponent<CanvasRenderer>().SetAlpha(0f);
		nameTitle.GetComponent<Image>().CrossFadeAlpha(1f, 1f, false);

		outline.GetComponent<CanvasRenderer>().SetAlpha(0f);
		outline.GetComponent<Image>().CrossFadeAlpha(1f, 1f, false);
	}

    /// <summary>
    /// Yielding a plain value resumes on the next frame, so this waits one frame, then focuses the
    /// input and shows the name text.
    /// </summary>
    IEnumerator FocusInput()
    {
        yield return 1.0f;
        textFocus.FocusOnInput();
        nameText.gameObject.SetActive(true);
    }
}
