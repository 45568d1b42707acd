using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using Utage;

/// <summary>
/// Instantiates a starting video prefab in the game at the very start. The video prefab will determine
/// which next scene to load. This script makes sure the video gets loaded when the game is turned on.
/// </summary>
public class StartingVideo : MonoBehaviour {

    public GameObject loadingCanvas;
    public bool resetStartVideoFlag;
    public GameObject startingVideo;
    public bool skipOnMac;
    public bool loadSceneAfterVideo;
    public bool isMobile;

    private VideoPlayer videoPlayer;
    private double clipLength;
    private float videoTimer;
    private bool isNextSceneLoaded;
    private bool hasClicked;
    private float sceneTimer;
    private bool isSceneLoading;
    private bool isLoadingFading;
    private float loadTimer;

	// Use this for initialization
	void Start () {
        // The video plays on every platform except the macOS player; there it plays only when
        // skipOnMac is set, and otherwise the title scene loads straight away.
        if ((Application.platform != RuntimePlatform.OSXPlayer) || skipOnMac)
        {
            GameObject videoObject = Instantiate(startingVideo, transform);
            videoPlayer = videoObject.GetComponent<VideoPlayer>();

            videoPlayer.isLooping = false;
            // A clip is required here, because the clip's length is read without a null check.
            clipLength = videoPlayer.clip.length;
            videoPlayer.Play();
        }
        else
        {
            StartCoroutine(LoadTitleSceneAsync());
        }
    }

    // Update is called once per frame
    void Update () {
		// Input is ignored for the first 3 seconds of playback, so an early key press does not
		// skip the video.
		if (Input.anyKeyDown &&  !hasClicked && videoTimer >= 3f)
        {
            ClickToSkipVideo();
        }
	}

    void FixedUpdate()
    {
        // A null player means the video never started (macOS path), so this whole block is
        // skipped.
        if (!isSceneLoading && videoPlayer != null)
        {
            // The video is treated as finished 5 frames before its last frame. frameCount is 0
            // until the clip is prepared, and that check stops an early trigger.
            if (videoPlayer.frame >= (long)(videoPlayer.frameCount - 5) && videoPlayer.frameCount > 0 && !hasClicked)
            {
                ClickToSkipVideo();
            }

            if (hasClicked && !isSceneLoading && !isLoadingFading)
            {
                EndVideo();
                isSceneLoading = true;
            }

            videoTimer += Time.deltaTime;
            sceneTimer += Time.deltaTime;

            // After a skip, the loading canvas gets 1 second to show before the video object is
            // destroyed and the scene load begins.
            if (isLoadingFading)
            {
                loadTimer += Time.deltaTime;

                if (loadTimer >= 1f)
                {
                    isLoadingFading = false;
                    Destroy(videoPlayer.gameObject);
                    EndVideo();
                    isSceneLoading = true;
                }
            }
        }
    }

    /// <summary>
    /// Stops the video from playing.
    /// Load the scene the video determines if it stops it prematurely.
    /// Called by the signal emitter in Unity. 
    /// </summary>
    public void EndVideo()
    {
        // Guards against a second scene load when both the signal emitter and FixedUpdate end the
        // video.
        if (!isSceneLoading)
        {
            videoPlayer.Stop();

            if (loadSceneAfterVideo)
            {
                isSceneLoading = true;
                StartCoroutine(LoadTitleSceneAsync());
            }
        }
    }

    /// <summary>
    /// Skips the video.
    /// </summary>
    public void ClickToSkipVideo()
    {
        loadingCanvas.SetActive(true);
        hasClicked = true;
        isLoadingFading = true;
    }

    private IEnumerator LoadTitleSceneAsync()
    {
        if (!isMobile)
        {
            // Build index 1 is used on desktop and build index 2 on mobile.
            AsyncOperation sceneLoad = SceneManager.LoadSceneAsync(1);

            yield return sceneLoad;
        }
        else
        {
            AsyncOperation sceneLoad = SceneManager.LoadSceneAsync(2);

            yield return sceneLoad;
        }
    }
}
