/*
 * Drives one page-selector diamond in the gallery. Clicking asks ExtrasUI to show its page and
 * makes it the only selected diamond by resetting every other GalleryPageButton in the scene.
 * Hover swaps sprites only while the diamond is not selected, so a selected diamond keeps its
 * clicked look.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalleryPageButton : MonoBehaviour
{
    public int pageNumber;
    public Sprite clickedDiamond;
    public Sprite unclickedDiamond;
    public bool isClicked;
    public Image diamondImage;

    private ExtrasUI extrasMenu;

    private void Awake()
    {
        extrasMenu = FindObjectOfType<ExtrasUI>();
    }

    public void ClickPageDiamond()
    {
        // The others are reset before this one is marked, so this diamond ends as the only
        // selected one.
        UnclickOtherPages();
        extrasMenu.GoToGalleryPage(pageNumber);
        isClicked = true;
        diamondImage.sprite = clickedDiamond;
    }

    public void HoverDiamond()
    {
        if(isClicked == false)
        {
            diamondImage.sprite = clickedDiamond;
        }
    }

    public void UnhoverDiamond()
    {
        if (isClicked == false)
        {
            diamondImage.sprite = unclickedDiamond;
        }
    }

    public void UnclickDiamond()
    {
        isClicked = false;
        diamondImage.sprite = unclickedDiamond;
    }

    public void UnclickOtherPages()
    {
        var allDiamonds = FindObjectsOfType<GalleryPageButton>();
        foreach (GalleryPageButton button in allDiamonds)
        {
            if (button != this)
            {
                button.UnclickDiamond();
            }
        }
    }

    /// <summary>
    /// Marks this page selected without asking ExtrasUI to change page.
    /// </summary>
    public void SetClick()
    {
        isClicked = true;
        diamondImage.sprite = clickedDiamond;
        UnclickOtherPages();
    }
}
