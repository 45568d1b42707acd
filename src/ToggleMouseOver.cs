using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes a toggle change color upon mouse hover.
/// </summary>
public class ToggleMouseOver : MonoBehaviour {

    /// <summary>
    /// Only the visible graphic is dimmed: the checkmark when the toggle is on, the box when it is
    /// off.
    /// </summary>
    public Toggle toggle;
    public Image checkmark;
    public Image toggleImage;

    /// <summary>
    /// Change the alpha value of the toggle and checkmark on mouse enter.
    /// </summary>
    public void OnMouseEnter()
    {
        // If the toggle changes while hovered, the other image is dimmed; exit restores both.
        if (toggle.isOn)
        {
            checkmark.color = new Color(checkmark.color.r, checkmark.color.g, checkmark.color.b, 0.5f);
        }
        else
        {
            toggleImage.color = new Color(toggleImage.color.r, toggleImage.color.g, toggleImage.color.b, 0.5f);
        }
    }

    /// <summary>
    /// Change the alpha value of the toggle and checkmark on mouse exit.
    /// </summary>
    public void OnMouseExit()
    {
        if (toggle.isOn)
        {
            checkmark.color = new Color(checkmark.color.r, checkmark.color.g, checkmark.color.b, 1f);
            toggleImage.color = new Color(toggleImage.color.r, toggleImage.color.g, toggleImage.color.b, 1f);
        }
        else
        {
            toggleImage.color = new Color(toggleImage.color.r, toggleImage.color.g, toggleImage.color.b, 1f);
            checkmark.color = new Color(checkmark.color.r, checkmark.color.g, checkmark.color.b, 1f);
        }
    }
}
