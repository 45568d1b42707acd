using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

/// <summary>
/// Reaction minigame: buttons appear at random positions, up to maxButtons at once, and the player
/// wins by clicking pressesToWin of them before minigameDuration runs out.
/// </summary>
public class QTEButtonsGame : AbsMinigame
{
    [System.Serializable]
    public class QTEButtonsGameRules
    {
        public float spawnTime = 0.75f;  // time to spawn the next button (in seconds)
        public float minigameDuration = 10f;
        public int pressesToWin = 12;   // presses needed to win
        public int maxButtons = 3;   // max buttons the player needs to track at once
        /// <summary>
        /// Taken off spawnTime on every click, so later buttons appear sooner.
        /// </summary>
        public float spawnDecreaseAfterClick = 0.1f;    // after clicking an object, decrease the timer on the next button spawn to make it faster and faster over time
    }

    [System.Serializable]

    public class ButtonHoverSprites
    {
        public Sprite hoverSprite;
        public Sprite unhoverSprite;
        public bool overrideClickSound;
        public AudioClip SEClickOverride;
    }

    public List<ButtonHoverSprites> possibleButtonGraphics = new List<ButtonHoverSprites>();

    public QTEButtonsGameRules easyModeRules;
    public QTEButtonsGameRules normalModeRules;
    public QTEButtonsGameRules activeRules;
    
    public GameObject buttonGameObject;
    public GameObject minigameCanvas;

    /// <summary>
    /// Bounds for spawn positions in the canvas's local coordinates.
    /// </summary>
    public float minButtonX = -846;
    public float maxButtonX = 846;
    public float minButtonY = -433;
    public float maxButtonY = 433;
    
    private int currentPoints;
    private float buttonTimer;
    private float nextButtonTime;
    private float spawnTime;

    private List<QTEButtonScript> activeButtons = new List<QTEButtonScript>();
    private bool isGameStarted;
    private float gameTimer;

    public AudioClip SEButtonClicked;
    
    private void Start()
    {
    }

    private void FixedUpdate()
    {
        if (isGameStarted)
        {
            // clear the buttons
            foreach (var btn in activeButtons)
            {
                if (btn.HasBeenClicked)
                {
                    btn.DestroyButton();
                }
            }
            
            // Clicked buttons were already destroyed above. This drops them from the list so they
            // no longer count toward maxButtons.
            activeButtons = activeButtons.Where(b => !b.HasBeenClicked).ToList();
            
            // add x amount of buttons at the right time
            if (buttonTimer >= nextButtonTime && activeButtons.Count < activeRules.maxButtons)
            {
                AddButton();
                buttonTimer = 0;
                nextButtonTime = spawnTime;
            }
            else
            {
                buttonTimer += Time.deltaTime;
            }
            
            // track minigame timer
            gameTimer += Time.deltaTime;
            // The result depends only on clicks made within the time limit.
            if (gameTimer >= activeRules.minigameDuration)
            {
                // make sure theres no queued buttons. 
                isGameStarted = false;
                EndMinigame();
            }
        }
    }

    public override void DisplayMinigame()
    {
        instructionsOverlay.SetActive(true);
    }

    public override void StartMinigame()
    {
        FindObjectOfType<MinigameManager>().PlayStartMinigameSoundEffect();
        instructionsOverlay.SetActive(false);
        currentPoints = 0;
        buttonTimer = 0;
        spawnTime = activeRules.spawnTime;
        nextButtonTime = spawnTime;
        isGameStarted = true;
        gameTimer = 0;
        isWin = false;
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

    public override void EndMinigame()
    {
        // check to see if conditions are met
        if (currentPoints >= activeRules.pressesToWin)
        {
            isWin = true;
        }
        else
        {
            isWin = false;
        }
        
        // clear all buttons
        ClearAllButtons();
        // return to the main novel
        ReturnToNovel();
    }

    public void AddPoint(QTEButtonScript buttonClicked)
    {
        if (!buttonClicked.overrideClickSE)
        {
            FindObjectOfType<MinigameManager>().PlayMinigameSoundEffect(SEButtonClicked);
        }
        else
        {
            FindObjectOfType<MinigameManager>().PlayMinigameSoundEffect(buttonClicked.SEClickOverride);
        }
        currentPoints++;
        buttonTimer = 0;
        // Only this game's spawn time shrinks; the rules keep their values for the next game.
        // Nothing here keeps it positive; at zero or below, a button spawns on every step that has
        // a free slot.
        spawnTime -= activeRules.spawnDecreaseAfterClick;
    }

    private void AddButton()
    {
        // generate a new random x,y
        float randomX = Random.Range(minButtonX, maxButtonX);
        float randomY = Random.Range(minButtonY, maxButtonY);

        // possibleButtonGraphics must not be empty, or the index lookup throws.
        var randomIndex = Random.Range(0, possibleButtonGraphics.Count);
        var spritesToUse = possibleButtonGraphics[randomIndex];
        
        // create the game object
        GameObject gb = Instantiate(buttonGameObject, minigameCanvas.transform, false);
        var mouseOver = gb.GetComponent<MouseOverButton>();
        mouseOver.hoverImage = spritesToUse.hoverSprite;
        mouseOver.unhoverImage = spritesToUse.unhoverSprite;
        
        gb.GetComponent<Image>().sprite = spritesToUse.unhoverSprite;
        gb.transform.localPosition = new Vector2(randomX, randomY);

        var qte = gb.GetComponent<QTEButtonScript>();
        qte.overrideClickSE = spritesToUse.overrideClickSound;
        qte.SEClickOverride = spritesToUse.SEClickOverride;

        activeButtons.Add(gb.GetComponent<QTEButtonScript>());
    }

    /// <summary>
    /// Destroys the buttons on screen and empties the list, so a new game starts with none.
    /// </summary>
    private void ClearAllButtons()
    {
        foreach (var btn in activeButtons)
        {
            btn.DestroyButton();
        }
        activeButtons.Clear();
    }
}
