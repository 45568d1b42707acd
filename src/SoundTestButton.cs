/*
 * Plays this button's clip on a loop through the AudioSource on the scene's GalleryManager, so
 * each press replaces whatever that source was playing.
 */
using UnityEngine;
using Utage;

public class SoundTestButton : MonoBehaviour {

    private GalleryManager galleryManager;

	// Use this for initialization
	void Start () {
        galleryManager = FindObjectOfType<GalleryManager>();
	}

    public void PlaySong() {
        AudioClip track = GetComponentInParent<AudioSource>().clip;
        AudioSource audioSource = galleryManager.GetComponent<AudioSource>();
        audioSource.clip = track;
        audioSource.loop = true;
        audioSource.Play();
    }
}
