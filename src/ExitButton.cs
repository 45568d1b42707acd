/*
 * Click handler that hides the options menu and shows the quit menu.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour {

    public GameObject optionsMenu;
    public GameObject quitMenu;

    public void OnClick()
    {
        optionsMenu.SetActive(false);
        quitMenu.SetActive(true);
    }
}
