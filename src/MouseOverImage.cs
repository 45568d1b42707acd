/*
 * Swaps the sprite on this GameObject's Image between the unhover, hover and click sprites as its
 * public mouse methods are called, unless DisableMouseOver has blocked the swaps; OnEnable resets
 * it to unhover.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseOverImage : MonoBehaviour
{
    public Sprite unhoverImage;
    public Sprite hoverImage;
    public Sprite clickImage;
    public bool enableClickImage;

    private Image image;
    private bool isMouseOverEnabled = true;

    private void Start()
    {
        this.image = this.GetComponent<Image>();

    }

    private void OnEnable()
    {
        // On first activation OnEnable runs before Start, so image is still null and the reset is
        // skipped.
        if (this.image != null)
        {
            this.image.sprite = this.unhoverImage;
        }
    }

    // マウスポインタが乗った時
    public void MouseEnter()
    {
        if (isMouseOverEnabled)
        {
            this.image.sprite = this.hoverImage;
        }
    }

    // マウスポインタが離れた時
    public void MouseExit()
    {
        if (isMouseOverEnabled)
        {
            this.image.sprite = this.unhoverImage;
        }
    }

    // マウスボタンを押下時
    public void MouseDown()
    {
        // The click sprite needs both enableClickImage and mouse-over enabled.
        if (enableClickImage && isMouseOverEnabled)
        {
            this.image.sprite = this.clickImage;
        }
    }

    // マウスオーバー形状の機能を停止
    public void DisableMouseOver()
    {
        isMouseOverEnabled = false;
    }

    // マウスオーバー形状の機能を復元
    public void EnableMouseOver()
    {
        isMouseOverEnabled = true;
    }

    /// <summary>
    /// A new sprite appears only on the next enter or exit; the shown sprite stays.
    /// </summary>
    public void SetHoverImage(Sprite hoverImage)
    {
        this.hoverImage = hoverImage;
    }

    public void SetUnhoverImage(Sprite unhoverImage)
    {
        this.unhoverImage = unhoverImage;
    }
}
