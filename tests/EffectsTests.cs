/*
 * Drives scene 1 through a Session with text commands (wait, frame, press, call, key) and checks
 * the UI effects and scene behaviours: hover marks, button fades, fade skipping, toggle fades,
 * hover offsets, lerped motion, turning and scrolling scenery, and the platform checks.
 * Host.Resolve gives the object at a hierarchy path, and Session.Find gives a component on it.
 * Game gives a session that has already pressed the title's Start button. Each test disposes its
 * session with using.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J26 and J27: UI effects and scene behaviours
public class EffectsTests
{
    /// <summary>
    /// Path prefix for the message window's children; each use appends a child name after the
    /// slash.
    /// </summary>
    private const string Window = "Canvas/MainGame/MessageWindow/";

    private static Session Game(params string[] args)
    {
        // With no arguments the session opens scene 1. A caller that passes arguments, such as a
        // platform, must name the scene itself.
        Session s = new Session(args.Length > 0 ? args : new[] { "--scene", "1" });
        s.Run("wait 2", "press Canvas/Title/TitleButtons/Start");
        return s;
    }

    [Fact]
    public void HoverEffectsAndFadesOnTheScreens()
    {
        using Session s = new Session("--scene", "1");
        s.Run("wait 2", "call Canvas/Title/TitleButtons/Start CursorEnter");
        Assert.True(Host.Resolve("Canvas/Title/TitleButtons/Start/HoverRight").activeSelf);
        s.Run("call Canvas/Title/TitleButtons/Start CursorExit");
        Assert.False(Host.Resolve("Canvas/Title/TitleButtons/Start/HoverRight").activeSelf);
        s.Run("press Canvas/Title/TitleButtons/Start");
        // Right after Start the menu button is disabled at alpha 0. After 0.32 seconds it is
        // enabled at alpha 1, so the fade in ends within that time.
        Assert.False(s.Find<Button>(Window + "MenuButton").enabled);
        Assert.Equal(0f, s.Find<CanvasRenderer>(Window + "MenuButton").GetAlpha());
        s.Run("wait 0.32");
        Assert.True(s.Find<Button>(Window + "MenuButton").enabled);
        Assert.Equal(1f, s.Find<CanvasRenderer>(Window + "MenuButton").GetAlpha());
        s.Run("press " + Window + "MenuButton", "call Canvas/MainGame/OptionsMenu/FullScreen OnMouseEnter");
        // Hovering an option halves its alpha. After the press and the exit, the option and its
        // checkmark are both back at 1.
        Assert.Equal(0.5f, s.Find<Image>("Canvas/MainGame/OptionsMenu/FullScreen").color.a);
        s.Run("press Canvas/MainGame/OptionsMenu/FullScreen", "call Canvas/MainGame/OptionsMenu/FullScreen OnMouseExit");
        Assert.Equal(1f, s.Find<Image>("Canvas/MainGame/OptionsMenu/FullScreen/Checkmark").color.a);
        Assert.Equal(1f, s.Find<Image>("Canvas/MainGame/OptionsMenu/FullScreen").color.a);
        s.Run("call " + Window + "MenuToggle MouseExit", "call " + Window + "MenuToggle MouseEnter");
        // Exit followed by enter must leave the toggle on the hover sprite.
        Assert.Equal("ArrowRightHover", s.Find<Image>(Window + "MenuToggle").sprite.name);
    }

    [Fact]
    public void SwitchedOffFadesDoNotBlockInput()
    {
        using Session s = Game();
        // The window is hidden and shown again, with 0.4 seconds before each press, which leaves
        // QuickSave disabled. After going to the title and starting again, QuickSave must be
        // enabled at alpha 1, so an interrupted fade does not keep blocking it.
        s.Run("wait 0.4", "press " + Window + "MenuToggle", "wait 0.4", "press " + Window + "MenuToggle");
        Assert.False(s.Find<Button>(Window + "QuickSave").enabled);
        s.Run("wait 0.4", "press " + Window + "MenuButton", "press Canvas/MainGame/OptionsMenu/ExitToTitle", "press Canvas/MainGame/ExitToTitleMenu/Yes", "wait 2.5", "press Canvas/Title/TitleButtons/Start");
        Assert.True(s.Find<Button>(Window + "QuickSave").enabled);
        Assert.Equal(1f, s.Find<CanvasRenderer>(Window + "QuickSave").GetAlpha());
        // The window hidden while the buttons still fade in
        s.Run("press " + Window + "MenuToggle", "wait 0.4", "press " + Window + "MenuToggle", "key Escape", "frame", "press Canvas/MainGame/OptionsMenu/ExitToTitle",
            "press Canvas/MainGame/ExitToTitleMenu/Yes", "wait 2.5", "press Canvas/Title/TitleButtons/Start", "wait 0.4");
        // Escape and one frame open the menu here in place of the menu button. The next game's
        // QuickSave must still end up enabled and opaque.
        Assert.True(s.Find<Button>(Window + "QuickSave").enabled);
        Assert.Equal(1f, s.Find<CanvasRenderer>(Window + "QuickSave").GetAlpha());
    }

    [Fact]
    public void SkipFadeLandsOnTheEndAlpha()
    {
        using Session s = new Session("--scene", "1");
        s.Run("frame 5");
        // Five frames into the title fade the alpha is below 0.2. SkipFade sets it to 1, and three
        // more frames must not lower it.
        Assert.True(s.Find<CanvasRenderer>("Canvas/Title").GetAlpha() < 0.2f);
        s.Run("call Canvas/Title SkipFade");
        Assert.Equal(1f, s.Find<CanvasRenderer>("Canvas/Title").GetAlpha());
        s.Run("frame 3");
        Assert.Equal(1f, s.Find<CanvasRenderer>("Canvas/Title").GetAlpha());
    }

    [Fact]
    public void ToggleFaderFadesOnlyOnceByStartFade()
    {
        using Session s = Game();
        CanvasRenderer check = s.Find<CanvasRenderer>(Window + "Auto/Checkmark");
        // StartFade drops the checkmark's alpha near 0, and 0.4 seconds bring it to 1. A second
        // StartFade must do nothing, so the 0.5 set by hand stays.
        s.Run("call " + Window + "Auto/Checkmark StartFade", "frame 2");
        Assert.True(check.GetAlpha() < 0.2f);
        s.Run("wait 0.4");
        Assert.Equal(1f, check.GetAlpha());
        check.SetAlpha(0.5f);
        s.Run("call " + Window + "Auto/Checkmark StartFade", "wait 0.4");
        Assert.Equal(0.5f, check.GetAlpha());
    }

    [Fact]
    public void OptionHoverOffsetIsAppliedOnceAndUndoneOnEnable()
    {
        using Session s = Game();
        Transform save = Host.Resolve("Canvas/MainGame/OptionsMenu/Save").transform;
        // MouseEntered sent twice moves Save only once, to (10, 2, 0), with width 120. Closing and
        // reopening the menu puts it back at the origin with the plain Save sprite.
        s.Run("wait 0.4", "press " + Window + "MenuButton", "call Canvas/MainGame/OptionsMenu/Save MouseEntered", "call Canvas/MainGame/OptionsMenu/Save MouseEntered");
        Assert.Equal(new Vector3(10, 2, 0), save.localPosition);
        Assert.Equal(120f, ((RectTransform)save).sizeDelta.x);
        s.Run("press " + Window + "MenuButton", "press " + Window + "MenuButton");
        Assert.Equal(Vector3.zero, save.localPosition);
        Assert.Equal("Save", s.Find<Image>("Canvas/MainGame/OptionsMenu/Save").sprite.name);
    }

    [Fact]
    public void LerpWaitsItsDelayThenMovesFromTheStartToTheEnd()
    {
        using Session s = new Session("--scene", "1");
        Transform shine = Host.Resolve("Canvas/Title/TitleLogo/LogoShine").transform;
        s.Run("wait 1.3");
        // LogoShine holds at x = -300 through its delay at 1.3 seconds. It is past -200 at 1.6
        // seconds and rests at the end point (300, 50), within one decimal, at 2.6 seconds.
        Assert.Equal(-300f, shine.localPosition.x);
        s.Run("wait 0.3");
        Assert.True(shine.localPosition.x < -200f);
        s.Run("wait 1");
        Assert.Equal(300f, shine.localPosition.x, 1);
        Assert.Equal(50f, shine.localPosition.y, 1);
        // A vertical slide runs to its end too
        Host.Resolve("Canvas/Title/ShineEnd").transform.localPosition = new Vector3(-300, 250, 0);
        shine.gameObject.SetActive(false);
        shine.gameObject.SetActive(true);
        s.Run("wait 1.2");
        Assert.Equal(250f, shine.localPosition.y, 1);
    }

    [Fact]
    public void SceneBehavioursTurnScrollAndKeepTheHandleSmall()
    {
        using Session s = new Session("--scene", "1");
        s.Run("wait 1");
        // After one second Crystal is turned to y = 45 and Eye is tilted to x = -26.57. Once
        // Crystal is moved to (10, 0, 0), one frame turns Eye to y = 90. Banner reads y = -153.43
        // with no tilt.
        Assert.Equal(45f, Host.Resolve("TitleScenery/Crystal").transform.eulerAngles.y, 0);
        Assert.Equal(-26.57f, Host.Resolve("TitleScenery/Eye").transform.eulerAngles.x, 1);
        Host.Resolve("TitleScenery/Crystal").transform.localPosition = new Vector3(10, 0, 0);
        s.Run("frame");
        Assert.Equal(90f, Host.Resolve("TitleScenery/Eye").transform.eulerAngles.y, 1);
        Vector3 banner = Host.Resolve("TitleScenery/Banner").transform.eulerAngles;
        Assert.Equal(0f, banner.x, 3);
        Assert.Equal(-153.43f, banner.y, 1);

        Renderer clouds = s.Find<Renderer>("TitleScenery/Clouds");
        // With the renderer off for a second the offset reads about 0.102. One frame after it is
        // turned on again it reads about 0.204.
        clouds.enabled = false;
        s.Run("wait 1");
        Assert.Equal(0.102f, clouds.materials[0].textureOffsets["_MainTex"].x, 2);
        clouds.enabled = true;
        s.Run("frame");
        Assert.Equal(0.204f, clouds.materials[0].textureOffsets["_MainTex"].x, 2);

        s.Run("press Canvas/Title/TitleButtons/Extras", "press Canvas/Title/Extras/ExtrasMenu/ExtrasOptions/Credits");
        // A credits bar size of 0.4 is set back to 0 on the next frame.
        s.Find<Scrollbar>("Canvas/Title/Extras/ExtrasMenu/Credits/CreditsBar").size = 0.4f;
        s.Run("frame");
        Assert.Equal(0f, s.Find<Scrollbar>("Canvas/Title/Extras/ExtrasMenu/Credits/CreditsBar").size);
    }

    [Theory]
    [InlineData("WindowsPlayer", false, true)]
    [InlineData("OSXPlayer", false, true)]
    [InlineData("Android", true, false)]
    [InlineData("IPhonePlayer", true, false)]
    [InlineData("LinuxEditor", false, true)]
    [InlineData("LinuxPlayer", false, false)]
    public void PlatformChecksTellMobileFromDesktop(string platform, bool mobile, bool desktop)
    {
        using Session s = new Session("--scene", "1", "--platform", platform);
        PlatformCheck check = s.Find<PlatformCheck>("Managers");
        Assert.Equal(mobile, check.IsMobilePlatform());
        Assert.Equal(desktop, check.IsDesktop());
    }

    [Fact]
    public void SkipUnderlineIsClearedOnMobileAndLeftToHoverOnDesktop()
    {
        foreach (var (platform, underlined) in new[] { ("WindowsPlayer", true), ("Android", false) })
        {
            using Session s = Game("--scene", "1", "--platform", platform);
            // Hover over Skip, then press it twice with a frame after each press. The underline
            // stays on Windows and is cleared on Android.
            s.Run("wait 0.4", "call " + Window + "Skip MouseHover", "press " + Window + "Skip", "frame", "press " + Window + "Skip", "frame");
            Assert.Equal(underlined, Host.Resolve(Window + "Skip/Underline").activeSelf);
        }
    }
}
