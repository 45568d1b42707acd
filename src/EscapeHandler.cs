/*
 * Routes the Escape key while the main game is showing or a prompt is open. With no prompt open,
 * Escape toggles the options menu, switching auto off as the menu opens and back on as it closes;
 * with a prompt open, Escape dismisses that prompt instead. Prompts register through PromptOpened,
 * OverwriteSavePromptOpened or DeleteSavePromptOpened and clear the shared state through
 * PromptClosed, so isPromptOpen and the stored prompt references decide which branch Escape takes.
 * wasAutoOn records that DisableAuto switched auto off, so ReenableAuto turns it back on only in
 * that case.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EscapeHandler : MonoBehaviour
{
    public bool isInMainGame;
    public bool isPromptOpen;
    public GameObject openPrompt;
    public GameObject mainGame;
    public GameObject optionsMenu;
    public OverwriteSavePrompt overwriteSavePrompt;
    public DeleteSavePrompt deleteSavePrompt;
    public bool wasPromptOpenThisFrame;
    public Toggle autoToggle;
    public SkipAutoButton autoButton;
    public bool wasAutoOn;

    private void Update()
    {
        // isInMainGame latches: it is set here once the main game is active, and only
        // ResetEscapeHandler clears it.
        if (mainGame.activeSelf)
        {
            isInMainGame = true;
        }

        // Escape toggles the options menu in the main game, or closes the open prompt
        if (Input.GetKeyDown(KeyCode.Escape) && (mainGame.activeSelf || isPromptOpen))
        {
            ActivateOptionsMenu();
        }

        // A new end-of-frame coroutine starts every frame; each one clears wasPromptOpenThisFrame
        // once no prompt is open.
        StartCoroutine(UpdateWasPromptOpen());
    }

    public void ActivateOptionsMenu()
    {
        if (!isPromptOpen)
        {
            // The menu's state is read before the SetActive flip below: a closed menu is about to
            // open, so auto is paused; an open menu is about to close, so auto is restored.
            if (!optionsMenu.activeSelf)
            {
                DisableAuto();
            }
            else
            {
                ReenableAuto();
            }
            optionsMenu.SetActive(!optionsMenu.activeSelf);
        }
        else
        {
            // The typed save prompts are checked before openPrompt, so a registered save prompt
            // handles the dismissal through its own ClickNo; PromptClosed then clears every
            // reference, whichever branch ran.
            if (overwriteSavePrompt != null)
            {
                overwriteSavePrompt.ClickNo();
            }
            else if (deleteSavePrompt != null)
            {
                deleteSavePrompt.ClickNo();
            }
            else
            {
                // An exit prompt's No turns auto back on
                if (openPrompt.GetComponent<ExitPrompt>() != null)
                {
                    openPrompt.GetComponent<ExitPrompt>().ClickNo();
                }
                openPrompt.SetActive(false);
            }
            
            PromptClosed();
        }
    }

    public void PromptOpened(GameObject promptOpened)
    {
        isPromptOpen = true;
        wasPromptOpenThisFrame = true;
        openPrompt = promptOpened;
    }

    public void OverwriteSavePromptOpened(OverwriteSavePrompt overwriteSavePrompt)
    {
        isPromptOpen = true;
        wasPromptOpenThisFrame = true;
        this.overwriteSavePrompt = overwriteSavePrompt;
    }

    public void DeleteSavePromptOpened(DeleteSavePrompt deleteSavePrompt)
    {
        isPromptOpen = true;
        wasPromptOpenThisFrame = true;
        this.deleteSavePrompt = deleteSavePrompt;
    }

    public void PromptClosed()
    {
        isPromptOpen = false;
        openPrompt = null;
        overwriteSavePrompt = null;
        deleteSavePrompt = null;
    }

    /// <summary>
    /// The check runs after the frame ends, so the flag stays set while a prompt remains open and
    /// is dropped only after the prompt has closed.
    /// </summary>
    public IEnumerator UpdateWasPromptOpen()
    {
        yield return new WaitForEndOfFrame();
        if (wasPromptOpenThisFrame)
        {
            if (!isPromptOpen)
            {
                wasPromptOpenThisFrame = false;
            }
        }
    }

    public void DisableOptionsMenu()
    {
        optionsMenu.SetActive(false);
    }

    /// <summary>
    /// The flag is consumed, so a second call with no DisableAuto in between leaves the toggle
    /// alone.
    /// </summary>
    public void ReenableAuto()
    {
        if (wasAutoOn)
        {
            autoToggle.isOn = true;
            wasAutoOn = false;
        }
    }

    /// <summary>
    /// wasAutoOn is set only when this call actually turned auto off, so a toggle the player had
    /// already switched off stays off after ReenableAuto.
    /// </summary>
    public void DisableAuto()
    {
        if (autoToggle.isOn)
        {
            autoToggle.isOn = false;
            wasAutoOn = true;
        }
    }

    /// <summary>
    /// Returns every prompt and auto flag and every prompt reference to its default; the scene
    /// references such as mainGame, optionsMenu and autoToggle are kept.
    /// </summary>
    public void ResetEscapeHandler()
    {
        overwriteSavePrompt = null;
        deleteSavePrompt = null;
        wasPromptOpenThisFrame = false;
        isInMainGame = false;
        isPromptOpen = false;
        wasAutoOn = false;
        openPrompt = null;
    }
}
