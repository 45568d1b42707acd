/*
 * Shows every image in hoverImages when CursorEnter is called, and hides them all again on
 * CursorExit by toggling their GameObjects.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonHover : MonoBehaviour {

    public Image[] hoverImages;

    public void CursorEnter() {
        foreach (Image image in hoverImages)
        {
            image.gameObject.SetActive(true);
        }
    }

    public void CursorExit() {
        foreach (Image image in hoverImages)
        {
            image.gameObject.SetActive(false);
        }
    }
}
