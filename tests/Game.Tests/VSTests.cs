/*
 * Builds the fight scene object by object, then drives it frame by frame with taps and checks the
 * static fight model, the life bars and the saved hero record. The scene holds the mini games,
 * life bars, popups and the camera-mounted fight controller. OpenFight starts from a first launch,
 * applies the caller's hero changes and sets the static enemy, boss and level values. It activates
 * the finished scene last. Each test picks the next round's mini game by replacing the
 * controller's gamesArray, and reseeds UnityEngine.Random right before draws it needs fixed. The
 * static fields are overwritten by every OpenFight, so one test can open a second fight.
 */
using System;
using DinoRunner;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using static RunnerScene;

public class VSTests
{
    // ---- the VSScene, as Unity would load it (scenes are not written)

    static GameManagerScript game;
    static GameVSController vs;
    static GameQuickTap quickTap;
    static GameObject slider, spin;

    // A fight against the enemy in the given level, the hero as the runner left it.
    static void OpenFight(int enemy, bool boss, int level, Action<GameManagerScript> hero = null)
    {
        // Every fight starts from a fresh first launch; the caller's hero changes are applied
        // after the tutorial flag is cleared, so a caller can turn the tutorial back on.
        game = PersistenceTests.FirstLaunch();
        game.heroGameState.vsTutorialShownFirstTime = false;
        if (hero != null) hero(game);
        game.LoadSounds(Object.Instantiate(Resources.Load<GameObject>("Audio/Sounds")));
        GameManagerScript.CURRENT_VS_ENEMY = enemy;
        // Holds the enemy number only for a boss fight, 0 otherwise.
        GameManagerScript.BOSS_VS = boss ? enemy : 0;
        GameManagerScript.CurrentLevelNumber = level;
        EngineHost.SetLoadedLevel("VSScene");
        // Fixed step used by Run to turn seconds into frames.
        EngineHost.FrameStep = 1f / 60f;

        GameObject scene = new GameObject("VSScene");
        // Built inactive so no component wakes before all its siblings and children exist;
        // activating the root at the end wakes them together.
        scene.SetActive(false);
        Transform s = scene.transform;

        ScreenFaderController fader = Add<ScreenFaderController>(s, "ScreenFader");
        fader.gameObject.tag = "fader";
        fader.fadeSprite = Add<SpriteRenderer>(fader.transform, "Fade");
        fader.topSprite = Add<SpriteRenderer>(fader.transform, "Top");
        Transform gui = Obj(s, "GUI").transform;
        foreach (string name in new[] { "PauseDialog", "SettingsDialog", "ResurrectionDialog", "LowVSPowerDialog" })
            Obj(gui, name).SetActive(false);
        ScoreDialog(gui, "WinDialog", true);
        ScoreDialog(gui, "GameOverDialog", false);
        Obj(s, "ButtonPause");
        Obj(s, "VolcanoMenu", typeof(Animator), typeof(VolcanoController));
        Obj(s, "Background", typeof(BackgroundMenuController));
        foreach (string name in new[] { "HeroContainer", "EnemyContainer", "EndImgContainer" })
            Obj(s, name, typeof(Animator));
        foreach (string name in new[] { "TopBarContainer", "FightContainer", "vsSign" })
            Obj(s, name);
        foreach (string name in new[] { "WinImg", "LoseImg", "WinSign", "LoseSign" })
            Obj(s, name, typeof(SpriteRenderer));
        foreach (string name in new[] { "CriticTextContainer", "MissTextContainer", "SuperAttackTextContainer" })
        {
            Transform popup = Obj(s, name, typeof(RandomPopup)).transform;
            Obj(popup, "Text1").SetActive(false);
            Obj(popup, "Text2").SetActive(false);
        }
        foreach (string name in new[] { "VS_heroLifeBar", "VS_enemyLifeBar" })
            Add<VSLifeBarController>(s, name).bar = Obj(s.Find(name), "Bar").transform;
        Obj(s, "VSPower", typeof(VSPowerController));
        Obj(Obj(s, "WinText", typeof(WinTextController)).transform, "Text").SetActive(false);

        quickTap = Add<GameQuickTap>(Obj(s, "QuickTapContainer", typeof(Animator)).transform, "GameQuickTap");
        quickTap.speed = 0.25f;
        // Seven tap points spread along y = 2 at x = i x 2 - 6, from -6 for i = 0 to 6 for i = 6,
        // each tagged Enemy with a collider for the tap to hit.
        quickTap.pointsArray = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            GameObject point = quickTap.pointsArray[i] = Obj(quickTap.transform, "Point" + i, typeof(BoxCollider2D));
            point.tag = "Enemy";
            point.transform.position = new Vector3(i * 2 - 6, 2, 0);
            point.AddComponent<ProgressCircleAnimator>().circle = Obj(point.transform, "Circle").transform;
        }
        slider = Obj(Obj(s, "SliderContainer", typeof(Animator)).transform, "GameSlider", typeof(AudioSource), typeof(GameSliderTimingController));
        SliderTiming timing = Add<SliderTiming>(slider.transform, "SliderTiming");
        timing.pointer = Obj(timing.transform, "Pointer").transform;
        // The slider pointer starts at its left end, -halfLength, which the miss round relies on.
        timing.pointer.localPosition = new Vector3(-timing.halfLength, 0, 0);
        spin = Obj(Obj(s, "SpinContainer", typeof(Animator)).transform, "GameSpin", typeof(AudioSource), typeof(GameSpinController));
        Spinner spinner = Add<Spinner>(spin.transform, "Spinner");
        spinner.arrow = Obj(spinner.transform, "Arrow").transform;
        // The spinner's zone covers 180 degrees.
        spinner.zoneAngle = 180;
        foreach (GameObject g in new[] { quickTap.gameObject, slider, spin })
            g.SetActive(false);

        GameObject camera = Obj(s, "Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        camera.GetComponent<Camera>().orthographicSize = 5;
        camera.transform.position = new Vector3(0, 0, -10);
        Obj(camera.transform, "loading", typeof(LoadingIndicator));
        camera.AddComponent<VSDifficultLevel>();
        vs = camera.AddComponent<GameVSController>();
        // Only the quick tap game is offered, so the first round's mini game is fixed.
        vs.gamesArray = new[] { quickTap.gameObject };

        scene.SetActive(true);
    }

    static void Run(float seconds)
    {
        // Rounds up, so at least the given time passes; at 1/60 s a frame one second asks for 60
        // frames.
        EngineHost.RunFrames(Mathf.CeilToInt(seconds / EngineHost.FrameStep));
    }

    static bool PointsShown()
    {
        return Array.Exists(quickTap.pointsArray, p => p.activeInHierarchy);
    }

    // Taps every shown point; the draws of the attack that follows are seeded: no miss, no critic.
    static void TapPoints()
    {
        // Fails the test if no point shows within 600 frames.
        Assert.True(EngineHost.RunUntil(PointsShown, 600));
        foreach (GameObject point in quickTap.pointsArray)
            if (point.activeInHierarchy)
            {
                // Only the last point still shown reseeds, so the seed is set right before the tap
                // that ends the round.
                if (!Array.Exists(quickTap.pointsArray, p => p != point && p.activeInHierarchy))
                    Random.InitState(6);
                Tap(point.transform.position);
            }
    }

    static float Bar(string name)
    {
        // The bar's x scale, which the tests compare with life / 100.
        return GameObject.Find(name).GetComponent<VSLifeBarController>().bar.localScale.x;
    }

    [Fact]
    public void EachMiniGameAttacksWithItsEffectivenessTheCounterFollowsAndTheBarsShowTheLives()
    {
        // Enemy 1 against the first hero: easy. Hero power 20; defences 2 (enemy) and 8 (hero).
        OpenFight(1, false, 1);
        TapPoints();
        Assert.False(PointsShown());
        // Tapping every point gives the top effectiveness.
        Assert.Equal(1.5f, VSModel.ATTACK_EFFECTIVNESS_HERO);
        Run(2.1f);
        // 20 x 1.5 - 2 = 28, then the counter 20 x (2 - 1.5) - 8 = 2.
        Assert.Equal(72f, VSModel.LIFE_ENEMY);
        Assert.Equal(98f, VSModel.LIFE_HERO);
        Assert.Equal(0.72f, Bar("VS_enemyLifeBar"), 3);
        Assert.Equal(0.98f, Bar("VS_heroLifeBar"), 3);

        // The slider, stopped at once far from its zone: a miss.
        vs.gamesArray = new[] { slider };
        // The next round starts only after the attack and counter play out; waits up to 200 frames
        // for the slider.
        Assert.True(EngineHost.RunUntil(() => slider.activeSelf, 200));
        Run(0.6f);
        // After 0.6 s the pointer has barely left its start, so this stop lands outside the zone.
        Tap(Vector3.zero);
        // The popup may show either of its two texts, so both are accepted.
        Assert.True(GameObject.Find("MissTextContainer").transform.GetChild(0).gameObject.activeSelf
            || GameObject.Find("MissTextContainer").transform.GetChild(1).gameObject.activeSelf);
        Run(2.1f);
        Assert.Equal(72f, VSModel.LIFE_ENEMY);
        // The hero bar still tracks the hero's life after the enemy's counter, whatever that
        // dealt.
        Assert.Equal(VSModel.LIFE_HERO / 100f, Bar("VS_heroLifeBar"), 3);

        // The wheel, never stopped: at its time limit (5 s when easy) it hits with where the arrow
        // points, here off the zone: 0.5. 20 x 0.5 - 2 = 8.
        vs.gamesArray = new[] { spin };
        Assert.True(EngineHost.RunUntil(() => spin.activeSelf, 200));
        Run(0.5f);
        // Seeded before the time limit so the draws at the wheel's end are fixed.
        Random.InitState(6);
        Run(5.1f);
        Assert.Equal(0.5f, VSModel.ATTACK_EFFECTIVNESS_HERO);
        Run(2.1f);
        // 72 - 8 = 64.
        Assert.Equal(64f, VSModel.LIFE_ENEMY);
        Assert.Equal(0.64f, Bar("VS_enemyLifeBar"), 3);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AFirstFightGoesThroughItsTutorialsThenStarts()
    {
        // A hero with a super attack also gets the VS power tutorial, after the four others.
        OpenFight(1, false, 1, g =>
        {
            g.heroGameState.vsTutorialShownFirstTime = true;
            g.heroGameState.AddSlotSuperAttack(1);
        });
        // One frame lets the fight create its tutorial object.
        EngineHost.RunFrame();
        Transform tutorials = GameObject.Find("TutorialObject").transform;
        // Tutorials open one at a time in this order, each closed with its own button, and no
        // point shows while one is open.
        foreach (string name in new[] { "Tutorial3VSGameSpin", "Tutorial3VSPowerBar", "Tutorial3VSSlider", "Tutorial3VSTouchPoint", "Tutorial17VsPower" })
        {
            Run(1f);
            Assert.False(PointsShown());
            Assert.Equal(name + "(Clone)", tutorials.GetChild(0).name);
            Tap(tutorials.GetChild(0).Find("CloseButtonTutorial").position);
        }
        // All closed, the first round begins.
        Assert.Equal(0, tutorials.childCount);
        Assert.True(EngineHost.RunUntil(PointsShown, 600));
        Assert.Empty(EngineHost.Errors);
    }
    /// <summary>
    /// Reads the hero back from storage, so the asserts check what was saved, not just the
    /// in-memory state.
    /// </summary>
    static HeroGameState Saved()
    {
        return PlayerPrefsSerializer<HeroGameState.HeroSerializer>.Load("hero").hero;
    }

    [Fact]
    public void VSPowerSpendsASuperAttackAndWinsTheFight()
    {
        OpenFight(1, false, 1, g =>
        {
            g.heroGameState.AddSlotSuperAttack(1);
            g.heroGameState.vsPowerTutorialWasShown = true;
        });
        Assert.True(EngineHost.RunUntil(PointsShown, 600));

        vs.ButtonClick("BtnVSPower");
        // The super attack count drops from 1 to 0 and is saved at once on the click.
        Assert.Equal(0, Saved().superAttackCount);
        Run(1.1f);
        Assert.False(PointsShown());
        // The super attack alone empties the enemy's bar.
        Assert.Equal(0f, Bar("VS_enemyLifeBar"));
        // The enemy falls, the win text shows, and the run goes on.
        Run(3.6f);
        Assert.True(GameObject.Find("WinText/Text"));
        Assert.Equal(1, Saved().vsEnemiesKilled);
        Run(0.5f);
        // After a normal enemy the game returns to the runner.
        Assert.Equal("RunnerScene", game.NextLoadedScene);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void BeatingTheStageBossCompletesTheLevelWithItsRewardsAndLosingOffersResurrection()
    {
        // Level 9's boss (enemy 2) against the last hero state with all Extra Power levels, hit
        // once in the run: veryEasy, 36 x 1.5 = 54 a hit.
        OpenFight(2, true, 9, g =>
        {
            // With hero state 5 and Extra Power level 8, enemy 2 counts as veryEasy; two
            // full-effect hits of 54 beat its life.
            g.currentHeroState = 5;
            g.heroGameState.vsPowerLevel = 8;
            g.heroGameState.GetHit("Enemy");
        });
        TapPoints();
        Run(2.1f);
        TapPoints();
        Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<WinLevelReward>(), 600));
        // Score captured before the comic so the later check shows the comic and win dialog leave
        // it unchanged.
        float score = game.heroGameState.currentScore;
        Run(2f);
        Transform reward = Object.FindObjectOfType<WinLevelReward>().transform;
        Assert.True(reward.Find("LevelCompleted").gameObject.activeSelf);
        Assert.True(reward.Find("BestScore").gameObject.activeSelf);
        Assert.False(reward.Find("PerfectLevel").gameObject.activeSelf);

        // The last level of the stage: its comic, then the win dialog.
        Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<ComixFinal>(), 600));
        Run(0.1f);
        // Skipping the comic opens the win dialog.
        Tap(GameObject.Find("SkipBtnContainer").transform.position);
        Assert.True(GameObject.Find("GUI/WinDialog"));
        Assert.Equal(score, game.heroGameState.currentScore);
        // Index 8 is level 9, the array being zero-based.
        GameLevel level = PlayerPrefsSerializer<GameLevels>.Load("levels").gameLevelsArray[8];
        Assert.Equal(LevelStatuses.Completed, level.LevelStatus);
        Assert.Equal(score, level.bestScore);
        Assert.Equal(1, Saved().bossesKilled);
        Assert.Empty(EngineHost.Errors);

        // Enemy 3 against the first hero: hard. Never tapped, every round misses until the hero falls.
        OpenFight(3, false, 4);
        // Larger steps, so 2400 frames cover 120 s of fight.
        EngineHost.FrameStep = 0.05f;
        Assert.True(EngineHost.RunUntil(() => GameObject.Find("GUI/ResurrectionDialog"), 2400));
        Assert.True(VSModel.LIFE_HERO <= 0);
        // No round hits, so the enemy keeps its full 100.
        Assert.Equal(100f, VSModel.LIFE_ENEMY);
        Assert.Empty(EngineHost.Errors);
    }
}
