/*
 * Closes the options menu; MouseClick also calls the escape handler's ReenableAuto,
 * ClickDoNotReenableAuto does not.
 */
using UnityEngine;

public class OptionsMenuManager : MonoBehaviour {

    public GameObject  optionsMenu;

    public EscapeHandler escapeHandler;

    public void MouseClick()
    {
        optionsMenu.SetActive(false);
        escapeHandler.ReenableAuto();
    }
    public void ClickDoNotReenableAuto()
    {
        optionsMenu.SetActive(false);
    }
}
