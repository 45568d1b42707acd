/*
 * Keeps an underline on a skip or auto button in step with the main game's skip or auto toggle,
 * checked in every Update, while also showing it on hover.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkipAutoButton : MonoBehaviour {
    public UtageUguiMainGame mainGame;
    public Image buttonUnderline;
    /// <summary>
    /// Chooses which toggle Update watches: checkSkip when true, checkAuto when false.
    /// </summary>
    public bool isSkip;

    /// <summary>
    /// Set while the watched toggle is on, so hover-out leaves the underline showing.
    /// </summary>
    private bool isToggleActive;

    Toggle toggle;

    private bool isMouseHovering;

    PlatformCheck platformCheck;

    void Start()
    {
        toggle = GetComponent<Toggle>();
        platformCheck = FindObjectOfType<PlatformCheck>();
    }

    void Update()
    {
        if (isSkip)
        {
            CheckSkip();
        } else
        {
            CheckAuto();
        }
    }

    void OnEnable()
    {
        // toggle is cached in Start, so the first enable skips this check.
        if (toggle != null && !toggle.isOn)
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
        if (!isToggleActive)
        {
            buttonUnderline.gameObject.SetActive(false);
        }
    }

    public void CheckSkip()
    {
        if (mainGame.checkSkip.isOn)
        {
            buttonUnderline.gameObject.SetActive(true);
            isToggleActive = true;
        }
        else
        {
            // An off toggle clears the underline only on mobile; elsewhere the hover handlers
            // decide, so a hovered button stays underlined.
            if (platformCheck.IsMobilePlatform())
            {
                buttonUnderline.gameObject.SetActive(false);
            }
            isToggleActive = false;
        }
    }

    public void CheckAuto()
    {
        if (mainGame.checkAuto.isOn)
        {
            buttonUnderline.gameObject.SetActive(true);
            isToggleActive = true;
        }
        else
        {
            if (platformCheck.IsMobilePlatform())
            {
                buttonUnderline.gameObject.SetActive(false);
            }
            isToggleActive = false;
        }
    }
}
