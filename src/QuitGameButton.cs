/*
 * Quits the application when QuitGame is called, such as by a button.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitGameButton : MonoBehaviour {

    public void QuitGame()
    {
        Application.Quit();
    }

}
