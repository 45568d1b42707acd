/*
 * Tests that drive the player through Session, each in a fresh run optionally started at a given
 * scene or platform. Each feeds host lines (wait, key, frame, press, send, show) and then checks
 * which objects are active, Engine.loadedScene, audio playback and the escape handler's prompt
 * state. Timings are bracketed by a pair of waits, one just before and one just after the expected
 * change. ReturnToTitle is a shared helper that starts a game and exits back to the title through
 * the options menu.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J1-J4: the intro video, the splash and title music, returning to the title and quitting
public class TitleTests
{
    [Fact]
    public void IntroVideoSkipsToTheTitleOnlyAfterThreeSeconds()
    {
        using Session s = new Session();
        // Space at 1.5 seconds is still too early, so the loading canvas stays hidden.
        s.Run("wait 1", "key Space", "wait 0.5");
        Assert.False(Host.Resolve("LoadingCanvas").activeSelf);
        // By 3.5 seconds Space is accepted and the loading canvas shows after one frame.
        s.Run("wait 2", "key Space", "frame");
        Assert.True(Host.Resolve("LoadingCanvas").activeSelf);
        // The scene switch lands between 0.9 and 1.1 seconds after the skip.
        s.Run("wait 0.9");
        Assert.Equal(0, Engine.loadedScene);
        s.Run("wait 0.2");
        Assert.Equal(1, Engine.loadedScene);
    }

    [Fact]
    public void IntroVideoPlayedToItsEndLoadsTheTitle()
    {
        using Session s = new Session();
        // The video's end falls between 7.7 and 7.9 seconds, which is when the loading canvas
        // appears.
        s.Run("wait 7.7");
        Assert.False(Host.Resolve("LoadingCanvas").activeSelf);
        s.Run("wait 0.2");
        Assert.True(Host.Resolve("LoadingCanvas").activeSelf);
        s.Run("wait 1.1");
        Assert.Equal(1, Engine.loadedScene);
    }

    [Theory]
    [InlineData("Android", 2)]
    [InlineData("WindowsPlayer", 1)]
    public void IntroVideoLoadsTheSceneOfItsPlatform(string platform, int scene)
    {
        using Session s = new Session("--platform", platform);
        // Skipping just past the three-second threshold loads the platform's scene about a second
        // later.
        s.Run("wait 3.1", "key Space", "wait 1.1");
        Assert.Equal(scene, Engine.loadedScene);
    }

    [Fact]
    public void MacPlayerWithoutSkipOnMacLoadsTheTitleAtOnce()
    {
        using Session s = new Session("--platform", "OSXPlayer");
        // On this platform the video never plays, so two frames are enough to reach scene 1.
        s.Run("frame 2");
        Assert.Equal(1, Engine.loadedScene);
    }

    [Fact]
    public void StartUpScenesLoadTheTitle()
    {
        using Session loading = new Session("--scene", "3");
        // Scene 3 holds until somewhere between 0.46 and 0.52 seconds.
        loading.Run("wait 0.46");
        Assert.Equal(3, Engine.loadedScene);
        loading.Run("wait 0.06");
        Assert.Equal(1, Engine.loadedScene);
        using Session mobile = new Session("--scene", "4");
        mobile.Run("frame 2");
        Assert.Equal(1, Engine.loadedScene);
    }

    [Fact]
    public void SplashFadesAwayThenTheTitleButtonsShow()
    {
        using Session s = new Session("--scene", "1");
        // After the first frame the black screen is already off.
        s.Run("frame");
        Assert.False(Host.Resolve("Canvas/Title/BlackScreen").activeSelf);
        // The logo shows by 1.2 seconds, but the buttons only appear by 1.6.
        s.Run("wait 1.2");
        Assert.True(Host.Resolve("Canvas/Title/TitleLogo").activeSelf);
        Assert.False(Host.Resolve("Canvas/Title/TitleButtons").activeSelf);
        s.Run("wait 0.4");
        Assert.True(Host.Resolve("Canvas/Title/TitleButtons").activeSelf);
        Assert.Contains("Canvas/Title/WhiteFade: active", s.Run("show Canvas/Title/WhiteFade"));
        // After 1.5 more seconds the fade and splash objects are destroyed, not merely hidden.
        s.Run("wait 1.5");
        Assert.Contains("no such object", s.Run("show Canvas/Title/WhiteFade", "show Canvas/Title/Splash"));
        // Shown again once the splash is gone, the title hides the version
        Assert.DoesNotContain("error", s.Run("press Canvas/Title/TitleButtons/Start", "wait 0.4", "press Canvas/MainGame/MessageWindow/MenuButton",
            "press Canvas/MainGame/OptionsMenu/ExitToTitle", "press Canvas/MainGame/ExitToTitleMenu/Yes", "wait 1.1"));
        Assert.False(Host.Resolve("Canvas/Title/Version").activeSelf);
    }

    [Fact]
    public void TitleMusicFadesInFollowsTheConfigAndFadesOut()
    {
        using Session s = new Session("--scene", "1");
        AudioSource music = s.Find<AudioSource>("TitleMusic");
        s.Run("frame 4");
        // Four frames in, the volume is 0.2 and still rising. One second later it has reached 0.4.
        Assert.Equal(0.2f, music.volume, 3);
        s.Run("wait 1");
        Assert.Equal(0.4f, music.volume, 3);
        // Changing the BGM volume setting rescales the title music on the next frame.
        s.Run("send VolumeControlManager AdjustBgmVolume 0.25", "frame");
        Assert.Equal(0.2f, music.volume, 3);
        // Start does not stop the music at once; playback ends within 0.2 seconds.
        s.Run("wait 3", "press Canvas/Title/TitleButtons/Start", "frame 2");
        Assert.True(music.isPlaying);
        s.Run("wait 0.2");
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void ReturnToTitleHidesTheGameStopsSoundsAndShowsTheTitle()
    {
        using Session s = new Session("--scene", "1");
        AudioSource bgm = s.Find<AudioSource>("AdvEngine/SoundManager/Bgm");
        ReturnToTitle(s);
        Assert.False(Host.Resolve("Canvas/MainGame").activeSelf);
        Assert.False(Host.Resolve("Canvas/UI").activeSelf);
        Assert.True(Host.Resolve("Canvas/TitleFader").activeSelf);
        s.Run("wait 0.3");
        // Between 0.3 and 0.6 seconds the game BGM is fading rather than cut.
        Assert.True(bgm.isPlaying && bgm.volume < 0.5f);
        s.Run("wait 0.3");
        Assert.False(bgm.isPlaying);
        s.Run("wait 0.5");
        Assert.True(Host.Resolve("Canvas/Title").activeSelf);
        // Enumerating the transform walks its children, so this checks that every particle has
        // been cleared.
        Assert.Empty(Host.Resolve("ParticleManager").transform);
        s.Run("wait 1");
        Assert.False(Host.Resolve("Canvas/TitleFader").activeSelf);
    }

    [Fact]
    public void ReturnToTitleFadesFromBlackFromTheThirdEnable()
    {
        using Session s = new Session("--scene", "1");
        // After the first return ReturnBlack stays off. After the second in the same run it is on
        // and partly transparent.
        ReturnToTitle(s);
        s.Run("wait 1.1");
        Assert.False(Host.Resolve("Canvas/ReturnBlack").activeSelf);
        ReturnToTitle(s);
        s.Run("wait 1.1");
        Assert.True(Host.Resolve("Canvas/ReturnBlack").activeSelf);
        Assert.True(s.Find<CanvasRenderer>("Canvas/ReturnBlack").GetAlpha() < 1f);
        s.Run("wait 1");
        Assert.False(Host.Resolve("Canvas/ReturnBlack").activeSelf);
    }

    [Fact]
    public void QuitPromptsRegisterWithEscapeAndQuitRestoresTheBgmVolume()
    {
        using Session s = new Session("--scene", "1");
        EscapeHandler escape = s.Find<EscapeHandler>("Managers");
        s.Run("wait 2", "press Canvas/Title/TitleButtons/Exit");
        // Opening the exit prompt registers it as the escape handler's open prompt.
        Assert.Equal(Host.Resolve("Canvas/Title/ExitPrompt"), escape.openPrompt);
        s.Run("press Canvas/Title/ExitPrompt/No");
        Assert.False(escape.isPromptOpen);
        // Turning Auto on and then opening the menu switches Auto off. Answering No to the quit
        // prompt turns it back on.
        s.Run("press Canvas/Title/TitleButtons/Start", "wait 0.4", "press Canvas/MainGame/MessageWindow/Auto", "press Canvas/MainGame/MessageWindow/MenuButton");
        Assert.False(s.Find<Toggle>("Canvas/MainGame/MessageWindow/Auto").isOn);
        s.Run("press Canvas/MainGame/OptionsMenu/Quit");
        Assert.False(Host.Resolve("Canvas/MainGame/OptionsMenu").activeSelf);
        Assert.True(escape.isPromptOpen);
        s.Run("press Canvas/MainGame/QuitMenu/No");
        Assert.False(escape.isPromptOpen);
        Assert.True(s.Find<Toggle>("Canvas/MainGame/MessageWindow/Auto").isOn);
        s.Run("send VolumeControlManager AdjustBgmVolume 0.9", "press Canvas/MainGame/MessageWindow/MenuButton", "press Canvas/MainGame/OptionsMenu/Quit", "press Canvas/MainGame/QuitMenu/Yes");
        Assert.True(Engine.quit);
        // The volume is 0.1 after quitting, not the 0.9 that was just set.
        Assert.Equal(0.1f, s.Find<Utage.SoundManager>("AdvEngine/SoundManager").BgmVolume);
    }

    private static void ReturnToTitle(Session s)
    {
        // The helper waits for the title buttons, starts a game, and allows 0.4 seconds for the
        // main game. It then exits through the menu and ends on one frame, so callers time their
        // waits from there.
        s.Run("wait 2", "press Canvas/Title/TitleButtons/Start", "wait 0.4", "press Canvas/MainGame/MessageWindow/MenuButton",
            "press Canvas/MainGame/OptionsMenu/ExitToTitle", "press Canvas/MainGame/ExitToTitleMenu/Yes", "frame");
    }
}
