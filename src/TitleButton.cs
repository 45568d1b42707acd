/*
 * Leaves the game for the title: deactivates the active objects named MainGame and UI and the exit
 * menu, starts the title fade, and stops all sound.
 */
using UnityEngine;

public class TitleButton : MonoBehaviour {

    public GameObject titleObject;
    public GameObject exitTitleMenuObject;
    public GameObject fadeToBlack;
    public TitleFader titleFader;
    public Utage.SoundManager soundManager;

	public void OnClick()
    {
        GameObject.Find("MainGame").SetActive(false);
        GameObject.Find("UI").SetActive(false);
        exitTitleMenuObject.SetActive(false);
        titleFader.StartTitleFade();
        soundManager.StopAll(.5f);
    }
}
