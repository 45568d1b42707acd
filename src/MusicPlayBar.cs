/*
 * Shows song progress as a bar whose width is proportional to the current time over the song
 * duration. A click on the bar becomes a fraction of the track that ExtrasUI seeks to. The bar's
 * left and right screen edges are recomputed from the empty bar image in Awake and whenever the
 * screen resolution changes, so clicks still map correctly after a resize.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicPlayBar : MonoBehaviour
{
    public Image progressImage;
    public Image emptyBarImage;

    public Camera uiCamera;

    private float progressStartingWidth;

    private float songDuration;
    private float currentSongTime;

    private Vector2 resolution;

    /// <summary>
    /// Replaced in Awake by UpdateClickCoords.
    /// </summary>
    private float minClickPos = 601; //Lower Number
    private float maxClickPos = 1318; //Higher Number

    private void Awake()
    {
        this.progressStartingWidth = progressImage.GetComponent<RectTransform>().sizeDelta.x;
        UpdateClickCoords();
        resolution = new Vector2(Screen.width, Screen.height);
    }

    private void Update()
    {
        // Recomputes the edges only when the width or height differs from the last seen value.
        if(resolution.x != Screen.width || resolution.y != Screen.height)
        {
            UpdateClickCoords();
            resolution.x = Screen.width;
            resolution.y = Screen.height;
        }
    }

    public void UpdateMinigameBarCurrentTime(float currentTime)
    {
        // Times past the set duration leave the bar unchanged.
        if (currentTime > this.songDuration)
        {
            return;
        }

        this.currentSongTime = currentTime;
        // Example: a starting width of 400, a duration of 200 and a time of 50 give a ratio of
        // 0.25 and a width of 100.
        float ratio = (currentTime / this.songDuration);
        float newWidth = this.progressStartingWidth * ratio;
        progressImage.GetComponent<RectTransform>().sizeDelta = new Vector2(newWidth, progressImage.GetComponent<RectTransform>().sizeDelta.y);
    }

    public void SetProgressBarMax()
    {
        progressImage.GetComponent<RectTransform>().sizeDelta = new Vector2(this.progressStartingWidth, progressImage.GetComponent<RectTransform>().sizeDelta.y);
    }

    public void SetProgressBarMin()
    {
        progressImage.GetComponent<RectTransform>().sizeDelta = new Vector2(0, progressImage.GetComponent<RectTransform>().sizeDelta.y);
    }

    public void SetSongDuration(float songDuration)
    {
        this.songDuration = songDuration;
    }

    public void ClickPlayBar()
    {
        float mousePos = Input.mousePosition.x;

        // Example: edges at 600 and 1300 with the mouse at 950 give 0.5; clicks outside the edges
        // give values below 0 or above 1.
        float trackPct = (mousePos - minClickPos) / (maxClickPos - minClickPos);

        var extras = FindObjectOfType<ExtrasUI>();
        extras.MoveTrackAudioSource(trackPct);
    }

    private void UpdateClickCoords()
    {
        Vector3[] corners = new Vector3[4];
        emptyBarImage.GetComponent<RectTransform>().GetWorldCorners(corners);
        float minX = 0;
        float maxX = 0;
        // Takes the smallest and largest x of the four world corners, whatever order they come in.
        for (int i = 0; i < corners.Length; i++)
        {
            var corner = corners[i];
            if (i == 0)
            {
                minX = corner.x;
                maxX = corner.x;
            }

            if (corner.x > maxX)
            {
                maxX = corner.x;
            }

            if (corner.x < minX)
            {
                minX = corner.x;
            }
        }

        // Projects the world x edges through the UI camera to get screen pixel x, the same space
        // as Input.mousePosition.
        Vector3 minXCameraPos = uiCamera.WorldToScreenPoint(new Vector3(minX, 0, 0));
        Vector3 maxXCameraPos = uiCamera.WorldToScreenPoint(new Vector3(maxX, 0, 0));

        minClickPos = minXCameraPos.x;
        maxClickPos = maxXCameraPos.x;
    }
}
