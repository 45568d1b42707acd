/*
 * Drives each minigame the way a player would: a Session boots scene 1, presses Start on the
 * title, sends the start command to MinigameManager, then presses a difficulty button on the
 * spawned clone's instructions. Tests read the outcome from what is on screen and from the Utage
 * engine parameter named after the game, where 1 follows a win and 0 a loss. Helpers read the
 * current combo, the memory flashes or the risen letter straight from the clone's hierarchy, so
 * every test depends on those object names and paths. Wait times are picked to land just before or
 * just after a transition, so the window of each timed event is pinned from both sides.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Utage;
using Xunit;

// J13-J18: minigames started from the scenario, played as a player does, reading the screen
public class MinigameTests
{
    /// <summary>
    /// Parent path under which each game appears as "&lt;name&gt;(Clone)"; every minigame path in
    /// these tests is built from it.
    /// </summary>
    private const string Games = "Canvas/MainGame/Minigames/";

    /// <summary>
    /// Returns a session with a minigame already open. A null mode leaves the instructions panel
    /// up. A non-null command replaces the default StartMinigame message, whose trailing "0 1"
    /// arguments are passed as they stand.
    /// </summary>
    private static Session Begin(string name, string mode = "Easy", string command = null)
    {
        Session s = new Session("--scene", "1");
        s.Run("wait 2", "press Canvas/Title/TitleButtons/Start", command ?? "send MinigameManager StartMinigame " + name + " 0 1", "frame");
        if (mode != null)
        {
            // The mode is also the name of the instructions button, so "Skip" here records an
            // immediate loss, as the skip test shows.
            s.Run("press " + Games + name + "(Clone)/Instructions/" + mode);
        }
        return s;
    }

    /// <summary>
    /// Returns the parameter as a boxed object, so the asserts compare it against int literals or
    /// cast it to int first.
    /// </summary>
    private static object Param(string name)
    {
        return Object.FindObjectOfType<AdvEngine>().Param.values[name];
    }

    /// <summary>
    /// True while the Utage scenario player is paused, which holds from the start of a minigame
    /// until its result has been shown.
    /// </summary>
    private static bool Paused
    {
        get { return Object.FindObjectOfType<AdvEngine>().ScenarioPlayer.IsPausing; }
    }

    [Fact]
    public void MinigameFromTheScenarioRecordsAWinAndResumesAfterItsResult()
    {
        using Session s = Begin("TestMinigame", null);
        // The scenario is already paused before any difficulty is chosen.
        Assert.True(Paused);
        Assert.True(Host.Resolve(Games + "TestMinigame(Clone)/Instructions").activeSelf);
        s.Run("press " + Games + "TestMinigame(Clone)/Instructions/Easy", "press " + Games + "TestMinigame(Clone)/WinButton");
        Assert.Equal(1, Param("TestMinigame"));
        Assert.True(Host.Resolve("Canvas/MainGame/WinImage").activeSelf);
        // The last one-shot played through MinigameManager's AudioSource is the win sound.
        Assert.Equal("SEMinigameWin", s.Find<AudioSource>("Canvas/MainGame/MinigameManager").oneShots.Last().name);
        // The timer bar is hidden as soon as the result is recorded.
        Assert.False(Host.Resolve("Canvas/MainGame/Timer/TimerBar").activeSelf);
        // The clone is still present 0.46 s after the win and gone by 0.52 s, so it is destroyed
        // about half a second after the result.
        s.Run("wait 0.46");
        Assert.Single(Host.Resolve("Canvas/MainGame/Minigames").transform);
        s.Run("wait 0.06");
        Assert.Empty(Host.Resolve("Canvas/MainGame/Minigames").transform);
        // By 1.82 s the win image has begun to fade.
        s.Run("wait 1.3");
        Assert.True(s.Find<CanvasRenderer>("Canvas/MainGame/WinImage").GetAlpha() < 1f);
        // The scenario is still paused at 2.72 s and resumed by 2.82 s, with the win image hidden
        // by then.
        s.Run("wait 0.9");
        Assert.True(Paused);
        s.Run("wait 0.1");
        Assert.False(Paused);
        Assert.False(Host.Resolve("Canvas/MainGame/WinImage").activeSelf);
    }

    [Fact]
    public void TestMinigameLosesAndSkippingIsALoss()
    {
        using Session s = Begin("TestMinigame", "Normal");
        s.Run("press " + Games + "TestMinigame(Clone)/LoseButton");
        Assert.Equal(0, Param("TestMinigame"));
        Assert.True(Host.Resolve("Canvas/MainGame/LoseImage").activeSelf);
        using Session skip = Begin("MemoryGame", "Skip");
        Assert.Equal(0, Param("MemoryGame"));
        Assert.True(Host.Resolve("Canvas/MainGame/LoseImage").activeSelf);
        skip.Run("wait 2.8");
        Assert.False(Paused);
    }

    [Fact]
    public void AnUndeclaredMinigameLogsAndStillResumes()
    {
        using Session s = Begin("TestMinigame");
        // With the game's parameter removed, recording the result fails, and the error text comes
        // back in the output of Run.
        Object.FindObjectOfType<AdvEngine>().Param.values.Remove("TestMinigame");
        Assert.Contains("error: TestMinigame is not found", s.Run("press " + Games + "TestMinigame(Clone)/WinButton"));
        // Even after that error the scenario unpauses within the usual 2.8 s.
        s.Run("wait 2.8");
        Assert.False(Paused);
    }

    [Fact]
    public void NamedStartShowsTheTimerAtOnceAndRecordsUnderItsName()
    {
        using Session s = Begin("FirstEncounterGame", null, "send MinigameManager StartFirstEncounter");
        // StartFirstEncounter shows the timer bar straight away, with no instructions press
        // needed.
        Assert.True(Host.Resolve("Canvas/MainGame/Timer/TimerBar").activeSelf);
        // The clone is placed as the first child of Minigames.
        Assert.Equal(0, Host.Resolve(Games + "FirstEncounterGame(Clone)").transform.GetSiblingIndexForTest());
        // The parameter is preset to 1, so the skip has to overwrite it with 0 under the game's
        // own name, with no not-found error.
        Object.FindObjectOfType<AdvEngine>().Param.values["FirstEncounterGame"] = 1;
        Assert.DoesNotContain("not found", s.Run("press " + Games + "FirstEncounterGame(Clone)/Instructions/Skip"));
        Assert.Equal(0, Param("FirstEncounterGame"));
        Assert.True(Host.Resolve("Canvas/MainGame/LoseImage").activeSelf);
    }

    // --- Button combo (J14)

    private static int[] ReadCombo(Session s)
    {
        Transform spawn = Host.Resolve(Games + "ButtonComboGame(Clone)/ComboSpawn").transform;
        // The last child of ComboSpawn is taken as the combo currently being shown.
        Transform combo = spawn.GetChild(spawn.childCount - 1);
        // Each slot's first child is named like "Button3Graphic(Clone)". The character at index 6,
        // right after "Button", is the button number, so that slot gives 3.
        return combo.Cast<Transform>().Select(slot => int.Parse(slot.GetChild(0).name.Substring(6, 1))).ToArray();
    }

    /// <summary>
    /// Presses the combo's buttons in order, then waits 0.8 s for the next combo to appear.
    /// </summary>
    private static void PlayCombo(Session s, int[] combo)
    {
        foreach (int button in combo)
        {
            s.Run("press " + Games + "ButtonComboGame(Clone)/Button" + button);
        }
        s.Run("wait 0.8");
    }

    [Fact]
    public void ButtonComboGrowsEveryClearAndWinsAtTheTarget()
    {
        using Session s = Begin("ButtonComboGame");
        // The first one-shot of the session is the start sound.
        Assert.Equal("SEStartMinigame", s.Find<AudioSource>("Canvas/MainGame/MinigameManager").oneShots.First().name);
        RectTransform bar = s.Find<RectTransform>("Canvas/MainGame/Timer/TimerBar/ProgressBar");
        List<int> lengths = new List<int>();
        // Three clears on Easy. Each round waits for its combo, reads it and presses it, and
        // pauses 0.3 s between rounds but not after the last.
        for (int i = 0; i < 3; i++)
        {
            s.Run("wait 0.5");
            int[] combo = ReadCombo(s);
            lengths.Add(combo.Length);
            foreach (int button in combo)
            {
                s.Run("press " + Games + "ButtonComboGame(Clone)/Button" + button);
            }
            if (i < 2)
            {
                s.Run("wait 0.3");
            }
        }
        // Easy starts at three buttons and adds one per clear, and the third clear reaches the
        // winning target.
        Assert.Equal(new[] { 3, 4, 5 }, lengths);
        Assert.Equal(1, Param("ButtonComboGame"));
        // The win stops the press timer
        float width = bar.sizeDelta.x;
        // sizeDelta.x is the bar's fill width, so any change over five frames would mean the timer
        // kept running after the win.
        s.Run("frame 5");
        Assert.Equal(width, bar.sizeDelta.x);
    }

    [Fact]
    public void ButtonComboWrongPressRestartsTheComboAndTooManyErrorsLose()
    {
        using Session s = Begin("ButtonComboGame");
        s.Run("wait 0.5");
        int[] combo = ReadCombo(s);
        // Path to the first slot's graphic inside the three-button combo; its sprite switches
        // between a Lit and an Unlit variant.
        string slot = Games + "ButtonComboGame(Clone)/ComboSpawn/ThreeButtonCombo(Clone)/Graphic1Slot/Button" + combo[0] + "Graphic(Clone)";
        s.Run("press " + Games + "ButtonComboGame(Clone)/Button" + combo[0]);
        // EndsWith("Lit") alone would also match "Unlit", so the next line is needed to confirm
        // the slot really is lit.
        Assert.EndsWith("Lit", s.Find<Image>(slot).sprite.name);
        Assert.DoesNotContain("Unlit", s.Find<Image>(slot).sprite.name);
        // Takes the lowest of buttons 1 to 6 that is neither the combo's first nor its second
        // button, so it is wrong for the next step. For a combo starting 1, 2 it picks 3.
        string wrong = Games + "ButtonComboGame(Clone)/Button" + Enumerable.Range(1, 6).First(b => b != combo[0] && b != combo[1]);
        s.Run("press " + wrong);
        // A wrong press unlights the progress already made and starts an iTween on the combo,
        // which the test detects by its component.
        Assert.EndsWith("Unlit", s.Find<Image>(slot).sprite.name);
        Assert.NotNull(Host.Resolve(Games + "ButtonComboGame(Clone)/ComboSpawn/ThreeButtonCombo(Clone)").GetComponent<iTween>());
        // After two errors the game has not ended and no lose image shows; the third error ends it
        // with a loss.
        s.Run("press " + wrong);
        Assert.Equal(0, (int)Param("ButtonComboGame"));
        Assert.False(Host.Resolve("Canvas/MainGame/LoseImage").activeSelf);
        s.Run("press " + wrong);
        Assert.True(Host.Resolve("Canvas/MainGame/LoseImage").activeSelf);
    }

    [Fact]
    public void ButtonComboNormalKeepsItsLengthAndTimesOutWhileTheTimerPausesDuringMoves()
    {
        using Session s = Begin("ButtonComboGame", "Normal");
        RectTransform bar = s.Find<RectTransform>("Canvas/MainGame/Timer/TimerBar/ProgressBar");
        s.Run("frame 10");
        // On Normal the bar is still at its full 400 width after ten frames and has shrunk half a
        // second later.
        Assert.Equal(400f, bar.sizeDelta.x);
        s.Run("wait 0.5");
        Assert.True(bar.sizeDelta.x < 400f);
        int[] combo = ReadCombo(s);
        // Normal starts at five buttons, and a clear does not lengthen the next combo.
        Assert.Equal(5, combo.Length);
        PlayCombo(s, combo);
        Assert.Equal(5, ReadCombo(s).Length);
        // No loss 2.1 s after the next combo appears but a loss 2 s later, so the Normal press
        // timer runs out between those two points.
        s.Run("wait 2.1");
        Assert.False(Host.Resolve("Canvas/MainGame/LoseImage").activeSelf);
        s.Run("wait 2");
        Assert.True(Host.Resolve("Canvas/MainGame/LoseImage").activeSelf);
    }

    // --- Memory (J15)

    private static readonly string[] MemoryButtons = { "LeftButton", "RightButton", "UpButton", "DownButton", "CenterButton" };

    // Watches the flashes until the player's turn, giving the buttons lit one at a time since the last all-lit flash
    private static List<string> WatchSequence(Session s)
    {
        List<string> shown = new List<string>();
        string previous = null;
        // Polls one frame at a time and stops when the timer bar appears, which marks the player's
        // turn, or after 1000 frames.
        for (int frame = 0; frame < 1000 && !Host.Resolve("Canvas/MainGame/Timer/TimerBar").activeSelf; frame++)
        {
            // A button counts as lit when its sprite name ends in "Lit" but not in "Unlit".
            string[] lit = MemoryButtons.Where(b => s.Find<Image>(Games + "MemoryGame(Clone)/" + b).sprite.name.EndsWith("Lit") && !s.Find<Image>(Games + "MemoryGame(Clone)/" + b).sprite.name.EndsWith("Unlit")).ToArray();
            // More than one lit button is the all-lit flash, which restarts the record.
            if (lit.Length > 1)
            {
                shown.Clear();
            }
            string current = lit.Length == 1 ? lit[0] : null;
            // A button is recorded when it becomes the only lit one. A flash held over several
            // frames counts once, while the same button lit twice with a dark frame between counts
            // twice.
            if (current != null && current != previous)
            {
                shown.Add(current);
            }
            previous = current;
            s.Run("frame");
        }
        return shown;
    }

    [Fact]
    public void MemoryShowsAGrowingPrefixAndRepeatingTheWholeSequenceWins()
    {
        using Session s = Begin("MemoryGame");
        List<int> lengths = new List<int>();
        // On Easy the three rounds show two, three and four buttons, and repeating all three
        // rounds wins.
        for (int round = 0; round < 3; round++)
        {
            List<string> sequence = WatchSequence(s);
            lengths.Add(sequence.Count);
            foreach (string button in sequence)
            {
                s.Run("press " + Games + "MemoryGame(Clone)/" + button);
            }
        }
        Assert.Equal(new[] { 2, 3, 4 }, lengths);
        s.Run("wait 1");
        Assert.Equal(1, Param("MemoryGame"));
    }

    [Fact]
    public void MemoryMissRepeatsTheRoundAndTooManyMissesLose()
    {
        using Session s = Begin("MemoryGame");
        // Each miss replays the same round, still two buttons long, and the third miss loses.
        for (int miss = 0; miss < 3; miss++)
        {
            List<string> sequence = WatchSequence(s);
            Assert.Equal(2, sequence.Count);
            // Any button other than the first one shown is a wrong first press.
            string wrong = MemoryButtons.First(b => b != sequence[0]);
            s.Run("press " + Games + "MemoryGame(Clone)/" + wrong);
        }
        Assert.True(Host.Resolve("Canvas/MainGame/LoseImage").activeSelf);
        Assert.Equal(0, Param("MemoryGame"));
    }

    [Fact]
    public void MemoryMissInTheFinalRoundShowsItAgain()
    {
        using Session s = Begin("MemoryGame");
        for (int round = 0; round < 2; round++)
        {
            foreach (string button in WatchSequence(s))
            {
                s.Run("press " + Games + "MemoryGame(Clone)/" + button);
            }
        }
        List<string> final = WatchSequence(s);
        // A miss in the four-button final round replays that round instead of ending the game.
        s.Run("press " + Games + "MemoryGame(Clone)/" + MemoryButtons.First(b => b != final[0]));
        final = WatchSequence(s);
        Assert.Equal(4, final.Count);
        Assert.False(Host.Resolve("Canvas/MainGame/WinImage").activeSelf);
        foreach (string button in final)
        {
            s.Run("press " + Games + "MemoryGame(Clone)/" + button);
        }
        s.Run("wait 1");
        Assert.Equal(1, Param("MemoryGame"));
    }

    [Fact]
    public void MemoryRoundsFollowTheChosenRulesNotTheInspectorsActiveOnes()
    {
        using Session s = new Session("--scene", "1");
        ((GameObject)Resources.Load("Minigames/MemoryGame")).GetComponent<MemoryGame>().activeRules.startingMovesCount = 3;
        // activeRules on the loaded prefab was set to three starting moves, yet two buttons are
        // shown, so the round length comes from the chosen difficulty's rules.
        s.Run("wait 2", "press Canvas/Title/TitleButtons/Start", "send MinigameManager StartMinigame MemoryGame 0 1", "frame", "press " + Games + "MemoryGame(Clone)/Instructions/Easy");
        Assert.Equal(2, WatchSequence(s).Count);
    }

    [Fact]
    public void MemoryTimeoutCountsAsAMiss()
    {
        using Session s = Begin("MemoryGame", "Normal");
        // After the sequence is shown, doing nothing for 2.1 s counts as one miss and replays the
        // round; a second timeout on Normal loses.
        WatchSequence(s);
        s.Run("wait 2.1");
        Assert.False(Host.Resolve("Canvas/MainGame/LoseImage").activeSelf);
        Assert.Equal(2, WatchSequence(s).Count);
        s.Run("wait 2.1");
        Assert.True(Host.Resolve("Canvas/MainGame/LoseImage").activeSelf);
    }

    // --- Reaction (J16)

    private static Transform ReactionCanvas
    {
        // The game's own Canvas child holds the spawned QTEButton clones.
        get { return Host.Resolve(Games + "QTEButtonsGame(Clone)/Canvas").transform; }
    }

    [Fact]
    public void ReactionClicksWithinTheTimeWin()
    {
        using Session s = Begin("QTEButtonsGame");
        // Over 45 polls of 0.2 s each, about 9 s in all, every visible button is pressed. The
        // Minigames child count is checked first so no press is tried after the clone is gone.
        for (int i = 0; i < 45; i++)
        {
            s.Run("wait 0.2");
            if (Host.Resolve("Canvas/MainGame/Minigames").transform.childCount > 0 && ReactionCanvas.childCount > 0)
            {
                s.Run("press " + Games + "QTEButtonsGame(Clone)/Canvas/QTEButton(Clone)");
            }
        }
        Assert.Equal(1, Param("QTEButtonsGame"));
    }

    [Fact]
    public void ReactionSpawnsUpToItsCapScoresEachButtonOnceAndSpeedsUp()
    {
        using Session s = Begin("QTEButtonsGame");
        QTEButtonsGame game = s.Find<QTEButtonsGame>(Games + "QTEButtonsGame(Clone)");
        // After 3 s three buttons are alive, which is the cap.
        s.Run("wait 3");
        Assert.Equal(3, ReactionCanvas.childCount);
        // Both presses hit the same button, since it is still there between them. Only one counts:
        // the private spawnTime drops once, from 0.5 to 0.45, while activeRules keeps 0.5.
        s.Run("press " + Games + "QTEButtonsGame(Clone)/Canvas/QTEButton(Clone)", "press " + Games + "QTEButtonsGame(Clone)/Canvas/QTEButton(Clone)");
        Assert.Equal(0.45f, (float)typeof(QTEButtonsGame).GetField("spawnTime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game), 3);
        Assert.Equal(0.5f, game.activeRules.spawnTime);
        s.Run("frame");
        // One frame later the pressed button has been removed, leaving two.
        Assert.Equal(2, ReactionCanvas.childCount);
        // The buttons left unpressed then run the game out, and it is lost.
        s.Run("wait 5");
        Assert.Equal(0, Param("QTEButtonsGame"));
    }

    // --- Quick draw (J17)

    private static string RisenLetter()
    {
        // The newest child of LetterSpawn is the risen letter. Its name begins with the mailbox
        // position, so a name starting "TopLeftLetter" gives "TopLeft".
        Transform spawn = Host.Resolve(Games + "QuickDrawGame(Clone)/LetterSpawn").transform;
        string letter = spawn.GetChild(spawn.childCount - 1).name;
        return letter.Substring(0, letter.IndexOf("Letter"));
    }

    [Fact]
    public void QuickDrawRightMailboxesWin()
    {
        using Session s = Begin("QuickDrawGame");
        for (int i = 0; i < 4; i++)
        {
            // A second press on a letter already answered counts for nothing
            Assert.False(Host.Resolve("Canvas/MainGame/WinImage").activeSelf);
            s.Run("wait 0.5");
            string mailbox = "press " + Games + "QuickDrawGame(Clone)/" + RisenLetter() + "Mailbox";
            // Each right mailbox is pressed twice, and four letters answered win.
            s.Run(mailbox, mailbox);
        }
        Assert.Equal(1, Param("QuickDrawGame"));
        Assert.True(Host.Resolve("Canvas/MainGame/WinImage").activeSelf);
    }

    [Fact]
    public void QuickDrawWrongMailboxesAndTimeoutsLose()
    {
        using Session s = Begin("QuickDrawGame");
        s.Run("wait 0.5");
        // Any mailbox other than the letter's own is wrong; TopLeft is used unless it is the right
        // one.
        string wrong = RisenLetter() == "TopLeft" ? "TopRight" : "TopLeft";
        s.Run("press " + Games + "QuickDrawGame(Clone)/" + wrong + "Mailbox");
        // A wrong mailbox starts an iTween on that mailbox.
        Assert.NotNull(Host.Resolve(Games + "QuickDrawGame(Clone)/" + wrong + "Mailbox").GetComponent<iTween>());
        // No loss at 3.6 s but a loss by 6.6 s, so the wrong answer alone does not end the game
        // and the later timeout does.
        s.Run("wait 3.1");
        Assert.False(Host.Resolve("Canvas/MainGame/LoseImage").activeSelf);
        s.Run("wait 3");
        Assert.True(Host.Resolve("Canvas/MainGame/LoseImage").activeSelf);
        Assert.Equal(0, Param("QuickDrawGame"));
    }
}

internal static class TransformExtensions
{
    public static int GetSiblingIndexForTest(this Transform transform)
    {
        // Returns the transform's position in its parent's child enumeration, so 0 means first
        // child. A transform with no parent throws here.
        return transform.parent.Cast<Transform>().ToList().IndexOf(transform);
    }
}
