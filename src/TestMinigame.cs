/*
 * Offers a minimal minigame: StartMinigame hides the instructions and shows a win button and a
 * lose button. Their handlers set isWin and call EndMinigame, which hides both buttons and returns
 * to the novel.
 */
using UnityEngine;
using UnityEngine.UI;
using Utage;

public class TestMinigame : AbsMinigame {
    public Button winButton;
    public Button loseButton;

    public override void DisplayMinigame() {
        instructionsOverlay.SetActive(true);
    }

    public override void StartMinigame() {
        instructionsOverlay.SetActive(false);

        winButton.gameObject.SetActive(true);
        loseButton.gameObject.SetActive(true);
    }

    public override void EndMinigame() {
        winButton.gameObject.SetActive(false);
        loseButton.gameObject.SetActive(false);

        ReturnToNovel();
    }

    public void WinMinigame() {
        isWin = true;
        EndMinigame();
    }

    public void LoseMinigame() {
        isWin = false;
        EndMinigame();
    }
}
