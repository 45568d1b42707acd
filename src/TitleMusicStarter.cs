using UnityEngine;

/// <summary>
/// Ties the title music to this object's lifetime: it fades in when the object is enabled and fades
/// out when it is disabled.
/// </summary>
public class TitleMusicStarter : MonoBehaviour {

    private TitleScreenMusic titleMusic;

	// Use this for initialization
	private void Awake () {
        // A TitleScreenMusic object is required in the scene; OnEnable dereferences it without a
        // null check.
        titleMusic = FindObjectOfType<TitleScreenMusic>();
	}

    /// <summary>
    /// When the project is turned on, this method is called.
    /// </summary>
    private void OnEnable() {
        titleMusic.StartFadeIn();
    }

    /// <summary>
    /// Called when the object gets deactivated, fades out the title music.
    /// </summary>
    private void OnDisable()
    {
        titleMusic.StartFadeOut();
    }
}
