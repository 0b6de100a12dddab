/*
 * Drives multiplayer races and the games-service buttons through the engine host. Helpers reset
 * process-wide state to mimic a new launch, build the MultiplayerScene's objects by hand and step
 * frames while moving the hero themselves. Each test then reads the end pop-up's texts, the saved
 * MultiplayerPlayerData and the leaderboard score to check the outcome. The statics controller,
 * hero and ghost are filled by BuildRace and read by Run, Shown and the tests, so a race must be
 * built before any of those run. OpenRace switches the static game mode to multiplayer, and
 * Dispose switches it back after each test.
 */
using System;
using System.IO;
using System.Reflection;
using DinoRunner;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static RunnerScene;

public class MultiplayerTests : IDisposable
{
    // The next test starts as a new process would, in the standard mode.
    public void Dispose()
    {
        // Model.GAME_STATE is static, so without this the multiplayer mode set by OpenRace would
        // carry into the next test in the same process.
        Model.GAME_STATE = Model.GameStates.State_Standard;
    }

    /// <summary>
    /// Walks the slash-separated path under parent one name at a time, falling back to Obj for any
    /// child that Find does not return, and gives back the TypogenicText on the last object, adding
    /// one if it has none. For "DistanceObject/DistanceValue" under ui it reaches or makes
    /// DistanceObject, then DistanceValue under it. A second call with the same path reuses the
    /// same objects.
    /// </summary>
    static TypogenicText Text(Transform parent, string path)
    {
        Transform t = parent;
        foreach (string name in path.Split('/'))
            t = t.Find(name) ?? Obj(t, name).transform;
        return t.GetComponent<TypogenicText>() ?? t.gameObject.AddComponent<TypogenicText>();
    }

    // A new launch: fresh saved data, and the games service's controller made anew (it lives as
    // long as the process).
    static void Launch()
    {
        // Each launch gets a new temporary directory as its persistent data path, so nothing an
        // earlier test saved there is found.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        // Static event handlers from earlier launches are dropped before the host is reset; see
        // PersistenceTests.DropGameEvents.
        PersistenceTests.DropGameEvents();
        EngineHost.Reset();
        // Nulling the private static _instance by reflection makes the next
        // MultiplayerController.Instance a new controller instead of the one an earlier test used.
        typeof(MultiplayerController).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        // PlayGamesPlatform.Instance lives as long as the process, so a sign-in from an earlier
        // test is undone here.
        PlayGamesPlatform.Instance.SignOut();
    }

    /// <summary>
    /// Set by BuildRace each time a race is built; they always point at the latest race's objects.
    /// </summary>
    static MultiplayerSceneController controller;
    static GameObject hero;
    static GhostObject ghost;

    // The main menu of a new launch, as the menu's tests build it, over the saved multiplayer data
    // (the games service, kept by the process, signed out with a blank score).
    static MainMenuGUIController Menu(Action<MultiplayerPlayerData> saved)
    {
        // Runs inside MenuTests.Launch before the menu is made, so the reset service and the saved
        // data are already in place when the menu reads them. The data gets its defaults first,
        // then the caller's changes, then is saved, so a caller only sets the fields it cares
        // about.
        Action<GameManagerScript> beforeMenu = game =>
        {
            typeof(MultiplayerController).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            PlayGamesPlatform.Instance.SignOut();
            // Reporting 0 resets the leaderboard score an earlier test may have raised.
            PlayGamesPlatform.Instance.ReportScore(0, "YOUR_LEADERBOARD_ID", null);
            MultiplayerPlayerData data = new MultiplayerPlayerData();
            data.SetDefaultValues();
            saved(data);
            data.Save();
        };
        // MenuTests.Launch is static and non-public, so it is found and invoked by reflection with
        // the hook as its only argument. Its result is cast to the menu controller.
        return (MainMenuGUIController)typeof(MenuTests).GetMethod("Launch", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { beforeMenu });
    }

    // The MultiplayerScene opened at once, signed in.
    static void OpenRace()
    {
        // The game mode is set to multiplayer before the level is marked loaded and the scene is
        // built. The scene's objects are therefore created with that mode already in place.
        Object.Instantiate(Resources.Load<GameObject>("GameManager"));
        PlayGamesPlatform.Instance.localUser.Authenticate(ok => { });
        Model.GAME_STATE = Model.GameStates.State_Multiplayer;
        EngineHost.SetLoadedLevel("MultiplayerScene");
        BuildRace();
        // One frame lets the new objects start before the test's own steps.
        EngineHost.RunFrame();
    }

    // The MultiplayerScene's objects as Unity would load them (scenes are not written).
    static void BuildRace()
    {
        // A 0.05 s step gives 20 frames per simulated second, so Run(3f) takes about 60 frames.
        EngineHost.FrameStep = 0.05f;
        GameObject scene = new GameObject("MultiplayerScene");
        // The root stays inactive while its children are added and is activated at the end. Unity
        // then runs no child's Awake or OnEnable before every reference below is set.
        scene.SetActive(false);
        Transform s = scene.transform;

        // A MainCamera-tagged camera is only added when none exists, so one left from the menu is
        // kept.
        if (!Camera.main)
            Obj(s, "Main Camera", typeof(Camera)).tag = "MainCamera";
        Obj(s, "Bots", typeof(BotsScript));
        GameObject prefabs = Obj(s, "Prefabs");
        // The templates sit under an inactive object so they do not act on their own; the pool and
        // the spawner use them as prefabs.
        prefabs.SetActive(false);
        ObjectPool pool = Obj(s, "ObjectPool", typeof(ObjectPool)).GetComponent<ObjectPool>();
        // The pool starts with two templates: a platform block and an EndMultiplayer trigger. Its
        // type is set to endMultiplayer on the next line, and the end-platform test finds that
        // type ahead of the ghost.
        pool.startupPools = new[] { new ObjectPool.StartupPool { prefab = Block(prefabs.transform, "PlatformLeftBlock", true) },
            new ObjectPool.StartupPool { prefab = Obj(prefabs.transform, "EndMultiplayer", typeof(PatternsTrigger)) } };
        pool.startupPools[1].prefab.GetComponent<PatternsTrigger>().type = PatternsTrigger.TriggersPatternTypes.endMultiplayer;
        PlatformSpawnerScript[] platforms = Spawner(s, prefabs.transform, Model.GameStates.State_Multiplayer).GetComponent<RandomObjectsSpawner>().platforms;
        // The first two platform entries use one block for all three of their elements.
        for (int i = 0; i < 2; i++)
            platforms[i].leftElement = platforms[i].middleElement = platforms[i].rightElement = Block(prefabs.transform, "Block" + i, true);

        controller = Obj(s, "MultiplayerGUI", typeof(MultiplayerSceneController)).GetComponent<MultiplayerSceneController>();
        Transform c = controller.transform;
        for (int i = 0; i < 4; i++)
            Sprite(c, "Button" + i).gameObject.AddComponent<ButtonRunnerTouchEffect>();
        Transform ui = Obj(c, "UI", typeof(UIScript)).transform;
        Text(ui, "MeatText");
        // The slider's handle is pointed at the UI transform so it has one.
        Obj(ui, "SliderRunner", typeof(Slider), typeof(BarShakeController), typeof(ObjectLevelShaker)).GetComponent<Slider>().handle = ui;
        Text(ui, "DistanceObject/DistanceValue");
        Transform popUp = Obj(c, "MultiplayerEndPopUp", typeof(MultiplayerEndPopUp)).transform;
        // Every text sits under Texts/, the same paths Shown later reads.
        foreach (string name in new[] { "TitleText", "ScoreInfo/PlayerInfoScore", "ScoreInfo/PlayerInfoBestRanking", "ScoreInfo/PlayerInfoCurrentRanking",
            "ScoreInfo/RivalInfoScore", "ScoreInfo/RivalInfoBestRanking", "ScoreInfo/RivalInfoCurrentRanking" })
            Text(popUp, "Texts/" + name);
        Obj(popUp.Find("Texts/ScoreInfo/PlayerInfoScore"), "Glow");
        Obj(popUp.Find("Texts/ScoreInfo/RivalInfoScore"), "Glow");
        foreach (string name in new[] { "RankInfoButtons", "NavigationButtons", "InfoDialog" })
            Obj(popUp, name);

        // The ghost carries a UI Text, which holds the name the first test checks.
        ghost = Obj(s, "Ghost", typeof(Animator), typeof(GhostRunnerController), typeof(GhostObject), typeof(UnityEngine.UI.Text)).GetComponent<GhostObject>();
        Obj(ghost.transform, "Root");
        Obj(ghost.transform.Find("Root"), "GroundCheck");
        Obj(Obj(ghost.transform.Find("Root"), "GhostSymbol").transform, "Sprite");

        hero = Obj(s, "Hero", typeof(Rigidbody2D), typeof(Animator), typeof(CircleCollider2D), typeof(PlatformerCharacter2D),
            typeof(Platformer2DUserControl), typeof(CharacterBehaviourScript), typeof(MultiplayerCharacterController));
        // The hero starts at the standard initial position, which the offline test compares the
        // ghost's x with.
        hero.transform.position = Constants.heroStandardInitialPosition;
        Obj(Obj(hero.transform, "GroundCheck").transform, "RunDustEffect", typeof(ParticleSystem));

        scene.SetActive(true);
    }

    // Frames with the hero moved as the physics would move it (a fraction of the game's speed).
    static void Run(float seconds, float pace = 1f)
    {
        // Physics is not simulated here. After each frame the hero is moved right by its x
        // velocity times pace times Time.deltaTime. With velocity 10, pace 0.5 and a 0.05 s frame,
        // that is 0.25 units per frame, and a pace of 0 keeps the hero in place.
        Rigidbody2D body = hero.GetComponent<Rigidbody2D>();
        for (float t = 0; t < seconds; t += EngineHost.FrameStep)
        {
            EngineHost.RunFrame();
            hero.transform.position += Vector3.right * body.velocity.x * pace * Time.deltaTime;
        }
    }

    static long LeaderboardScore()
    {
        // The load callback is ignored; the score is read right after LoadScores returns, and the
        // tests compare that value directly.
        UnityEngine.SocialPlatforms.ILeaderboard board = PlayGamesPlatform.Instance.CreateLeaderboard();
        board.id = "YOUR_LEADERBOARD_ID";
        board.LoadScores(ok => { });
        return board.localUserScore.value;
    }

    static string Shown(string path)
    {
        // The lookup throws when no object exists at the path, so only paths made in BuildRace can
        // be read.
        return controller.transform.Find("MultiplayerEndPopUp/Texts/" + path).GetComponent<TypogenicText>().Text;
    }

    // The finish line of the end platform: the ghost watches it, the hero runs into it.
    static PatternsTrigger FinishLine(float x)
    {
        // The line is kept inactive while it is placed and typed, then activated. Its components
        // start with the position and the endMultiplayer type already set.
        GameObject line = new GameObject("FinishLine");
        line.SetActive(false);
        line.transform.position = new Vector3(x, -3.75f, 0f);
        line.AddComponent<PatternsTrigger>().type = PatternsTrigger.TriggersPatternTypes.endMultiplayer;
        line.SetActive(true);
        return line.GetComponent<PatternsTrigger>();
    }

    [Fact]
    public void RaceAgainstABotWonShowsBothRatingsAndSavesAndReportsTheRanking()
    {
        // Signed in at once, the menu's multiplayer mode leads to the race.
        MainMenuGUIController menu = Menu(data => { });
        menu.ButtonClick("Play");
        menu.ButtonClick("MultiplayerMode");
        Transform modes = GameObject.Find("MainMenu").transform.Find("MenuPlay/SwitchModeButtons/PlayModesMainMenuPopUp/MultiplayerUI");
        GameObject matches = Obj(modes, "GPSMatches", typeof(BoxCollider2D), typeof(ButtonClick), typeof(GPSPopUpButton));
        // Every time the host loads MultiplayerScene, the race objects are built for it.
        EngineHost.LevelLoaded += level => { if (level == "MultiplayerScene") BuildRace(); };
        Click(matches);
        // Waits at most 600 frames for the scene switch started by the click.
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "MultiplayerScene", 600));
        EngineHost.RunFrame();
        // No rival is found: a recorded bot run under a made-up name takes its place.
        Assert.NotEqual("", ghost.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Player", hero.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Run(3f);
        Assert.True(ghost.transform.position.x > 20f);
        // The line sits 20 units ahead of the hero. The hidden pop-up one second later shows that
        // the race does not end before the line is crossed.
        PatternsTrigger line = FinishLine(hero.transform.position.x + 20f);
        Run(1f);
        Assert.False(controller.transform.Find("MultiplayerEndPopUp").gameObject.activeSelf);

        // The trigger is fired by hand with the hero's collider, as if the hero ran into it.
        line.SendMessage("OnTriggerEnter2D", hero.GetComponent<Collider2D>());
        Run(2f);
        Assert.Equal("You win", Shown("TitleText"));
        MultiplayerPlayerData saved = SerializationExtensions.LoadFromPlayerPrefs<MultiplayerPlayerData>("MutliplayerPlayerData");
        // The gain shown is the saved ranking minus 1000, the ranking the test expects the player
        // to start from.
        Assert.Equal("Player score +" + (saved.Ranking - 1000), Shown("ScoreInfo/PlayerInfoScore"));
        Assert.Equal("Current Ranking " + saved.Ranking, Shown("ScoreInfo/PlayerInfoCurrentRanking"));
        Assert.Equal("Best Ranking " + saved.BestRanking, Shown("ScoreInfo/PlayerInfoBestRanking"));
        Assert.True(saved.Ranking > 1000 && saved.BestRanking == saved.Ranking);
        // The rival is one of the recorded bots, with its ranking and the ranking it loses.
        int rivalRank = int.Parse(Shown("ScoreInfo/RivalInfoBestRanking").Substring(13));
        Assert.Contains(Object.FindObjectOfType<BotsScript>().botsData.ghostRunDataArray, r => r.rivalRank == rivalRank);
        int lost = int.Parse(Shown("ScoreInfo/RivalInfoScore").Substring(13));
        // The rival's current ranking is its best ranking minus the points it lost.
        Assert.Equal("Current Ranking " + (rivalRank - lost), Shown("ScoreInfo/RivalInfoCurrentRanking"));
        Assert.Equal(1, saved.Wins);
        Assert.Equal(1, saved.Games);
        Assert.True(saved.Distance > 30f);
        Assert.Equal(saved.Ranking, LeaderboardScore());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void RaceLostToTheBotNeverRaisesTheRanking()
    {
        Launch();
        MultiplayerPlayerData data = new MultiplayerPlayerData();
        data.SetDefaultValues();
        // Starting from 300, a loss of 1 leaves the 299 checked below.
        data.Ranking = 300;
        data.Save();
        OpenRace();
        Run(2f);
        FinishLine(ghost.transform.position.x + 10f);
        // The hero stands still: the ghost crosses the line first.
        Run(5f, 0f);
        Assert.Equal("You lose", Shown("TitleText"));
        Assert.Equal("Player score -1", Shown("ScoreInfo/PlayerInfoScore"));
        MultiplayerPlayerData saved = SerializationExtensions.LoadFromPlayerPrefs<MultiplayerPlayerData>("MutliplayerPlayerData");
        Assert.Equal(299, saved.Ranking);
        Assert.Equal(0, saved.Wins);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ABotRaceEndsAtTheEndPlatformAndShowsTheEndPopUp()
    {
        Launch();
        OpenRace();
        // The race's camera follows the hero; the ground and the end platform are laid ahead of it,
        // and the bot, faster than the hero at half pace, reaches the platform's finish line first.
        Camera.main.gameObject.AddComponent<Camera2DFollow>();
        // At half pace the hero falls behind the bot.
        Run(10f, 0.5f);
        PatternsTrigger line = Object.FindObjectOfType<PatternsTrigger>();
        Assert.Equal(PatternsTrigger.TriggersPatternTypes.endMultiplayer, line.type);
        // The ghost must be no more than 0.5 units short of the line.
        Assert.True(ghost.transform.position.x >= line.transform.position.x - 0.5f);
        Assert.True(controller.transform.Find("MultiplayerEndPopUp").gameObject.activeSelf);
        Assert.Equal("You lose", Shown("TitleText"));
        Assert.Empty(EngineHost.Errors);
    }

    // A press and release of the mouse over a button, as the player clicks it.
    static void Click(GameObject button)
    {
        // The tap lands at the button's world position.
        Tap(button.transform.position);
    }

    [Fact]
    public void AchievementsAndLeaderboardButtonsShowTheServiceScreensAfterSigningIn()
    {
        Launch();
        Obj(null, "Main Camera", typeof(Camera)).tag = "MainCamera";
        GameObject achievements = Obj(null, "GPSAchievements", typeof(BoxCollider2D), typeof(ButtonClick), typeof(GPSPopUpButton));
        GameObject leaderboard = Obj(null, "GPSLeaderboard", typeof(BoxCollider2D), typeof(ButtonClick), typeof(GPSPopUpButton));
        // The two buttons are 4 units apart, so a tap on one does not land on the other.
        achievements.transform.position = Vector3.right * -2f;
        leaderboard.transform.position = Vector3.right * 2f;
        EngineHost.RunFrame();
        // The platform's private shownUIs list records each service screen shown. It is cleared so
        // only this test's clicks count.
        var shown = (System.Collections.Generic.List<string>)typeof(PlayGamesPlatform)
            .GetField("shownUIs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(PlayGamesPlatform.Instance);
        shown.Clear();

        // Signed out, a button signs in first and shows nothing.
        Click(achievements);
        Assert.True(MultiplayerController.Instance.IsAuthenticated);
        Assert.Empty(shown);
        // Once signed in, each click adds its screen, in click order.
        Click(achievements);
        Click(leaderboard);
        Assert.Equal(new[] { "achievements", "YOUR_LEADERBOARD_ID" }, shown);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void OfflineTheRaceDoesNotStartAndTheConnectionErrorShows()
    {
        Launch();
        EngineHost.Reachability = NetworkReachability.NotReachable;
        OpenRace();
        Run(3f);
        Assert.StartsWith("Connection Error", Shown("TitleText"));
        Assert.True(controller.transform.Find("MultiplayerEndPopUp/NavigationButtons").gameObject.activeSelf);
        // The ghost never leaves its start x.
        Assert.Equal(Constants.heroStandardInitialPosition.x, ghost.transform.position.x);
        // No game is counted when the race never starts.
        Assert.Equal(0, SerializationExtensions.LoadFromPlayerPrefs<MultiplayerPlayerData>("MutliplayerPlayerData").Games);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheMenuSignInButtonSignsInShowsTheNameSavesAutoSignInAndSignsOut()
    {
        Menu(data =>
        {
            // Auto sign-in is off and the best ranking, 1100, is above the 1000 reported to the
            // leaderboard next.
            data.AutoSingInEnabled = false;
            data.Ranking = 1050;
            data.BestRanking = 1100;
        });
        PlayGamesPlatform.Instance.ReportScore(1000, "YOUR_LEADERBOARD_ID", null);
        GameObject login = GameObject.Find("GPSLoginButton");
        login.AddComponent<BoxCollider2D>();
        TypogenicText status = login.GetComponentInChildren<TypogenicText>();
        UnityEngine.UI.Text name = login.GetComponentInChildren<UnityEngine.UI.Text>();
        Assert.Equal("Log In", status.Text);

        Click(login);
        Assert.Equal("Log Out", status.Text);
        Assert.Equal("Player", name.text);
        Assert.True(GameObject.Find("MainMenu").transform.Find("MenuPlay/SwitchModeButtons/PlayModesMainMenuPopUp/MultiplayerUI").gameObject.activeInHierarchy);
        MultiplayerPlayerData saved = SerializationExtensions.LoadFromPlayerPrefs<MultiplayerPlayerData>("MutliplayerPlayerData");
        Assert.True(saved.AutoSingInEnabled);
        Assert.Equal("local-player", saved.Id);
        // The first sign-in raises the leaderboard to the best ranking.
        Assert.Equal(1100, LeaderboardScore());

        // A second click signs out and blanks the name.
        Click(login);
        Assert.False(MultiplayerController.Instance.IsAuthenticated);
        Assert.Equal("Log In", status.Text);
        Assert.Equal("", name.text);
        Assert.Empty(EngineHost.Errors);
    }
}
