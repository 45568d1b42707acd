/*
 * Click handler that hides the options menu and shows the exit-to-title menu.
 */
using UnityEngine;

public class TitleOptionsButton : MonoBehaviour {

    public GameObject optionsMenu;
    public GameObject exitToTitleMenu;

    public void OnClick()
    {
        optionsMenu.SetActive(false);
        exitToTitleMenu.SetActive(true);
    }
}
