/*
 * Plays the game from a fresh launch through the main menu and the levels it opens, asserting on
 * widget states, loaded levels, saved settings, time scale and the host's recorded URLs, quit
 * requests and errors. Launch points persistent data at a new temporary folder, resets the host
 * and the game's statics, and hooks EngineHost.LevelLoaded so BuildLevel builds each loaded
 * level's scene objects by hand, with an optional callback that changes the game's state just
 * before the main menu is built. Make builds object paths, Reach, Mouse and Click advance frames
 * and feed pointer input, and Find looks under the MainMenu root. Most tests end by asserting that
 * no errors were logged.
 */
using System;
using System.IO;
using DinoRunner;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Text = UnityEngine.UI.Text;

public class MenuTests
{
    /// <summary>
    /// Path of the play modes pop-up under the MainMenu root; BuildMainMenu builds its children
    /// from this prefix and the tests look them up with it.
    /// </summary>
    const string Popup = "MenuPlay/SwitchModeButtons/PlayModesMainMenuPopUp";
    /// <summary>
    /// Read only by BuildLevel's loading-level case; it is false from Launch's reset until
    /// Program.Start returns.
    /// </summary>
    static bool started;

    // A new launch through the splash and the loading level to the main menu; every level's scene
    // objects are built as Unity would load them.
    static MainMenuGUIController Launch(Action<GameManagerScript> beforeMenu = null)
    {
        // Every launch gets its own new temporary directory in UNITY_PERSISTENT_DATA_PATH, so no
        // file saved by an earlier test is in it.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        EngineHost.Reset();
        // A new process starts with the game's statics at their defaults.
        PersistenceTests.DropGameEvents();
        GameManagerScript.CurrentLevelNumber = 0;
        Model.GAME_STATE = Model.GameStates.State_Standard;
        started = false;
        // The handler runs for every later level load; for the main menu the callback gets the
        // game manager before any menu object exists, so levels it marks completed or scores it
        // sets are already in place when the menu is built.
        EngineHost.LevelLoaded += level =>
        {
            if (level == "MainMenuScene" && beforeMenu != null) beforeMenu(GameManagerScript.Instance);
            BuildLevel(level);
        };
        // Start must report success; started is only set afterwards, so loading levels reached
        // during Start are not built by BuildLevel.
        Assert.True(Program.Start());
        started = true;
        // One frame lets the newly built menu run before its controller is looked up.
        EngineHost.RunFrame();
        return Object.FindObjectOfType<MainMenuGUIController>();
    }

    static void BuildLevel(string level)
    {
        if (level == "LoadScene")
        {
            // Program.Start builds the loading level itself until the menu is reached.
            if (!started) return;
            // Tagged so Camera.main, which Mouse relies on, finds this camera.
            Make(null, "Main Camera", typeof(Camera)).tag = "MainCamera";
            Make(null, "LoadAsyncController", typeof(LoadAsyncController));
            Make(null, "Tip", typeof(TipGenerator));
            return;
        }
        // Every other level gets a camera, a screen fader and, for the named levels, their own
        // objects.
        GameObject camera = Make(null, "Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        // Kept inactive while components are added, so, as in Unity, they are not awakened before
        // the fields set below are filled; it is activated once the level's objects are built.
        camera.SetActive(false);
        camera.AddComponent<CameraShaker>().camTransform = camera.transform;
        if (level == "IntroGameScene")
        {
            // The intro's controller is given the GameManager prefab loaded from Resources.
            camera.AddComponent<IntroController>().gameManagerPrefab = Resources.Load<GameObject>("GameManager");
            Make(null, "Intro", typeof(AudioSource), typeof(AnimationIntroController));
            Make(null, "SkipButton", typeof(BoxCollider2D), typeof(SkipScript));
        }
        if (level == "OutroGameScene")
        {
            // Make returns the deepest object, AboutText; its parent is the Credits root that is
            // hidden and given the controller.
            GameObject credits = Make(null, "Credits/AboutText", typeof(SpriteRenderer), typeof(ScreenRelativePosition)).transform.parent.gameObject;
            credits.SetActive(false);
            credits.AddComponent<CreditsController>();
            camera.AddComponent<OutroGameController>().credits = credits;
            Make(null, "IceCrack", typeof(AudioSource), typeof(IceCrackController));
        }
        if (level == "TutorialsScene")
        {
            TutorialsSceneManager tutorials = camera.AddComponent<TutorialsSceneManager>();
            tutorials.runnerLessons = Make(null, "RunnerLessons");
            tutorials.vsLessons = Make(null, "VsLessons");
            string[] lessons = { "TutorialSlowMotion", "TutorialCrouch", "TutorialImmortality" };
            // The three lesson buttons are placed at x = 4 * i - 4, that is -4, 0 and 4, the
            // points where the tutorials test clicks.
            for (int i = 0; i < lessons.Length; i++)
                Make(tutorials.runnerLessons, lessons[i], typeof(BoxCollider2D), typeof(ButtonClickTutorialScene)).transform.position = new Vector3(4 * i - 4, 0);
            // The back button sits at (-7, 4), where the tests click to leave a lesson or the
            // scene.
            Make(null, "ButtonBack", typeof(BoxCollider2D), typeof(ButtonClickTutorialScene)).transform.position = new Vector3(-7, 4);
        }
        camera.SetActive(true);
        GameObject fader = Make(null, "ScreenFader");
        // The fader is tagged "fader" and gets a full-screen sprite plus a Top child sprite.
        fader.tag = "fader";
        ScreenFaderController faderController = fader.AddComponent<ScreenFaderController>();
        faderController.fadeSprite = fader.AddComponent<SpriteRenderer>();
        faderController.topSprite = Make(fader, "Top", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        // Only the main menu gets the rest of its widgets.
        if (level == "MainMenuScene") BuildMainMenu();
    }

    /// <summary>
    /// Loose menu objects go at the root; everything the controller drives goes under a MainMenu
    /// root that stays inactive until MainMenuGUIController is added and its DinoContainer and
    /// slideSpeed are set at the end.
    /// </summary>
    static void BuildMainMenu()
    {
        Make(null, "VolcanoMenu", typeof(Animator), typeof(VolcanoController));
        Make(null, "Background", typeof(BackgroundMenuController));
        GameObject dino = Make(null, "DinoContainer", typeof(Animator), typeof(MainMenuDinoController));
        // Make returns the Text child; its parent is the login button that gets the click
        // handlers.
        GameObject gps = Make(null, "GPSLoginButton/Text", typeof(TypogenicText), typeof(Text)).transform.parent.gameObject;
        gps.AddComponent<ButtonClick>();
        gps.AddComponent<GPSLoginButton>();

        GameObject menu = new GameObject("MainMenu");
        menu.SetActive(false);
        // Empty objects that only need to exist at these paths under MainMenu.
        foreach (string path in new[] { "ButtonBack", "ExitDialog", "AboutObject", "Buttons_right/CaveButton/attention_1",
            "Buttons_right/ScoreButton/attention_4", "Btns/Buttons/CaveButton/attention_2", "Btns/Buttons/ScoreButton/attention_3",
            "Btns/Buttons/StoreButton", "AdsButton/getFree", "MediaButtons/m_OutroButton/InactiveSprite",
            "MediaButtons/m_OutroButton/ActiveSprite", "MenuPlay/LevelsLayout", "MenuPlay/StagesLayout",
            Popup + "/MultiplayerUI" })
            Make(menu, path);
        Make(menu, "AboutObject/AboutText", typeof(SpriteRenderer), typeof(ScreenRelativePosition));
        Make(menu, "AboutObject/AboutText2", typeof(SpriteRenderer), typeof(ScreenRelativePosition));
        // AboutObject already exists from the list above, so Make finds it and only adds
        // AboutScript to it.
        Make(menu, "AboutObject", typeof(AboutScript));
        Make(menu, "MenuStart", typeof(ScreenRelativePosition)).GetComponent<ScreenRelativePosition>().verticalMargin = 2f;
        Make(menu, "MenuSettings", typeof(ScreenRelativePosition)).GetComponent<ScreenRelativePosition>().verticalMargin = 2f;
        Make(menu, "MenuPlay/goToStageButtons/prevStageButton", typeof(SpriteRenderer));
        Make(menu, "MenuPlay/goToStageButtons/nextStageButton", typeof(SpriteRenderer));
        // Each of the three mode buttons gets a sprite, a click handler and a Text label under
        // Canvas.
        foreach (string mode in new[] { "StoryMode", "EndlessMode", "MultiplayerMode" })
        {
            Make(menu, "MenuPlay/SwitchModeButtons/" + mode, typeof(SpriteRenderer), typeof(ButtonClick));
            Make(menu, "MenuPlay/SwitchModeButtons/" + mode + "/Canvas/Text", typeof(Text));
        }
        Make(menu, Popup, typeof(PlayModesMainMenuPopUp));
        Make(menu, Popup + "/EndlessUI/Distance/Value", typeof(TypogenicText));
        Make(menu, Popup + "/EndlessUI/Points/Value", typeof(TypogenicText));

        // The stage and level buttons the widgets clone.
        Sprite padlock = Resources.Load<Sprite>("Menu/Padlock");
        GameObject world = Make(null, "StageButton", typeof(SpriteRenderer));
        Make(world, "Progress", typeof(TypogenicText));
        Make(world, "Padlock", typeof(SpriteRenderer));
        GameObject level = Make(null, "LevelButton", typeof(SpriteRenderer));
        foreach (string child in new[] { "Fang1", "Fang2", "Fang3", "Number" }) Make(level, child, typeof(SpriteRenderer));
        // Number was already made with a SpriteRenderer on the line above; this call reuses it and
        // adds the TypogenicText.
        Make(level, "Number", typeof(TypogenicText));
        // Both widgets go on the MenuPlay object; the sprite arrays are only sized, so every entry
        // is null.
        WorldsWidgetScript worlds = menu.transform.Find("MenuPlay").gameObject.AddComponent<WorldsWidgetScript>();
        worlds.world = world;
        worlds.stages_sprite = new Sprite[5];
        worlds.padlock = padlock;
        LevelsWidgetScript levels = worlds.gameObject.AddComponent<LevelsWidgetScript>();
        levels.level = level;
        levels.levelSprite = new Sprite[5];
        levels.fangs = new Sprite[6];
        levels.padlock = padlock;

        GameObject points = Make(menu, "PointsFieldsManager");
        PointsManager pointsManager = points.AddComponent<PointsManager>();
        // The two clickable fields get their screen-relative objects; the Text and sprite children
        // below are looked up under them by path.
        pointsManager.SlotMachine = Make(points, "slotMachineClicked", typeof(ScreenRelativePosition));
        pointsManager.Points = Make(points, "pointsClicked", typeof(ScreenRelativePosition));
        Make(points, "slotMachineClicked/GuiText/TimeLeft", typeof(Text));
        Make(points, "slotMachineClicked/GuiText/losCount", typeof(Text));
        Make(points, "slotMachineClicked/eggPic", typeof(Animation));
        Make(points, "slotMachineClicked/eggPic/free");
        Make(points, "slotMachineClicked/kolko", typeof(SpriteRenderer));
        Make(points, "pointsClicked/GuiText/PointsAmount", typeof(Text));
        Make(points, "pointsClicked/Plus");
        foreach (string price in new[] { "BuyMeat3kText", "BuyMeat12kText", "BuyMeat200kText" })
            Make(points, "BuyMeatsDialog/" + price, typeof(Text));
        Make(points, "loading", typeof(SpriteRenderer), typeof(LoadingIndicator));

        // Added while MainMenu is still inactive; activating the menu afterwards starts the
        // controller with its fields filled.
        MainMenuGUIController controller = menu.AddComponent<MainMenuGUIController>();
        controller.DinoContainer = dino;
        controller.slideSpeed = 0.2f;
        menu.SetActive(true);
    }

    // The object at path under parent (a new root when parent is null), made where missing.
    static GameObject Make(GameObject parent, string path, params Type[] components)
    {
        Transform t = parent == null ? null : parent.transform;
        foreach (string name in path.Split('/'))
        {
            Transform child = t == null ? null : t.Find(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                child.parent = t;
            }
            t = child;
        }
        foreach (Type c in components) t.gameObject.AddComponent(c);
        return t.gameObject;
    }

    // Frames until the level is loaded, then its first frame.
    static void Reach(string level)
    {
        // Runs up to 600 frames and fails the test if the level has not loaded by then; the extra
        // frame lets the new level's objects run once.
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == level, 600));
        EngineHost.RunFrame();
    }

    // The mouse over a point of the world for one frame.
    static void Mouse(float x, float y, bool held)
    {
        // World x is divided by the half-width, orthographicSize * aspect, shifted by 1 and scaled
        // by half the screen width. For example x = 0 gives width / 2 and x = orthographicSize *
        // aspect gives width, and y is mapped the same way with orthographicSize alone. Camera
        // position is not used, so this only fits a camera centred on the origin.
        Camera camera = Camera.main;
        EngineHost.SetMouse(new Vector3((x / (camera.orthographicSize * camera.aspect) + 1) * Screen.width / 2,
            (y / camera.orthographicSize + 1) * Screen.height / 2), held);
        EngineHost.RunFrame();
    }

    // A click at a point of the world; the pointer then leaves to the screen's corner.
    static void Click(float x, float y)
    {
        // A press frame and a release frame at the same point, so the button sees a full click.
        Mouse(x, y, true);
        Mouse(x, y, false);
        // Moving the pointer to the corner for a frame keeps it from resting over the clicked
        // object.
        EngineHost.SetMouse(Vector3.zero, false);
        EngineHost.RunFrame();
    }

    static GameObject Find(string path)
    {
        // Paths are relative to the MainMenu root; a missing path makes Transform.Find return null
        // and reading gameObject then throws.
        return GameObject.Find("MainMenu").transform.Find(path).gameObject;
    }

    [Fact]
    public void MainMenuOpensUnlockedStagesAndLevelsStartsTheRunAndSavesSettings()
    {
        MainMenuGUIController menu = Launch(game =>
        {
            // Only the first level is marked completed, so the second is playable and the third is
            // not.
            game.gameLevels.gameLevelsArray[0].LevelStatus = LevelStatuses.Completed;
            game.heroGameState.bestEndlessScore = 1234f;
        });

        // A shake stopped halfway leaves the camera where it rests.
        Transform camera = Camera.main.transform;
        // The camera's rest position is read before the shake.
        Vector3 rest = camera.localPosition;
        GameObject.Find("VolcanoMenu").SendMessage("AnimatorShake");
        EngineHost.RunFrames(6);
        camera.GetComponent<CameraShaker>().StopShake();
        Assert.Equal(rest, camera.localPosition);

        menu.ButtonClick("Play");
        Assert.True(Find("MenuPlay/StagesLayout").activeInHierarchy);
        // Stage 1 shows its progress text; stage 2, still locked, shows none.
        Assert.Equal("1/9", Find("MenuPlay/StagesLayout/Stage_1").GetComponentInChildren<TypogenicText>().Text);
        Assert.Equal("", Find("MenuPlay/StagesLayout/Stage_2").GetComponentInChildren<TypogenicText>().Text);

        menu.ButtonClick("Stage_2");
        // A locked stage does not open the levels layout.
        Assert.False(Find("MenuPlay/LevelsLayout").activeSelf);
        menu.ButtonClick("Stage_1");
        Assert.True(Find("MenuPlay/LevelsLayout/Level_1_2").activeInHierarchy);
        Assert.Equal("2", Find("MenuPlay/LevelsLayout/Level_1_2").GetComponentInChildren<TypogenicText>().Text);
        // The third level is locked, so the tap leaves the scene to load next at the menu.
        menu.ButtonClick("Level_1_3");
        Assert.Equal("MainMenuScene", GameManagerScript.Instance.NextLoadedScene);

        // The play modes switch the layout; the endless mode shows the best endless scores.
        menu.ButtonClick("ButtonBack");
        menu.ButtonClick("EndlessMode");
        Assert.False(Find("MenuPlay/StagesLayout").activeSelf);
        // 1234 is the best endless score set in the launch callback.
        Assert.Equal("1234", Find(Popup + "/EndlessUI/Points/Value").GetComponent<TypogenicText>().Text);
        menu.ButtonClick("StoryMode");
        Assert.True(Find("MenuPlay/StagesLayout").activeSelf);
        Assert.False(Find(Popup).activeSelf);
        menu.ButtonClick("ButtonBack");

        // The settings are saved when the settings menu has slid back out.
        menu.ButtonClick("Settings");
        // The slide is given up to 6000 frames; the music volume changes only after the settings
        // menu is fully in view.
        Assert.True(EngineHost.RunUntil(() => !Find("MenuStart").activeSelf, 6000));
        GameManagerScript.Instance.settings.MusicVolume = 0.2f;
        menu.ButtonClick("ButtonBack");
        Assert.True(EngineHost.RunUntil(() => !Find("MenuSettings").activeSelf, 6000));
        // Read back from player prefs under the "settings" key, not from the live settings object.
        Assert.Equal(0.2f, PlayerPrefsSerializer<Settings>.Load("settings").MusicVolume);

        // A playlist, even started twice, falls silent when the music stops.
        var playlist = new System.Collections.Generic.List<SoundNames> { SoundNames.menuMusic_1, SoundNames.runnerSceneMusic_1 };
        GameManagerScript.Instance.PlayMusicPlaylist(playlist);
        // The playlist is started twice on purpose; one StopMusic must still silence it.
        GameManagerScript.Instance.PlayMusicPlaylist(playlist);
        GameManagerScript.Instance.StopMusic();
        EngineHost.RunFrames(30);
        // The second AudioSource under the game manager is the one checked after 30 frames.
        Assert.False(GameManagerScript.Instance.GetComponentsInChildren<AudioSource>()[1].isPlaying);

        // Back on the start menu asks before quitting, with the game paused.
        menu.ButtonClick("ButtonBack");
        Assert.True(Find("ExitDialog").activeSelf);
        // The exit dialog pauses the game by setting the time scale to 0; ExitNo restores it to 1.
        Assert.Equal(0f, Time.timeScale);
        menu.ButtonClick("ExitNo");
        Assert.False(Find("ExitDialog").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        menu.ButtonClick("ButtonBack");
        menu.ButtonClick("ExitYes");
        // ExitYes only records a quit request on the host, so the test carries on and closes the
        // dialog with ExitNo.
        Assert.True(EngineHost.QuitRequested);
        menu.ButtonClick("ExitNo");

        // An unlocked level starts its run through the loading level.
        menu.ButtonClick("Play");
        menu.ButtonClick("Stage_1");
        menu.ButtonClick("Level_1_2");
        // A run is reached through the loading level first.
        Reach("LoadScene");
        Reach("RunnerScene");
        Assert.Equal(2, GameManagerScript.CurrentLevelNumber);

        // Back from the third level the rate dialog is offered once.
        GameManagerScript.CurrentLevelNumber = 3;
        // Two returns to the menu: the rate dialog must appear on the first and not on the second,
        // after it was accepted.
        for (int visit = 0; visit < 2; visit++)
        {
            Object.FindObjectOfType<ScreenFaderController>().goToNextScene("MainMenuScene");
            Reach("LoadScene");
            Reach("MainMenuScene");
            Assert.Equal(visit == 0, GameObject.Find("RateUsDialog(Clone)") != null);
            if (visit == 0) Object.FindObjectOfType<MainMenuGUIController>().ButtonClick("RateUsYes");
        }
        // Accepting the rate dialog opens exactly one URL.
        Assert.Equal(new[] { "market://details?id=pl.torvotor.dinothebeast" }, EngineHost.OpenedUrls);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AboutAndOutroCreditsScrollAndTheFirstLevelGoesThroughTheIntroOnce()
    {
        MainMenuGUIController menu = Launch(game =>
        {
            // Every level is completed, which the outro button needs.
            foreach (GameLevel level in game.gameLevels.gameLevelsArray) level.LevelStatus = LevelStatuses.Completed;
        });

        menu.ButtonClick("About");
        Transform about = Find("AboutObject/AboutText").transform;
        float y = about.position.y;
        EngineHost.RunFrames(30);
        // The about text moves upwards while the about screen is open.
        Assert.True(about.position.y > y);
        menu.ButtonClick("ButtonBack");

        // The outro, open once every level is completed: the credits scroll by, and the end of the
        // music leads back to the menu's media screen.
        menu.ButtonClick("MediaButton");
        menu.ButtonClick("m_OutroButton");
        Reach("OutroGameScene");
        GameObject iceCrack = GameObject.Find("IceCrack");
        // The animation events are sent by hand, since nothing plays the animator.
        iceCrack.SendMessage("AnimatorPlayMusic");
        iceCrack.SendMessage("AnimatorStartCredits");
        Transform credits = GameObject.Find("Credits/AboutText").transform;
        EngineHost.RunFrames(2);
        y = credits.position.y;
        EngineHost.RunFrames(30);
        Assert.True(credits.position.y > y);
        // The credits are given up to 1200 frames to scroll out and hide.
        Assert.True(EngineHost.RunUntil(() => !credits.gameObject.activeInHierarchy, 1200));
        // Shown again, they scroll by again.
        iceCrack.SendMessage("AnimatorStartCredits");
        Assert.True(EngineHost.RunUntil(() => !credits.gameObject.activeInHierarchy, 1200));
        // Stopping the ice crack's music is what leads back to the menu.
        iceCrack.GetComponent<AudioSource>().Stop();
        Reach("MainMenuScene");
        // The menu comes back on its media screen.
        Assert.True(Find("MediaButtons").activeSelf);

        // Level 1 starts with the intro; its end and a later tap load the run once.
        menu = Object.FindObjectOfType<MainMenuGUIController>();
        menu.ButtonClick("ButtonBack");
        menu.ButtonClick("Play");
        menu.ButtonClick("Stage_1");
        menu.ButtonClick("Level_1_1");
        Reach("IntroGameScene");
        // Loads are counted only from here, with a second LevelLoaded handler next to Launch's.
        int loads = 0;
        EngineHost.LevelLoaded += level => loads++;
        GameObject.Find("Intro").SendMessage("endAnimation");
        // The skip tap comes after the animation has already ended, so two requests for the run
        // are made.
        GameObject.Find("SkipButton").SendMessage("OnMouseDown");
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "RunnerScene", 600));
        // Two loads, the loading level and the run, so the second request loads nothing more.
        Assert.Equal(2, loads);
        Assert.Equal(1, GameManagerScript.CurrentLevelNumber);
        Assert.Equal("IntroGameScene", GameManagerScript.Instance.previouslyLoadedScene);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ALockedOutroTapLeavesTheFirstLevelsIntroLeadingToTheRun()
    {
        // No level is completed, so the outro stays locked.
        MainMenuGUIController menu = Launch();
        menu.ButtonClick("MediaButton");
        menu.ButtonClick("m_OutroButton");
        // After 60 frames the menu must still be loaded.
        EngineHost.RunFrames(60);
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
        menu.ButtonClick("ButtonBack");
        menu.ButtonClick("Play");
        menu.ButtonClick("Stage_1");
        menu.ButtonClick("Level_1_1");
        Reach("IntroGameScene");
        GameObject.Find("Intro").SendMessage("endAnimation");
        // Either level ends the wait, so a wrong return to the menu fails the next assertion at
        // once instead of timing out.
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName is "RunnerScene" or "MainMenuScene", 600));
        Assert.Equal("RunnerScene", Application.loadedLevelName);
    }

    [Fact]
    public void TutorialsSceneRunsTheSlowMotionCrouchAndImmortalityLessons()
    {
        MainMenuGUIController menu = Launch();
        menu.ButtonClick("MediaButton");
        menu.ButtonClick("m_TutorialsButton");
        Reach("TutorialsScene");
        // A GameObject converts to false when Find returns null; as in Unity, GameObject.Find
        // returns only active objects.
        Assert.False(GameObject.Find("VsLessons"));

        // Slow motion: the lesson's button slows the game down for a while, then the lesson starts over.
        Click(-4, 0);
        Assert.False(GameObject.Find("RunnerLessons"));
        Assert.Equal("/", GameObject.Find("TutorialSlowMotion(Clone)/Key").GetComponentInChildren<Text>().text);
        Click(5, -3);
        // The slow-motion button halves the time scale; the test then waits up to 600 frames for
        // it to return to 1.
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(EngineHost.RunUntil(() => Time.timeScale == 1f, 600));
        // (-7, 4) is the back button, which brings the lesson list back.
        Click(-7, 4);
        Assert.True(GameObject.Find("RunnerLessons"));

        // Crouch: the hero runs at half speed while the button is held.
        Click(0, 0);
        Rigidbody2D hero = GameObject.Find("TutorialCrouch(Clone)/Hero").GetComponent<Rigidbody2D>();
        // Held for two frames, the hero runs at 5; after release it is back at 10.
        Mouse(5, -3, true);
        Mouse(5, -3, true);
        Assert.Equal(5f, hero.velocity.x);
        Click(5, -3);
        Assert.Equal(10f, hero.velocity.x);
        Click(-7, 4);

        // Immortality: the button puts an aura on the hero for two seconds.
        Click(4, 0);
        Click(5, -3);
        GameObject aura = GameObject.Find("TutorialImmortality(Clone)/Hero/AuraFX");
        Assert.True(aura);
        // The aura is given up to 600 frames to switch itself off.
        Assert.True(EngineHost.RunUntil(() => !aura.activeSelf, 600));

        // The first back tap leaves the lesson, the second leaves the tutorials scene.
        Click(-7, 4);
        Click(-7, 4);
        Reach("MainMenuScene");
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void LoadingScreenShowsATipOnTheNextLevelsBackground()
    {
        MainMenuGUIController menu = Launch(game =>
        {
            // The first ten levels are completed, so level 11 in the second stage is playable.
            for (int i = 0; i < 10; i++) game.gameLevels.gameLevelsArray[i].LevelStatus = LevelStatuses.Completed;
        });
        // A load that neither goes to nor comes from a run or a fight shows the last background.
        menu.ButtonClick("MediaButton");
        menu.ButtonClick("m_TutorialsButton");
        Reach("LoadScene");
        // A tutorials load is neither a run nor a fight, so the loading level shows BG5.
        Assert.True(GameObject.Find("BG5(Clone)"));
        Reach("TutorialsScene");
        Click(-7, 4);
        Reach("MainMenuScene");

        // Level 11 is in the second stage: its background, and the tip placed and coloured to match.
        menu = Object.FindObjectOfType<MainMenuGUIController>();
        menu.ButtonClick("Play");
        menu.ButtonClick("Stage_2");
        menu.ButtonClick("Level_2_11");
        Reach("LoadScene");
        Transform tip = GameObject.Find("Tip").transform;
        // The tip object holds one tip clone whose name starts with "Tip".
        Assert.StartsWith("Tip", tip.GetChild(0).name);
        Assert.True(GameObject.Find("BG2(Clone)"));
        // Vector3 == in the stub treats vectors closer than 1e-5 as equal, so the float product
        // 0.88 compares as expected.
        Assert.Equal(Vector3.up * 0.88f, tip.position);
        Assert.Equal(new Color(0.95f, 0.77f, 0.72f, 1), tip.GetChild(0).Find("Text").GetComponent<TypogenicText>().ColorTopLeft);
        Reach("RunnerScene");
        Assert.Empty(EngineHost.Errors);
    }
}
