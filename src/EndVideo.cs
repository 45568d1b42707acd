/*
 * Plays a non-looping clip and hands control back to the GalleryManager when it reaches its last
 * frame, or on a left click once three seconds have played and skipping is allowed.
 */
using UnityEngine;
using UnityEngine.Video;

public class EndVideo : MonoBehaviour
{

    VideoPlayer videoPlayer;
    double clipLength;

    float videoTimer;
    public bool allowSkip = true;

    void Awake()
    {
        videoTimer = 0;
        videoPlayer = gameObject.GetComponent<VideoPlayer>();
        clipLength = videoPlayer.clip.length;
        videoPlayer.isLooping = false;
    }

    private void Update()
    {

        if (Input.GetMouseButton(0)) // 0 for left click and 1 for right click
        {
            ClickVideoToSkip();
        }
    }

    private void FixedUpdate()
    {
        // The frameCount > 0 test keeps a player that has no frame count yet from counting as
        // finished.
        if (videoPlayer.frame >= (long)videoPlayer.frameCount && (long)videoPlayer.frameCount > 0)
        {
            StopVideo();
        }

        if (videoPlayer.isPlaying){
            // Time.deltaTime inside FixedUpdate gives the fixed step, so videoTimer counts played
            // seconds in steps of that size.
            videoTimer += Time.deltaTime;
        }
    }

    public void StartVideo()
    {
        videoPlayer.Play();
    }

    public void StopVideo()
    {
        GalleryManager gallery = FindObjectOfType<GalleryManager>();
        gallery.ResumeFromEndVideo();
        
    }

    public void ClickVideoToSkip(){
        if (allowSkip && videoTimer >= 3){
            StopVideo();
        }

    }
}
