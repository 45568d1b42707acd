/*
 * Toggles the options menu's active state on each click, then calls the escape handler's
 * DisableAuto.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButton : MonoBehaviour
{
    [SerializeField]
    GameObject optionsMenu;

    public EscapeHandler escapeHandler;

    public void OnClick()
    {
        optionsMenu.SetActive(!optionsMenu.activeSelf);
        escapeHandler.DisableAuto();
    }
}
