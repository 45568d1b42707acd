/*
 * Tests the main game's novel UI through a Session that boots a scene, presses Start on the title
 * and waits, then sends key presses, clicks, hover calls, typed text and scripted dialogue lines.
 * Asserts read the hierarchy by path: which objects are active, sprite and texture names, sizes
 * and positions, save files on disk, and the Utage engine's parameters and sound volumes. The
 * tests cover Escape and the options menu, the save, load and delete prompts, portraits, name
 * entry on desktop and mobile, volume commands, the message window, choice layout, the backlog and
 * the end video. Some tests open a second Session to compare a fresh platform or fresh state.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Utage;
using Xunit;

// J5-J12 and J24: the novel's UI in the main game
public class NovelTests
{
    /// <summary>
    /// Every message window control is addressed under this path.
    /// </summary>
    private const string Window = "Canvas/MainGame/MessageWindow/";

    /// <summary>
    /// With no arguments it boots scene 1. Any arguments replace the whole list, so callers pass
    /// the scene as well. It returns after the title's Start press and a half-second wait.
    /// </summary>
    private static Session Game(params string[] args)
    {
        Session s = new Session(args.Length > 0 ? args : new[] { "--scene", "1" });
        s.Run("wait 2", "press Canvas/Title/TitleButtons/Start", "wait 0.5");
        return s;
    }

    private static bool Active(string path)
    {
        return Host.Resolve(path).activeSelf;
    }

    /// <summary>
    /// Looks the engine up on every access, so it also finds the engine of a second Session opened
    /// later in the same test.
    /// </summary>
    private static AdvEngine Engine
    {
        get { return Object.FindObjectOfType<AdvEngine>(); }
    }

    [Fact]
    public void EscapeTogglesTheOptionsMenuAndTurnsAutoOffWhileItIsOpen()
    {
        using Session s = Game();
        Toggle auto = s.Find<Toggle>(Window + "Auto");
        // Opening the menu with Escape turns auto off, and closing it with Escape turns it back
        // on.
        s.Run("press " + Window + "Auto", "key Escape", "frame");
        Assert.True(Active("Canvas/MainGame/OptionsMenu"));
        Assert.False(auto.isOn);
        s.Run("key Escape", "frame");
        Assert.False(Active("Canvas/MainGame/OptionsMenu"));
        Assert.True(auto.isOn);
        // If auto was already off when the menu opened, closing the menu leaves it off.
        s.Run("press " + Window + "Auto", "key Escape", "frame", "key Escape", "frame");
        Assert.False(auto.isOn);
        // Hide closes the menu as Escape does, and Back from a menu opened by MenuButton restores
        // auto as well.
        s.Run("press " + Window + "MenuButton", "press Canvas/MainGame/OptionsMenu/Hide");
        Assert.False(Active("Canvas/MainGame/OptionsMenu"));
        s.Run("press " + Window + "Auto", "press " + Window + "MenuButton", "press Canvas/MainGame/OptionsMenu/Back");
        Assert.True(auto.isOn);
    }

    [Fact]
    public void EscapeWithAPromptOpenClosesThePromptAndLeavesTheMenu()
    {
        using Session s = Game();
        // Pressing a save slot opens the overwrite prompt.
        s.Run("key Escape", "frame", "press Canvas/MainGame/OptionsMenu/Save", "frame", "press Canvas/MainGame/Save/Slot1");
        Assert.True(Active("Canvas/MainGame/OverwriteSavePrompt/Panel"));
        // Escape closes only the prompt and keeps the Save screen open; the next Escape closes the
        // Save screen without reopening the options menu.
        s.Run("key Escape", "frame");
        Assert.False(Active("Canvas/MainGame/OverwriteSavePrompt/Panel"));
        Assert.True(Active("Canvas/MainGame/Save"));
        Assert.False(Active("Canvas/MainGame/OptionsMenu"));
        s.Run("key Escape", "frame");
        Assert.False(Active("Canvas/MainGame/Save"));
        Assert.False(Active("Canvas/MainGame/OptionsMenu"));
        // After a click elsewhere, EscapeHandler on Managers must no longer report an open prompt.
        s.Run("press Canvas/MainGame/Choices");
        Assert.False(s.Find<EscapeHandler>("Managers").isPromptOpen);
    }

    [Fact]
    public void ClickOutsideAPromptClosesIt()
    {
        using Session s = Game();
        // Outside is a click target behind the prompt panel; clicking it dismisses the prompt.
        s.Run("key Escape", "frame", "press Canvas/MainGame/OptionsMenu/Save", "frame", "press Canvas/MainGame/Save/Slot2", "press Canvas/MainGame/OverwriteSavePrompt/Outside");
        Assert.False(Active("Canvas/MainGame/OverwriteSavePrompt/Panel"));
    }

    [Fact]
    public void SavingThroughThePromptThenDeletingFromTheLoadScreen()
    {
        using Session s = Game();
        // A line of dialogue is shown first, so the save has message text to show in its slot.
        s.Run("text Aria|We set out at dawn.", "press " + Window + "MenuButton", "press Canvas/MainGame/OptionsMenu/Save", "frame");
        string slot = "Canvas/MainGame/Save/Slot1";
        // Hovering an empty slot swaps its capture texture to the hover image, and leaving swaps
        // it back.
        s.Run("call " + slot + " MouseEntered");
        Assert.Equal("SlotHover", s.Find<RawImage>(slot + "/Capture").texture.name);
        s.Run("call " + slot + " MouseExited");
        Assert.Equal("EmptySlot", s.Find<RawImage>(slot + "/Capture").texture.name);
        // No leaves the slot unsaved; Yes writes the save file.
        s.Run("press " + slot, "press Canvas/MainGame/OverwriteSavePrompt/Panel/No");
        Assert.False(s.Find<UtageUguiSaveLoadItem>(slot).Data.IsSaved);
        s.Run("press " + slot, "press Canvas/MainGame/OverwriteSavePrompt/Panel/Yes", "frame");
        UtageUguiSaveLoadItem saved = s.Find<UtageUguiSaveLoadItem>(slot);
        Assert.True(File.Exists(saved.Data.FilePath));
        // The date is shown as two digits, two digits and a four-digit year separated by dots,
        // then a dash and hour:minute, the layout the FormatDate test produces.
        Assert.Matches(@"^\d\d\.\d\d\.\d{4} - \d\d:\d\d$", s.Find<Text>(slot + "/Date").text);
        Assert.Equal("We set out at dawn.", s.Find<Text>(slot + "/Text").text);

        s.Run("key Escape", "frame", "press " + Window + "MenuButton", "press Canvas/MainGame/OptionsMenu/Load", "frame");
        string load = "Canvas/MainGame/Load/Slot1";
        // Delete buttons rest at half alpha and become fully opaque while their slot is hovered.
        Assert.Equal(0.5f, s.Find<Image>(load + "/DeleteButton").color.a);
        s.Run("call " + load + " MouseEntered");
        Assert.Equal(1f, s.Find<Image>(load + "/DeleteButton").color.a);
        // The auto-save slot has its own label and capture texture and no delete button.
        Assert.Equal("Auto", s.Find<Text>("Canvas/MainGame/Load/AutoSlot/No").text);
        Assert.False(Active("Canvas/MainGame/Load/AutoSlot/DeleteButton"));
        Assert.Equal("AutoSaveSlot", s.Find<RawImage>("Canvas/MainGame/Load/AutoSlot/Capture").texture.name);
        s.Run("press " + load + "/DeleteButton", "press Canvas/MainGame/DeleteSavePrompt/Panel/No");
        Assert.True(File.Exists(saved.Data.FilePath));
        // Escape with the delete prompt open closes only the prompt, leaving the Load screen open
        // and the file on disk.
        s.Run("press " + load + "/DeleteButton", "key Escape", "frame");
        Assert.True(Active("Canvas/MainGame/Load"));
        Assert.True(File.Exists(saved.Data.FilePath));
        s.Run("press " + load + "/DeleteButton", "press Canvas/MainGame/DeleteSavePrompt/Panel/Yes");
        Assert.False(File.Exists(saved.Data.FilePath));
        // After deletion the slot shows as empty: blank date, empty-slot texture and no delete
        // button.
        Assert.Equal(string.Empty, s.Find<Text>(load + "/Date").text);
        Assert.Equal("EmptySlot", s.Find<RawImage>(load + "/Capture").texture.name);
        Assert.False(Active(load + "/DeleteButton"));
    }

    [Fact]
    public void ASaveMadeAfterTheLoadScreenWasOpenedCanBeDeleted()
    {
        using Session s = Game();
        // The Load screen is opened and closed once before saving, so its slots existed before
        // Slot2 held any data.
        s.Run("text Aria|We set out at dawn.", "key Escape", "frame", "press Canvas/MainGame/OptionsMenu/Load", "frame", "press Canvas/MainGame/Load/Back", "frame");
        SaveInto(s, "Slot2");
        s.Run("key Escape", "frame", "press Canvas/MainGame/OptionsMenu/Load", "frame");
        // On reopening, Slot2's delete button is shown at rest alpha, and deleting through it
        // clears IsSaved.
        Assert.True(Active("Canvas/MainGame/Load/Slot2/DeleteButton"));
        Assert.Equal(0.5f, s.Find<Image>("Canvas/MainGame/Load/Slot2/DeleteButton").color.a);
        s.Run("press Canvas/MainGame/Load/Slot2/DeleteButton", "press Canvas/MainGame/DeleteSavePrompt/Panel/Yes");
        Assert.False(s.Find<UtageUguiSaveLoadItem>("Canvas/MainGame/Load/Slot2").Data.IsSaved);
    }

    [Fact]
    public void FormatDateReordersTheSlotDate()
    {
        using Session s = Game();
        s.Run("press " + Window + "MenuButton", "press Canvas/MainGame/OptionsMenu/Load", "frame");
        // The date text is overwritten directly. Two frames later a year/month/day hh:mm value has
        // been reordered to month.day.year - hh:mm.
        s.Find<Text>("Canvas/MainGame/Load/Slot2/Date").text = "2024/03/05 14:30";
        s.Run("frame 2");
        Assert.Equal("03.05.2024 - 14:30", s.Find<Text>("Canvas/MainGame/Load/Slot2/Date").text);
    }

    /// <summary>
    /// Opens the options menu, saves into the named slot through the prompt's Yes, then closes the
    /// Save screen with Escape.
    /// </summary>
    private static void SaveInto(Session s, string slot)
    {
        s.Run("key Escape", "frame", "press Canvas/MainGame/OptionsMenu/Save", "frame", "press Canvas/MainGame/Save/" + slot,
            "press Canvas/MainGame/OverwriteSavePrompt/Panel/Yes", "frame", "key Escape", "frame");
    }

    [Fact]
    public void PortraitShowsFadesOutAndSurvivesASaveAndLoad()
    {
        using Session s = Game();
        // Portraits are given as resource paths, and the RawImage's texture name is the last part
        // of the path.
        s.Run("send PortraitManager AddPortrait Portraits/Hero");
        Assert.Equal("Hero", s.Find<RawImage>("Canvas/MainGame/Portrait").texture.name);
        s.Run("send PortraitManager SwitchPortrait Portraits/Villain");
        // Slot3 is saved while the switched-in portrait is showing.
        SaveInto(s, "Slot3");
        // Removal fades the portrait out: it is still active after 0.3 s and inactive after 0.6 s.
        s.Run("send PortraitManager RemovePortrait", "wait 0.3");
        Assert.True(Active("Canvas/MainGame/Portrait"));
        s.Run("wait 0.3");
        Assert.False(Active("Canvas/MainGame/Portrait"));
        SaveInto(s, "Slot2");
        // Loading Slot3 restores the portrait it was saved with, and loading Slot2, saved with
        // none, hides it.
        s.Run("key Escape", "frame", "press Canvas/MainGame/OptionsMenu/Load", "frame", "press Canvas/MainGame/Load/Slot3");
        Assert.True(Active("Canvas/MainGame/Portrait"));
        Assert.Equal("Villain", s.Find<RawImage>("Canvas/MainGame/Portrait").texture.name);
        s.Run("press Canvas/MainGame/Load/Slot2");
        Assert.False(Active("Canvas/MainGame/Portrait"));
        // A portrait added while the last one fades out stays, faded in
        s.Run("key Escape", "frame", "send PortraitManager AddPortrait Portraits/Hero", "send PortraitManager RemovePortrait", "wait 0.3",
            "send PortraitManager AddPortrait Portraits/Villain", "wait 0.6");
        Assert.True(Active("Canvas/MainGame/Portrait"));
        Assert.Equal("Villain", s.Find<RawImage>("Canvas/MainGame/Portrait").texture.name);
        Assert.Equal(1f, s.Find<CanvasRenderer>("Canvas/MainGame/Portrait").GetAlpha());
    }

    [Fact]
    public void NameEntryOnDesktopEndsWithTheEdit()
    {
        using Session s = Game();
        // InitializeUI pauses the scenario, fills in the default name, focuses the field and fades
        // the canvas in over about a second.
        s.Run("send NameCharacter InitializeUI", "frame 2");
        Assert.True(Engine.ScenarioPlayer.IsPausing);
        InputField input = s.Find<InputField>("Canvas/MainGame/NameCharacter/NameCanvas/NameInput");
        Assert.Equal("Pixel", input.text);
        Assert.True(input.isFocused);
        Assert.True(s.Find<CanvasRenderer>("Canvas/MainGame/NameCharacter/NameCanvas").GetAlpha() < 0.1f);
        s.Run("wait 1");
        Assert.Equal(1f, s.Find<CanvasRenderer>("Canvas/MainGame/NameCharacter/NameCanvas").GetAlpha());
        // On desktop, ending the edit commits the name to playerfirstname, hides the canvas and
        // resumes the scenario.
        s.Run("type Canvas/MainGame/NameCharacter/NameCanvas/NameInput Aria");
        Assert.Equal("Aria", Engine.Param.values["playerfirstname"]);
        Assert.False(Active("Canvas/MainGame/NameCharacter/NameCanvas"));
        Assert.False(Engine.ScenarioPlayer.IsPausing);
        s.Run("send LastNameCharacter InitializeUI", "frame");
        Assert.Equal("Fade", s.Find<InputField>("Canvas/MainGame/LastNameCharacter/NameCanvas/NameInput").text);
        // With playerlastname removed, the commit reports a not-found error in Run's output but
        // the scenario still resumes.
        Engine.Param.values.Remove("playerlastname");
        Assert.Contains("error: playernameis not found", s.Run("type Canvas/MainGame/LastNameCharacter/NameCanvas/NameInput Vale"));
        Assert.False(Engine.ScenarioPlayer.IsPausing);
    }

    [Fact]
    public void NameEntryOnMobileIsConfirmedByTheNextButton()
    {
        using Session s = Game("--scene", "2", "--platform", "Android");
        // On Android the Next button stays hidden until the name UI starts. Typing alone does not
        // commit the name; only pressing Next does.
        Assert.False(Active("Canvas/MainGame/NameCharacter/NameCanvas/NextButton"));
        s.Run("send NameCharacter InitializeUI", "frame", "type Canvas/MainGame/NameCharacter/NameCanvas/NameInput Mira");
        Assert.Equal(string.Empty, Engine.Param.values["playerfirstname"]);
        Assert.True(Engine.ScenarioPlayer.IsPausing);
        s.Run("press Canvas/MainGame/NameCharacter/NameCanvas/NextButton");
        Assert.Equal("Mira", Engine.Param.values["playerfirstname"]);
        Assert.False(Engine.ScenarioPlayer.IsPausing);
        Assert.False(Active("Canvas/MainGame/NameCharacter/NameCanvas/NextButton"));
    }

    [Fact]
    public void ScenarioVolumesSetTheSoundManagerAndEmptyCellsGiveATenth()
    {
        using Session s = Game();
        Utage.SoundManager sound = Engine.SoundManager;
        // Each Adjust message sets the matching Utage SoundManager volume, including the BGM
        // volume used while voice plays.
        s.Run("send VolumeControlManager AdjustBgmVolume 0.3", "send VolumeControlManager AdjustAmbienceVolume 0.4", "send VolumeControlManager AdjustBgmVoiceFilterVolume 0.5",
            "send VolumeControlManager AdjustSeVolume 0.6", "send VolumeControlManager AdjustVoiceVolume 0.8", "send VolumeControlManager AdjustMasterVolume 0.9");
        Assert.Equal(new[] { 0.3f, 0.4f, 0.5f, 0.6f, 0.8f, 0.9f }, new[] { sound.BgmVolume, sound.AmbienceVolume, sound.BgmVolumeFilterOfPlayingVoice, sound.SeVolume, sound.VoiceVolume, sound.MasterVolume });
        // Sent with no value, the SE volume becomes 0.1 and the other volumes keep theirs.
        s.Run("send VolumeControlManager AdjustSeVolume");
        Assert.Equal(0.1f, sound.SeVolume);
        Assert.Equal(0.9f, sound.MasterVolume);
        using Session mobile = Game("--scene", "2", "--platform", "Android");
        Assert.Equal(0.7f, Engine.SoundManager.MasterVolume);
    }

    [Fact]
    public void MessageWindowCollapsesUnderlinesAndDecoratesTheName()
    {
        using Session s = Game();
        // MenuToggle hides the quick buttons and switches to the hover left-arrow sprite at width
        // 40; a second press restores them with the right arrow.
        s.Run("press " + Window + "MenuToggle");
        Assert.False(Active(Window + "QuickSave"));
        Assert.False(Active(Window + "MenuButton"));
        Assert.Equal("ArrowLeftHover", s.Find<Image>(Window + "MenuToggle").sprite.name);
        Assert.Equal(40f, s.Find<RectTransform>(Window + "MenuToggle").sizeDelta.x);
        s.Run("press " + Window + "MenuToggle");
        Assert.True(Active(Window + "QuickSave"));
        Assert.Equal("ArrowRight", s.Find<Image>(Window + "MenuToggle").sprite.name);
        // Hover shows a button's underline and unhover hides it, but Skip keeps its underline
        // after unhover once it has been pressed.
        s.Run("wait 0.4", "call " + Window + "QuickSave MouseHover");
        Assert.True(Active(Window + "QuickSave/Underline"));
        s.Run("call " + Window + "QuickSave MouseUnhover", "press " + Window + "Skip", "frame", "call " + Window + "Skip MouseUnhover");
        Assert.False(Active(Window + "QuickSave/Underline"));
        Assert.True(Active(Window + "Skip/Underline"));
        // A named line shows the decorators, with the right one at x 95, and a narration line with
        // an empty name hides the right decorator.
        s.Run("text Aria|Hello there.", "frame 2");
        Assert.True(Active(Window + "LeftDecorator"));
        Assert.Equal(95f, s.Find<RectTransform>(Window + "RightDecorator").localPosition.x);
        s.Run("text |The wind howls.", "frame");
        Assert.False(Active(Window + "RightDecorator"));
    }

    [Fact]
    public void ChoicesGrowWithLongLabelsAndSwapOnHover()
    {
        using Session s = Game();
        // The long middle label gets a taller button, 100 against 60 for short labels. The
        // three-choice group is then 222 high and sits at y 149, while two short choices give 148.
        s.Run("choices Go left|Take the long winding road through the forest past the river|Stay", "wait 0.1");
        Assert.Equal(222f, s.Find<RectTransform>("Canvas/MainGame/Choices").sizeDelta.y);
        Assert.Equal(149f, s.Find<RectTransform>("Canvas/MainGame/Choices").localPosition.y, 2);
        Assert.Equal(100f, s.Find<RectTransform>("Canvas/MainGame/Choices/DecisionButton(Clone)[2]").sizeDelta.y);
        Assert.Equal(60f, s.Find<RectTransform>("Canvas/MainGame/Choices/DecisionButton(Clone)[1]").sizeDelta.y);
        // Hover swaps to the hover sprite and sets the label's red channel to 0.5, and leaving
        // resets the label colour.
        s.Run("call Canvas/MainGame/Choices/DecisionButton(Clone)[2] MouseEntered");
        Assert.Equal("ChoiceHover", s.Find<Image>("Canvas/MainGame/Choices/DecisionButton(Clone)[2]").sprite.name);
        Assert.Equal(0.5f, s.Find<UguiNovelText>("Canvas/MainGame/Choices/DecisionButton(Clone)[2]/Label").color.r);
        s.Run("call Canvas/MainGame/Choices/DecisionButton(Clone)[2] MouseExited");
        Assert.Equal(Color.white.r, s.Find<UguiNovelText>("Canvas/MainGame/Choices/DecisionButton(Clone)[2]/Label").color.b);
        s.Run("choices Yes|No", "wait 0.1");
        Assert.Equal(148f, s.Find<RectTransform>("Canvas/MainGame/Choices").sizeDelta.y);
    }

    [Fact]
    public void EachSelectionStartsTheChoicesGroupAtItsScenePosition()
    {
        using Session s = Game();
        // Each selection is placed from the scene's starting position, not from where the previous
        // one left the group. Two choices with one long label end at y 169, and three with an
        // empty middle end at y 109.
        s.Run("choices Go left|Take the long road through the dark forest|Stay", "wait 0.1",
            "choices Follow the river all the way down to the sea and then sail east|Rest", "wait 0.1");
        Assert.Equal(169f, s.Find<RectTransform>("Canvas/MainGame/Choices").localPosition.y, 2);
        s.Run("choices Yes||No", "wait 0.1");
        Assert.Equal(109f, s.Find<RectTransform>("Canvas/MainGame/Choices").localPosition.y, 2);
    }

    /// <summary>
    /// Shows each page as a "Name|Text" line, where an empty name gives narration, then opens the
    /// backlog and returns each entry's height in order.
    /// </summary>
    private static float[] Backlog(Session s, params string[] pages)
    {
        s.Run(pages.Select(p => "text " + p).ToArray());
        s.Run("press " + Window + "LogButton", "frame 2");
        return Host.Resolve("Canvas/MainGame/Backlog/Content").transform.Cast<Transform>().Select(t => ((RectTransform)t).sizeDelta.y).ToArray();
    }

    [Fact]
    public void BacklogPadsBetweenNamedAndNarrationEntries()
    {
        using Session s = Game();
        // The first named entry is 195 high in both runs, while a named entry after narration is
        // 130 and one after another named entry is 110.
        Assert.Equal(new[] { 195f, 75f, 130f }, Backlog(s, "Aria|Hi.", "|Rain.", "Bram|Go."));
        Assert.True(s.Find<Image>("Canvas/MainGame/Backlog/Content/LogEntry(Clone)[2]/Divider").enabled);
        using Session named = Game();
        Assert.Equal(new[] { 195f, 110f }, Backlog(named, "Aria|Hi.", "Bram|Go."));
    }

    [Fact]
    public void ReopeningTheBacklogLaysItOutAsAFreshOne()
    {
        using Session s = Game();
        Backlog(s, "Aria|Hi.", "|Rain falls on the old inn while the travellers sleep soundly.", "|Thunder.", "Bram|Go.", "Cole|We leave at dawn.");
        // Closing the backlog and reopening it after one more line must lay every entry out as a
        // fresh backlog would, and reopening with no new lines gives the same result.
        s.Run("press Canvas/MainGame/Backlog/Back", "frame");
        float[] expected = { 195f, 103f, 40f, 130f, 110f, 110f };
        Assert.Equal(expected, Backlog(s, "Dana|Later."));
        s.Run("press Canvas/MainGame/Backlog/Back", "frame");
        Assert.Equal(expected, Backlog(s));
        // That entry's divider sits at y -24 after the reopen.
        Assert.Equal(-24f, s.Find<RectTransform>("Canvas/MainGame/Backlog/Content/LogEntry(Clone)[2]/Divider").localPosition.y);
        // Laying the same entries out again gives the same heights and dividers
        Host.Resolve("Canvas/MainGame/Backlog/Content").SetActive(false);
        Host.Resolve("Canvas/MainGame/Backlog/Content").SetActive(true);
        s.Run("frame");
        Assert.Equal(expected, Host.Resolve("Canvas/MainGame/Backlog/Content").transform.Cast<Transform>().Select(t => ((RectTransform)t).sizeDelta.y).ToArray());
        Assert.Equal(-24f, s.Find<RectTransform>("Canvas/MainGame/Backlog/Content/LogEntry(Clone)[2]/Divider").localPosition.y);
    }

    [Fact]
    public void EndVideoSkipsOnlyAfterThreeSecondsThenFadesAndResumes()
    {
        using Session s = Game();
        // A click within the first three seconds is ignored: the video stays and the scenario
        // stays paused.
        s.Run("send GalleryManager PlayEndVideo", "wait 1", "click", "frame");
        Assert.True(Engine.ScenarioPlayer.IsPausing);
        Assert.Single(Host.Resolve("Canvas/EndVideoParent").transform);
        // After 3.1 s a click removes the video and shows the fader. The scenario resumes between
        // 0.9 s and 1.1 s later, with the video parent hidden by then.
        s.Run("wait 2.1", "click", "frame");
        Assert.Empty(Host.Resolve("Canvas/EndVideoParent").transform);
        Assert.True(Active("Canvas/EndVideoFader"));
        s.Run("wait 0.9");
        Assert.True(Engine.ScenarioPlayer.IsPausing);
        s.Run("wait 0.2");
        Assert.False(Engine.ScenarioPlayer.IsPausing);
        Assert.False(Active("Canvas/EndVideoParent"));
        // Left alone, the video ends by itself within 6.1 s and the fader shows.
        s.Run("send GalleryManager PlayEndVideo", "wait 6.1");
        Assert.True(Active("Canvas/EndVideoFader"));
        // ActivateEndScreen opens a web address, which shows up in Run's output.
        Assert.Contains("open url: https://example.com/thanks", s.Run("send EndScreen ActivateEndScreen"));
    }
}
