/*
 * Builds the in-game novel interface while the scene is built, and later fills it from the host's
 * text and choices lines. BuildNovelUI is the entry point: it makes the message window first, then
 * the options buttons, the save and load screens, two name-entry screens, the choices group and
 * its button prefab, the backlog and the end-video parts. The message window comes first because
 * the backlog's opener is found inside it by name. The four static fields keep the name text,
 * message text, choices group and button prefab that Page and Choices write to, so those two may
 * only run after BuildNovelUI.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Utage;
using static Build;

// The novel's UI in the main game: message window, options menu screens, save and load, name entry,
// choices, backlog and the end video
public static partial class Scenes
{
    // The parts the host's `text` and `choices` lines fill, as Utage's page and selection would
    private static UguiNovelText pageName;
    private static UguiNovelText pageMessage;
    private static GameObject choicesGroup;
    private static GameObject decisionButton;

    /// <summary>
    /// Buttons go onto the options menu in this order: Back and Hide, then Save and Load from
    /// SaveAndLoad. BuildMainGame adds Exit to title and Quit after this returns.
    /// </summary>
    private static void BuildNovelUI(GameObject canvas, GameObject mainGame, GameObject options, AdvEngine engine, EscapeHandler escape)
    {
        GameObject window = MessageWindow(mainGame, options, escape);
        OptionsMenuManager manager = options.AddComponent<OptionsMenuManager>();
        manager.optionsMenu = options;
        manager.escapeHandler = escape;
        Button("Back", options, manager, "MouseClick");
        Button("Hide", options, manager, "ClickDoNotReenableAuto");
        SaveAndLoad(mainGame, options, engine, escape);
        NameEntry(mainGame, engine, "NameCharacter", true);
        NameEntry(mainGame, engine, "LastNameCharacter", false);

        // The group's width of 600 matches the decision button prefab's width. Its height starts
        // at zero.
        choicesGroup = Obj("Choices", mainGame);
        choicesGroup.AddComponent<UguiVerticalAlignGroup>();
        choicesGroup.AddComponent<ChoicesContentSizer>();
        ((RectTransform)choicesGroup.transform).sizeDelta = new Vector2(600, 0);
        // The prefab is built once here and cloned for each choice in Choices. Its label is the
        // UguiNovelText that Choices writes, and its charsPerLine of 30 is what Choices passes to
        // Lines when sizing that label.
        decisionButton = Engine.Prefab("DecisionButton", prefab =>
        {
            DecisionButton decision = prefab.AddComponent<Image>().gameObject.AddComponent<DecisionButton>();
            decision.defaultSprite = prefab.GetComponent<Image>().sprite = Sprite("Choice");
            decision.hoverSprite = Sprite("ChoiceHover");
            decision.decisionLabel = Obj<UguiNovelText>("Label", prefab);
            decision.label = decision.decisionLabel.gameObject;
            decision.heightBuffer = 20f;
            decision.charsPerLine = 30f;
            ((RectTransform)prefab.transform).sizeDelta = new Vector2(600, 60);
        });

        // The backlog opens from the LogButton side button that MessageWindow made, found here by
        // child name, so renaming that button breaks the lookup. Its own Back button closes it
        // again.
        AdvUguiBacklogManager backlog = Obj<AdvUguiBacklogManager>("Backlog", mainGame, false);
        Wire(window.transform.Find("LogButton").GetComponent<Button>().onClick, backlog.gameObject, "SetActive:true");
        BackButton(backlog.gameObject, escape);
        LogEntryManager log = Obj<LogEntryManager>("Content", backlog.gameObject);
        log.logScroll = Obj<Scrollbar>("LogScroll", backlog.gameObject);
        backlog.engine = engine;
        backlog.content = log.transform;
        // Each page is the two-item array that Page adds: index 0 is the speaker and index 1 the
        // message. The text child is found by the name the item prefab gives it. Its height is 28
        // per line at 40 characters a line, so an 85-character message gives (85 + 39) / 40 = 3
        // lines, or 500 by 84.
        backlog.initItem = (entry, page) =>
        {
            entry.characterName.text = page[0];
            UguiNovelText text = entry.transform.Find("text").GetComponent<UguiNovelText>();
            text.text = page[1];
            text.rectTransform.sizeDelta = new Vector2(500, 28 * Lines(page[1], 40));
        };
        // The item prefab holds the name and text children that initItem fills. The sizer gets the
        // name text and a 500 by 2 divider that starts disabled.
        backlog.itemPrefab = Engine.Prefab("LogEntry", prefab =>
        {
            AdvUguiBacklog entry = prefab.AddComponent<AdvUguiBacklog>();
            LogEntrySizer sizer = prefab.AddComponent<LogEntrySizer>();
            entry.characterName = Obj<UguiNovelText>("name", prefab);
            entry.characterName.rectTransform.sizeDelta = new Vector2(500, 30);
            sizer.nameText = entry.characterName;
            Obj<UguiNovelText>("text", prefab);
            sizer.divider = Image("Divider", prefab, true, Sprite("Divider", 500, 2));
            sizer.divider.rectTransform.sizeDelta = new Vector2(500, 2);
            sizer.divider.enabled = false;
        });

        // FindObjectOfType depends on Game creating the GalleryManager before it calls
        // BuildMainGame, which calls this method. The end-video parts go on the canvas rather than
        // under the main game.
        GalleryManager gallery = Object.FindObjectOfType<GalleryManager>();
        gallery.videoParent = Obj("EndVideoParent", canvas, false);
        gallery.videoFader = Image("EndVideoFader", canvas, false, Sprite("Black")).gameObject;
        FadeOut(gallery.videoFader, 1f);
        gallery.endVideo = Engine.Prefab("EndVideo", prefab =>
        {
            prefab.AddComponent<VideoPlayer>().clip = new VideoClip { name = "Ending", length = 6, frameRate = 30 };
            prefab.AddComponent<EndVideo>();
        });
        Obj<EndScreen>("EndScreen").url = "https://example.com/thanks";
    }

    /// <summary>
    /// Builds the message window and returns its game object. The name text, its two decorators and
    /// their start markers, and the message text come first. Then comes the menu toggle, which
    /// starts open and is handed each side button and both side toggles. The Auto toggle is also
    /// handed to the escape handler, so that handler's autoToggle and autoButton are set only once
    /// this has run.
    /// </summary>
    private static GameObject MessageWindow(GameObject mainGame, GameObject options, EscapeHandler escape)
    {
        UtageUguiMainGame window = Obj<UtageUguiMainGame>("MessageWindow", mainGame);
        pageName = Obj<UguiNovelText>("Name", window.gameObject);
        // The name box starts zero wide, and Page sets its width from the speaker's name each
        // time.
        pageName.rectTransform.sizeDelta = new Vector2(0, 30);
        NameTextDecorator decorator = pageName.gameObject.AddComponent<NameTextDecorator>();
        decorator.leftDecorator = Image("LeftDecorator", window.gameObject, false, Sprite("Decorator")).gameObject;
        decorator.rightDecorator = Image("RightDecorator", window.gameObject, false, Sprite("Decorator")).gameObject;
        decorator.leftDecoratorStartPos = Obj("LeftDecoratorStart", window.gameObject).transform;
        // Only the left marker is offset, 20 units left. The right one stays at its parent's
        // origin.
        decorator.leftDecoratorStartPos.localPosition = new Vector3(-20, 0, 0);
        decorator.rightDecoratorStartPos = Obj("RightDecoratorStart", window.gameObject).transform;
        pageMessage = Obj<UguiNovelText>("Message", window.gameObject);

        MenuToggle toggle = Image("MenuToggle", window.gameObject, true, Sprite("ArrowRight", 30, 60)).gameObject.AddComponent<MenuToggle>();
        toggle.menuToggleImage = toggle.GetComponent<Image>();
        toggle.menuMouseOver = toggle.gameObject.AddComponent<MouseOverImage>();
        Wire(toggle.gameObject.AddComponent<Button>().onClick, toggle, "OnClick");
        // The mouse-over helper gets the 30-wide right-arrow pair as its hover and unhover images.
        // The toggle also holds a separate 40 by 60 left-arrow pair.
        toggle.menuToggleRightArrow = toggle.menuToggleImage.sprite;
        toggle.menuToggleRightArrowHover = Sprite("ArrowRightHover", 30, 60);
        toggle.menuMouseOver.unhoverImage = toggle.menuToggleRightArrow;
        toggle.menuMouseOver.hoverImage = toggle.menuToggleRightArrowHover;
        toggle.menuToggleLeftArrow = Sprite("ArrowLeft", 40, 60);
        toggle.menuToggleLeftArrowHover = Sprite("ArrowLeftHover", 40, 60);
        toggle.menuRectExpanded = (RectTransform)Obj("Expanded", window.gameObject).transform;
        toggle.isMenuOpen = true;

        MenuButton menu = SideButton("MenuButton", window.gameObject).gameObject.AddComponent<MenuButton>();
        Set(menu, "optionsMenu", options);
        menu.escapeHandler = escape;
        Wire(menu.GetComponent<Button>().onClick, menu, "OnClick");
        toggle.menuButton = menu.gameObject;
        toggle.quickSaveButton = SideButton("QuickSave", window.gameObject).gameObject;
        toggle.quickLoadButton = SideButton("QuickLoad", window.gameObject).gameObject;
        toggle.logButton = SideButton("LogButton", window.gameObject).gameObject;
        // Auto is made with isSkip false and Skip with isSkip true. The faders read back below are
        // the UIToggleFader components that SideToggle adds to each checkmark graphic.
        window.checkAuto = SideToggle("Auto", window, false);
        window.checkSkip = SideToggle("Skip", window, true);
        toggle.autoButton = window.checkAuto.gameObject;
        toggle.skipButton = window.checkSkip.gameObject;
        toggle.autoToggleFader = window.checkAuto.graphic.GetComponent<UIToggleFader>();
        toggle.skipToggleFader = window.checkSkip.graphic.GetComponent<UIToggleFader>();
        escape.autoToggle = window.checkAuto;
        escape.autoButton = window.checkAuto.GetComponent<SkipAutoButton>();
        return window.gameObject;
    }

    // A side menu button: fades in, underlines on hover
    private static Button SideButton(string name, GameObject parent)
    {
        Button button = Button(name, parent);
        FadeIn(button.gameObject, 0.3f);
        MessageBoxButton box = button.gameObject.AddComponent<MessageBoxButton>();
        box.buttonUnderline = Image("Underline", button.gameObject, true, Sprite("Underline"));
        return button;
    }

    /// <summary>
    /// Builds a side toggle from an image named after it, with a Checkmark graphic whose
    /// UIToggleFader goes to full alpha over 0.3 seconds. One underline image is shared by the
    /// SkipAutoButton and the MessageBoxButton on the same object. The SkipAutoButton is tied back
    /// to the main game window and told whether it is the skip or the auto toggle.
    /// </summary>
    private static Toggle SideToggle(string name, UtageUguiMainGame window, bool isSkip)
    {
        Toggle toggle = Image(name, window.gameObject, true, Sprite(name)).gameObject.AddComponent<Toggle>();
        FadeIn(toggle.gameObject, 0.3f);
        toggle.graphic = Image("Checkmark", toggle.gameObject, true, Sprite("Checkmark"));
        UIToggleFader fader = toggle.graphic.gameObject.AddComponent<UIToggleFader>();
        fader.toggle = toggle;
        fader.alphaEnd = 1f;
        fader.duration = 0.3f;
        SkipAutoButton skipAuto = toggle.gameObject.AddComponent<SkipAutoButton>();
        skipAuto.mainGame = window;
        skipAuto.isSkip = isSkip;
        skipAuto.buttonUnderline = Image("Underline", toggle.gameObject, false, Sprite("Underline"));
        toggle.gameObject.AddComponent<MessageBoxButton>().buttonUnderline = skipAuto.buttonUnderline;
        return toggle;
    }

    // A back button on a sub-screen: closes it, and Escape presses it
    private static void BackButton(GameObject screen, EscapeHandler escape)
    {
        // The click target is the screen itself, so pressing the button hides the screen it sits
        // on.
        Button back = Button("Back", screen, screen, "SetActive:false");
        back.gameObject.AddComponent<BackButton>().escapeHandler = escape;
    }

    /// <summary>
    /// Both screens share the AdvSaveManager that Game adds to the engine object before
    /// BuildMainGame runs. The Save and Load buttons each get two target and action pairs: show
    /// their screen, then hide the options menu.
    /// </summary>
    private static void SaveAndLoad(GameObject mainGame, GameObject options, AdvEngine engine, EscapeHandler escape)
    {
        AdvSaveManager saveManager = engine.GetComponent<AdvSaveManager>();
        GameObject saveScreen = Obj("Save", mainGame, false);
        GameObject loadScreen = Obj("Load", mainGame, false);
        Button("Save", options, saveScreen, "SetActive:true", options, "SetActive:false");
        Button("Load", options, loadScreen, "SetActive:true", options, "SetActive:false");
        BackButton(saveScreen, escape);
        BackButton(loadScreen, escape);

        // Each prompt keeps its Yes and No buttons under a Panel child, and the Outside catcher is
        // given that panel.
        OverwriteSavePrompt overwrite = Obj<OverwriteSavePrompt>("OverwriteSavePrompt", mainGame);
        overwrite.escapeHandler = escape;
        overwrite.childObjects = Obj("Panel", overwrite.gameObject, false);
        overwrite.outsideMenu = Outside(overwrite.gameObject, overwrite.childObjects);
        Button("Yes", overwrite.childObjects, overwrite, "ClickYes");
        Button("No", overwrite.childObjects, overwrite, "ClickNo");
        DeleteSavePrompt delete = Obj<DeleteSavePrompt>("DeleteSavePrompt", mainGame);
        delete.escapeHandler = escape;
        delete.childObjects = Obj("Panel", delete.gameObject, false);
        delete.outsidePrompt = Outside(delete.gameObject, delete.childObjects);
        Button("Yes", delete.childObjects, delete, "ClickYes");
        Button("No", delete.childObjects, delete, "ClickNo");

        // One slot prefab for both screens; a save slot's click opens the overwrite prompt, a load slot's loads
        GameObject slotPrefab = Engine.Prefab("Slot", Slot);
        UtageUguiSaveLoad save = saveScreen.AddComponent<UtageUguiSaveLoad>();
        save.saveManager = saveManager;
        save.isSave = true;
        save.itemPrefab = slotPrefab;
        // A save slot's click runs two listeners in this order: first the overwrite prompt's
        // InitializePrompt, given the slot, then the slot's own MouseClicked.
        save.wireItem = slot =>
        {
            slot.GetComponent<Button>().onClick.AddPersistentListener(overwrite, "InitializePrompt", slot);
            slot.GetComponent<Button>().onClick.AddPersistentListener(slot.GetComponent<SaveLoadItem>(), "MouseClicked");
        };
        // The overwrite prompt is pointed at the save screen's component, not the load screen's.
        overwrite.utageSaveLoad = save;
        // isSave is left unset here, while the save screen sets it to true.
        UtageUguiSaveLoad load = loadScreen.AddComponent<UtageUguiSaveLoad>();
        load.saveManager = saveManager;
        load.itemPrefab = slotPrefab;
        load.wireItem = slot => slot.GetComponent<Button>().onClick.AddPersistentListener(load, "OnTap", slot);
    }

    // The click-catcher around a prompt; a click on it closes the prompt
    private static GameObject Outside(GameObject prompt, GameObject panel)
    {
        // The same panel is given both as the prompt to close and as its child objects.
        PromptManager outside = Obj<PromptManager>("Outside", prompt, false);
        outside.promptToClose = panel;
        outside.promptChildObjects = panel;
        Wire(outside.gameObject.AddComponent<Button>().onClick, outside, "OnClickOutsideMenu");
        return outside.gameObject;
    }

    /// <summary>
    /// UtageUguiSaveLoadItem and SaveLoadItem on the same button are given the same number, date
    /// and message labels. The capture image starts on the empty-slot texture. The delete button
    /// starts inactive, is handed both components, and is kept on the slot as deleteSaveButton.
    /// </summary>
    private static void Slot(GameObject prefab)
    {
        prefab.AddComponent<Image>().sprite = Sprite("Slot");
        Button button = prefab.AddComponent<Button>();
        UtageUguiSaveLoadItem item = button.gameObject.AddComponent<UtageUguiSaveLoadItem>();
        SaveLoadItem slot = button.gameObject.AddComponent<SaveLoadItem>();
        slot.emptySlot = new Texture2D { name = "EmptySlot" };
        slot.autoSaveSlot = new Texture2D { name = "AutoSaveSlot" };
        slot.hoverSprite = Sprite("SlotHover");
        slot.captureImage = Obj<RawImage>("Capture", button.gameObject);
        slot.captureImage.texture = slot.emptySlot;
        slot.saveNumberText = item.no = Text("No", button.gameObject);
        slot.dateText = item.date = Text("Date", button.gameObject);
        item.date.gameObject.AddComponent<FormatDate>().dateText = item.date;
        slot.messageText = item.text = Obj<UguiNovelText>("Text", button.gameObject);
        DeleteSaveButton delete = Button("DeleteButton", button.gameObject).gameObject.AddComponent<DeleteSaveButton>();
        delete.utageSaveItem = item;
        delete.saveLoad = slot;
        Wire(delete.GetComponent<Button>().onClick, delete, "MouseClick");
        delete.gameObject.SetActive(false);
        slot.deleteSaveButton = delete.gameObject;
    }

    /// <summary>
    /// BuildNovelUI calls this twice: NameCharacter with isFirstName true and LastNameCharacter
    /// with false. The canvas, label, outline and input field each go both to the NameCharacter and
    /// to the NameFader on the canvas. The focus helper gets the same isFirstName, and the Next
    /// button calls the NameCharacter's OnEndEditInputFiled.
    /// </summary>
    private static void NameEntry(GameObject mainGame, AdvEngine engine, string name, bool isFirstName)
    {
        NameCharacter character = Obj<NameCharacter>(name, mainGame);
        character.engine = engine;
        character.isFirstName = isFirstName;
        character.inputCanvas = Image("NameCanvas", character.gameObject, true, Sprite("NameCanvas"));
        NameFader fader = character.inputCanvas.gameObject.AddComponent<NameFader>();
        fader.nameBackground = character.inputCanvas;
        character.inputLabel = fader.nameTitle = Image("NameLabel", character.inputCanvas.gameObject, true, Sprite("NameLabel"));
        character.outline = fader.outline = Image("Outline", character.inputCanvas.gameObject, true, Sprite("Outline"));
        Image input = Image("NameInput", character.inputCanvas.gameObject, true, Sprite("NameInput"));
        character.inputFiled = fader.nameInput = input.gameObject.AddComponent<InputField>();
        fader.textFocus = input.gameObject.AddComponent<TextEntryFocus>();
        fader.textFocus.isFirstName = isFirstName;
        fader.nameText = Text("NameText", input.gameObject);
        fader.namePlaceholder = Text("Placeholder", input.gameObject, "Enter a name");
        character.nextButton = Button("NextButton", character.inputCanvas.gameObject, character, "OnEndEditInputFiled").gameObject;
    }

    // The host's `text NAME|MESSAGE`: the message window shows the page and the backlog keeps it
    public static void Page(string name, string message)
    {
        // This needs pageName and pageMessage set by BuildNovelUI, and an AdvEngine in the scene.
        // The name box is 20 units per character by 30: a five-character name makes it 100 by 30,
        // and an empty one makes it zero wide. A null name throws when its Length is read.
        pageName.text = name;
        pageName.rectTransform.sizeDelta = new Vector2(name.Length * 20, 30);
        pageMessage.text = message;
        AdvEngine engine = Object.FindObjectOfType<AdvEngine>();
        // pageText takes the message alone. The backlog gets the two-item array that the backlog's
        // initItem reads back as speaker and message.
        engine.pageText = message;
        engine.backlog.Add(new[] { name, message });
    }

    // The host's `choices A|B…`: a DecisionButton per choice under the choices group
    public static void Choices(string[] choices)
    {
        // Old buttons are gathered before new ones are made, so only the previous set is
        // destroyed. Unity's Destroy takes effect at the end of the frame, so a frame runs only
        // when something was destroyed, letting those buttons leave the group first. With no old
        // buttons, no frame passes.
        DecisionButton[] old = choicesGroup.GetComponentsInChildren<DecisionButton>();
        foreach (DecisionButton button in old)
        {
            Object.Destroy(button.gameObject);
        }
        if (old.Length > 0)
        {
            Engine.Frame();
        }
        // The selection view lays each selection out from the group's place in the scene
        choicesGroup.transform.localPosition = Vector3.zero;
        foreach (string choice in choices)
        {
            DecisionButton button = Object.Instantiate(decisionButton, choicesGroup.transform).GetComponent<DecisionButton>();
            button.decisionLabel.text = choice;
            // Labels are 500 wide and 28 high per line at the button's charsPerLine, which is 30
            // on the prefab. A 45-character choice gives (45 + 29) / 30 = 2 lines, so 56 high.
            button.decisionLabel.rectTransform.sizeDelta = new Vector2(500, 28 * Lines(choice, (int)button.charsPerLine));
        }
    }

    /// <summary>
    /// This is ceiling division of the length by charsPerLine, with a floor of one line. For
    /// example, 60 characters at 40 per line give (60 + 39) / 40 = 2, and an empty string gives 0,
    /// raised to 1. charsPerLine must be above zero because it is the divisor.
    /// </summary>
    private static int Lines(string text, int charsPerLine)
    {
        return System.Math.Max(1, (text.Length + charsPerLine - 1) / charsPerLine);
    }
}
