using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//Child of AbsMinigame for Minigame 1
//    Player must repeat the combo within the time limit to proceed
//    Timer resets each successful button press
public class ButtonComboGame : AbsMinigame
{
    /// <summary>
    /// Values run in this order. A random index selects from them, so only the first
    /// numberOfButtons entries can ever appear in a combo.
    /// </summary>
    public enum ButtonEnum
    {
        Button1,
        Button2,
        Button3,
        Button4,
        Button5,
        Button6
    }

    /// <summary>
    /// These map to combos of 3, 4 and 5 buttons.
    /// </summary>
    public enum ComboTypes
    {
        ThreeButtonCombo,
        FourButtonCombo,
        FiveButtonCombo
    }

    /// <summary>
    /// Must be between 1 and 6, the number of ButtonEnum values. With 5, Button6 is never
    /// generated.
    /// </summary>
    public int numberOfButtons = 5;
    private int currentComboIndex; // Tracks of stage of combo player is in
    private int completedCombos;
    private GameObject currentComboObject;
    public ButtonComboRules easyModeRules;
    public ButtonComboRules normalModeRules;
    private float timer;
    private bool isGameStarted;
    private bool isMovingNextCombo;
    private ButtonComboRules activeRules;
    /// <summary>
    /// Distance moved down on each physics step while a new combo slides into place.
    /// </summary>
    private float nextComboSpeed = .5f;

    //Objects for each possible combo
    public GameObject threeButtonComboObject;
    public GameObject fourButtonComboObject;
    public GameObject fiveButtonComboObject;

    // Graphics 
    public GameObject button1Graphic;
    public GameObject button2Graphic;
    public GameObject button3Graphic;
    public GameObject button4Graphic;
    public GameObject button5Graphic;
    public GameObject button6Graphic;

    // Other objects from inspector
    public GameObject button1;
    public GameObject button2;
    public GameObject button3;
    public GameObject button4;
    public GameObject button5;
    public GameObject button6;
    public GameObject minigameCanvas;
    public GameObject comboSpawnPos;
    public GameObject comboDisplayPos;

    public AudioClip SECorrectButtonClicked;
    public AudioClip SEWrongButtonClicked;
    public AudioClip SEComboCompleted;


    [System.Serializable]
    public class ButtonComboRules
    {
        public int targetCombos;
        public bool isSetComboLength; //Whether combos keep the set length in comboTypeForSetGame instead of growing every combosBeforeSizeIncrease clears
        public ComboTypes comboTypeForSetGame;
        public int combosBeforeSizeIncrease;
        public float secondsToClick;
        public int errorsAllowed;
    }

    private List<ButtonEnum> currentCombo = new List<ButtonEnum>();
    private float clickTimer;
    private int playerErrors;
    private bool isGameOver;

    private void Start()
    {
    }

    /// <summary>
    /// The press timer only counts while no combo is moving, so slide-in time never costs the
    /// player. Inside FixedUpdate, Time.deltaTime gives the fixed step length.
    /// </summary>
    void FixedUpdate()
    {
        if (isGameStarted)
        {
            if (isMovingNextCombo){
                MoveNextCombo();
            }

            if (!isMovingNextCombo)
            {
                clickTimer += Time.deltaTime;
                // Running out of time counts as a wrong press and adds an error.
                if (clickTimer > activeRules.secondsToClick)
                {
                    clickTimer = 0;
                    HandleIncorrectButtonPress(); //Player fails timer - like they failed pressing the keys
                }
            }



            //Update timer bar in manager to reflect player's progress
            var minigameManager = FindObjectOfType<MinigameManager>();
            // The bar shows the seconds left for the current press. For example, with 3 allowed
            // and 1.2 elapsed it shows 1.8.
            minigameManager.UpdateMinigameTimer(activeRules.secondsToClick - clickTimer);
        }
    }

    public override void DisplayMinigame()
    {
        instructionsOverlay.SetActive(true);
    }

    public override void EndMinigame()
    {
        // The result depends only on cleared combos, not on how many errors are left.
        if (completedCombos >= activeRules.targetCombos)
        {
            isWin = true;
        }
        else
        {
            isWin = false;
        }

        //remove the current combo object
        Destroy(currentComboObject);

        //Return player to novel
        ReturnToNovel();
    }

    public override void StartMinigame()
    {
        //Set up timer
        var minigameManager = FindObjectOfType<MinigameManager>();
        minigameManager.InitTimerBar();
        minigameManager.SetTimerMax(activeRules.secondsToClick);
        minigameManager.PlayStartMinigameSoundEffect();

        instructionsOverlay.SetActive(false);

        //activate buttons
        button1.SetActive(true);
        button2.SetActive(true);
        button3.SetActive(true);
        button4.SetActive(true);
        button5.SetActive(true);
        button6.SetActive(true);

        isGameStarted = true;
        GenerateCombo();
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

    // ---- for the different button selections, check if it is correct or not ----

    public void PressButton1()
    {
        // Compares the pressed button with the expected element of the combo. The same pattern
        // repeats for every button. While a completed combo fades out there is nothing to match.
        if (currentCombo.Count == 0) return;
        var currentComboElement = currentCombo[currentComboIndex];
        if (currentComboElement == ButtonEnum.Button1){
            HandleCorrectButtonPress();
        } else 
        {
            HandleIncorrectButtonPress();
        }
    }

    public void PressButton2()
    {
        if (currentCombo.Count == 0) return;
        var currentComboElement = currentCombo[currentComboIndex];
        if (currentComboElement == ButtonEnum.Button2)
        {
            HandleCorrectButtonPress();
        }
        else
        {
            HandleIncorrectButtonPress();
        }
    }

    public void PressButton3()
    {
        if (currentCombo.Count == 0) return;
        var currentComboElement = currentCombo[currentComboIndex];
        if (currentComboElement == ButtonEnum.Button3)
        {
            HandleCorrectButtonPress();
        }
        else
        {
            HandleIncorrectButtonPress();
        }
    }

    public void PressButton4()
    {
        if (currentCombo.Count == 0) return;
        var currentComboElement = currentCombo[currentComboIndex];
        if (currentComboElement == ButtonEnum.Button4)
        {
            HandleCorrectButtonPress();
        }
        else
        {
            HandleIncorrectButtonPress();
        }
    }

    public void PressButton5()
    {
        if (currentCombo.Count == 0) return;
        var currentComboElement = currentCombo[currentComboIndex];
        if (currentComboElement == ButtonEnum.Button5)
        {
            HandleCorrectButtonPress();
        }
        else
        {
            HandleIncorrectButtonPress();
        }
    }

    public void PressButton6()
    {
        if (currentCombo.Count == 0) return;
        var currentComboElement = currentCombo[currentComboIndex];
        if (currentComboElement == ButtonEnum.Button6)
        {
            HandleCorrectButtonPress();
        }
        else
        {
            HandleIncorrectButtonPress();
        }
    }
    //For each time the player successfully presses the correct combo 
    //    go to next element in combo
    //    reset timer
    private void HandleCorrectButtonPress()
    {
        // A correct press restarts the per-press timer.
        clickTimer = 0;
        
        // Incremented before the lookup because slots are numbered from 1. After the first correct
        // press the index is 1, and "Graphic1Slot" is the slot just matched.
        currentComboIndex++;

        //Removes the icon from UI and replaces with this image
        var myChild = currentComboObject.transform.Find("Graphic" + currentComboIndex + "Slot");
        var grandchild = myChild.transform.GetChild(0);
        var mouseOverButton = grandchild.gameObject.GetComponentInChildren<MouseOverButton>();
        grandchild.GetComponentInChildren<Image>().sprite = mouseOverButton.hoverImage;


        //If player completes the combo
        if (currentComboIndex >= currentCombo.Count)
        {
            //Play combo completed SE
            FindObjectOfType<MinigameManager>().PlayMinigameSoundEffect(SEComboCompleted); 
            //Reset current combo from list
            currentCombo = new List<ButtonEnum>();
            completedCombos++;

            currentComboIndex = 0;

            //Move the current combo object out of the way before generating a new one
            //   in the Coroutine, we then call GenerateCombo()
            StartCoroutine(FadeOutCurrentCombo());
            
            //if the player has reached the target number of combos, end the minigame
            if (completedCombos >= activeRules.targetCombos)
            {
                //End the game. Player wins.
                isGameStarted = false;
                isGameOver = true;
                EndMinigame();
            }
        }
        else 
        {
            FindObjectOfType<MinigameManager>().PlayMinigameSoundEffect(SECorrectButtonClicked);
        }
    }

    //For each time the player has wrongly clicked the combo
    //    shake the UI object
    //    reset the timer
    //    go back to the start of the list
    private void HandleIncorrectButtonPress()
    {
        FindObjectOfType<MinigameManager>().PlayMinigameSoundEffect(SEWrongButtonClicked); 
        clickTimer = 0;

        iTween.ShakePosition(currentComboObject, new Vector3(2f, 0, 0), .25f);
        
        playerErrors++;
        // The check is strictly greater, so with errorsAllowed at 2 the third error loses.
        if (playerErrors > activeRules.errorsAllowed)
        {
            isGameStarted = false;
            isGameOver = true;
            EndMinigame();
            return;
        }
        
        // A mistake restarts the combo from its first element, so every slot goes back to its
        // unhovered image.
        currentComboIndex = 0;

        //Change the combo icons back to normal, to indicate tp user that they must
        //   click the combo one at at time
        for (int i = 1; i <= currentCombo.Count; i++)
        {
            var myChild = currentComboObject.transform.Find("Graphic" + i + "Slot");
            var grandchild = myChild.transform.GetChild(0);
            var mouseOverButton = grandchild.gameObject.GetComponentInChildren<MouseOverButton>();
            grandchild.GetComponentInChildren<Image>().sprite = mouseOverButton.unhoverImage;
        }        
    }

    //Randomly generates the next combo and instantiates the correct combo type from the set object
    private void GenerateCombo()
    {
        // Stops the fade-out coroutine from spawning a combo after the game has ended.
        if (isGameOver){
            return;
        }

        if (activeRules.isSetComboLength){
            switch(activeRules.comboTypeForSetGame){
                    case ComboTypes.ThreeButtonCombo:
                        currentComboObject = Instantiate(threeButtonComboObject, comboSpawnPos.transform);
                        GenerateButtonComboObject(currentComboObject, 3);
                        break;
                    case ComboTypes.FourButtonCombo:
                        currentComboObject = Instantiate(fourButtonComboObject, comboSpawnPos.transform);
                        GenerateButtonComboObject(currentComboObject, 4);
                        break;
                    case ComboTypes.FiveButtonCombo:
                        currentComboObject = Instantiate(fiveButtonComboObject, comboSpawnPos.transform);
                        GenerateButtonComboObject(currentComboObject, 5);
                        break;
            }
        }
        else {
            // combosBeforeSizeIncrease must be above zero, or the integer division throws. With 2,
            // combos 0 and 1 use three buttons, 2 and 3 use four, and 4 onward use five.
            switch(Mathf.FloorToInt(completedCombos / activeRules.combosBeforeSizeIncrease)) {
                case 0:
                    currentComboObject = Instantiate(threeButtonComboObject, comboSpawnPos.transform);
                    GenerateButtonComboObject(currentComboObject, 3);
                    break;
                case 1:
                    currentComboObject = Instantiate(fourButtonComboObject, comboSpawnPos.transform);
                    GenerateButtonComboObject(currentComboObject, 4);
                    break;
                case 2:
                    currentComboObject = Instantiate(fiveButtonComboObject, comboSpawnPos.transform);
                    GenerateButtonComboObject(currentComboObject, 5);
                    break;
                default:
                    currentComboObject = Instantiate(fiveButtonComboObject, comboSpawnPos.transform);
                    GenerateButtonComboObject(currentComboObject, 5);
                    break;
            }
        }
    }

    //Generate a button combo of desired size on the game object given
    private GameObject GenerateButtonComboObject(GameObject comboObject, int buttonCount){
        System.Random random = new System.Random();

        for (int i = 1; i <= buttonCount; i++){
            var values = System.Enum.GetValues(typeof(ButtonEnum)); //Get a list of button enums
            // Next returns 0 to numberOfButtons - 1, which indexes into the enum order.
            var randomIndex = random.Next(numberOfButtons); //Get a random index within the number of button options
            var randomButton = (ButtonEnum)values.GetValue(randomIndex);
            currentCombo.Add(randomButton);

            //Update graphics
            var slot = comboObject.transform.Find("Graphic" + i + "Slot");
            switch (randomButton){
                    case ButtonEnum.Button1:
                        Instantiate(button1Graphic, slot);
                        break;
                    case ButtonEnum.Button2:
                        Instantiate(button2Graphic, slot);
                        break;
                    case ButtonEnum.Button3:
                        Instantiate(button3Graphic, slot);
                        break;
                    case ButtonEnum.Button4:
                        Instantiate(button4Graphic, slot);
                        break;
                    case ButtonEnum.Button5:
                        Instantiate(button5Graphic, slot);
                        break;
                    case ButtonEnum.Button6:
                        Instantiate(button6Graphic, slot);
                        break;
                }
                
        }
        
        // Pauses the press timer until MoveNextCombo brings the new combo into place.
        isMovingNextCombo = true;
        return comboObject;
        
    }

    //Send the current combo off the screen
    private void MoveNextCombo()
    {
        currentComboObject.transform.Translate(0,-nextComboSpeed,0);
        // Movement continues each step until the local y drops below -450.
        if (currentComboObject.transform.localPosition.y < -450)
        {
            isMovingNextCombo = false;
        }
        
    }

    //Call this when the player has completed a combo
    //Fades the combo in preparation of moving next combo on the screen
    IEnumerator FadeOutCurrentCombo()
    {
        var childFadeOuts = currentComboObject.GetComponentsInChildren<UIAssetFadeOut>();
        
        float maxDuration = 0f;
        foreach (var childFadeOut in childFadeOuts)
        {
            if(childFadeOut.duration > maxDuration){
                maxDuration = childFadeOut.duration;
            }
            childFadeOut.StartFadeOut();
        }

        // Waits for the longest child fade so the old combo is fully faded before it is destroyed
        // and the next one is generated.
        yield return new WaitForSeconds(maxDuration);
        Destroy(currentComboObject);
        GenerateCombo();
    }

}
