/*
 * Registers its GameObject with the EscapeHandler as the open prompt while it is enabled and
 * clears the prompt state when it is disabled; No restores auto.
 */
using UnityEngine;

public class ExitPrompt : MonoBehaviour
{
    public EscapeHandler escapeHandler;

    private void OnEnable()
    {
        escapeHandler.PromptOpened(gameObject);
    }

    private void OnDisable()
    {
        escapeHandler.PromptClosed();
    }

    public void ClickNo()
    {
        escapeHandler.ReenableAuto();
    }
}
