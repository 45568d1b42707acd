/*
 * Gives an options-menu button a hover look: pointer enter shifts it by the hover offsets,
 * switches to the hover sprite and fades it in, and pointer exit undoes each step.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionButton : MonoBehaviour {

    public Sprite unhoveredSprite;
    public Sprite hoverSprite;
    public float hoverImageOffset;
    public float hoverImageVerticalOffset;
    public OptionsMenuManager menuManager;

    public void MouseEntered()
    {
  
        // Checking the current sprite keeps repeated enter events from adding the offsets twice.
        if (GetComponent<Button>().image.sprite == unhoveredSprite)
        {
            transform.localPosition = new Vector3(transform.localPosition.x + hoverImageOffset, transform.localPosition.y + hoverImageVerticalOffset, transform.localPosition.z);
            GetComponent<Button>().image.sprite = hoverSprite;
            GetComponent<Button>().image.SetNativeSize();

            // Dropping alpha to 0.2 and cross-fading to 1 over 0.25 seconds makes each sprite swap
            // fade in; the fade follows Time.timeScale since the last argument is false.
            GetComponent<CanvasRenderer>().SetAlpha(.2f);

            GetComponent<Button>().image.CrossFadeAlpha(1.0f, .25f, false);
        }
        
    }
    public void MouseExited()
    {
        if (GetComponent<Button>().image.sprite == hoverSprite)
        {
            transform.localPosition = new Vector3(transform.localPosition.x - hoverImageOffset, transform.localPosition.y - hoverImageVerticalOffset, transform.localPosition.z);
            GetComponent<Button>().image.sprite = unhoveredSprite;
            GetComponent<Button>().image.SetNativeSize();

            GetComponent<CanvasRenderer>().SetAlpha(.2f);

            GetComponent<Button>().image.CrossFadeAlpha(1.0f, .25f, false);
        }
    }

    void OnEnable()
    {
        // If disabled while hovered, restore the unhovered sprite and undo the offset so the next
        // enter starts from the rest position.
        if (GetComponent<Button>().image.sprite != unhoveredSprite)
        {
            GetComponent<Button>().image.sprite = unhoveredSprite;
            transform.localPosition = new Vector3(transform.localPosition.x - hoverImageOffset, transform.localPosition.y - hoverImageVerticalOffset, transform.localPosition.z);
        }
               
        GetComponent<Button>().image.SetNativeSize();
    }
}
