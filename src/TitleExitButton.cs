/*
 * Opens the exit prompt on click and passes it to escapeHandler through PromptOpened.
 */
using UnityEngine;

public class TitleExitButton : MonoBehaviour {

    public GameObject exitPrompt;
    public EscapeHandler escapeHandler;

    /// <summary>
    /// Shows the exit prompt.
    /// </summary>
    public void OnClick()
    {
        exitPrompt.SetActive(true);
        escapeHandler.PromptOpened(exitPrompt);
    }
}
