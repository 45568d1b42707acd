/*
 * Shows an underline while the pointer hovers over the button; on enable it hides the underline
 * unless the object is named Skip or Auto.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageBoxButton : MonoBehaviour {
    public Image buttonUnderline;

	public void OnEnable () {
        if (!gameObject.name.Equals("Skip") && !gameObject.name.Equals("Auto"))
        {
            buttonUnderline.gameObject.SetActive(false);
        }
    }
    public void MouseHover()
    {
        buttonUnderline.gameObject.SetActive(true);
    }

    public void MouseUnhover()
    {
        buttonUnderline.gameObject.SetActive(false);
    }
}
