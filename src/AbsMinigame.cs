/*
 * Base class for minigames, where subclasses supply display, start and end while ReturnToNovel
 * gives every one the same exit. That exit starts each UIAssetFadeOut child, disables child
 * buttons so no more clicks arrive, and passes isWin plus the longest fade time to
 * MinigameManager. isWin must be set before ReturnToNovel runs, and SkipMinigame sets it to a loss
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class AbsMinigame : MonoBehaviour 
{
    public GameObject instructionsOverlay;
    public GameObject resultsScreen;
    public RawImage minigameBackground;

    public bool isWin;

    public abstract void DisplayMinigame();
    public abstract void StartMinigame();
    public abstract void EndMinigame();

    //When players complete the minigame
    //    fadeout all assets and trigger end of minigame in minigame manager
    public void ReturnToNovel()
    {
        //Fade out effects
        var childFadeOuts = GetComponentsInChildren<UIAssetFadeOut>();
        // Starts at zero, so with no fade children the manager gets no delay; durations 0.5 and
        // 1.2 give 1.2.
        var maxDuration = 0f;
        foreach (var childFadeOut in childFadeOuts)
        {
            if(childFadeOut.duration > maxDuration){
                maxDuration = childFadeOut.duration;
            }
            childFadeOut.StartFadeOut();
        }

        var buttons = GetComponentsInChildren<Button>();
        foreach (var button in buttons)
        {
            button.enabled = false;
        }

        var minigameManager = FindObjectOfType<MinigameManager>();
        minigameManager.EndMinigame(isWin, maxDuration);
    }

    public void SkipMinigame()
    {
        instructionsOverlay.SetActive(false);
        isWin = false;
        ReturnToNovel();
    }

    public void SetBackgroundTexture(Texture backgroundTexture)
    {
        minigameBackground.texture = backgroundTexture;
    }
}
