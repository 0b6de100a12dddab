/*
 * Builds, in code, the runner level's object tree that the game's scripts look up by name and
 * type, then drives frames and input against it for the runner tests. OpenLevel assembles the
 * whole scene under one inactive root from small factory helpers and switches it on at the end. It
 * keeps the launched game, the hero and the runner GUI controller in static fields that Run, Tap,
 * Touch and Hero then read, so OpenLevel has to be called before any of them.
 */
using System;
using DinoRunner;
using UnityEngine;
using Object = UnityEngine.Object;

// The RunnerScene, as Unity would load it (scenes are not written), and the run through it.
internal static class RunnerScene
{
    /// <summary>
    /// Every other factory here builds on this one: the object is parented before its components
    /// are added, in the order given.
    /// </summary>
    internal static GameObject Obj(Transform parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Returns the component just added, e.g. Add&lt;TypogenicText&gt;(ui, "MeatText") gives the
    /// text on a new child named MeatText.
    /// </summary>
    internal static T Add<T>(Transform parent, string name) where T : Component
    {
        return Obj(parent, name, typeof(T)).GetComponent<T>();
    }

    internal static SpriteRenderer Sprite(Transform parent, string name)
    {
        // Each renderer gets its own new Sprite, so its sprite field is not left null.
        SpriteRenderer renderer = Add<SpriteRenderer>(parent, name);
        renderer.sprite = new Sprite();
        return renderer;
    }

    /// <summary>
    /// Shared with the tests through using static; each OpenLevel call replaces all three, so they
    /// refer to the most recently opened level.
    /// </summary>
    internal static GameManagerScript game;
    internal static GameObject hero;
    internal static RunnerGameController runner;

    // A launch (on a new device, or on the one of the last launch) that goes into the RunnerScene of
    // a level opening in the given mode (with the level's lesson, if any): the scene's objects with
    // just the children and fields the scripts look up.
    internal static void OpenLevel(int level, Model.GameStates mode, bool controlsSeen = true, Action<HeroGameState> saved = null, bool sameDevice = false, GameObject tutorial = null)
    {
        // sameDevice keeps what the last launch saved, otherwise the launch starts as on a new
        // device; the saved callback then edits the hero state before any scene script reads it.
        game = sameDevice ? PersistenceTests.Launch() : PersistenceTests.FirstLaunch();
        if (saved != null) saved(game.heroGameState);
        // A new launch starts the game's statics afresh (a VS fight of an earlier test sets these).
        GameManagerScript.IsResumedOrRessurect = false;
        GameManagerScript.CURRENT_VS_ENEMY = 1;
        // Passing false leaves the controls lesson unseen, which makes the level open with the
        // controls dialog.
        game.heroGameState.tutorialNewControlsDisplayed = controlsSeen;
        // The loading level on the way in loads the sounds.
        game.LoadSounds(Object.Instantiate(Resources.Load<GameObject>("Audio/Sounds")));
        GameManagerScript.CurrentLevelNumber = level;
        EngineHost.SetLoadedLevel("RunnerScene");
        // Each frame advances 0.05 s, so one second of Run is about 20 frames.
        EngineHost.FrameStep = 0.05f;

        GameObject scene = new GameObject("RunnerScene");
        // The root stays off while the tree is built, so no script wakes before the children and
        // fields it looks up exist; switching it on at the end wakes them all together.
        scene.SetActive(false);
        Transform s = scene.transform;

        GameObject prefabs = Obj(s, "Prefabs");
        // The templates sit under an inactive parent so the pooled prefabs and blocks do not run
        // as scene objects themselves.
        prefabs.SetActive(false);
        ObjectPool pool = Add<ObjectPool>(s, "ObjectPool");
        string[] pooled = { "ToughSkinFX", "EatEnemyEffect", "PlatformLeftBlock", "MagnetFX", "WinLevelReward", "Blood", "Bone", "SmallDino", "StartCollect", "StopCollect" };
        pool.startupPools = new ObjectPool.StartupPool[pooled.Length];
        for (int i = 0; i < pooled.Length; i++)
        {
            // Index 2, PlatformLeftBlock, is built as an edge block and every other entry as a
            // plain sprite; each gets a ParticleSystem.
            GameObject prefab = i == 2 ? Block(prefabs.transform, pooled[i], true) : Sprite(prefabs.transform, pooled[i]).gameObject;
            prefab.AddComponent<ParticleSystem>();
            pool.startupPools[i] = new ObjectPool.StartupPool { prefab = prefab };
        }
        // Index 4 is the pooled WinLevelReward; it gets the same reward rows as the camera's copy
        // below.
        RewardView(pool.startupPools[4].prefab.transform);
        // The bonus patterns' pieces are spawned by name: a bone, a small dino and the collect triggers.
        pool.startupPools[8].prefab.AddComponent<PatternsTrigger>();
        // Only the StopCollect trigger has its type set; the StartCollect one keeps the
        // component's default.
        pool.startupPools[9].prefab.AddComponent<PatternsTrigger>().type = PatternsTrigger.TriggersPatternTypes.stopCollect;

        GameObject camera = Obj(s, "Main Camera", typeof(Camera), typeof(Camera2DFollow));
        camera.tag = "MainCamera";
        // Camera and hero are both placed at the standard initial position, so they start at the
        // same point.
        camera.transform.position = Constants.heroStandardInitialPosition;
        RewardView(Obj(camera.transform, "WinLevelReward").transform);

        ScreenFaderController fader = Add<ScreenFaderController>(s, "ScreenFader");
        fader.fadeSprite = Sprite(fader.transform, "Fade");
        fader.topSprite = Sprite(fader.transform, "Top");

        Transform gui = Obj(s, "GUI").transform;
        // These dialogs stay off until the game opens them; the tests find them by their path
        // under GUI.
        foreach (string name in new[] { "PauseDialog", "SettingsDialog", "VSDialog" })
            Obj(gui, name).SetActive(false);
        gui.Find("VSDialog").gameObject.AddComponent<VSDialogController>().claws = Obj(gui.Find("VSDialog"), "Claws");
        Obj(gui, "PowerUpBuyDialoginGame", typeof(PowerUpBuyDialogController)).SetActive(false);
        Obj(gui, "ButtonPause");
        ScoreDialog(gui, "GameOverDialog", false);
        ScoreDialog(gui, "WinDialog", true);
        // The heart text, egg, clock, the two paid buttons and the free button's two icons are the
        // children of the resurrection dialog reached by name.
        Transform resurrection = Obj(gui, "ResurrectionDialog", typeof(ResurrectionDialogScript)).transform;
        resurrection.gameObject.SetActive(false);
        Add<TypogenicText>(Obj(resurrection, "heart").transform, "CountText");
        foreach (string name in new[] { "egg", "clock" })
            Obj(resurrection, name);
        Obj(resurrection, "BtnResDialogExtraLife", typeof(Animator));
        Obj(resurrection, "BtnResDialogResurrection", typeof(Animator));
        Transform icons = Obj(Obj(resurrection, "BtnResDialogGetFree").transform, "container").transform;
        Obj(icons, "extraLife_icon");
        Obj(icons, "resurrect_icon");

        ButtonImmortality immortality = Add<ButtonImmortality>(s, "ButtonImmortality");
        Sprite(immortality.transform, "Counter").gameObject.AddComponent<TypogenicText>();
        Obj(immortality.transform, "AuraFX");
        immortality.gameObject.AddComponent<SpriteRenderer>();

        // The spawner gets the level number, the opening mode and the optional lesson prefab; its
        // two platform spawners then receive left, middle and right blocks, with only the two ends
        // built as edge blocks.
        SpawnerManager spawner = Spawner(s, prefabs.transform, mode);
        spawner.levelNo = level;
        spawner.TutorialPrefab = tutorial;
        foreach (PlatformSpawnerScript platforms in spawner.GetComponent<RandomObjectsSpawner>().platforms)
        {
            platforms.leftElement = Block(prefabs.transform, "Left", true);
            platforms.middleElement = Block(prefabs.transform, "Middle", false);
            platforms.rightElement = Block(prefabs.transform, "Right", true);
        }
        // The chasing enemy is a template under Prefabs that the spawner is handed, not a live
        // scene object.
        EnemyChasingController enemy = Add<EnemyChasingController>(prefabs.transform, "ChasingEnemy");
        spawner.chasingEnemy = enemy.gameObject;

        hero = Obj(s, "Hero", typeof(Rigidbody2D), typeof(Animator), typeof(CircleCollider2D), typeof(PlatformerCharacter2D),
            typeof(Platformer2DUserControl), typeof(CharacterBehaviourScript));
        hero.tag = "Hero";
        hero.transform.position = Constants.heroStandardInitialPosition;
        // GroundCheck, holding the run dust particles, is placed directly under the hero.
        Obj(Obj(hero.transform, "GroundCheck").transform, "RunDustEffect", typeof(ParticleSystem));

        runner = Obj(s, "RunnerGUI").AddComponent<RunnerGameController>();
        Transform r = runner.transform;
        runner.ControlButtons = Obj(r, "ControlButtons");
        // Four control buttons, indexed 0 to 3; the controls test checks which of them the
        // screen-click mode shows.
        for (int i = 0; i < 4; i++)
            Sprite(runner.ControlButtons.transform, "Button" + i).gameObject.AddComponent<ButtonRunnerTouchEffect>();
        Transform powerUps = Obj(r, "PowerUpButtons").transform;
        runner.toughPowerUp = PowerUp(powerUps, "ToughSkin");
        runner.doubleJumpPowerUp = PowerUp(powerUps, "DoubleJump");
        runner.timeSlowPowerUp = PowerUp(powerUps, "ButtonTimeSlow");
        Obj(r, "loading", typeof(LoadingIndicator));
        BonusIconScript bonusIcon = Add<BonusIconScript>(r, "BonusIcon");
        // Five icon sprites; the FearlessKiller bonus shows the one at index 2.
        bonusIcon.sprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        Sprite(bonusIcon.transform, "BackgroundLayer");
        Sprite(bonusIcon.transform, "Symbol");

        // The rage bar and the run slider each carry a BarShakeController and an
        // ObjectLevelShaker, as the bar in the shaker test does.
        Transform ui = Obj(r, "UI", typeof(UIScript), typeof(ScreenRelativePosition)).transform;
        BarScript rage = Add<BarScript>(ui, "RageBar");
        rage.fill = Obj(rage.transform, "Fill").transform;
        rage.gameObject.AddComponent<BarShakeController>();
        rage.gameObject.AddComponent<ObjectLevelShaker>();
        Slider slider = Add<Slider>(ui, "SliderRunner");
        slider.handle = Obj(slider.transform, "Handle").transform;
        Obj(slider.transform, "SliderStart");
        slider.gameObject.AddComponent<BarShakeController>();
        slider.gameObject.AddComponent<ObjectLevelShaker>();
        Transform lifePoints = Obj(ui, "LifePoints").transform;
        // Five heart slots, named Heart0 to Heart4.
        for (int i = 0; i < 5; i++)
            Obj(lifePoints, "Heart" + i, typeof(HeartLifePoint), typeof(Animation));
        Add<TypogenicText>(ui, "MeatText");
        Add<TypogenicText>(Obj(ui, "DistanceObject").transform, "DistanceValue");

        // Activating the root wakes every script, and the one frame after it lets their first
        // update run before the caller takes over.
        scene.SetActive(true);
        EngineHost.RunFrame();
    }

    // The spawner of a level's ground, patterns and ornaments, with its two platform spawners (their
    // blocks are the caller's).
    internal static SpawnerManager Spawner(Transform s, Transform prefabs, Model.GameStates mode)
    {
        // PlatformsRoot and EnemiesRoot are plain roots beside the spawner; the ground test reads
        // the laid blocks from PlatformsRoot.
        Obj(s, "PlatformsRoot");
        Obj(s, "EnemiesRoot");
        SpawnerManager spawner = Add<SpawnerManager>(s, "ObjectSpawner");
        spawner.initialGameState = mode;
        // One empty pattern template and no enemy patterns; the random spawner starts with an
        // empty object list and two platform slots that the loop below fills.
        spawner.patternsArray = new[] { Obj(prefabs, "Pattern") };
        spawner.patternsEnemiesArray = new GameObject[0];
        RandomObjectsSpawner objects = spawner.gameObject.AddComponent<RandomObjectsSpawner>();
        objects.SpawnerObjectsArray = new System.Collections.Generic.List<SpawnerScript>();
        objects.platforms = new PlatformSpawnerScript[2];
        // The single ornament template carries the renderer and all three ornament scripts.
        spawner.gameObject.AddComponent<RandomOrnamentsScript>().Ornaments = new[] { Obj(prefabs, "Ornament", typeof(SpriteRenderer), typeof(OrnamentRandomizerScript), typeof(SpawnInitScript)) };
        for (int i = 0; i < 2; i++)
            objects.platforms[i] = Add<PlatformSpawnerScript>(spawner.transform, "Platforms" + i);
        return spawner;
    }

    /// <summary>
    /// Gives a reward object the WinLevelReward script and four rows, each a named child holding a
    /// RewardValue text; OpenLevel applies it to both the pooled copy and the camera's copy.
    /// </summary>
    internal static void RewardView(Transform reward)
    {
        reward.gameObject.AddComponent<WinLevelReward>();
        foreach (string name in new[] { "LevelCompleted", "PerfectLevel", "BestScore", "MissionCompleted" })
            Add<TypogenicText>(Obj(reward, name).transform, "RewardValue");
    }

    internal static void ScoreDialog(Transform gui, string name, bool win)
    {
        // The dialog's Score child holds the four texts and three teeth, each with a ToothStar
        // particle; toothOn is the sprite a lit tooth shows, which the win test counts. The dialog
        // is switched off only after all its children exist.
        Transform dialog = Obj(gui, name).transform;
        ScoreDialogScript score = Add<ScoreDialogScript>(dialog, "Score");
        score.winDialog = win;
        score.scoreText = Add<TypogenicText>(score.transform, "ScoreText");
        score.timeText = Add<TypogenicText>(score.transform, "TimeText");
        score.thighText = Add<TypogenicText>(score.transform, "ThighText");
        score.titleText = Add<TypogenicText>(score.transform, "TitleText");
        score.toothOn = new Sprite();
        score.teeths = Obj(score.transform, "Teeth").transform;
        for (int i = 0; i < 3; i++)
            Obj(Sprite(score.teeths, "Tooth" + i).transform, "ToothStar", typeof(ParticleSystem));
        dialog.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every block gets a RecyclerScript; edge blocks also get a PlatformEdgeScript wired to their
    /// own renderer and transform, with five sprites.
    /// </summary>
    internal static GameObject Block(Transform prefabs, string name, bool edge)
    {
        SpriteRenderer block = Sprite(prefabs, name);
        block.gameObject.AddComponent<RecyclerScript>();
        if (edge)
        {
            PlatformEdgeScript script = block.gameObject.AddComponent<PlatformEdgeScript>();
            script.spriteRenderer = block;
            script.SpriteTransform = block.transform;
            script.Sprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        }
        return block.gameObject;
    }

    /// <summary>
    /// A power-up button with its background and symbol layers beneath it.
    /// </summary>
    internal static PowerUpClick PowerUp(Transform parent, string name)
    {
        PowerUpClick powerUp = Add<PowerUpClick>(parent, name);
        Sprite(powerUp.transform, "BackgroundLayer");
        Sprite(powerUp.transform, "Symbol");
        return powerUp;
    }

    // Frames with the hero moved as the physics would move it at the speed the game gives it, into
    // the pattern triggers it crosses.
    internal static void Run(float seconds)
    {
        // Each pass runs one frame and then moves the hero itself by velocity.x × Time.deltaTime.
        // E.g. at 10 units/s and 0.05 s the hero goes from x 10 to 10.5, and a trigger at 10.2 is
        // sent OnTriggerEnter2D with the hero's collider. The range is half-open, so a trigger
        // exactly at the new position fires on the next pass instead of twice.
        Rigidbody2D body = hero.GetComponent<Rigidbody2D>();
        // Time in Run is counted in passes of FrameStep, not in game time, so Run(2f) is about 40
        // frames whatever the time scale.
        for (float t = 0; t < seconds; t += EngineHost.FrameStep)
        {
            EngineHost.RunFrame();
            float x = hero.transform.position.x;
            hero.transform.position += Vector3.right * body.velocity.x * Time.deltaTime;
            foreach (PatternsTrigger line in Object.FindObjectsOfType<PatternsTrigger>())
                if (line.transform.position.x >= x && line.transform.position.x < hero.transform.position.x) line.SendMessage("OnTriggerEnter2D", hero.GetComponent<Collider2D>());
        }
    }

    // The screen point under a point of the world, through the main camera.
    internal static Vector3 ScreenPoint(Vector3 world)
    {
        // Orthographic mapping: the half-height h is orthographicSize and the half-width w is h ×
        // aspect, and the offset from the camera is scaled to -1..1 and then to pixels. E.g.
        // camera at x 0, size 5, aspect 2, Screen.width 800: world x 10 gives ((10 / 10) + 1) / 2
        // × 800 = 800, the right edge, and x 0 gives 400.
        Camera camera = Camera.main;
        Vector3 c = camera.transform.position;
        float h = camera.orthographicSize, w = h * camera.aspect;
        return new Vector3(((world.x - c.x) / w + 1) / 2 * Screen.width, ((world.y - c.y) / h + 1) / 2 * Screen.height, 0);
    }

    // A press and release of the mouse over a point of the world, as the player taps it.
    internal static void Tap(Vector3 world)
    {
        // The press and the release fall in separate frames, so scripts see a frame with the
        // button down and then one with it up.
        Vector3 screen = ScreenPoint(world);
        EngineHost.SetMouse(screen, true);
        EngineHost.RunFrame();
        EngineHost.SetMouse(screen, false);
        EngineHost.RunFrame();
    }

    /// <summary>
    /// Each call adds a fresh BoxCollider2D, so a new object is needed per touch; the tag decides
    /// how the hero's trigger handler treats it.
    /// </summary>
    internal static void Touch(GameObject thing, string tag)
    {
        thing.tag = tag;
        hero.SendMessage("OnTriggerEnter2D", thing.AddComponent<BoxCollider2D>());
    }

    internal static HeroGameState Hero { get { return game.heroGameState; } }
}
