/*
 * Maps build indices to builder methods that create each scene's objects in code. Register fills
 * Engine.sceneBuilders. The desktop and mobile game scenes share Game, and differ only in the
 * volume manager's mobile flag. Game builds the engine, sound, save manager, config and managers
 * first, then the canvas, then hands off to the title, extras, main game, minigame and effects
 * builders. Some of those find, by name, objects that an earlier builder made.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Utage;
using static Build;

// The build scenes: 0 the intro video, 1 the title and main game, 2 the same for mobile,
// 3 and 4 the start-up scenes with LoadingScene and with MobileStarter
public static partial class Scenes
{
    /// <summary>
    /// This depends on platform alone: Android and iPhone count as mobile, and every other platform
    /// as desktop. It feeds the intro scene's StartingVideo, while the game scenes take their
    /// mobile flag from the index that built them.
    /// </summary>
    public static bool IsMobile
    {
        get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
    }

    public static void Register()
    {
        Engine.sceneBuilders[0] = StartUp;
        Engine.sceneBuilders[1] = () => Game(false);
        Engine.sceneBuilders[2] = () => Game(true);
        Engine.sceneBuilders[3] = () => Obj<LoadingScene>("Loading");
        Engine.sceneBuilders[4] = () => Obj<MobileStarter>("MobileStarter");
    }

    /// <summary>
    /// Builds scene 0: a camera, a loading canvas with its text, and a StartingVideo holding the
    /// intro video prefab.
    /// </summary>
    private static void StartUp()
    {
        GameObject video = Engine.Prefab("IntroVideo", prefab =>
        {
            VideoPlayer player = prefab.AddComponent<VideoPlayer>();
            player.clip = new VideoClip { name = "Intro", length = 8, frameRate = 30 };
        });
        Obj<Camera>("Main Camera");
        GameObject loading = Obj("LoadingCanvas", null, false);
        Text("LoadingText", loading, "Loading");
        StartingVideo startingVideo = Obj<StartingVideo>("StartingVideo");
        startingVideo.loadingCanvas = loading;
        startingVideo.startingVideo = video;
        startingVideo.loadSceneAfterVideo = true;
        startingVideo.isMobile = IsMobile;
    }

    // The title screen and the main game, with the engine they run on
    private static void Game(bool mobile)
    {
        Camera camera = Obj<Camera>("Main Camera");
        AdvEngine engine = Obj<AdvEngine>("AdvEngine");
        engine.soundManager = Obj<Utage.SoundManager>("SoundManager", engine.gameObject);
        engine.soundManager.BgmVolume = 0.5f;
        AudioSource bgm = Obj<AudioSource>("Bgm", engine.soundManager.gameObject);
        bgm.clip = Clip("Bgm", 60f);
        bgm.loop = true;
        // Both player name parameters are declared with empty strings before any screen is built.
        foreach (string name in new[] { "playerfirstname", "playerlastname" })
        {
            engine.Param.Declare(name, string.Empty);
        }
        // The save manager goes on the engine's own object, where SaveAndLoad later finds it with
        // GetComponent, so it must be added before BuildMainGame runs.
        AdvSaveManager saveManager = engine.gameObject.AddComponent<AdvSaveManager>();
        saveManager.engine = engine;
        AdvConfig config = Obj<AdvConfig>("AdvConfig");
        config.engine = engine;

        TitleScreenMusic titleMusic = Obj<AudioSource>("TitleMusic").gameObject.AddComponent<TitleScreenMusic>();
        titleMusic.GetComponent<AudioSource>().clip = Clip("Title", 60f);
        titleMusic.GetComponent<AudioSource>().loop = true;
        titleMusic.useBgmVolume = true;
        titleMusic.maxVolume = 0.8f;

        GameObject managers = Obj("Managers");
        PlatformCheck platformCheck = managers.AddComponent<PlatformCheck>();
        // simulateDesktop is true in both game scenes, whatever the mobile flag says.
        platformCheck.simulateDesktop = true;
        EscapeHandler escape = managers.AddComponent<EscapeHandler>();
        VolumeControlManager volume = Obj<VolumeControlManager>("VolumeControlManager");
        volume.isMobile = mobile;
        ParticleManager particles = Obj<ParticleManager>("ParticleManager");
        Obj("TitleParticle", particles.gameObject);
        PortraitManager portraits = Obj<PortraitManager>("PortraitManager");
        Obj("AssetBundleLoader").AddComponent<AssetBundleLoader>();
        // The gallery must exist before BuildMainGame, because the novel UI finds it with
        // FindObjectOfType to add the end video.
        GalleryManager gallery = Obj<GalleryManager>("GalleryManager");
        gallery.gameObject.AddComponent<AudioSource>();
        gallery.engine = engine;
        FillGallery(gallery);

        GameObject canvas = Obj("Canvas");
        GameObject mainGame = Obj("MainGame", canvas, false);
        GameObject ui = Obj("UI", canvas, false);
        // The portrait sits under the main game and is given both a 0.5-second fade in and a
        // 0.5-second fade out.
        portraits.portraitObject = Obj<RawImage>("Portrait", mainGame).gameObject;
        FadeIn(portraits.portraitObject, 0.5f);
        FadeOut(portraits.portraitObject, 0.5f);

        // The order matters: BuildExtras needs the TitleButtons child that BuildTitle makes, and
        // BuildEffects needs the OptionsMenu child that BuildMainGame makes. Both are found by
        // name.
        GameObject title = BuildTitle(canvas, mainGame, ui, engine, escape);
        BuildExtras(title, title.transform.Find("TitleButtons").gameObject, camera);
        BuildMainGame(canvas, mainGame, title, engine, escape);
        BuildMinigames(mainGame, engine);
        BuildEffects(title, mainGame.transform.Find("OptionsMenu").gameObject, camera);
    }

    private static GameObject BuildTitle(GameObject canvas, GameObject mainGame, GameObject ui, AdvEngine engine, EscapeHandler escape)
    {
        Image title = Image("Title", canvas, true, Sprite("TitleBackground"));
        FadeIn(title.gameObject, 1f);
        SplashScreenManager splash = title.gameObject.AddComponent<SplashScreenManager>();
        title.gameObject.AddComponent<TitleMusicStarter>();
        ReturnToTitleFade returnFade = title.gameObject.AddComponent<ReturnToTitleFade>();

        splash.titleImage = title;
        splash.titleLogo = Image("TitleLogo", title.gameObject, false, Sprite("Logo")).gameObject;
        splash.titleButtons = Obj("TitleButtons", title.gameObject, false);
        // GetComponentInChildren searches the sound manager and then its children, so this is
        // expected to be the Bgm source that Game put under it.
        AudioSource bgm = engine.soundManager.GetComponentInChildren<AudioSource>();
        // Start runs four target and action pairs: hide the title, show the main game, show the
        // UI, then play the background music.
        Button("Start", splash.titleButtons, title.gameObject, "SetActive:false", mainGame, "SetActive:true", ui, "SetActive:true", bgm, "Play");
        GameObject exitPrompt = Obj("ExitPrompt", title.gameObject, false);
        QuitGameButton quit = exitPrompt.AddComponent<QuitGameButton>();
        Button("Yes", exitPrompt, quit, "QuitGame");
        // No hides the exit prompt and then tells the escape handler that the prompt closed.
        Button("No", exitPrompt, exitPrompt, "SetActive:false", escape, "PromptClosed");
        TitleExitButton titleExit = Button("Exit", splash.titleButtons).gameObject.AddComponent<TitleExitButton>();
        titleExit.exitPrompt = exitPrompt;
        titleExit.escapeHandler = escape;
        Wire(titleExit.GetComponent<Button>().onClick, titleExit, "OnClick");

        Image splashImage = Image("Splash", title.gameObject, true, Sprite("Splash"));
        FadeIn(splashImage.gameObject, 1f);
        // The splash and the version text each get a fade in. The fade out made with the extra 0.5
        // argument is the one kept on the splash manager.
        splash.splashScreenFader = FadeOut(splashImage.gameObject, 1f, 0.5f);
        Text version = Text("Version", title.gameObject, "v1.0");
        FadeIn(version.gameObject, 1f);
        splash.versionNumberFader = FadeOut(version.gameObject, 1f, 0.5f);
        splash.loadingObject = Obj("Loading", title.gameObject);
        FadeOut(Text("LoadingText", splash.loadingObject, "Loading").gameObject, 0.5f);
        splash.whiteFade = Image("WhiteFade", title.gameObject, true, Sprite("White"));
        FadeOut(splash.whiteFade.gameObject, 1f, 0.5f);
        splash.blackScreen = Image("BlackScreen", title.gameObject, true, Sprite("Black"));

        // The return-to-title black screen lives on the canvas, outside the title, with its own
        // one-second fade out.
        returnFade.blackScreen = Image("ReturnBlack", canvas, false, Sprite("Black"));
        FadeOut(returnFade.blackScreen.gameObject, 1f);
        return title.gameObject;
    }

    /// <summary>
    /// The escape handler learns the main game and options menu before BuildNovelUI runs, and
    /// BuildNovelUI hands that same handler to each back button and prompt. Exit to title and Quit
    /// are added only afterwards, so they follow BuildNovelUI's buttons on the options menu.
    /// </summary>
    private static void BuildMainGame(GameObject canvas, GameObject mainGame, GameObject title, AdvEngine engine, EscapeHandler escape)
    {
        GameObject options = Obj("OptionsMenu", mainGame, false);
        GameObject exitToTitle = Obj("ExitToTitleMenu", mainGame, false);
        GameObject quitMenu = Obj("QuitMenu", mainGame, false);
        escape.mainGame = mainGame;
        escape.optionsMenu = options;
        BuildNovelUI(canvas, mainGame, options, engine, escape);

        TitleOptionsButton toTitle = Button("ExitToTitle", options).gameObject.AddComponent<TitleOptionsButton>();
        toTitle.optionsMenu = options;
        toTitle.exitToTitleMenu = exitToTitle;
        Wire(toTitle.GetComponent<Button>().onClick, toTitle, "OnClick");
        ExitButton exit = Button("Quit", options).gameObject.AddComponent<ExitButton>();
        exit.optionsMenu = options;
        exit.quitMenu = quitMenu;
        Wire(exit.GetComponent<Button>().onClick, exit, "OnClick");

        Image black = Image("TitleFader", canvas, false, Sprite("Black"));
        TitleFader fader = Obj<TitleFader>("TitleFaderManager");
        fader.blackImage = black;
        fader.titleObject = title;
        fader.alphaStart = 0f;
        fader.alphaEnd = 1f;
        fader.duration = 1f;
        // titleFader is whatever UIAssetFader the title object carries when this runs.
        fader.titleFader = title.GetComponent<UIAssetFader>();
        // Yes goes through TitleButton, which is handed the title, this menu, the title fader and
        // the sound manager. No only hides the menu.
        TitleButton yes = Button("Yes", exitToTitle).gameObject.AddComponent<TitleButton>();
        yes.titleObject = title;
        yes.exitTitleMenuObject = exitToTitle;
        yes.titleFader = fader;
        yes.soundManager = engine.soundManager;
        Wire(yes.GetComponent<Button>().onClick, yes, "OnClick");
        Button("No", exitToTitle, exitToTitle, "SetActive:false");

        ExitPrompt prompt = quitMenu.AddComponent<ExitPrompt>();
        prompt.escapeHandler = escape;
        QuitGameButton quit = quitMenu.AddComponent<QuitGameButton>();
        Button("Yes", quitMenu, quit, "QuitGame");
        // No calls the prompt's ClickNo before hiding the quit menu.
        Button("No", quitMenu, prompt, "ClickNo", quitMenu, "SetActive:false");
    }
}
