/*
 * Shrinks a progress bar's width in proportion to currentTime over maxTime. The bar starts hidden
 * because Awake deactivates its object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinigameTimerBar : MonoBehaviour
{
    public Image progressBar;
    public Image totalBar;

    public float maxTime;
    public float currentTime;

    private float progressStartingWidth;

    private void Awake()
    {
        // The width is captured before hiding and serves as the full-time width.
        progressStartingWidth = progressBar.GetComponent<RectTransform>().sizeDelta.x;
        this.gameObject.SetActive(false);
    }

    public void UpdateMinigameBarCurrentTime(float currentTime)
    {
        if(maxTime != 0)
        {
            this.currentTime = currentTime;
            // Example: a starting width of 300, maxTime 10 and currentTime 4 give a ratio of 0.4
            // and a width of 120; a maxTime of 0 skips the update.
            float ratio = (currentTime / maxTime);
            float newWidth = this.progressStartingWidth * ratio;
            progressBar.GetComponent<RectTransform>().sizeDelta = new Vector2(newWidth, progressBar.GetComponent<RectTransform>().sizeDelta.y);
        }
    }

    public void ResetTimerBar()
    {
        progressBar.GetComponent<RectTransform>().sizeDelta = new Vector2(this.progressStartingWidth, progressBar.GetComponent<RectTransform>().sizeDelta.y);
    }
}
