/*
 * Gives QTEButtonsGame one point on the first click and marks the button clicked; QTEButtonsGame
 * later destroys clicked buttons.
 */
using UnityEngine;

public class QTEButtonScript : MonoBehaviour
{

    private bool hasBeenClicked;

    public bool HasBeenClicked
    {
        get
        {
            return hasBeenClicked;
        }
    }

    public bool overrideClickSE;
    public AudioClip SEClickOverride;

    public void ButtonClicked()
    {
        // Later clicks award nothing.
        if (!hasBeenClicked)
        {
            var qte = FindObjectOfType<QTEButtonsGame>();
            qte.AddPoint(this);
            hasBeenClicked = true;
        }
    }

    public void DestroyButton()
    {
        if (this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }

}
