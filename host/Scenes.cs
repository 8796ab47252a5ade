/*
 * Builds the game's scenes in code. Start registers a builder for each index with Engine and loads
 * index 0, whose only object hands index 1 to a GameLoadScript. BuildGame creates GameObjects,
 * adds components and fills their fields by hand. It passes a few shared objects (the game
 * controller, the time controller, the game circle, the start and main-game groups, the money
 * text) to many scripts. Order matters: the audio manager must be made before the first button,
 * because MakeButton hooks every button to its press sound through the static sound field. Groups
 * made inactive at creation start hidden with all their children.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built in code as the editor would hold them: scene 0 is the splash,
/// scene 1 the game. Art is blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Start()
    {
        // 1080 × 1920 is the screen Commands assumes for its pixels and for ToScreen's aspect.
        Screen.SetResolution(1080, 1920, true);
        // Both builders are registered before the first load, so index 0 resolves at once. Scene 1
        // is built only when index 1 is loaded, the index BuildSplash passes on.
        Engine.RegisterScene(0, BuildSplash);
        Engine.RegisterScene(1, BuildGame);
        Engine.LoadScene(0);
    }

    static void BuildSplash()
    {
        GameLoadScript load = Obj("GameLoad").AddComponent<GameLoadScript>();
        load.scene = 1;
        load.sceneName = "Game";
        load.splashScreenLength = 1;
    }

    // ---- helpers ----

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        // With worldPositionStays false, the new object keeps its default local position, rotation
        // and scale relative to the parent instead of being adjusted to hold a world pose.
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        // Deactivating after parenting makes the object inactive in itself, so OnScreen and Show
        // skip it until something activates it.
        if (!active) g.SetActive(false);
        return g;
    }

    static GameObject Prefab(string name) => Engine.Prefab(name);

    /// <summary>
    /// AudioManager sets this once per game-scene build, and every MakeButton reads it. Until then
    /// it is null, and making a delegate from a null instance throws, so no button may be created
    /// before that step.
    /// </summary>
    static AudioManagerScript sound;

    /// <summary>
    /// These sprites carry only a name, which Show prints in brackets after images and buttons.
    /// </summary>
    static Sprite Blank(string name) => new Sprite { name = name };

    /// <summary>
    /// Half a second, the same length Transitions gives transitionDuration.
    /// </summary>
    static AnimationClip Clip(string name) => new AnimationClip { name = name, length = 0.5f };

    static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        // Every UI object gets the same 600 × 100 rect.
        g.AddComponent<RectTransform>().sizeDelta = new Vector2(600, 100);
        return g;
    }

    static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        Text label = Ui(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, GameObject parent, params UnityAction[] clicks)
    {
        GameObject g = Ui(name, parent);
        g.AddComponent<Image>();
        Button button = g.AddComponent<Button>();
        // The press sound is added before the caller's actions, and listeners run in the order
        // they were added, so the sound comes first. With no actions, as for ScoresSegment, it is
        // the only listener until more are added.
        button.onClick.AddListener(sound.PlayButtonPressEffect);
        foreach (UnityAction click in clicks) button.onClick.AddListener(click);
        return button;
    }

    static BasicTransitionsScript Transitions(GameObject g, Vector3 start, Vector3 end)
    {
        g.AddComponent<Animation>();
        BasicTransitionsScript t = g.AddComponent<BasicTransitionsScript>();
        t.startPosition = start;
        t.endPosition = end;
        // The object is placed at the start position at once, so it sits there before any
        // transition runs.
        g.transform.localPosition = start;
        // Scale stays at one at both ends and alpha rises from 0 to 1, so these transitions move
        // and fade but never resize.
        t.startScale = t.endScale = Vector3.one;
        t.startAlpha = 0;
        t.endAlpha = 1;
        t.transitionDuration = 0.5f;
        t.entranceAnimation = Clip(g.name + "Entrance");
        t.exitAnimation = Clip(g.name + "Exit");
        t.triggerSoundEffect = true;
        return t;
    }

    /// <summary>
    /// Each piece gets thetaDiff 5 and a white default colour. Arc angle and radius are left to the
    /// caller or to the script that arranges the pieces.
    /// </summary>
    static SegmentMeshScript MeshPiece(string name, GameObject parent, int colour)
    {
        GameObject g = Obj(name, parent);
        g.AddComponent<MeshFilter>();
        g.AddComponent<MeshRenderer>();
        SegmentMeshScript mesh = g.AddComponent<SegmentMeshScript>();
        mesh.thetaDiff = 5;
        mesh.defaultColour = Color.white;
        Colour(g, colour);
        return mesh;
    }

    /// <summary>
    /// Every ColourScript made here starts with mostlyStaticColours on and both mesh alphas at 1.
    /// Callers that need something else change the returned script, as the level arrows do.
    /// </summary>
    static ColourScript Colour(GameObject g, int colour)
    {
        ColourScript c = g.AddComponent<ColourScript>();
        c.colour = colour;
        c.mostlyStaticColours = true;
        c.meshAlpha = c.meshAlpha2 = 1;
        return c;
    }

    // ---- the game scene ----

    static void BuildGame()
    {
        ColourPaletteScript palette = Obj("ColourPalette").AddComponent<ColourPaletteScript>();
        palette.colour0 = new Color(0.2f, 0.8f, 1f);
        palette.colour1 = new Color(1f, 0.35f, 0.6f);
        palette.colour2 = new Color(0.1f, 0.4f, 0.5f);
        palette.colour3 = new Color(0.5f, 0.17f, 0.3f);
        palette.colour4 = Color.white;
        palette.colour5 = new Color(0.5f, 0.5f, 0.5f);

        GameObject timeController = Obj("TimeController");
        TimeScript time = timeController.AddComponent<TimeScript>();
        time.ballSpawnTime = 1.5f;
        time.transitionTime = 1;
        time.resetTransitionTime = 1;
        time.startTransitionTime = 1;
        time.levelSelectTransitionTime = 1;

        GameObject cameraObject = Obj("MainCamera");
        // Camera.main finds the camera by this tag, and ToScreen in Commands reads its position,
        // rotation and orthographic size.
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera mainCamera = cameraObject.AddComponent<Camera>();
        // Size 5 makes the view 10 world units tall, so on 1920 pixels one unit spans 192 pixels.
        mainCamera.orthographicSize = 5;
        cameraObject.AddComponent<CameraControlScript>();

        GameObject backgroundBlocker = Obj("BackgroundBlocker");
        backgroundBlocker.AddComponent<MeshFilter>();
        SegmentMeshScript blockerMesh = backgroundBlocker.AddComponent<SegmentMeshScript>();
        blockerMesh.thetaDiff = 10;
        blockerMesh.arcAngle = 360;
        // A full 360-degree disc of radius 6, the same radius the background lines and their
        // renderer use.
        blockerMesh.radius = 6;
        backgroundBlocker.AddComponent<BackgroundBlockerScript>().dillateDuration = 1;

        GameObject segmentBlocker = Obj("SegmentBlocker");
        segmentBlocker.AddComponent<Animation>();
        segmentBlocker.AddComponent<SegmentBlockerScript>().fadeClip = new AnimationClip { name = "SegmentBlockerFade", length = 1 };

        // This runs before the first MakeButton below, which needs sound to be set.
        sound = AudioManager();
        // Wakes before the start screen, whose backgrounds button reads what it finds.
        GameObject unlocksManager = Obj("BackgroundUnlocksManager");
        GameObject startObjects = Obj("StartObjects");
        // MainGameObjects starts inactive, so the round's texts, buttons and game controller stay
        // hidden while the start screen shows. ActiveSwitchScript is later given both groups.
        GameObject mainGameObjects = Obj("MainGameObjects", null, false);
        GameObject canvas = Obj("Canvas");

        // The game circle: twelve segments on a ring of radius 2, shown on the menu and in play.
        GameObject gameController = Obj("GameController", mainGameObjects);
        // The game circle sits at the root, outside both groups, so it stays active whichever
        // group is shown.
        GameObject gameCircle = Obj("GameCircle");
        gameCircle.AddComponent<CircleScript>();
        SegmentPatternSetScript pattern = gameCircle.AddComponent<SegmentPatternSetScript>();
        pattern.circleRadius = 2;
        PatternScript colours = gameCircle.AddComponent<PatternScript>();
        colours.GameController = gameController;
        colours.TimeController = timeController;
        // noOfSegments is 12 in both pattern scripts, matching the twelve segments made below.
        colours.noOfSegments = 12;
        MovementPatternScript movement = gameCircle.AddComponent<MovementPatternScript>();
        movement.GameController = gameController;
        movement.TimeController = timeController;
        movement.noOfSegments = 12;
        SegmentHitHandlerScript hitHandler = gameController.AddComponent<SegmentHitHandlerScript>();
        hitHandler.GameController = gameController;
        pattern.segments = new GameObject[12];
        // Each segment spans 30 degrees, so twelve of them close the 360-degree ring. All twelve
        // share the one hit handler on the game controller.
        for (int i = 0; i < 12; i++) pattern.segments[i] = Segment("GameSegment" + i, gameCircle, gameController, hitHandler);

        // ---- the start screen ----
        StartScreenMenuScript menu = Obj("StartScreenMenuController", startObjects).AddComponent<StartScreenMenuScript>();
        GameObject menuCircle = Obj("MenuCircle", startObjects, false);
        // The menu circle starts inactive at zero scale. Transitions gets zero for both positions,
        // so its transition fades it in place rather than moving it.
        menuCircle.transform.localScale = Vector3.zero;
        menuCircle.AddComponent<CircleScript>();
        Transitions(menuCircle, Vector3.zero, Vector3.zero);
        // Each segment button calls one method on the menu script. The scores segment gets no
        // action here; its leaderboard action is added once the service object exists.
        Button play = MakeButton("PlaySegment", menuCircle, menu.GameScreen);
        Button settings = MakeButton("SettingsSegment", menuCircle, menu.SetSettingsWindowActive);
        Button quit = MakeButton("QuitSegment", menuCircle, menu.SetQuitGameWindowActive);
        Button scores = MakeButton("ScoresSegment", menuCircle);
        menu.Circle = menuCircle;
        menu.playSegment = play.gameObject;
        menu.settingsSegment = settings.gameObject;
        menu.quitSegment = quit.gameObject;
        menu.scoresSegment = scores.gameObject;
        menu.GameCircle = gameCircle;
        menu.MainGameObjects = mainGameObjects;
        menu.MainCamera = mainCamera;

        menu.highScoreText = Label("HighScoreText", startObjects, "").gameObject;
        // The high-score text moves between local y 1100 and 700.
        Transitions(menu.highScoreText, new Vector3(0, 1100, 0), new Vector3(0, 700, 0));
        menu.lastScoreText = Label("LastScoreText", startObjects, "", false).gameObject;
        menu.levelUpText = Label("LevelUpText", startObjects, "", false).gameObject;
        menu.levelDisplayText = Label("LevelDisplayText", startObjects, "", false).gameObject;
        menu.levelDisplayText.AddComponent<LevelDisplayTextScript>();
        // The menu and the segment pattern script share this one text object.
        pattern.levelText = menu.levelDisplayText;
        Label("ScoreTargetText", startObjects, "").gameObject.AddComponent<ScoreTargetTextScript>();

        // The lambdas pass +1 or -1 to the same LevelSelectButton; the unlocks window's close
        // button passes 0.
        Button increase = MakeButton("IncreaseLevelButton", startObjects, () => menu.LevelSelectButton(1));
        Button decrease = MakeButton("DecreaseLevelButton", startObjects, () => menu.LevelSelectButton(-1));
        foreach (Button arrow in new[] { increase, decrease })
        {
            arrow.gameObject.SetActive(false);
            // Unlike the default from Colour, the arrows' colour is not mostly static, and each
            // arrow also gets a highlight script.
            Colour(arrow.gameObject, 0).mostlyStaticColours = false;
            arrow.gameObject.AddComponent<ColourHighLightScript>();
        }
        // Both arrows are handed to the menu and to the pattern script.
        menu.increaseLevelButton = pattern.increaseLevelButton = increase.gameObject;
        menu.decreaseLevelButton = pattern.decreaseLevelButton = decrease.gameObject;

        GameObject quitWindow = Ui("QuitGameWindow", startObjects, false);
        Label("QuitGameQuestionText", quitWindow, "quit the game?");
        MakeButton("QuitYesButton", quitWindow, menu.QuitGame);
        // No closes the window with SetQuitGameWindowActive, the same method QuitSegment calls.
        MakeButton("QuitNoButton", quitWindow, menu.SetQuitGameWindowActive);
        menu.QuitGameWindow = quitWindow;

        GameObject gameCompleteWindow = Ui("GameCompleteWindow", startObjects, false);
        Label("GameCompleteText", gameCompleteWindow, "you beat every level");
        MakeButton("GameCompleteCloseButton", gameCompleteWindow, menu.SetGameCompleteWindowActive);
        menu.GameCompleteWindow = gameCompleteWindow;

        // The service window starts inactive and moves between local y -1100 and -800. Each of its
        // five buttons calls one method of the script on it.
        GameObject googlePlay = Ui("GooglePlayIntegration", startObjects, false);
        GooglePlayIntegrationScript service = googlePlay.AddComponent<GooglePlayIntegrationScript>();
        Transitions(googlePlay, new Vector3(0, -1100, 0), new Vector3(0, -800, 0));
        MakeButton("AchievementsButton", googlePlay, service.AchievementsButton);
        MakeButton("LeaderboardsButton", googlePlay, service.LeaderboardsButton);
        MakeButton("LevelLeaderboardButton", googlePlay, service.LevelSpecificLeaderboardsButton);
        MakeButton("GooglePlaySignInButton", googlePlay, service.SignInButton);
        MakeButton("GooglePlaySignOutButton", googlePlay, service.SignOutButton);
        // This is added after the press sound, so the scores segment plays the sound and then
        // calls LeaderboardsButton.
        scores.onClick.AddListener(service.LeaderboardsButton);
        menu.GooglePlayIntegrationObject = googlePlay;

        // ---- the coins, shown on the menu and after a round ----
        Text money = Label("MoneyText", canvas, "");
        MoneyScript moneyScript = money.gameObject.AddComponent<MoneyScript>();
        // The coin text sits on the canvas, outside both groups, so it can show on the menu and
        // after a round. The gained-coins text starts inactive.
        Transitions(money.gameObject, new Vector3(0, 1100, 0), new Vector3(0, 800, 0));
        Text moneyGained = Label("MoneyGainedText", canvas, "", false);
        Transitions(moneyGained.gameObject, new Vector3(0, 600, 0), new Vector3(0, 700, 0));
        moneyScript.MoneyChangeText = moneyGained.gameObject;
        menu.moneyText = money.gameObject;

        // ---- the background lines ----
        GameObject linesManager = Obj("BackgroundLinesManager");
        BackGroundLineManagerScript lines = linesManager.AddComponent<BackGroundLineManagerScript>();
        lines.radius = 6;
        // Twelve lines at radius 6; every pattern below is also given twelve lines.
        lines.numberOfLines = 12;
        lines.TheLines = Obj("TheLines", linesManager);
        lines.backgroundLinePrefab = BackgroundLinePrefab(linesManager);
        // Each pattern object is named after its method string. patternName strips "Pattern" and
        // lowers the case, giving "spiral", "wave", "step" and "tan"; Show prints the selected
        // one.
        string[] methods = { "SpiralPattern", "WavePattern", "StepPattern", "TanPattern" };
        lines.backgroundPatterns = new GameObject[methods.Length];
        for (int i = 0; i < methods.Length; i++)
        {
            BackgroundPatternsScript p = Obj(methods[i], linesManager).AddComponent<BackgroundPatternsScript>();
            // number equals the pattern's index in backgroundPatterns.
            p.number = i;
            p.method = methods[i];
            p.patternName = methods[i].Replace("Pattern", "").ToLower();
            p.baseRadius = 3;
            p.startZ = 0;
            p.endZ = 3;
            // Twist rises by 5 per pattern: 10, 15, 20, 25.
            p.twist = 10 + 5 * i;
            p.vertexSmooth = 10;
            p.numberOfLines = 12;
            // i % 2 * 2 groups as (i % 2) × 2, giving 0, 2, 0, 2. On the next line only the third
            // pattern gets 3.
            p.whichLinesToReverse = i % 2 * 2;
            p.whichLinesToDeactivate = i == 2 ? 3 : 0;
            p.startAlpha = 0.2f;
            p.endAlpha = 0.8f;
            p.startWidth = 0.05f;
            p.endWidth = 0.15f;
            lines.backgroundPatterns[i] = p.gameObject;
        }
        menu.backgroundLinesManager = linesManager;

        // ---- the menu's windows ----
        AudioMixerScript mixer = Obj("AudioMixer").AddComponent<AudioMixerScript>();
        // A fresh mixer named MainMixer; Show prints each of its values.
        mixer.MainMixer = new UnityEngine.Audio.AudioMixer { name = "MainMixer" };
        mixer.defaultMusicVolume = 0;
        mixer.lowerMusicVolume = -10;
        Obj("QualitySettings").AddComponent<QualitySettingsScript>();
        // The settings window gets the mixer so its sound toggles can reach it.
        menu.SettingsWindow = SettingsWindow(startObjects, menu, mixer);

        Button help = MakeButton("HelpButton", startObjects, menu.SetControlWindowActive);
        GameObject helpWindow = Ui("ControlTextWindow", startObjects, false);
        HelpWindowScript helpScript = helpWindow.AddComponent<HelpWindowScript>();
        helpScript.AndroidSwipeText = Label("SwipeHelpText", helpWindow, "swipe a ball towards a segment of its colour").gameObject;
        helpScript.AndroidTapText = Label("TapHelpText", helpWindow, "tap a segment to send the ball to it").gameObject;
        // The swipe and tap help texts start visible; the click help starts inactive.
        helpScript.PCClickText = Label("ClickHelpText", helpWindow, "click a segment to send the ball to it", false).gameObject;
        MakeButton("HelpCloseButton", helpWindow, menu.SetControlWindowActive);
        menu.ControlTextWindow = helpWindow;

        // The script is attached only now, to the object made early in BuildGame, once the lines
        // manager it points at exists.
        unlocksManager.AddComponent<BackgroundUnlocksScript>().BackgroundLinesManager = linesManager;
        Button backgrounds = MakeButton("BackgroundsButton", startObjects, menu.StartUnlockPatternsRoutine);
        BackgroundsButtonScript backgroundsLook = backgrounds.gameObject.AddComponent<BackgroundsButtonScript>();
        backgroundsLook.normalSprite = Blank("BackgroundsSprite");
        backgroundsLook.canUnlockSprite = Blank("BackgroundsCanUnlockSprite");
        // The cost of 100 matches the "100 coins" label in the unlocks window.
        backgroundsLook.newBackgroundCost = 100;
        menu.unlocksWindow = UnlocksWindow(startObjects, menu, linesManager, unlocksManager, money.gameObject);
        // Eight buttons: the four circle segments, both level arrows, help and backgrounds.
        menu.MainStartScreenButtons = new[] { play, settings, quit, scores, increase, decrease, help, backgrounds };

        GameObject textBackground = Ui("HighScoreTextBackground", startObjects);
        textBackground.AddComponent<Image>();
        textBackground.AddComponent<TextBackgroundScript>().PartnerText = menu.highScoreText;

        // ---- the round ----
        GameControlScript game = gameController.AddComponent<GameControlScript>();
        MenuControllerScript pause = gameController.AddComponent<MenuControllerScript>();
        game.Circle = gameCircle;
        // The first of the twelve segments is handed over as the single Segment reference.
        game.Segment = pattern.segments[0];
        game.TimeController = timeController;
        game.MainCamera = mainCamera;
        // The ball and ghost are built on objects from Engine.Prefab and given to
        // GameControlScript.
        game.Ball = BallPrefab();
        game.GhostSegment = GhostPrefab();

        // The shrinking ring is a full circle in the main-game group. Its LineRendererScript
        // starts at radius 2, the game circle's radius. Show reports the ring through its
        // SegmentMeshScript radius once its mesh has vertices.
        GameObject ring = Obj("CircleRenderer", mainGameObjects);
        ring.AddComponent<MeshFilter>();
        ring.AddComponent<SpriteRenderer>();
        SegmentMeshScript ringMesh = ring.AddComponent<SegmentMeshScript>();
        ringMesh.thetaDiff = 5;
        ringMesh.arcAngle = 360;
        ringMesh.radiusDiff = 0.1f;
        Colour(ring, 0);
        LineRendererScript shrink = ring.AddComponent<LineRendererScript>();
        shrink.startRadius = 2;
        shrink.circleCoreOffset = 0.1f;
        SegmentMeshScript core = MeshPiece("CircleRendererCore", ring, 0);
        core.arcAngle = 360;
        core.radiusDiff = 0.05f;
        // The core starts inactive and is reached only through shrink.circleCore.
        core.gameObject.SetActive(false);
        shrink.circleCore = core.gameObject;
        game.CircleRenderer = ring;

        game.ScoreText = Label("ScoreText", mainGameObjects, "").gameObject;
        game.NewHighScoreText = Label("NewHighScoreText", mainGameObjects, "new best", false).gameObject;
        game.HighScoreText = Label("GoalText", mainGameObjects, "").gameObject;
        game.GoText = Label("GoText", mainGameObjects, "go", false).gameObject;
        game.TutorialWindow = TutorialWindow(mainGameObjects);
        game.musicSource = Obj("MusicSource", mainGameObjects).AddComponent<AudioSource>();
        game.CirclePlane = Obj("CirclePlane", mainGameObjects);

        // The pause and resume buttons both call PauseGame; the main-menu button calls MainMenu.
        MakeButton("PauseButton", mainGameObjects, pause.PauseGame);
        GameObject pauseWindow = Ui("PauseWindow", mainGameObjects, false);
        Label("PausedText", pauseWindow, "paused");
        MakeButton("ResumeButton", pauseWindow, pause.PauseGame);
        MakeButton("MainMenuButton", pauseWindow, pause.MainMenu);
        pause.pauseObjects = pauseWindow;

        // ---- the endings ----
        ActiveSwitchScript endings = Obj("ActiveSwitch").AddComponent<ActiveSwitchScript>();
        // The switch sits at the root, outside both groups, so showing either group never
        // deactivates it.
        endings.StartObjects = startObjects;
        endings.MainGameObjects = mainGameObjects;
        endings.GameController = gameController;
        endings.StartScreenMenuController = menu.gameObject;
        endings.FlashSprite = Obj("FlashSprite", mainGameObjects, false);
        endings.FlashSprite.AddComponent<SpriteRenderer>().sprite = Blank("FlashSprite");
        endings.MoneyText = money.gameObject;
        endings.MoneyGainedText = moneyGained.gameObject;
        endings.moneyAdditionDelay = 1.5f;
        // Every ending text starts inactive and moves between local y 1100 and 300.
        endings.GameOverText = EndingText("GameOverText", mainGameObjects, "game over");
        endings.LevelCompleteText = EndingText("LevelCompleteText", mainGameObjects, "level complete");
        endings.TimeOutText = EndingText("TimeOutText", mainGameObjects, "time out");
        endings.LossExplanationText = EndingText("LossExplanationText", mainGameObjects, "");
        endings.ContinueTitleText = EndingText("ContinueTitleText", mainGameObjects, "continue?");
        endings.HomeButton = EndingButton("HomeButton", mainGameObjects, endings.ActivateStart).gameObject;
        // Continue runs CoinResume and then ResumeGame, after the press sound. The ad button runs
        // only ShowRewardedAd.
        endings.ContinueButtonButton = EndingButton("ContinueButton", mainGameObjects, endings.CoinResume, game.ResumeGame);
        endings.ContinueButton = endings.ContinueButtonButton.gameObject;
        endings.WatchAdContinueButtonButton = EndingButton("WatchAdContinueButton", mainGameObjects, endings.ShowRewardedAd);
        endings.WatchAdContinueButton = endings.WatchAdContinueButtonButton.gameObject;
    }

    /// <summary>
    /// A mono clip at 44,100 samples per second, with the sample count truncated. 60 seconds gives
    /// 2,646,000 samples and 0.2 seconds gives 8,820.
    /// </summary>
    static AudioClip Sound(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static AudioClip[] Sounds(string name, int count, float seconds)
    {
        AudioClip[] clips = new AudioClip[count];
        // Clips are numbered from 0, so Sounds("LevelMusic", 6, 60) yields LevelMusic0 to
        // LevelMusic5. Show prints these names for a playing source.
        for (int i = 0; i < count; i++) clips[i] = Sound(name + i, seconds);
        return clips;
    }

    static AudioSource Player(string name, GameObject parent, bool music = false)
    {
        GameObject g = Obj(name, parent);
        AudioSource source = g.AddComponent<AudioSource>();
        // Only music players loop and get an AudioSourceFaderScript; effect players get neither.
        source.loop = music;
        if (music) g.AddComponent<AudioSourceFaderScript>();
        return source;
    }

    // Every source and clip of AudioManagerScript, blank clips named after their field.
    static AudioManagerScript AudioManager()
    {
        GameObject g = Obj("AudioManager");
        AudioManagerScript a = g.AddComponent<AudioManagerScript>();
        a.levelMusicVolume = 1;
        a.spinMusicVolume = a.pulseMusicVolume = a.wobbleMusicVolume = 0.8f;
        a.mainMenuMusicVolume = 0.8f;
        a.musicFadeOutDuration = a.musicFadeInDuration = a.gameOverFadeInDuration = 1;
        a.mainMenuMusicFirstPlayDelay = 5;
        a.mainMenuMusicMainLoopDelay = 0.5f;
        a.LevelMusicPlayer = Player("LevelMusicPlayer", g, true);
        a.LevelMusic = Sounds("LevelMusic", 6, 60);
        a.SpinMusicPlayer = Player("SpinMusicPlayer", g, true);
        a.SpinMusic = Sounds("SpinMusic", 6, 60);
        a.PulseMusicPlayer = Player("PulseMusicPlayer", g, true);
        a.PulseMusic = Sounds("PulseMusic", 6, 60);
        a.WobbleMusicPlayer = Player("WobbleMusicPlayer", g, true);
        a.WobbleMusic = Sounds("WobbleMusic", 6, 60);
        a.MainMenuMusicPlayer = Player("MainMenuMusicPlayer", g, true);
        a.MainMenuMusicFirstPlay = Sound("MainMenuMusicFirstPlay", 5);
        a.MainMenuMusicMainLoop = Sound("MainMenuMusicMainLoop", 60);
        a.GameOverMusicPlayer = Player("GameOverMusicPlayer", g, true);
        a.GameOverMusic = Sound("GameOverMusic", 60);
        // Only the game-over player gets an Animation and a one-second fade-in clip. GetComponent
        // finds the fader because Player added one for music.
        a.GameOverMusicPlayer.gameObject.AddComponent<Animation>();
        a.GameOverMusicPlayer.GetComponent<AudioSourceFaderScript>().fadeInAnimation = new AnimationClip { name = "GameOverMusicFadeIn", length = 1 };
        a.TimeOutSoundEffectsPlayer = Player("TimeOutSoundEffectsPlayer", g);
        a.TimeOutSoundEffects = Sounds("TimeOutSoundEffects", 2, 1);
        a.WrongColourEffectsPlayer = Player("WrongColourEffectsPlayer", g);
        a.WrongColourSoundEffects = Sounds("WrongColourSoundEffects", 2, 1);
        a.TextEntranceTransitionsAudioPlayer = Player("TextEntranceTransitionsAudioPlayer", g);
        a.TextEntranceTransitionsSoundEffects = Sounds("TextEntranceTransitionsSoundEffects", 1, 0.5f);
        a.TextExitTransitionsAudioPlayer = Player("TextExitTransitionsAudioPlayer", g);
        a.TextExitTransitionsSoundEffects = Sounds("TextExitTransitionsSoundEffects", 1, 0.5f);
        a.InGameCircleSpinAudioPlayer = Player("InGameCircleSpinAudioPlayer", g);
        a.InGameCircleSpinSoundEffects = Sounds("InGameCircleSpinSoundEffects", 6, 3);
        a.LevelSelectEffectsAudioPlayer = Player("LevelSelectEffectsAudioPlayer", g);
        a.LevelSelectEffects = Sounds("LevelSelectEffects", 2, 0.5f);
        a.NewBackgroundUnlockEffectsAudioPlayer = Player("NewBackgroundUnlockEffectsAudioPlayer", g);
        a.NewBackgroundUnlockEffect = Sound("NewBackgroundUnlockEffect", 1);
        a.StartGameEffectsAudioPlayer = Player("StartGameEffectsAudioPlayer", g);
        a.StartGameEffects = Sounds("StartGameEffects", 2, 1);
        a.NewHighScoreEffectsAudioPlayer = Player("NewHighScoreEffectsAudioPlayer", g);
        a.NewHighScoreEffects = Sounds("NewHighScoreEffects", 1, 1);
        a.BackgroundSelectionEffectsAudioPlayer = Player("BackgroundSelectionEffectsAudioPlayer", g);
        a.BackgroundSelectionEffects = Sounds("BackgroundSelectionEffects", 2, 0.5f);
        a.LevelCompleteEffectsPlayer = Player("LevelCompleteEffectsPlayer", g);
        a.LevelCompleteEffects = Sounds("LevelCompleteEffects", 2, 1);
        a.StartMainGameEffectsPlayer = Player("StartMainGameEffectsPlayer", g);
        a.StartMainGameEffects = Sounds("StartMainGameEffects", 2, 1);
        a.MainMenuOpenCloseEffectsPlayer = Player("MainMenuOpenCloseEffectsPlayer", g);
        a.OpenMenuEffect = Sound("OpenMenuEffect", 0.5f);
        a.CloseMenuEffect = Sound("CloseMenuEffect", 0.5f);
        a.HitSoundEffectsPlayer = Player("HitSoundEffectsPlayer", g);
        a.HitSoundEffect = Sound("HitSoundEffect", 0.5f);
        a.BallLaunchEffectsPlayer = Player("BallLaunchEffectsPlayer", g);
        a.BallLaunchEffect = Sound("BallLaunchEffect", 0.5f);
        a.RingShrinkAudioPlayer = Player("RingShrinkAudioPlayer", g);
        a.RingShrinkSoundEffect = Sound("RingShrinkSoundEffect", 1.5f);
        a.SegmentsEmptyEffectAudioPlayer = Player("SegmentsEmptyEffectAudioPlayer", g);
        a.SegmentsEmptyEffect = Sound("SegmentsEmptyEffect", 1);
        a.CoinEffectsAudioPlayer = Player("CoinEffectsAudioPlayer", g);
        a.CoinEffect = Sound("CoinEffect", 0.2f);
        a.ButtonPressEffectsAudioPlayer = Player("ButtonPressEffectsAudioPlayer", g);
        a.ButtonPressEffect = Sound("ButtonPressEffect", 0.2f);
        // Every play flag is switched on.
        a.playMusic = a.playTimeOutEffects = a.playWrongColourEffects = a.playTextTransitionEffects = true;
        a.playInGameCircleSoundEffects = a.playLevelSelectEffects = a.playNewBackgroundUnlockEffects = true;
        a.playStartGameEffects = a.playNewHighScoreEffects = a.playBackgroundSelectionEffects = true;
        a.playLevelCompleteEffects = a.playStartMainGameEffects = a.playMainMenuOpenCloseEffects = true;
        a.playHitEffects = a.playBallLaunchEffects = a.playRingShrinkEffects = a.playSegmentEmptyEffect = true;
        a.playCoinEffects = a.playButtonPressEffect = true;
        return a;
    }

    static GameObject SettingsWindow(GameObject parent, StartScreenMenuScript menu, AudioMixerScript mixer)
    {
        // The window starts inactive. The settings script sits on the panel and is given the
        // panel, the credits window and the quality window.
        GameObject window = Ui("SettingsWindow", parent, false);
        GameObject panel = Ui("SettingsPanel", window);
        SettingsWindowScript settings = panel.AddComponent<SettingsWindowScript>();
        settings.SettingsGameObjects = panel;
        settings.AudioMixerScriptRef = mixer;
        settings.swipeControlText = "swipe";
        settings.tapControlText = "tap";
        settings.lowQualitySettingText = "low quality";
        settings.highQualitySettingText = "high quality";
        settings.signInText = "sign in";
        settings.signOutText = "sign out";
        MakeButton("ControlTypeButton", panel, settings.ChangeCurrentControlType);
        settings.ControlTypeIndicator = Label("ControlTypeText", panel, "");
        settings.SoundOnIndicator = Ui("SoundToggle", panel).AddComponent<Toggle>();
        // isOn is set before the listener is added, so starting the toggle on does not call
        // ChangeSoundOnOff; the music toggle below follows the same order.
        settings.SoundOnIndicator.isOn = true;
        settings.SoundOnIndicator.onValueChanged.AddListener(settings.ChangeSoundOnOff);
        settings.MusicOnIndicator = Ui("MusicToggle", panel).AddComponent<Toggle>();
        settings.MusicOnIndicator.isOn = true;
        settings.MusicOnIndicator.onValueChanged.AddListener(settings.ChangeMusicOnOff);
        MakeButton("QualityButton", panel, settings.QualitySettingButton);
        settings.QualitySettingIndicator = Label("QualityText", panel, "");
        MakeButton("SignInOutButton", panel, settings.SignInOutButton);
        settings.SignInTypeIndicator = Label("SignInOutText", panel, "");
        MakeButton("CreditsButton", panel, settings.ChangeToCreditsWindow);
        MakeButton("SettingsCloseButton", panel, menu.SetSettingsWindowActive);

        settings.CreditsGameObjects = Ui("CreditsWindow", window, false);
        Label("CreditsText", settings.CreditsGameObjects, "made with the ring of colours");
        // The back button calls ChangeToCreditsWindow, the same method the credits button uses.
        MakeButton("CreditsBackButton", settings.CreditsGameObjects, settings.ChangeToCreditsWindow);

        settings.QualitySettingGameObjects = Ui("QualityWindow", window, false);
        Slider slider = Ui("QualitySlider", settings.QualitySettingGameObjects).AddComponent<Slider>();
        // minValue stays at the Slider default of 0, so the slider holds whole numbers from 0 to
        // 5. Commands' set clamps values outside that range.
        slider.maxValue = 5;
        slider.wholeNumbers = true;
        slider.onValueChanged.AddListener(settings.ChangeCurrentQualitySettingSlider);
        MakeButton("QualityBackButton", settings.QualitySettingGameObjects, settings.ChangeToQualitySettingWindow);
        return window;
    }

    static GameObject UnlocksWindow(GameObject parent, StartScreenMenuScript menu, GameObject linesManager, GameObject unlocksManager, GameObject money)
    {
        GameObject window = Ui("UnlocksWindow", parent, false);
        UnlocksWindowScript unlocks = window.AddComponent<UnlocksWindowScript>();
        unlocks.BackgroundLineManager = linesManager;
        unlocks.BackgroundUnlocksManager = unlocksManager;
        unlocks.StartScreenMenuController = menu.gameObject;
        unlocks.MoneyManager = money;
        unlocks.unlockRoutineLength = 1;
        unlocks.PatternSelectionText = Label("PatternSelectionText", window, "").gameObject;
        unlocks.LockIcon = Ui("LockIcon", window, false);
        unlocks.LockIcon.AddComponent<Image>().sprite = Blank("LockSprite");
        // ChangeSelection gets -1 or +1.
        MakeButton("PreviousPatternButton", window, () => unlocks.ChangeSelection(-1));
        MakeButton("NextPatternButton", window, () => unlocks.ChangeSelection(1));
        unlocks.SelectButton = MakeButton("SelectPatternButton", window, unlocks.SelectionButton).gameObject;
        unlocks.UnlockNewBackgruondButtonBackground = Ui("UnlockPatternButtonBackground", window);
        unlocks.UnlockNewBackgruondButtonBackground.AddComponent<Image>();
        unlocks.UnlockNewBackgroundButton = MakeButton("UnlockPatternButton", window, unlocks.UnlockNewLevel).gameObject;
        // The cost label is a child of the unlock button, so it shows and hides with it.
        Label("UnlockPatternCostText", unlocks.UnlockNewBackgroundButton, "100 coins");
        unlocks.UnlockGlow = Ui("UnlockGlow", window, false);
        unlocks.UnlockGlow.AddComponent<Image>().sprite = Blank("UnlockGlowSprite");
        // Closing also undoes the unlock animation: the ring back at the level, the level select shown, the fill emptied.
        MakeButton("UnlocksCloseButton", window, menu.SetUnlocksWindowActive, () => menu.LevelSelectButton(0),
            menu.GameCircle.GetComponent<SegmentPatternSetScript>().ResetSegmentsFill);
        return window;
    }

    static GameObject EndingText(string name, GameObject parent, string text)
    {
        // Each ending text is built inactive and moves between local y 1100 and 300.
        GameObject g = Label(name, parent, text, false).gameObject;
        Transitions(g, new Vector3(0, 1100, 0), new Vector3(0, 300, 0));
        return g;
    }

    static Button EndingButton(string name, GameObject parent, params UnityAction[] clicks)
    {
        Button b = MakeButton(name, parent, clicks);
        // MakeButton leaves the button active, so it is deactivated here; it then moves between
        // local y -1100 and -300.
        b.gameObject.SetActive(false);
        Transitions(b.gameObject, new Vector3(0, -1100, 0), new Vector3(0, -300, 0));
        return b;
    }

    static GameObject Segment(string name, GameObject circle, GameObject gameController, SegmentHitHandlerScript hitHandler)
    {
        GameObject g = Obj(name, circle);
        SegmentScript segment = g.AddComponent<SegmentScript>();
        SegmentConstructedScript pieces = g.AddComponent<SegmentConstructedScript>();
        // A 30-degree arc 0.6 thick with 0.05 edges. Show scales the fill by 5/3, so a fill
        // radiusDiff of -0.6 reads as 1.
        pieces.segmentArcAngle = 30;
        pieces.segmentSideEdgeWidths = 2;
        pieces.segmentThickness = 0.6f;
        pieces.segmentInnerEdgeThickness = 0.05f;
        pieces.segmentOuterEdgeThickness = 0.05f;
        // The four edges and the fill core take colour 0; the backing, fill and full light take
        // colour 2.
        pieces.InnerEdge = MeshPiece(name + "InnerEdge", g, 0).gameObject;
        pieces.OuterEdge = MeshPiece(name + "OuterEdge", g, 0).gameObject;
        pieces.LeftEdge = MeshPiece(name + "LeftEdge", g, 0).gameObject;
        pieces.RightEdge = MeshPiece(name + "RightEdge", g, 0).gameObject;
        pieces.BackingSegment = MeshPiece(name + "Backing", g, 2).gameObject;
        pieces.SegmentFillMesh = MeshPiece(name + "Fill", g, 2).gameObject;
        pieces.SegmentFillMeshCore = MeshPiece(name + "FillCore", g, 0).gameObject;
        pieces.FullLightSegment = MeshPiece(name + "FullLight", g, 2).gameObject;
        segment.GameController = gameController;
        segment.Circle = circle;
        segment.SegmentHitHandlerScriptRef = hitHandler;
        segment.BackingSegment = pieces.BackingSegment;
        // Show reads each segment's fill figure from this piece's SegmentMeshScript.
        segment.FillSegment = pieces.SegmentFillMesh;
        segment.FillSegmentCore = pieces.SegmentFillMeshCore;
        segment.FullLightSegment = pieces.FullLightSegment;
        // SegmentComponents lists the four edges and the fill core. The backing, fill and full
        // light are held in their own fields.
        segment.SegmentComponents = new[] { pieces.InnerEdge, pieces.OuterEdge, pieces.LeftEdge, pieces.RightEdge, pieces.SegmentFillMeshCore };
        // Neighbouring colliders overlap, so the ring is closed.
        g.AddComponent<CircleCollider2D>().radius = 0.55f;
        return g;
    }

    static GameObject BallPrefab()
    {
        GameObject ball = Prefab("Ball");
        // The prefab is tagged "Ball" and gets a Rigidbody2D and a trigger collider of radius 0.2.
        ball.tag = "Ball";
        ball.AddComponent<MeshFilter>();
        ball.AddComponent<MeshRenderer>();
        SegmentMeshScript mesh = ball.AddComponent<SegmentMeshScript>();
        mesh.thetaDiff = 20;
        mesh.arcAngle = 360;
        mesh.radiusDiff = 0.2f;
        Colour(ball, 0);
        ball.AddComponent<Rigidbody2D>();
        CircleCollider2D collider = ball.AddComponent<CircleCollider2D>();
        collider.radius = 0.2f;
        collider.isTrigger = true;
        BallScript script = ball.AddComponent<BallScript>();
        script.launchRadius = 0.5f;
        script.startBounds = 3;
        return ball;
    }

    static GameObject GhostPrefab()
    {
        // Active but clear, as the balls start active: each copy's ColourScript has started before its first use.
        GameObject ghost = Prefab("GhostSegment");
        SpriteRenderer sprite = ghost.AddComponent<SpriteRenderer>();
        sprite.sprite = Blank("GhostSegmentSprite");
        // At alpha 0, Show leaves ghosts out of the listing until the game raises it.
        sprite.color = new Color(1, 1, 1, 0);
        Colour(ghost, 0);
        GhostSegmentScript script = ghost.AddComponent<GhostSegmentScript>();
        script.fadeDuration = 0.5f;
        script.outwardDistance = 1;
        return ghost;
    }

    static GameObject BackgroundLinePrefab(GameObject manager)
    {
        // The line and its core both have ColourScripts marked as lines. The core takes colour 4
        // and has its own ExternalMeshGeneratorScript.
        GameObject line = Prefab("BackgroundLine");
        line.AddComponent<MeshFilter>();
        line.AddComponent<MeshRenderer>();
        ColourScript colour = Colour(line, 0);
        colour.meshIsLine = true;
        GameObject lineCore = Obj("BackgroundLineCore", line);
        lineCore.AddComponent<MeshFilter>();
        lineCore.AddComponent<MeshRenderer>();
        Colour(lineCore, 4).meshIsLine = true;
        lineCore.AddComponent<ExternalMeshGeneratorScript>();
        LineMeshScript mesh = line.AddComponent<LineMeshScript>();
        // Points start empty, and the line is 0.05 wide at the start and 0.15 at the end. Its
        // renderer radius of 6 matches the manager's.
        mesh.points = new Vector3[0];
        mesh.width = mesh.startWidth = 0.05f;
        mesh.endWidth = 0.15f;
        mesh.LineMeshCore = lineCore;
        BackgroundLineRendererScript renderer = line.AddComponent<BackgroundLineRendererScript>();
        renderer.radius = 6;
        renderer.BackgroundLineManager = manager;
        renderer.LineCore = lineCore;
        renderer.lineCoreAlphaDifference = 0.2f;
        return line;
    }

    static GameObject TutorialWindow(GameObject parent)
    {
        GameObject window = Ui("TutorialWindow", parent, false);
        TutorialWindowScript tutorial = window.AddComponent<TutorialWindowScript>();
        // Three pages; the back and next buttons pass -1 and +1 to ChangePage.
        tutorial.pages = new[]
        {
            Label("TutorialPage1", window, "balls appear in the centre").gameObject,
            Label("TutorialPage2", window, "launch each ball at a segment of its own colour").gameObject,
            Label("TutorialPage3", window, "launch it before the ring closes").gameObject,
        };
        MakeButton("TutorialBackButton", window, () => tutorial.ChangePage(-1));
        MakeButton("TutorialNextButton", window, () => tutorial.ChangePage(1));
        MakeButton("TutorialCloseButton", window, tutorial.CloseTutorial);
        return window;
    }
}
