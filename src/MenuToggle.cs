/*
 * Collapses and expands a side menu of buttons. OpenMenu shows or hides the button set, swaps the
 * toggle arrow and its hover sprites, and turns the buttons' fades off while expanded and on while
 * collapsed. isMenuOpen is flipped by every OpenMenu call, which is why callers pass the current
 * flag. OnEnable and OnDisable restore and hide the quick save, quick load, auto and skip buttons
 * around deactivation.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuToggle : MonoBehaviour {
    // Menu transform information
    public RectTransform menuRectExpanded;

    public GameObject menuButton;
    public GameObject quickSaveButton;
    public GameObject quickLoadButton;
    public GameObject logButton;
    public GameObject autoButton;
    public GameObject skipButton;

    public Image menuToggleImage;
    public Sprite menuToggleRightArrow;
    public Sprite menuToggleRightArrowHover;
    public Sprite menuToggleLeftArrow;
    public Sprite menuToggleLeftArrowHover;

    public MouseOverImage menuMouseOver;

    public UIToggleFader autoToggleFader;
    public UIToggleFader skipToggleFader;

    /// <summary>
    /// True while the button set is shown.
    /// </summary>
    public bool isMenuOpen;

    /// <summary>
    /// When enabled in the collapsed state, runs the collapse again so the arrow, fades and hidden
    /// buttons match the flag.
    /// </summary>
    void OnEnable () {
        if (!isMenuOpen)
        {
            OpenMenu(true);
            // OpenMenu just flipped the flag to true, so it is reset here to keep recording the
            // collapsed state.
            isMenuOpen = false;
        }
        else
        {
            // Expanded: restore the four buttons that OnDisable hid.
            quickSaveButton.SetActive(true);
            quickLoadButton.SetActive(true);
            autoButton.SetActive(true);
            skipButton.SetActive(true);
        }        
	}

    /// <summary>
    /// The menu and log buttons are left as they are.
    /// </summary>
    void OnDisable()
    {
        quickSaveButton.SetActive(false);
        quickLoadButton.SetActive(false);
        autoButton.SetActive(false);
        skipButton.SetActive(false);
    }
	
    /// <summary>
    /// Passing the current flag makes this a toggle: false expands, true collapses.
    /// </summary>
    public void OnClick()
    {
        OpenMenu(isMenuOpen);
        if (isMenuOpen)
        {
        }
        else
        {
            // Just collapsed: turn hover back on for the toggle's MouseOverImage and apply its
            // entered state.
            menuMouseOver.EnableMouseOver();
            menuMouseOver.MouseEnter();
        }
    }

    /// <summary>
    /// The parameter means the menu is being closed: true hides the six buttons and the expanded
    /// panel, false shows them.
    /// </summary>
    void OpenMenu(bool isOpen)
    {
        menuButton.SetActive(!isOpen);
        quickSaveButton.SetActive(!isOpen);
        quickLoadButton.SetActive(!isOpen);
        logButton.SetActive(!isOpen);
        autoButton.SetActive(!isOpen);
        skipButton.SetActive(!isOpen);

        if (!isOpen)
        {
            menuRectExpanded.gameObject.SetActive(true);
            menuToggleImage.sprite = menuToggleRightArrow;
            SwitchToggleImageSprites(isOpen);
            menuToggleImage.SetNativeSize();

            DisableButtonFades();
        }
        else
        {
            menuRectExpanded.gameObject.SetActive(false);
            menuToggleImage.sprite = menuToggleLeftArrow;
            SwitchToggleImageSprites(isOpen);
            menuToggleImage.SetNativeSize();

            EnableButtonFades();
        }

        isMenuOpen = !isMenuOpen;
    }

    /// <summary>
    /// Keeps the hover and unhover sprites matched to the arrow just set, so hovering shows the
    /// same direction.
    /// </summary>
    void SwitchToggleImageSprites(bool isOpen)
    {
        MouseOverImage mouseOverImage = menuToggleImage.gameObject.GetComponent<MouseOverImage>();
        if (isOpen)
        {
            mouseOverImage.SetHoverImage(menuToggleLeftArrowHover);
            mouseOverImage.SetUnhoverImage(menuToggleLeftArrow);            
        }
        else
        {
            mouseOverImage.SetHoverImage(menuToggleRightArrowHover);
            mouseOverImage.SetUnhoverImage(menuToggleRightArrow);
        }
    }

    /// <summary>
    /// Called on collapse; the auto and skip faders are looked up in children of those buttons.
    /// </summary>
    public void EnableButtonFades()
    {
        quickSaveButton.GetComponent<UIAssetFader>().SetIsFadeEnabled(true);
        quickLoadButton.GetComponent<UIAssetFader>().SetIsFadeEnabled(true);
        logButton.GetComponent<UIAssetFader>().SetIsFadeEnabled(true);
        menuButton.GetComponent<UIAssetFader>().SetIsFadeEnabled(true);

        autoToggleFader.GetComponent<UIToggleFader>().SetIsFadeEnabled(true);
        autoButton.GetComponentInChildren<UIAssetFader>().SetIsFadeEnabled(true);
       
        skipToggleFader.GetComponent<UIToggleFader>().SetIsFadeEnabled(true);
        skipButton.GetComponentInChildren<UIAssetFader>().SetIsFadeEnabled(true);

    }

    public void DisableButtonFades()
    {
        quickSaveButton.GetComponent<UIAssetFader>().SetIsFadeEnabled(false);
        quickLoadButton.GetComponent<UIAssetFader>().SetIsFadeEnabled(false);
        logButton.GetComponent<UIAssetFader>().SetIsFadeEnabled(false);
        menuButton.GetComponent<UIAssetFader>().SetIsFadeEnabled(false);

        autoToggleFader.GetComponent<UIToggleFader>().SetIsFadeEnabled(false);
        autoButton.GetComponentInChildren<UIAssetFader>().SetIsFadeEnabled(false);

        skipToggleFader.GetComponent<UIToggleFader>().SetIsFadeEnabled(false);
        skipButton.GetComponentInChildren<UIAssetFader>().SetIsFadeEnabled(false);
    }
}
