/*
 * Builds the minigame manager for the main game and registers one prefab per minigame under
 * Minigames/. Each game class has its own builder. Minigame<T> first gives every game its shared
 * background, instructions and results parts, and then the builder adds that class's buttons,
 * graphics, rules and sounds. Each named start gets a separate prefab made by the builder of the
 * class it maps to. Every registered name is also declared as an engine parameter starting at 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utage;
using static Build;

// The minigame manager in the main game and the minigame prefabs under Resources/Minigames
public static partial class Scenes
{
    // The named starts' prefabs, each of one of the game classes
    private static readonly Dictionary<string, string> namedMinigames = new Dictionary<string, string>
    {
        { "FirstEncounterGame", "ButtonComboGame" }, { "HeartOfSword", "QuickDrawGame" }, { "IllumiaFestival1", "MemoryGame" },
        { "IllumiaFestival2", "QTEButtonsGame" }, { "ShadowMonstrosity", "ButtonComboGame" }, { "EarthTemple", "MemoryGame" },
        { "WindTemple", "QTEButtonsGame" }, { "CampAmbush", "QuickDrawGame" }, { "CloakedBrotherhood", "ButtonComboGame" },
        { "BattleWithVayr", "QuickDrawGame" }, { "HighStakesSpar", "QTEButtonsGame" }, { "VOIDCombat", "ButtonComboGame" },
        { "ShadowKnights", "MemoryGame" }, { "FinalStand", "QuickDrawGame" }
    };

    private static void BuildMinigames(GameObject mainGame, AdvEngine engine)
    {
        MinigameManager manager = Obj<MinigameManager>("MinigameManager", mainGame);
        manager.advEngine = engine;
        manager.audioSource = manager.gameObject.AddComponent<AudioSource>();
        manager.minigameParent = Obj("Minigames", mainGame);
        // Decision buttons reuse the shared choicesGroup instead of a new object, so that field
        // must be set before this runs.
        manager.decisionButtonParent = choicesGroup;
        manager.SEMinigameWin = Clip("SEMinigameWin");
        manager.SEMinigameLose = Clip("SEMinigameLose");
        manager.SEStartMinigame = Clip("SEStartMinigame");
        // The win and lose images start inactive, each with a fade of duration 1.
        manager.winImage = Image("WinImage", mainGame, false, Sprite("Win")).gameObject;
        FadeOut(manager.winImage, 1f);
        manager.loseImage = Image("LoseImage", mainGame, false, Sprite("Lose")).gameObject;
        FadeOut(manager.loseImage, 1f);
        manager.timerParent = Obj("Timer", mainGame);
        manager.timerBar = Obj<MinigameTimerBar>("TimerBar", manager.timerParent);
        manager.timerBar.totalBar = Image("TotalBar", manager.timerBar.gameObject, true, Sprite("TotalBar"));
        manager.timerBar.progressBar = Image("ProgressBar", manager.timerBar.gameObject, true, Sprite("ProgressBar"));
        // Only the progress bar gets an explicit size, 400 by 20.
        manager.timerBar.progressBar.rectTransform.sizeDelta = new Vector2(400, 20);

        Dictionary<string, System.Action<GameObject>> games = new Dictionary<string, System.Action<GameObject>>
        {
            { "TestMinigame", TestGame },
            { "ButtonComboGame", ButtonCombo },
            { "MemoryGame", Memory },
            { "QTEButtonsGame", Reaction },
            { "QuickDrawGame", QuickDraw }
        };
        // Each class key becomes a parameter at 0 and a prefab at Minigames/<key>; for example,
        // MemoryGame yields Minigames/MemoryGame.
        foreach (var game in games)
        {
            engine.Param.Declare(game.Key, 0);
            Engine.Prefab("Minigames/" + game.Key, game.Value);
        }
        foreach (var named in namedMinigames)
        {
            engine.Param.Declare(named.Key, 0);
            // A named start looks up its class's builder, so a value missing from games throws
            // KeyNotFoundException. For example, HeartOfSword gets its own Minigames/HeartOfSword
            // prefab, built by QuickDraw.
            Engine.Prefab("Minigames/" + named.Key, games[named.Value]);
        }
    }

    // The parts every minigame has: background, instructions with Easy and Normal, results screen
    private static T Minigame<T>(GameObject root, string easy, string normal) where T : AbsMinigame
    {
        // The root gets an Image before the game component, and the instructions and results
        // objects start inactive.
        root.AddComponent<Image>();
        T game = root.AddComponent<T>();
        game.minigameBackground = Obj<RawImage>("Background", root);
        FadeOut(game.minigameBackground.gameObject, 0.5f);
        game.instructionsOverlay = Obj("Instructions", root, false);
        // easy and normal are the names of the methods the two difficulty buttons call, while Skip
        // always calls SkipMinigame.
        Button("Easy", game.instructionsOverlay, game, easy);
        Button("Normal", game.instructionsOverlay, game, normal);
        Button("Skip", game.instructionsOverlay, game, "SkipMinigame");
        game.resultsScreen = Obj("Results", root, false);
        return game;
    }

    private static void TestGame(GameObject root)
    {
        // Both difficulties call the same start method, and the win and lose buttons start hidden.
        TestMinigame game = Minigame<TestMinigame>(root, "StartMinigame", "StartMinigame");
        game.winButton = Button("WinButton", root, game, "WinMinigame");
        game.winButton.gameObject.SetActive(false);
        game.loseButton = Button("LoseButton", root, game, "LoseMinigame");
        game.loseButton.gameObject.SetActive(false);
    }

    private static void ButtonCombo(GameObject root)
    {
        ButtonComboGame game = Minigame<ButtonComboGame>(root, "StartMinigameEasy", "StartMinigameNormal");
        // Six buttons, matching the six graphics and six Press methods built below.
        game.numberOfButtons = 6;
        // Easy targets 3 combos with combosBeforeSizeIncrease 1, 3 per click and 2 errors allowed.
        // Normal fixes every combo to five buttons and targets 2, with 2 per click and 1 error
        // allowed.
        game.easyModeRules = new ButtonComboGame.ButtonComboRules { targetCombos = 3, combosBeforeSizeIncrease = 1, secondsToClick = 3f, errorsAllowed = 2 };
        game.normalModeRules = new ButtonComboGame.ButtonComboRules { targetCombos = 2, isSetComboLength = true, comboTypeForSetGame = ButtonComboGame.ComboTypes.FiveButtonCombo, secondsToClick = 2f, errorsAllowed = 1 };
        game.minigameCanvas = Obj("Canvas", root);
        game.comboSpawnPos = Obj("ComboSpawn", root);
        game.comboDisplayPos = Obj("ComboDisplay", root);
        game.threeButtonComboObject = ComboObject("ThreeButtonCombo", 3);
        game.fourButtonComboObject = ComboObject("FourButtonCombo", 4);
        game.fiveButtonComboObject = ComboObject("FiveButtonCombo", 5);
        GameObject[] graphics = new GameObject[6];
        GameObject[] buttons = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // name is declared inside the loop, so each builder lambda captures its own variable
            // even if it runs after the loop has moved on.
            string name = "Button" + (i + 1);
            graphics[i] = Engine.Prefab("ButtonComboGame/" + name + "Graphic", graphic =>
            {
                MouseOverButton mouseOver = graphic.AddComponent<Image>().gameObject.AddComponent<MouseOverButton>();
                mouseOver.unhoverImage = Sprite(name + "Unlit");
                mouseOver.hoverImage = Sprite(name + "Lit");
                // The graphic starts on the unlit sprite that its hover component returns to.
                graphic.GetComponent<Image>().sprite = mouseOver.unhoverImage;
                FadeOut(graphic, 0.3f);
            });
            // Button N calls PressButtonN on the game and starts hidden.
            buttons[i] = Button(name, root, game, "Press" + name).gameObject;
            buttons[i].SetActive(false);
        }
        // The array order fixes which numbered field gets each graphic and button: index 0 is
        // Button1.
        game.button1Graphic = graphics[0];
        game.button2Graphic = graphics[1];
        game.button3Graphic = graphics[2];
        game.button4Graphic = graphics[3];
        game.button5Graphic = graphics[4];
        game.button6Graphic = graphics[5];
        game.button1 = buttons[0];
        game.button2 = buttons[1];
        game.button3 = buttons[2];
        game.button4 = buttons[3];
        game.button5 = buttons[4];
        game.button6 = buttons[5];
        game.SECorrectButtonClicked = Clip("SECorrect");
        game.SEWrongButtonClicked = Clip("SEWrong");
        game.SEComboCompleted = Clip("SEComboCompleted");
    }

    // A combo row of slots; it spawns just above its place and slides down into it
    private static GameObject ComboObject(string name, int slots)
    {
        return Engine.Prefab("ButtonComboGame/" + name, combo =>
        {
            combo.transform.localPosition = new Vector3(0, -440, 0);
            // One empty slot child per button, so a five-button combo gets Graphic1Slot to
            // Graphic5Slot.
            for (int i = 1; i <= slots; i++)
            {
                Obj("Graphic" + i + "Slot", combo);
            }
        });
    }

    private static void Memory(GameObject root)
    {
        MemoryGame game = Minigame<MemoryGame>(root, "StartMinigameEasy", "StartMinigameNormal");
        // Normal differs from easy by one more goal move, a shorter display time, one fewer error
        // allowed and less time per click.
        game.easyModeRules = new MemoryGame.MemoryGameRules { startingMovesCount = 2, goalMovesCount = 4, displayMoveTime = 0.5f, betweenButtonDelay = 0.2f, errorsAllowed = 2, secondsForClick = 3f };
        game.normalModeRules = new MemoryGame.MemoryGameRules { startingMovesCount = 2, goalMovesCount = 5, displayMoveTime = 0.4f, betweenButtonDelay = 0.2f, errorsAllowed = 1, secondsForClick = 2f };
        // activeRules starts with the same values as easyModeRules.
        game.activeRules = new MemoryGame.MemoryGameRules { startingMovesCount = 2, goalMovesCount = 4, displayMoveTime = 0.5f, betweenButtonDelay = 0.2f, errorsAllowed = 2, secondsForClick = 3f };
        Button[] buttons = new Button[5];
        string[] names = { "LeftButton", "RightButton", "UpButton", "DownButton", "CenterButton" };
        for (int i = 0; i < 5; i++)
        {
            // Each button calls a method named from its own object name, such as
            // LeftButtonPressed.
            buttons[i] = Button(names[i], root, game, names[i] + "Pressed");
            MouseOverButton mouseOver = buttons[i].gameObject.AddComponent<MouseOverButton>();
            // The chained assignment puts the Unlit sprite on both the button's image and the
            // hover component's unhover slot.
            mouseOver.unhoverImage = buttons[i].image.sprite = Sprite(names[i] + "Unlit");
            mouseOver.hoverImage = Sprite(names[i] + "Lit");
            buttons[i].gameObject.SetActive(false);
        }
        game.leftButton = buttons[0];
        game.rightButton = buttons[1];
        game.upButton = buttons[2];
        game.downButton = buttons[3];
        game.centerButton = buttons[4];
        game.SECorrectButtonClick = Clip("SECorrect");
        game.SEIncorrectButtonClick = Clip("SEWrong");
        game.SEButtonClick = Clip("SEClick");
        game.SEDoubleBlink = Clip("SEDoubleBlink");
        game.SEMiniBlink = Clip("SEMiniBlink");
        game.SEPatternComplete = Clip("SEPatternComplete");
    }

    private static void Reaction(GameObject root)
    {
        QTEButtonsGame game = Minigame<QTEButtonsGame>(root, "StartMinigameEasy", "StartMinigameNormal");
        // Compared with easy, normal has a shorter spawnTime and a duration of 6 instead of 8. It
        // also needs 9 presses rather than 6 and has maxButtons 2 instead of 3.
        game.easyModeRules = new QTEButtonsGame.QTEButtonsGameRules { spawnTime = 0.5f, minigameDuration = 8f, pressesToWin = 6, maxButtons = 3, spawnDecreaseAfterClick = 0.05f };
        game.normalModeRules = new QTEButtonsGame.QTEButtonsGameRules { spawnTime = 0.4f, minigameDuration = 6f, pressesToWin = 9, maxButtons = 2, spawnDecreaseAfterClick = 0.05f };
        game.minigameCanvas = Obj("Canvas", root);
        // Two graphics, and only the shield overrides the click sound, using SEShield.
        game.possibleButtonGraphics = new List<QTEButtonsGame.ButtonHoverSprites>
        {
            new QTEButtonsGame.ButtonHoverSprites { hoverSprite = Sprite("SwordLit"), unhoverSprite = Sprite("Sword") },
            new QTEButtonsGame.ButtonHoverSprites { hoverSprite = Sprite("ShieldLit"), unhoverSprite = Sprite("Shield"), overrideClickSound = true, SEClickOverride = Clip("SEShield") }
        };
        // Every spawned button comes from this one prefab. Its click calls ButtonClicked on the
        // same object's QTEButtonScript, and its hover component gets no sprites here.
        game.buttonGameObject = Engine.Prefab("QTEButtonsGame/QTEButton", button =>
        {
            QTEButtonScript script = button.AddComponent<QTEButtonScript>();
            button.AddComponent<Image>();
            Wire(button.AddComponent<Button>().onClick, script, "ButtonClicked");
            button.AddComponent<MouseOverButton>();
        });
        game.SEButtonClicked = Clip("SEClick");
    }

    private static void QuickDraw(GameObject root)
    {
        QuickDrawGame game = Minigame<QuickDrawGame>(root, "StartMinigameEasy", "StartMinigameNormal");
        game.easyModeRules = new QuickDrawGame.QuickDrawGameRules { clicksToWin = 4, clickSeconds = 3f, errorsAllowed = 2 };
        game.normalModeRules = new QuickDrawGame.QuickDrawGameRules { clicksToWin = 6, clickSeconds = 2f, errorsAllowed = 1 };
        game.nextButtonSpawn = Obj("LetterSpawn", root);
        // The letter display starts inactive, unlike the spawn point.
        game.nextButtonDisplay = Obj("LetterDisplay", root, false);
        // Six positions in a fixed order. Index i names both the letter prefab and the mailbox
        // button, and the fields below are assigned in the same order.
        string[] names = { "TopLeft", "TopCenter", "TopRight", "BotLeft", "BotCenter", "BotRight" };
        GameObject[] letters = new GameObject[6];
        GameObject[] mailboxes = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            letters[i] = Engine.Prefab("QuickDrawGame/" + names[i] + "Letter", letter =>
            {
                letter.AddComponent<Image>();
                letter.transform.localPosition = new Vector3(0, 345, 0);
                FadeOut(letter, 0.25f);
            });
            // Each mailbox calls a method such as TopLeftButtonPressed and starts hidden.
            mailboxes[i] = Button(names[i] + "Mailbox", root, game, names[i] + "ButtonPressed").gameObject;
            mailboxes[i].SetActive(false);
        }
        game.topLeftGraphic = letters[0];
        game.topCenterGraphic = letters[1];
        game.topRightGraphic = letters[2];
        game.botLeftGraphic = letters[3];
        game.botCenterGraphic = letters[4];
        game.botRightGraphic = letters[5];
        game.topLeftButton = mailboxes[0];
        game.topCenterButton = mailboxes[1];
        game.topRightButton = mailboxes[2];
        game.botLeftButton = mailboxes[3];
        game.botCenterButton = mailboxes[4];
        game.botRightButton = mailboxes[5];
        game.SECorrectButtonClicked = Clip("SECorrect");
        game.SEWrongButtonClicked = Clip("SEWrong");
    }
}
