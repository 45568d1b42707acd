/*
 * Runs a timed minigame in which a letter graphic for one of six mailboxes rises from a spawn
 * point, and the player must press the matching mailbox button before the per-letter time runs
 * out. StartMinigameEasy or StartMinigameNormal picks the rule set and starts play. FixedUpdate
 * advances the timer, moves the letter and reports the remaining time to MinigameManager, and it
 * treats a timeout as a wrong press. Each press runs a coroutine that scores the press, fades the
 * letter, destroys it and draws the next one, while isLetterFading blocks further scoring until
 * then. CheckIfWin and CheckIfLose end the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuickDrawGame : AbsMinigame {
    //Rules
    [Serializable]
    public class QuickDrawGameRules {
        /// <summary>
        /// Correct presses needed; EndMinigame reports a win once correctClicks reaches this
        /// number.
        /// </summary>
        public int clicksToWin;
        /// <summary>
        /// Seconds allowed per letter. Reaching this counts as a wrong press, and the value is also
        /// the timer bar's maximum.
        /// </summary>
        public float clickSeconds;
        /// <summary>
        /// The game is lost when playerErrors goes above this value, so with 2 the third error
        /// loses.
        /// </summary>
        public int errorsAllowed;
    }

    public QuickDrawGameRules easyModeRules;
    public QuickDrawGameRules normalModeRules;
    /// <summary>
    /// Assigned by StartMinigameEasy or StartMinigameNormal and read from StartMinigame onward, so
    /// it must be set before StartMinigame is called directly.
    /// </summary>
    public QuickDrawGameRules activeRules;

    //Graphics
    public GameObject topLeftGraphic;
    public GameObject topCenterGraphic;
    public GameObject topRightGraphic;
    public GameObject botLeftGraphic;
    public GameObject botCenterGraphic;
    public GameObject botRightGraphic;

    //Buttons
    public GameObject topLeftButton;
    public GameObject topCenterButton;
    public GameObject topRightButton;
    public GameObject botLeftButton;
    public GameObject botCenterButton;
    public GameObject botRightButton;

    // Spawn Locations
    public int numberOfButtons = 6;
    public GameObject nextButtonSpawn;
    public GameObject nextButtonDisplay;

    //Audio
    public AudioClip SECorrectButtonClicked;
    public AudioClip SEWrongButtonClicked;

    // In game variables
    private float timer;
    /// <summary>
    /// Distance MoveNextButtonGraphic moves the letter on each FixedUpdate call.
    /// </summary>
    private float nextGraphicSpeed = 0.5f;
    private bool isGameStarted;
    private int correctClicks;
    /// <summary>
    /// The letter instance now on screen; ChooseNextLetter sets it together with currentBox, the
    /// mailbox it belongs to.
    /// </summary>
    private GameObject currentLetter;
    private Mailbox currentBox;
    private bool isMovingNextButton;
    private int playerErrors;
    /// <summary>
    /// Set when a press or timeout starts handling the current letter and cleared by
    /// ChooseNextLetter, so each letter is scored once.
    /// </summary>
    private bool isLetterFading;

    // Mailbox enum
    public enum Mailbox {
        TopLeft,
        TopCenter,
        TopRight,
        BotLeft,
        BotCenter,
        BotRight
    }

    // Initialize
    void Start() {
        timer = 0;
        correctClicks = 0;
        isGameStarted = false;
    }

    // Every frame
    void FixedUpdate() {
        // If the game has started, clock the timer, move the next button, and update the clock
        if (isGameStarted) {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so timer counts seconds
            // of play.
            timer += Time.deltaTime;

            // A timeout is handled as a wrong press on the letter itself, which is what gets
            // shaken. The timer restarts here even when the letter is already fading and the
            // coroutine returns without counting an error.
            if (timer >= activeRules.clickSeconds) {
                StartCoroutine(HandleIncorrectClick(currentLetter));
                timer = 0;
            }

            if (isMovingNextButton) {
                MoveNextButtonGraphic();
            }

            // Shows the time left: with clickSeconds 3 and timer 1.2, the bar gets 1.8.
            FindObjectOfType<MinigameManager>().UpdateMinigameTimer(activeRules.clickSeconds - timer);
        }
    }

    // Display the instructions
    public override void DisplayMinigame() {
        instructionsOverlay.SetActive(true);
    }

    // Game over
    public override void EndMinigame() {
        isMovingNextButton = false;
        // The result rests only on correct presses, so a game ended by errors reports isWin false
        // unless clicksToWin was also reached.
        isWin = (correctClicks >= activeRules.clicksToWin);

        ReturnToNovel();
    }

    // Start the game
    public override void StartMinigame() {
        // Sets up the timer bar with clickSeconds as its maximum before play begins.
        FindObjectOfType<MinigameManager>().InitTimerBar();
        FindObjectOfType<MinigameManager>().SetTimerMax(activeRules.clickSeconds);
        FindObjectOfType<MinigameManager>().PlayStartMinigameSoundEffect();
        instructionsOverlay.SetActive(false);
        // Setting this flag lets FixedUpdate start timing, and the first letter is drawn only
        // after the buttons are shown.
        isGameStarted = true;
        nextButtonDisplay.SetActive(true);
        DisplayButtons();
        ChooseNextLetter();
    }

    // Start easy game
    public void StartMinigameEasy() {
        activeRules = easyModeRules;

        StartMinigame();
    }

    // Start normal game
    public void StartMinigameNormal() {
        activeRules = normalModeRules;

        StartMinigame();
    }

    // One of the mailbox buttons was pressed
    public void TopLeftButtonPressed() {
        // Each handler compares its own mailbox with currentBox. A wrong press passes the
        // handler's own button, so that button is the one that shakes.
        if (currentBox == Mailbox.TopLeft) {
            StartCoroutine(HandleCorrectClick());
        } else {
            StartCoroutine(HandleIncorrectClick(topLeftButton));
        }
    }

    public void TopCenterButtonPressed() {
        if (currentBox == Mailbox.TopCenter) {
            StartCoroutine(HandleCorrectClick());
        } else {
            StartCoroutine(HandleIncorrectClick(topCenterButton));
        }
    }

    public void TopRightButtonPressed() {
        if (currentBox == Mailbox.TopRight) {
            StartCoroutine(HandleCorrectClick());
        } else {
            StartCoroutine(HandleIncorrectClick(topRightButton));
        }
    }

    public void BotLeftButtonPressed() {
        if (currentBox == Mailbox.BotLeft) {
            StartCoroutine(HandleCorrectClick());
        } else {
            StartCoroutine(HandleIncorrectClick(botLeftButton));
        }
    }

    public void BotCenterButtonPressed() {
        if (currentBox == Mailbox.BotCenter) {
            StartCoroutine(HandleCorrectClick());
        } else {
            StartCoroutine(HandleIncorrectClick(botCenterButton));
        }
    }

    public void BotRightButtonPressed() {
        if (currentBox == Mailbox.BotRight) {
            StartCoroutine(HandleCorrectClick());
        } else {
            StartCoroutine(HandleIncorrectClick(botRightButton));
        }
    }

    //Creating the next "next button" instance
    private void ChooseNextLetter() {
        //gets a list of mailboxes
        System.Array letterValues = Enum.GetValues(typeof(Mailbox));
        //specifies the randomization function
        System.Random random = new System.Random();
        //creating instance of next button graphic
        switch ((Mailbox)letterValues.GetValue(random.Next(numberOfButtons))) {
            //top left
            case Mailbox.TopLeft:
                // random.Next(numberOfButtons) gives 0 to numberOfButtons-1, which indexes the
                // Mailbox values in declared order; index 4, say, selects BotCenter. The graphic
                // is instantiated under the spawn point and keeps its local coordinates.
                currentBox = Mailbox.TopLeft;
                currentLetter = Instantiate(topLeftGraphic, nextButtonSpawn.transform, false);
                break;
            case Mailbox.TopCenter:
                currentBox = Mailbox.TopCenter;
                currentLetter = Instantiate(topCenterGraphic, nextButtonSpawn.transform, false);
                break;
            case Mailbox.TopRight:
                currentBox = Mailbox.TopRight;
                currentLetter = Instantiate(topRightGraphic, nextButtonSpawn.transform, false);
                break;
            case Mailbox.BotLeft:
                currentBox = Mailbox.BotLeft;
                currentLetter = Instantiate(botLeftGraphic, nextButtonSpawn.transform, false);
                break;
            case Mailbox.BotCenter:
                currentBox = Mailbox.BotCenter;
                currentLetter = Instantiate(botCenterGraphic, nextButtonSpawn.transform, false);
                break;
            case Mailbox.BotRight:
                currentBox = Mailbox.BotRight;
                currentLetter = Instantiate(botRightGraphic, nextButtonSpawn.transform, false);
                break;
        }

        // Restarts the rise and reopens scoring for the new letter.
        isMovingNextButton = true;
        isLetterFading = false;
    }

    private IEnumerator HandleCorrectClick() {
        // The letter has been answered once it starts fading; later clicks on it count for nothing
        if (isLetterFading) {
            yield break;
        }
        isLetterFading = true;
        FindObjectOfType<MinigameManager>().PlayMinigameSoundEffect(SECorrectButtonClicked);

        // Restarts the countdown so that no timeout fires during the fade.
        timer = 0;
        correctClicks++;
        //the game is won or not
        bool isWin = CheckIfWin();
        //Finds the fadeout animation on that element
        UIAssetFadeOut letterFadeout = currentLetter.GetComponent<UIAssetFadeOut>();
        //Fades it out
        letterFadeout.StartFadeOut();
        float fadeOutTime = letterFadeout.duration;
        // Waits for the fade's duration so the animation can finish, and only then destroys the
        // letter and draws the next one.
        yield return new WaitForSeconds(fadeOutTime);

        //reset the original letter
        Destroy(currentLetter);
        ChooseNextLetter();
    }

    private IEnumerator HandleIncorrectClick(GameObject buttonPressed) {
        if (isLetterFading) {
            yield break;
        }
        isLetterFading = true;
        FindObjectOfType<MinigameManager>().PlayMinigameSoundEffect(SEWrongButtonClicked);

        // Shakes the given object sideways by 2 units for a quarter second.
        iTween.ShakePosition(buttonPressed, new Vector3(2, 0, 0), 0.25f);

        timer = 0;
        // Counts wrong presses and timeouts alike, and CheckIfLose may end the game straight away.
        playerErrors++;

        bool isLoss = CheckIfLose();

        UIAssetFadeOut letterFadeout = currentLetter.GetComponent<UIAssetFadeOut>();
        letterFadeout.StartFadeOut();
        float fadeOutTime = letterFadeout.duration;
        yield return new WaitForSeconds(fadeOutTime);

        Destroy(currentLetter);
        ChooseNextLetter();
    }

    private void MoveNextButtonGraphic() {
        // Starting from local y 0 at 0.5 per call, the letter passes 355 after 711 calls and then
        // stops. Translate moves the letter in its own space, while the stop test reads
        // localPosition.
        currentLetter.transform.Translate(0, nextGraphicSpeed, 0);
        if (currentLetter.transform.localPosition.y > 355.0) {
            isMovingNextButton = false;
        }
    }

    private void DisplayButtons() {
        topLeftButton.SetActive(true);
        topCenterButton.SetActive(true);
        topRightButton.SetActive(true);
        botLeftButton.SetActive(true);
        botCenterButton.SetActive(true);
        botRightButton.SetActive(true);
    }

    private bool CheckIfLose() {
        bool isLoss = (playerErrors > activeRules.errorsAllowed);

        if (isLoss) {
            // Clearing isGameStarted before EndMinigame stops FixedUpdate's timer and movement.
            isGameStarted = false;
            EndMinigame();
        }

        return isLoss;
    }

    private bool CheckIfWin() {
        bool isWin = (correctClicks >= activeRules.clicksToWin);

        if (isWin) {
            // As in CheckIfLose, clearing the flag first stops the timer before the game ends.
            isGameStarted = false;
            EndMinigame();
        }

        return isWin;
    }
}
