/*
 * Runs a repeat-the-sequence minigame on five buttons: a difficulty entry point picks the rules,
 * StartMinigame builds a random sequence and plays a two-flash intro, then each round highlights
 * the first maxDisplayIndex entries one at a time before handing input to the player. FixedUpdate
 * drives both phases from shared timers and the flags isDisplayingMoves, isWaitingForNextMove and
 * isPlayerTurn, while coroutines handle the timed flashes between phases. A fully repeated round
 * grows the shown length by one and builds a new random sequence; a wrong press or a timeout
 * counts an error and replays a round of the same length. The game is won once a round showing the
 * whole sequence is repeated, and lost when errors exceed the allowed count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MemoryGame : AbsMinigame
{
    /// <summary>
    /// Serializable so each difficulty's values can be set in the Inspector; StartMinigameEasy or
    /// StartMinigameNormal puts one of these instances into activeRules.
    /// </summary>
    [System.Serializable]
    public class MemoryGameRules
    {
        public int startingMovesCount = 2;       // length of the first element of the memory sequence that the player sees
        public int goalMovesCount = 5;           // length of the overall memory sequence that the player goes through in the end
        /// <summary>
        /// Seconds each shown button stays highlighted; FixedUpdate compares moveTimer against it,
        /// and the intro, success and error flashes use it as their on time.
        /// </summary>
        public float displayMoveTime = 1f;       
        public float betweenButtonDelay = 0.25f; // delay after a button is displayed, before the next button is displayed
        public int errorsAllowed = 2;            // the amount of mistakes the player can make before game over
        public float secondsForClick = 3f;       // time the player has for each click before it counts as a mistake
    }

    /// <summary>
    /// GenerateMemoryPattern maps a random int from 0 to buttonCount - 1 onto these values by their
    /// underlying numbers 0 to 4, so their order matters.
    /// </summary>
    public enum MemoryPattern
    {
        LeftButton,
        RightButton,
        UpButton,
        DownButton,
        CenterButton,
    }
    
    public MemoryGameRules easyModeRules;
    public MemoryGameRules normalModeRules; 
    public MemoryGameRules activeRules;
    /// <summary>
    /// Exclusive upper bound of the random draw; a draw above 4 matches no case in
    /// GenerateMemoryPattern and adds no entry.
    /// </summary>
    public int buttonCount = 5;
    
    /// <summary>
    /// Rebuilt whole by GenerateMemoryPattern at start, after each completed round and after each
    /// error, so a new round is not an extension of the previous round's entries.
    /// </summary>
    private List<MemoryPattern> selectedPattern = new List<MemoryPattern>();
    private int currentMoveCount;
    /// <summary>
    /// Position in selectedPattern that the player's next press is checked against; StartPlayerTurn
    /// resets it to 0.
    /// </summary>
    private int currentPlayerIndex;
    /// <summary>
    /// Position of the next entry to highlight; DisplayNextMove advances it after each highlight,
    /// so after showing n entries it equals n.
    /// </summary>
    private int displayIndex;
    /// <summary>
    /// How many entries the current round shows and the player must repeat; starts at
    /// startingMovesCount and grows by one per completed round.
    /// </summary>
    private int maxDisplayIndex;
    /// <summary>
    /// Seconds since the current highlight began; reset whenever a new entry is shown.
    /// </summary>
    private float moveTimer;
    private bool isDisplayingMoves;

    // buttons!
    public Button leftButton;
    public Button rightButton;
    public Button upButton;
    public Button downButton;
    public Button centerButton;

    /// <summary>
    /// Last button highlighted in the display phase; each later highlight and the start of the
    /// player turn restore its unhover sprite first.
    /// </summary>
    private Button currentDisplayButton;

    /// <summary>
    /// Set when a round shows the whole sequence; the DisplayMoves call after that round is
    /// completed treats it as the win.
    /// </summary>
    private bool isFinalTurn;
    /// <summary>
    /// True while DisplayNextMoveDelayed waits in its gap, which stops FixedUpdate from starting a
    /// second delay for the same entry.
    /// </summary>
    private bool isWaitingForNextMove;

    // track player loss
    private int playerErrors;
    /// <summary>
    /// Seconds since the player's turn began or the last accepted press; exceeding secondsForClick
    /// counts as an error.
    /// </summary>
    private float buttonTimer;
    private bool isPlayerTurn;
    /// <summary>
    /// Once set, FixedUpdate stops all timing and PlaySoundEffect goes silent.
    /// </summary>
    private bool isGameOver;
    
    /// <summary>
    /// Filled in Start; used to find the Button for a sequence entry, both to highlight it and to
    /// check presses by reference.
    /// </summary>
    private Dictionary<MemoryPattern, Button> buttonMapping = new Dictionary<MemoryPattern, Button>();

    // sounds
    public AudioClip SECorrectButtonClick;
    public AudioClip SEIncorrectButtonClick;
    public AudioClip SEButtonClick;
    public AudioClip SEDoubleBlink;
    public AudioClip SEMiniBlink;
    public AudioClip SEPatternComplete;
    

    private void Start()
    {
        buttonMapping.Add(MemoryPattern.LeftButton, leftButton);
        buttonMapping.Add(MemoryPattern.RightButton, rightButton);
        buttonMapping.Add(MemoryPattern.UpButton, upButton);
        buttonMapping.Add(MemoryPattern.DownButton, downButton);
        buttonMapping.Add(MemoryPattern.CenterButton, centerButton);
        // This reads activeRules before a difficulty is chosen; StartMinigame sets both again
        // from the chosen rules.
        maxDisplayIndex = activeRules.startingMovesCount;

        var mm = FindObjectOfType<MinigameManager>();
        mm.SetTimerMax(activeRules.secondsForClick);
    }

    /// <summary>
    /// Each physics step advances whichever phase is active; inside FixedUpdate, Time.deltaTime
    /// returns the fixed step length, so the timers advance by that amount.
    /// </summary>
    private void FixedUpdate()
    {
        if (!isGameOver)
        {
            if (isDisplayingMoves && !isWaitingForNextMove)
            {
                moveTimer += Time.deltaTime;
            
                if (moveTimer > activeRules.displayMoveTime)
                {
                    // All entries for this round have been shown and the last one's time is up;
                    // for example, with maxDisplayIndex 3, entries 0, 1 and 2 were shown and
                    // displayIndex is 3.
                    if (displayIndex >= maxDisplayIndex)
                    {
                        // With startingMovesCount 2 and goalMovesCount 5, rounds show 2, 3, 4,
                        // then 5 entries, and only the 5-entry round sets this flag.
                        if (maxDisplayIndex >= selectedPattern.Count)
                        {
                            isFinalTurn = true;
                        }
                    
                        StartPlayerTurn();
                    }
                    else
                    {
                        // The coroutine runs up to its first yield at once, so
                        // isWaitingForNextMove is already true on the next step and the delay is
                        // not started twice.
                        StartCoroutine(DisplayNextMoveDelayed(activeRules.betweenButtonDelay));
                    }
                }
            }

            if (isPlayerTurn)
            {
                buttonTimer += Time.deltaTime;

                // On a timeout the timer is cleared, and PlayerMakesError sets isPlayerTurn false
                // before its first yield, so one timeout counts only one error.
                if (buttonTimer > activeRules.secondsForClick)
                {
                    buttonTimer = 0;
                    ShakeAllButtons();
                    StartCoroutine(PlayerMakesError());
                }
            }
            else
            {
                buttonTimer = 0;
            }
        
            // Sends the remaining seconds every step; for example, secondsForClick 3 and
            // buttonTimer 1.2 show 1.8, and outside the player turn the bar stays full.
            FindObjectOfType<MinigameManager>().UpdateMinigameTimer(activeRules.secondsForClick - buttonTimer);
        }

    }
    
    public override void DisplayMinigame()
    {
        instructionsOverlay.SetActive(true);
    }

    public override void EndMinigame()
    {
        // Stops FixedUpdate's timing before handing back to the novel.
        isGameOver = true;
        ReturnToNovel();
    }

    /// <summary>
    /// Expects activeRules to be set first, normally through StartMinigameEasy or
    /// StartMinigameNormal; it resets the round length, shows the buttons and starts the intro,
    /// which leads into the first DisplayMoves.
    /// </summary>
    public override void StartMinigame()
    {
        FindObjectOfType<MinigameManager>().PlayStartMinigameSoundEffect();
        FindObjectOfType<MinigameManager>().ResetTimerBar();
        instructionsOverlay.SetActive(false);
        GenerateMemoryPattern(activeRules.startingMovesCount);
        currentMoveCount = activeRules.startingMovesCount;
        maxDisplayIndex = activeRules.startingMovesCount;
        FindObjectOfType<MinigameManager>().SetTimerMax(activeRules.secondsForClick);

        leftButton.gameObject.SetActive(true);
        rightButton.gameObject.SetActive(true);
        upButton.gameObject.SetActive(true);
        downButton.gameObject.SetActive(true);
        centerButton.gameObject.SetActive(true);
        StartCoroutine(StartPregame());
        
    }
    
    public void StartMinigameEasy()
    {
        activeRules = easyModeRules;
        StartMinigame();
    }

    public void StartMinigameNormal()
    {
        activeRules = normalModeRules;
        StartMinigame();
    }

    /// <summary>
    /// Replaces selectedPattern with activeRules.goalMovesCount entries, each drawn independently,
    /// so repeats such as two lefts in a row can occur.
    /// </summary>
    private void GenerateMemoryPattern(int patternLength)
    {
        // create a new pattern
        selectedPattern = new List<MemoryPattern>();
        
        for (int i = 0; i < activeRules.goalMovesCount; i++)
        {
            // get a random number
            int randomIndex = Random.Range(0, buttonCount);

            switch (randomIndex)
            {
                case (int)MemoryPattern.LeftButton:
                    selectedPattern.Add(MemoryPattern.LeftButton);
                    break;
                case (int)MemoryPattern.RightButton:
                    selectedPattern.Add(MemoryPattern.RightButton);
                    break;
                case (int)MemoryPattern.UpButton:
                    selectedPattern.Add(MemoryPattern.UpButton);
                    break;
                case (int)MemoryPattern.DownButton:
                    selectedPattern.Add(MemoryPattern.DownButton);
                    break;
                case (int)MemoryPattern.CenterButton:
                    selectedPattern.Add(MemoryPattern.CenterButton);
                    break;
            }
        }
    }

    private void PrintMemoryPattern()
    {
        foreach (MemoryPattern pattern in selectedPattern)
        {
            Debug.Log("PATTERN = " + pattern);
        }
    }

    /// <summary>
    /// Entry to each display phase, reached after the intro, a completed round or an error; it ends
    /// the player turn and hides the timer, and if the last round showed the whole sequence it ends
    /// the game as a win instead.
    /// </summary>
    private void DisplayMoves()
    {
        DisableMouseOvers();
        FindObjectOfType<MinigameManager>().DisableTimerBar();
        isPlayerTurn = false;
        buttonTimer = 0;
        isDisplayingMoves = true;
        
        if (isFinalTurn)
        {
            isWin = true;
            isGameOver = true;
            ReturnToNovel();
            return;
        }
        
        // first reset all buttons
        UnflashAllButtons();

        // Restarts from the first entry; that entry is highlighted right away and FixedUpdate
        // paces the rest.
        displayIndex = 0;
        moveTimer = 0;
        isDisplayingMoves = true;
        
        leftButton.enabled = false;
        rightButton.enabled = false;
        upButton.enabled = false;
        downButton.enabled = false;
        centerButton.enabled = false;
        
        DisplayNextMove();
    }

    /// <summary>
    /// Highlights selectedPattern[displayIndex] by swapping in its hover sprite after restoring the
    /// previous highlight; displayIndex must be inside the list or the indexer throws.
    /// </summary>
    private void DisplayNextMove()
    {
        PlaySoundEffect(SEButtonClick);

        if (currentDisplayButton != null)
        {
            var mbo = currentDisplayButton.GetComponent<MouseOverButton>();
            currentDisplayButton.gameObject.GetComponent<Image>().sprite = mbo.unhoverImage;
        }
        
        var pattern = selectedPattern[displayIndex];
        var buttonToUse = buttonMapping[pattern];
        var buttonObj = buttonToUse.gameObject;
        var mouseOverButton = buttonToUse.GetComponent<MouseOverButton>();
        var hoverSprite = mouseOverButton.hoverImage;
        buttonToUse.image.sprite = hoverSprite;
        
        currentDisplayButton = buttonToUse;
        displayIndex++;
    }
    
    /// <summary>
    /// Creates the gap between highlights: the old button shows unhovered for the given time, then
    /// the next entry lights and its moveTimer starts from 0.
    /// </summary>
    private IEnumerator DisplayNextMoveDelayed(float time)
    {
        isWaitingForNextMove = true;
        
        if (currentDisplayButton != null)
        {
            var mbo = currentDisplayButton.GetComponent<MouseOverButton>();
            currentDisplayButton.gameObject.GetComponent<Image>().sprite = mbo.unhoverImage;
        }
        
        yield return new WaitForSeconds(time);
        
        DisplayNextMove();
        moveTimer = 0;
        isWaitingForNextMove = false;
    }
    
    /// <summary>
    /// Runs once the last entry's display time ends: presses are accepted, the timer bar shows, and
    /// matching restarts at the first entry.
    /// </summary>
    private void StartPlayerTurn()
    {
        EnableAllButtons(true);
        
        isPlayerTurn = true;
        FindObjectOfType<MinigameManager>().EnableTimerBar();
        currentPlayerIndex = 0;
        isDisplayingMoves = false;
        
        if (currentDisplayButton != null)
        {
            var mbo = currentDisplayButton.GetComponent<MouseOverButton>();
            currentDisplayButton.gameObject.GetComponent<Image>().sprite = mbo.unhoverImage;
        }

        leftButton.enabled = true;
        rightButton.enabled = true;
        upButton.enabled = true;
        downButton.enabled = true;
        centerButton.enabled = true;
        
        EnableMouseOvers();
    }

    /// <summary>
    /// Presses during the display or feedback phases are ignored; an accepted press restarts the
    /// click countdown before it is checked.
    /// </summary>
    public void LeftButtonPressed()
    {
        if (!isDisplayingMoves && isPlayerTurn)
        {
            buttonTimer = 0;
            CheckIfCorrectButton(leftButton);
        }
    }

    public void RightButtonPressed()
    {
        if (!isDisplayingMoves && isPlayerTurn)
        {
            buttonTimer = 0;
            CheckIfCorrectButton(rightButton);
        }
    }
    
    public void UpButtonPressed()
    {
        if (!isDisplayingMoves && isPlayerTurn)
        {
            buttonTimer = 0;
            CheckIfCorrectButton(upButton);
        }
    }
    
    public void DownButtonPressed()
    {
        if (!isDisplayingMoves && isPlayerTurn)
        {
            buttonTimer = 0;
            CheckIfCorrectButton(downButton);
        }
    }
    
    public void CenterButtonPressed()
    {
        if (!isDisplayingMoves && isPlayerTurn)
        {
            buttonTimer = 0;
            CheckIfCorrectButton(centerButton);
        }
    }

    /// <summary>
    /// For example, with the sequence Up, Left and maxDisplayIndex 2, pressing Up moves the index
    /// to 1 and Left then completes the round, while any other press at either step counts an
    /// error.
    /// </summary>
    public void CheckIfCorrectButton(Button buttonClicked)
    {
        var pattern = selectedPattern[currentPlayerIndex];
        var buttonToUse = buttonMapping[pattern];

        if (buttonToUse == buttonClicked)
        {
            
            currentPlayerIndex++;
            CheckForEndOfPlayerTurn();
        }
        else
        {
            PlaySoundEffect(SEIncorrectButtonClick);
            iTween.ShakePosition(buttonClicked.gameObject, new Vector3(2, 0, 0), 0.25f);
            StartCoroutine(PlayerMakesError());
        }
    }

    /// <summary>
    /// When all maxDisplayIndex entries are matched, the shown length grows by one, a new sequence
    /// is built and CorrectButtonPress flashes before the next DisplayMoves; otherwise a click
    /// sound confirms the press.
    /// </summary>
    public void CheckForEndOfPlayerTurn()
    {
        if (currentPlayerIndex >= maxDisplayIndex)
        {
            isPlayerTurn = false;
            FindObjectOfType<MinigameManager>().DisableTimerBar();
            maxDisplayIndex++;
            GenerateMemoryPattern(maxDisplayIndex);
            StartCoroutine(CorrectButtonPress());
        }
        else
        {
            PlaySoundEffect(SEButtonClick);
        }
    }

    private void DisableMouseOvers()
    {
        leftButton.gameObject.GetComponent<MouseOverButton>().DisableMouseOver();
        upButton.gameObject.GetComponent<MouseOverButton>().DisableMouseOver();
        rightButton.gameObject.GetComponent<MouseOverButton>().DisableMouseOver();
        centerButton.gameObject.GetComponent<MouseOverButton>().DisableMouseOver();
        downButton.gameObject.GetComponent<MouseOverButton>().DisableMouseOver();
    }

    private void EnableMouseOvers()
    {
        leftButton.gameObject.GetComponent<MouseOverButton>().EnableMouseOver();
        upButton.gameObject.GetComponent<MouseOverButton>().EnableMouseOver();
        rightButton.gameObject.GetComponent<MouseOverButton>().EnableMouseOver();
        centerButton.gameObject.GetComponent<MouseOverButton>().EnableMouseOver();
        downButton.gameObject.GetComponent<MouseOverButton>().EnableMouseOver();
    }

    /// <summary>
    /// With buttons and hover effects off, all buttons flash twice, each flash lasting
    /// displayMoveTime followed by betweenButtonDelay; with the default rule values that is 1 +
    /// 0.25 + 1 + 0.25 = 2.5 seconds before the first round.
    /// </summary>
    private IEnumerator StartPregame()
    {
        EnableAllButtons(false);
        DisableMouseOvers();
        
        PlaySoundEffect(SEDoubleBlink);
        FlashAllButtons();
        yield return new WaitForSeconds(activeRules.displayMoveTime);
        UnflashAllButtons();
        yield return new WaitForSeconds(activeRules.betweenButtonDelay);
        FlashAllButtons();
        yield return new WaitForSeconds(activeRules.displayMoveTime);
        UnflashAllButtons();
        yield return new WaitForSeconds(activeRules.betweenButtonDelay);
        DisplayMoves();
    }
    
    /// <summary>
    /// One flash after a completed round, then DisplayMoves, which shows the next, longer round or
    /// declares the win.
    /// </summary>
    private IEnumerator CorrectButtonPress()
    {
        EnableAllButtons(false);
        DisableMouseOvers();
        
        PlaySoundEffect(SECorrectButtonClick);
        FlashAllButtons();
        yield return new WaitForSeconds(activeRules.displayMoveTime);
        UnflashAllButtons();
        yield return new WaitForSeconds(activeRules.betweenButtonDelay);
        DisplayMoves();
    }

    private void FlashAllButtons()
    {
        foreach (var btn in buttonMapping.Values)
        {
            var mouseOverButton = btn.GetComponent<MouseOverButton>();
            btn.gameObject.GetComponent<Image>().sprite = mouseOverButton.hoverImage;
        }
    }

    private void UnflashAllButtons()
    {
        foreach (var btn in buttonMapping.Values)
        {
            var mouseOverButton = btn.GetComponent<MouseOverButton>();
            btn.gameObject.GetComponent<Image>().sprite = mouseOverButton.unhoverImage;
        }
    }

    /// <summary>
    /// Shared by wrong presses and timeouts; input stops before the first yield so no second error
    /// is counted during feedback, and if the game continues, a new sequence of the same shown
    /// length is displayed after the grace period and one flash.
    /// </summary>
    private IEnumerator PlayerMakesError()
    {
        isPlayerTurn = false;
        // A miss in the final round means it is shown again, not won
        isFinalTurn = false;
        FindObjectOfType<MinigameManager>().DisableTimerBar();
        EnableAllButtons(false);
        DisableMouseOvers();
        playerErrors++;
        buttonTimer = 0;

        // With errorsAllowed 2, the third error ends the game; the coroutine keeps running, but
        // the isGameOver check below stops it from starting another round.
        if (playerErrors > activeRules.errorsAllowed)
        {
            isGameOver = true;
            ReturnToNovel();
        }
        
        // short grace period
        yield return new WaitForSeconds(0.5f);
        
        // flash buttons and restart turn
        PlaySoundEffect(SEMiniBlink);
        FlashAllButtons();
        yield return new WaitForSeconds(activeRules.displayMoveTime);
        UnflashAllButtons();
        yield return new WaitForSeconds(activeRules.betweenButtonDelay);

        if (!isGameOver)
        {
            GenerateMemoryPattern(maxDisplayIndex);
            DisplayMoves();
        }
        
    }

    private void ShakeAllButtons()
    {
        iTween.ShakePosition(upButton.gameObject, new Vector3(2, 0, 0), 0.25f);
        iTween.ShakePosition(leftButton.gameObject, new Vector3(2, 0, 0), 0.25f);
        iTween.ShakePosition(rightButton.gameObject, new Vector3(2, 0, 0), 0.25f);
        iTween.ShakePosition(centerButton.gameObject, new Vector3(2, 0, 0), 0.25f);
        iTween.ShakePosition(downButton.gameObject, new Vector3(2, 0, 0), 0.25f);
    }

    /// <summary>
    /// Toggles only the Button components, so the buttons stay visible while disabled.
    /// </summary>
    private void EnableAllButtons(bool isEnable)
    {
        upButton.enabled = isEnable;
        leftButton.enabled = isEnable;
        rightButton.enabled = isEnable;
        centerButton.enabled = isEnable;
        downButton.enabled = isEnable;
    }
    
    /// <summary>
    /// Routes sounds through the manager's AudioSource and drops them once the game is over.
    /// </summary>
    public void PlaySoundEffect(AudioClip se)
    {
        if (!isGameOver)
        {
            FindObjectOfType<MinigameManager>().PlayMinigameSoundEffect(se);
        }
    }
    
    
}
