/*
 * Turns an Escape press into a click on this object's Button and calls the EscapeHandler's
 * DisableOptionsMenu, unless that handler reports a prompt open this frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackButton : MonoBehaviour
{
    public EscapeHandler escapeHandler;

    private Button backButton;
    private float frameCounter;
    private bool wasEscHitThisFrame;
    private bool wasPromptOpenThisFrame;

    // Start is called before the first frame update
    void Start()
    {
        backButton = GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        wasEscHitThisFrame = Input.GetKeyDown(KeyCode.Escape);
        wasPromptOpenThisFrame = escapeHandler.wasPromptOpenThisFrame;

        CheckForEsc();
    }

    void CheckForEsc()
    {
        if (wasEscHitThisFrame && !wasPromptOpenThisFrame)
        {
            // frameCounter is 0 only on the first qualifying frame, so onClick fires once per
            // press; any frame without one resets it.
            if (frameCounter == 0)
            {
                backButton.onClick.Invoke();
                escapeHandler.DisableOptionsMenu();
            }
            frameCounter++;
        }
        else
        {
            frameCounter = 0;
        }
    }
}
