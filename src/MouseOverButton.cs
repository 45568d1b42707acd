/*
 * Swaps a button's image between hover and unhover sprites on pointer enter and exit, with a flag
 * that can suspend the swapping.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseOverButton : MonoBehaviour
{
    public Sprite unhoverImage;
    public Sprite hoverImage;

    Button button;

    bool isMouseOverEnabled = true;

    void Start()
    {
        button = GetComponent<Button>();
    }

    void OnEnable()
    {
        // The button is cached in Start, which runs after the first OnEnable, so the first enable
        // skips the reset.
        if(button != null)
        {
            button.image.sprite = unhoverImage;
        }
    }
    
    public void MouseEnter()
    {
        if(isMouseOverEnabled)
        {
            button.image.sprite = hoverImage;
        }
    }

    public void MouseExit()
    {
        if(isMouseOverEnabled)
        {
            button.image.sprite = unhoverImage;
        }
    }

    public void DisableMouseOver()
    {
        isMouseOverEnabled = false;
    }

    public void EnableMouseOver()
    {
        isMouseOverEnabled = true;
    }
}
