using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MissionsTests : IDisposable
{
    // A launch in the same process keeps the game's static events, to which every missions manager
    // subscribes: the handlers of earlier launches are dropped.
    public MissionsTests() { Dispose(); }

    public void Dispose() { DropGameEvents(); }

    internal static void DropGameEvents()
    {
        foreach (Type type in new[] { typeof(HeroGameState), typeof(GameManagerScript) })
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                    field.SetValue(null, null);
    }

    static GameObject Obj(Transform parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static T Add<T>(Transform parent, string name) where T : Component
    {
        return Obj(parent, name, typeof(T)).GetComponent<T>();
    }

    static SpriteRenderer Sprite(Transform parent, string name)
    {
        SpriteRenderer renderer = Add<SpriteRenderer>(parent, name);
        renderer.sprite = new Sprite();
        return renderer;
    }

    static GameManagerScript game;
    static GameObject hero;
    static RunnerGameController runner;

    // A launch (the GameManager from its prefab, the sounds as the loading level loads them), then
    // the RunnerScene of level 1 as Unity would load it: what the run and the missions look up.
    static void OpenRunner(string savedIn = null)
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", savedIn ?? Directory.CreateTempSubdirectory().FullName);
        EngineHost.Reset();
        game = Object.Instantiate(Resources.Load<GameObject>(GameManagerScript.PREFAB_PATH)).GetComponent<GameManagerScript>();
        game.heroGameState.tutorialNewControlsDisplayed = true;
        game.LoadSounds(Object.Instantiate(Resources.Load<GameObject>("Audio/Sounds")));
        GameManagerScript.IsResumedOrRessurect = false;
        GameManagerScript.CurrentLevelNumber = 1;
        EngineHost.SetLoadedLevel("RunnerScene");
        EngineHost.FrameStep = 0.05f;
        GameObject scene = new GameObject("RunnerScene");
        scene.SetActive(false);
        Transform s = scene.transform;

        GameObject prefabs = Obj(s, "Prefabs");
        prefabs.SetActive(false);
        ObjectPool pool = Add<ObjectPool>(s, "ObjectPool");
        string[] pooled = { "ToughSkinFX", "EatEnemyEffect", "PlatformLeftBlock", "MagnetFX", "WinLevelReward", "Blood" };
        pool.startupPools = Array.ConvertAll(pooled, name => new ObjectPool.StartupPool { prefab = Obj(prefabs.transform, name, typeof(SpriteRenderer), typeof(ParticleSystem)) });
        RewardView(pool.startupPools[4].prefab.transform);
        GameObject camera = Obj(s, "Main Camera", typeof(Camera), typeof(Camera2DFollow));
        camera.tag = "MainCamera";
        RewardView(Obj(camera.transform, "WinLevelReward").transform);
        ScreenFaderController fader = Add<ScreenFaderController>(s, "ScreenFader");
        fader.fadeSprite = Sprite(fader.transform, "Fade");
        fader.topSprite = Sprite(fader.transform, "Top");

        Transform gui = Obj(s, "GUI").transform;
        foreach (string name in new[] { "PauseDialog", "SettingsDialog", "VSDialog", "GameOverDialog", "WinDialog", "ResurrectionDialog" })
            Obj(gui, name).SetActive(false);
        Obj(gui, "PowerUpBuyDialoginGame", typeof(PowerUpBuyDialogController)).SetActive(false);
        Obj(gui, "ButtonPause");
        ButtonImmortality immortality = Add<ButtonImmortality>(s, "ButtonImmortality");
        Sprite(immortality.transform, "Counter").gameObject.AddComponent<TypogenicText>();
        Obj(immortality.transform, "AuraFX");
        immortality.gameObject.AddComponent<SpriteRenderer>();

        Obj(s, "PlatformsRoot");
        Obj(s, "EnemiesRoot");
        SpawnerManager spawner = Add<SpawnerManager>(s, "ObjectSpawner");
        spawner.levelNo = 1;
        spawner.patternsArray = new[] { Obj(prefabs.transform, "Pattern") };
        spawner.patternsEnemiesArray = new GameObject[0];
        RandomObjectsSpawner objects = spawner.gameObject.AddComponent<RandomObjectsSpawner>();
        objects.SpawnerObjectsArray = new System.Collections.Generic.List<SpawnerScript>();
        objects.platforms = new PlatformSpawnerScript[2];
        for (int i = 0; i < 2; i++)
        {
            PlatformSpawnerScript platforms = objects.platforms[i] = Add<PlatformSpawnerScript>(spawner.transform, "Platforms" + i);
            platforms.leftElement = Block(prefabs.transform, "Left", true);
            platforms.middleElement = Block(prefabs.transform, "Middle", false);
            platforms.rightElement = Block(prefabs.transform, "Right", true);
        }

        hero = Obj(s, "Hero", typeof(Rigidbody2D), typeof(Animator), typeof(CircleCollider2D), typeof(PlatformerCharacter2D),
            typeof(Platformer2DUserControl), typeof(CharacterBehaviourScript));
        hero.tag = "Hero";
        Obj(Obj(hero.transform, "GroundCheck").transform, "RunDustEffect", typeof(ParticleSystem));

        runner = Obj(s, "RunnerGUI").AddComponent<RunnerGameController>();
        Transform r = runner.transform;
        runner.ControlButtons = Obj(r, "ControlButtons");
        Transform powerUps = Obj(r, "PowerUpButtons").transform;
        runner.toughPowerUp = PowerUp(powerUps, "ToughSkin");
        runner.doubleJumpPowerUp = PowerUp(powerUps, "DoubleJump");
        runner.timeSlowPowerUp = PowerUp(powerUps, "ButtonTimeSlow");
        Obj(r, "loading", typeof(LoadingIndicator));
        BonusIconScript bonusIcon = Add<BonusIconScript>(r, "BonusIcon");
        bonusIcon.sprites = new Sprite[5];
        Sprite(bonusIcon.transform, "BackgroundLayer");
        Sprite(bonusIcon.transform, "Symbol");
        Transform ui = Obj(r, "UI", typeof(UIScript), typeof(ScreenRelativePosition)).transform;
        BarScript rage = Add<BarScript>(ui, "RageBar");
        rage.fill = Obj(rage.transform, "Fill").transform;
        Slider slider = Add<Slider>(ui, "SliderRunner");
        slider.handle = Obj(slider.transform, "Handle").transform;
        Obj(slider.transform, "SliderStart");
        foreach (GameObject bar in new[] { rage.gameObject, slider.gameObject })
        {
            bar.AddComponent<BarShakeController>();
            bar.AddComponent<ObjectLevelShaker>();
        }
        Obj(ui, "LifePoints");
        Obj(ui, "MeatText", typeof(TypogenicText));
        Obj(Obj(ui, "DistanceObject").transform, "DistanceValue", typeof(TypogenicText));
        scene.SetActive(true);
        EngineHost.RunFrame();
    }

    static void RewardView(Transform reward)
    {
        reward.gameObject.AddComponent<WinLevelReward>();
        foreach (string name in new[] { "LevelCompleted", "PerfectLevel", "BestScore", "MissionCompleted" })
            Add<TypogenicText>(Obj(reward, name).transform, "RewardValue");
    }

    static GameObject Block(Transform prefabs, string name, bool edge)
    {
        SpriteRenderer block = Sprite(prefabs, name);
        block.gameObject.AddComponent<RecyclerScript>();
        if (edge)
        {
            PlatformEdgeScript script = block.gameObject.AddComponent<PlatformEdgeScript>();
            script.spriteRenderer = block;
            script.SpriteTransform = block.transform;
            script.Sprites = new Sprite[5];
        }
        return block.gameObject;
    }

    static PowerUpClick PowerUp(Transform parent, string name)
    {
        PowerUpClick powerUp = Add<PowerUpClick>(parent, name);
        Sprite(powerUp.transform, "BackgroundLayer");
        Sprite(powerUp.transform, "Symbol");
        return powerUp;
    }

    // Frames with the hero moved as the physics would move it at the speed the game gives it.
    static void Run(float seconds)
    {
        Rigidbody2D body = hero.GetComponent<Rigidbody2D>();
        for (float t = 0; t < seconds; t += EngineHost.FrameStep)
        {
            EngineHost.RunFrame();
            hero.transform.position += Vector3.right * body.velocity.x * Time.deltaTime;
        }
    }

    static void Touch(string tag)
    {
        GameObject thing = new GameObject(tag);
        thing.tag = tag;
        hero.SendMessage("OnTriggerEnter2D", thing.AddComponent<BoxCollider2D>());
    }

    // The hero bites a small dino that runs into its head.
    static void EatSmallDino()
    {
        GameObject dino = new GameObject("SmallDino", typeof(Animator), typeof(CircleCollider2D), typeof(Rigidbody2D));
        Obj(dino.transform, "GroundCheck");
        dino.AddComponent<EnemyRunnerController>();
        hero.SendMessage("setIsAttack", 1);
        GameObject head = Obj(hero.transform, "Head", typeof(CircleCollider2D));
        head.tag = "HeroHead";
        dino.SendMessage("OnTriggerEnter2D", head.GetComponent<Collider2D>());
        hero.SendMessage("setIsAttack", 0);
    }

    // A mission view's rows: each row's text of the given child ("DescriptionText", "ProgressText").
    static string[] Rows(Component view, string text)
    {
        return view.GetComponentsInChildren<MissionRow>().Select(row => row.transform.Find("Canvas/" + text).GetComponent<Text>().text).ToArray();
    }

    static Mission Saved(int id)
    {
        MissionsData saved = PlayerPrefsSerializer<MissionsData.MissionSerializer>.Load("missions").missionData;
        return saved.missionsArray.SelectMany(level => level).First(mission => mission.id == id);
    }

    static HeroGameState Hero { get { return game.heroGameState; } }

    [Fact]
    public void ThreeMissionsAreShownPlayAdvancesThemAndAFinishedOnePaysItsMeatAndIsSaved()
    {
        OpenRunner();
        MissionPresentView shown = Object.FindObjectOfType<MissionPresentView>();
        Assert.Equal(new[] { "Collect 50 meats", "Run 1000 meters", "Score 2000 points" }, Rows(shown, "DescriptionText"));

        // 50 pieces of meat finish the first mission: its 100 meat is paid, shown and the mission saved.
        for (int i = 0; i < 50; i++)
            Touch("BoneCollect");
        Assert.Equal(150, Hero.currentMeatsCollected);
        Assert.Equal(Mission.MissionStates.finished, Saved(1).MissionState);
        Assert.Equal("Collect 50 meats", Rows(MissionRewardRow.Instance, "DescriptionText").Single());
        float start = Hero.totalDistance;
        Run(4f);
        WinLevelReward reward = Camera.main.GetComponentsInChildren<WinLevelReward>().Single();
        Assert.Equal("100", reward.transform.Find("MissionCompleted/RewardValue").GetComponent<TypogenicText>().Text);

        // The pause dialog lists the missions with the distance run since.
        runner.ButtonClick("ButtonPause");
        MissionView list = Object.FindObjectOfType<MissionView>();
        Assert.Same(GameObject.Find("GUI/PauseDialog").transform, list.transform.parent);
        int percent = Mathf.FloorToInt((Hero.totalDistance - start) / 1000f * 100f);
        Assert.True(percent > 0);
        Assert.Equal(new[] { "Complete", "Progress: " + percent + "%", "Progress: 0%" }, Rows(list, "ProgressText"));

        // A new run puts the next mission in place of the finished one; eating a dino advances it.
        runner.ButtonClick("RepeatLevel");
        Assert.Equal(new[] { "Run 1000 meters", "Score 2000 points", "Eat 5 small dinos" }, Rows(shown, "DescriptionText"));
        EatSmallDino();
        runner.ButtonClick("ButtonPause");
        Assert.Equal("Progress: 20%", Rows(list, "ProgressText")[2]);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TimedAndNoCollisionMissionsFailWithinTheRunAndStartAgainOnARestart()
    {
        // A player who has done the first 18 missions.
        OpenRunner();
        string saves = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        foreach (Mission mission in game.missionsManager.MissionsModel.missionsArray.SelectMany(level => level))
            mission.MissionState = mission.id < 19 ? Mission.MissionStates.disabled : Mission.MissionStates.locked;
        game.missionsManager.UpdateMissions();
        game.SaveMission();
        OpenRunner(saves);
        Assert.Equal(new[] { "Collect 100 meats in 90 seconds", "Run 2000 meters without a hit", "Score 5000 points" },
            Rows(Object.FindObjectOfType<MissionPresentView>(), "DescriptionText"));

        // A hit fails the no-collision mission; the timed one fails once its 90 s are over.
        Run(2f);
        Touch("Enemy");
        for (int i = 0; i < 10; i++)
            Touch("BoneCollect");
        EngineHost.RunFrames(1700); // the hero stands, so the level does not end
        runner.ButtonClick("ButtonPause");
        MissionView list = Object.FindObjectOfType<MissionView>();
        Assert.Equal(new[] { "Progress: 10%", "Fail", "Progress: 0%" }, Rows(list, "ProgressText"));
        runner.ButtonClick("ResumeGame");
        EngineHost.RunFrames(80);
        runner.ButtonClick("ButtonPause");
        Assert.Equal(new[] { "Fail", "Fail", "Progress: 0%" }, Rows(list, "ProgressText"));

        // A new run gives both another try from nothing.
        runner.ButtonClick("RepeatLevel");
        Mission[] active = game.missionsManager.MissionsModel.activeMissions.ToArray();
        Assert.All(active, mission => Assert.Equal(Mission.MissionStates.active, mission.MissionState));
        Assert.Equal(new[] { 0f, 0f }, active.Take(2).Select(mission => mission.ProgressValue));
        Assert.Empty(EngineHost.Errors);
    }
}
