/*
 * Drives whole runner levels through the scene that RunnerScene builds: each test opens a level,
 * advances it with Run, Press or raw frames, feeds contacts through Touch and Eat, and checks the
 * hero state, the GUI texts and what was saved to PlayerPrefs. Because OpenLevel replaces the
 * shared game, hero and runner fields, a test that opens a second level, as the chase part does,
 * looks every object up again afterwards. Every test but the last ends by asserting the host
 * recorded no errors; the last needs no scene and checks the menu's meat check on its own.
 */
using System;
using DinoRunner;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static RunnerScene;

public class RunnerTests
{
    /// <summary>
    /// Delivers a bonus as a pickup would: a new pickup receives the hero's collider through its
    /// trigger handler.
    /// </summary>
    static void Eat(BonusCollectScript.Bonuses bonus)
    {
        BonusCollectScript pickup = new GameObject("Bonus").AddComponent<BonusCollectScript>();
        pickup.bonus = bonus;
        pickup.SendMessage("OnTriggerEnter2D", hero.GetComponent<Collider2D>());
    }


    // ---- jobs

    [Fact]
    public void StandardLevelRunEatMeatHitRageFillsWinDialogAndSavedRewards()
    {
        // Run(2f) is about 40 frames of 0.05 s; in that time the hero must cover over 15 units and
        // gather some rage.
        OpenLevel(1, Model.GameStates.State_Standard);
        Run(2f);
        Assert.True(Hero.currentDistance > 15f && Hero.rageBarValue > 0.7f);

        // The hero attacks a small dino (the attack animation marks the bite) and eats it.
        GameObject dino = new GameObject("SmallDino", typeof(Animator), typeof(CircleCollider2D), typeof(Rigidbody2D));
        Obj(dino.transform, "GroundCheck");
        dino.AddComponent<EnemyRunnerController>();
        // Space is held while the hero is marked as attacking, the HeroHead collider reaches the
        // dino and the dino then touches the hero as an Enemy; the outcome expected is 20 meat and
        // a score of 10.
        EngineHost.SetKey(KeyCode.Space, true);
        Run(0.1f);
        hero.SendMessage("setIsAttack", 1);
        GameObject head = new GameObject("Head", typeof(CircleCollider2D));
        head.tag = "HeroHead";
        head.transform.SetParent(hero.transform);
        dino.SendMessage("OnTriggerEnter2D", head.GetComponent<Collider2D>());
        Touch(dino, "Enemy");
        hero.SendMessage("setIsAttack", 0);
        EngineHost.SetKey(KeyCode.Space, false);
        Assert.Equal(20, Hero.levelMeatsCollected);
        Assert.Equal(10f, Hero.currentScore);

        // A bone is a piece of meat; another small dino runs into the hero: a life is lost.
        Touch(new GameObject("Bone"), "BoneCollect");
        // The bone takes the meat from 20 to 21 and the hit drops lives to 2; the heart at index 1
        // is still on and the meat text shows the new count.
        Touch(new GameObject("SmallDino2"), "Enemy");
        Run(0.2f);
        Assert.Equal(21, Hero.levelMeatsCollected);
        Assert.Equal(2, Hero.currentLifePoints);
        Transform hearts = runner.transform.Find("UI/LifePoints");
        Assert.True(hearts.GetChild(1).gameObject.activeSelf);
        Assert.Equal("21", runner.transform.Find("UI/MeatText").GetComponent<TypogenicText>().Text);

        // Bones fill the rage bar; at full rage the end platform comes and the level is won.
        for (int i = 0; i < 30 && Hero.rageBarValue < 100f; i++)
            Touch(new GameObject("Bone"), "BoneCollect");
        // The bone loop is bounded at 30 so a bar that never fills ends it and fails here instead
        // of hanging. Twelve seconds of running bring the end platform; the win stops time, and 80
        // more frames let the dialog fill its score and teeth, two of them lit.
        Run(12f);
        Assert.Equal(100f, runner.transform.Find("UI/RageBar").GetComponent<BarScript>().CurrentValue);
        GameObject win = GameObject.Find("GUI/WinDialog");
        Assert.NotNull(win);
        Assert.Equal(0f, Time.timeScale);
        EngineHost.RunFrames(80);
        ScoreDialogScript score = win.GetComponentInChildren<ScoreDialogScript>();
        Assert.Equal("Score " + Hero.currentScore, score.scoreText.Text);
        Assert.Equal(2, Array.FindAll(score.teeths.GetComponentsInChildren<SpriteRenderer>(), t => t.sprite == score.toothOn).Length);

        // Level 1 is stored at index 0; its best score and time match the dialog, and two lit
        // teeth correspond to TwoCanine.
        DinoRunner.GameLevel saved = PlayerPrefsSerializer<GameLevels>.Load("levels").gameLevelsArray[0];
        Assert.Equal(LevelStatuses.Completed, saved.LevelStatus);
        Assert.Equal(Hero.currentScore, saved.bestScore);
        Assert.Equal(Constants.TimeToString(saved.bestTime), score.timeText.Text);
        Assert.Equal(LevelProgress.TwoCanine, saved.levelProgress);
        // The first completion's meat reward is shown and saved with the meat of the run.
        Transform completed = Camera.main.transform.Find("WinLevelReward/LevelCompleted");
        Assert.Equal(Constants.GetLevelFinishedMeatsBonus(1).ToString(), completed.Find("RewardValue").GetComponent<TypogenicText>().Text);
        int meat = PlayerPrefsSerializer<HeroGameState.HeroSerializer>.Load("hero").hero.currentMeatsCollected;
        Assert.Equal(Hero.currentMeatsCollected, meat);
        // The saved meat covers at least the run's meat plus the first-completion bonus for level
        // 1.
        Assert.True(meat >= Hero.levelMeatsCollected + Constants.GetLevelFinishedMeatsBonus(1));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void EscapeAndChaseBarFollowsSpeedAndHitsEmptyIsCaughtFullCatchesTheEnemy()
    {
        // Level 5 opened in escape mode; the run slider is the bar this test follows.
        OpenLevel(5, Model.GameStates.State_Escape);
        Slider bar = runner.transform.Find("UI/SliderRunner").GetComponent<Slider>();
        // The camera runs the opening by itself, then the player has the controls.
        Run(3f);
        Assert.True(bar.CurrentValue > 30f);

        float before = Hero.runBarValue;
        Touch(new GameObject("SmallDino"), "Enemy");
        // An enemy hit costs exactly 20 of the run bar.
        Assert.Equal(before - 20f, Hero.runBarValue);
        // Slowed down (the slow key), the bar empties: the enemy behind runs the hero down.
        EngineHost.SetKey(KeyCode.LeftArrow, true);
        // Six seconds with the slow key held empty the bar: the hero first goes to deadRun, and 20
        // s later to dead with the resurrection dialog open.
        Run(6f);
        EngineHost.SetKey(KeyCode.LeftArrow, false);
        Assert.Equal(0f, bar.CurrentValue);
        Assert.Equal(HeroGameState.HeroStates.deadRun, Hero.currentState);
        Run(20f);
        Assert.Equal(HeroGameState.HeroStates.dead, Hero.currentState);
        Assert.True(GameObject.Find("GUI/ResurrectionDialog"));

        // In a chase, kept at full speed, the hero fills the bar and the enemy ahead slows down
        // until it is caught: the fight starts.
        OpenLevel(5, Model.GameStates.State_Chase);
        bar = runner.transform.Find("UI/SliderRunner").GetComponent<Slider>();
        EnemyChasingController enemy = Object.FindObjectOfType<EnemyChasingController>();
        // The fight trigger is added to the chasing enemy and set as boss type 3, the values the
        // statics must carry at the end.
        VSCollisionTrigger fight = enemy.gameObject.AddComponent<VSCollisionTrigger>();
        fight.isBoss = true;
        fight.enemyType = 3;
        // 150 s at full speed fill the bar to 100 and set the win state; over the next 2 s the gap
        // to the enemy must shrink.
        Run(150f);
        Assert.Equal(100f, bar.CurrentValue);
        Assert.Equal(HeroGameState.HeroStates.win, Hero.currentState);
        float gap = enemy.transform.position.x - hero.transform.position.x;
        Run(2f);
        Assert.True(enemy.transform.position.x - hero.transform.position.x < gap);
        enemy.SendMessage("OnTriggerEnter2D", hero.GetComponent<Collider2D>());
        Assert.True(GameObject.Find("GUI/VSDialog"));
        // The VS dialog shows its claws and goes on, through the loading level, to the fight
        // with this enemy, a boss.
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "LoadScene", 120));
        Assert.Equal("VSScene", game.NextLoadedScene);
        // OpenLevel reset CURRENT_VS_ENEMY to 1, so the 3 here comes from this fight.
        Assert.Equal(3, GameManagerScript.CURRENT_VS_ENEMY);
        Assert.Equal(3, GameManagerScript.BOSS_VS);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void EndlessStagesChangeAsTheBarFillsAndGameOverSavesTheBestDistanceAndScore()
    {
        // The global mode is set to endless before the level opens, besides the spawner's own
        // mode.
        Model.GAME_STATE = Model.GameStates.State_Endless;
        OpenLevel(1, Model.GameStates.State_Endless);
        Run(3f);
        TypogenicText distance = runner.transform.Find("UI/DistanceObject/DistanceValue").GetComponent<TypogenicText>();
        // The distance text is the distance rounded to an even number: 37.3 / 2 = 18.65, rounded
        // to 19, times 2 gives 38.
        Assert.Equal((Mathf.Round(Hero.currentDistance / 2) * 2).ToString(), distance.Text);

        // Bones until the stage changes, bounded at 30: in endless mode a full rage bar moves
        // CurrentLevelNumber from 1 to 2 and empties the bar.
        for (int i = 0; i < 30 && GameManagerScript.CurrentLevelNumber == 1; i++)
            Touch(new GameObject("Bone"), "BoneCollect");
        Run(0.2f);
        Assert.Equal(2, GameManagerScript.CurrentLevelNumber);
        Assert.Equal(0f, Hero.rageBarValue);

        // Three enemy hits kill the hero; Continue on the resurrection dialog gives up, and 60
        // frames later the game over dialog shows the score.
        for (int i = 0; i < 3; i++)
            Touch(new GameObject("SmallDino"), "Enemy");
        Run(3f);
        GameObject resurrection = GameObject.Find("GUI/ResurrectionDialog");
        Assert.True(resurrection);
        runner.ButtonClick("BtnResDialogContinue");
        EngineHost.RunFrames(60);
        Assert.False(resurrection.activeSelf);
        ScoreDialogScript score = GameObject.Find("GUI/GameOverDialog").GetComponentInChildren<ScoreDialogScript>();
        Assert.Equal("Score " + Hero.currentScore, score.scoreText.Text);

        // The game over stores this run's distance and score as the endless bests.
        HeroGameState saved = PlayerPrefsSerializer<HeroGameState.HeroSerializer>.Load("hero").hero;
        Assert.Equal(Hero.currentDistance, saved.bestEndlessDistance);
        Assert.Equal(Hero.currentScore, saved.bestEndlessScore);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PowerUpsAndBonusesDoWhatTheySay()
    {
        // Level 12 with tough skin, time slow and double jump on and two indestructibility
        // charges, all set in the hero state before the scene reads it.
        OpenLevel(12, Model.GameStates.State_Standard, true, h =>
        {
            h.enableToughSkin();
            h.enableTimeSlow();
            h.enableDoubleJump();
            h.AddSlotIndestructibility(2);
        });
        // Tough skin is charged after 15 s and takes one hit.
        Run(16f);
        // Lives start at 3 here: the absorbed hit leaves them there, and the next one drops them
        // to 2.
        Touch(new GameObject("SmallDino"), "Enemy");
        Assert.Equal(3, Hero.currentLifePoints);
        Touch(new GameObject("SmallDino"), "Enemy");
        Assert.Equal(2, Hero.currentLifePoints);

        // Time slow, charged too, halves time for 10 game seconds.
        runner.ButtonClick("ButtonTimeSlow");
        Assert.Equal(0.5f, Time.timeScale);
        // Run counts passes of 0.05 s while the slow lasts 10 game seconds: 19 s at half speed is
        // 9.5 game seconds, still slowed; 1.1 s more reaches about 10.05, and the scale is back to
        // 1.
        Run(19f);
        Assert.Equal(0.5f, Time.timeScale);
        Run(1.1f);
        Assert.Equal(1f, Time.timeScale);

        // Indestructibility (its key) uses one charge and no hit counts.
        EngineHost.SetKey(KeyCode.Z, true);
        Run(0.1f);
        EngineHost.SetKey(KeyCode.Z, false);
        Touch(new GameObject("SmallDino"), "Enemy");
        Assert.Equal(1, Hero.indestructibilityCount);
        Assert.Equal(2, Hero.currentLifePoints);

        Eat(BonusCollectScript.Bonuses.LifePoint);
        Assert.Equal(3, Hero.currentLifePoints);
        Eat(BonusCollectScript.Bonuses.Magnet);
        Assert.True(Hero.isMagnetActive);
        // With the score booster on a bone is worth 2 meat; after 6.5 s the magnet is over and the
        // next bone adds 1, giving meat + 3.
        Eat(BonusCollectScript.Bonuses.ScoreBooster);
        int meat = Hero.levelMeatsCollected;
        Touch(new GameObject("Bone"), "BoneCollect");
        Assert.Equal(meat + 2, Hero.levelMeatsCollected);
        Run(6.5f);
        Assert.False(Hero.isMagnetActive);
        Touch(new GameObject("Bone"), "BoneCollect");
        Assert.Equal(meat + 3, Hero.levelMeatsCollected);

        Eat(BonusCollectScript.Bonuses.FearlessKiller);
        BonusIconScript icon = runner.GetComponentInChildren<BonusIconScript>();
        // The FearlessKiller icon shows sprite 2 of the five.
        Assert.Same(icon.sprites[2], icon.transform.Find("Symbol").GetComponent<SpriteRenderer>().sprite);
        // The sprinter's meat pattern: its start speeds the hero up.
        Eat(BonusCollectScript.Bonuses.UnbeatableSprinter);
        // A new start trigger is sent the hero's collider directly; after 1 s the hero runs at
        // about 15, within 0.5.
        new GameObject("Start").AddComponent<PatternsTrigger>().SendMessage("OnTriggerEnter2D", hero.GetComponent<Collider2D>());
        Run(1f);
        Assert.Equal(15f, hero.GetComponent<Rigidbody2D>().velocity.x, 0.5f);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheRunLaysGroundAheadOfTheHeroAsItGoes()
    {
        // Three rounds of 10 s; after each, the furthest active block under PlatformsRoot must lie
        // more than 4 units ahead of the hero.
        OpenLevel(1, Model.GameStates.State_Standard);
        Transform ground = GameObject.Find("PlatformsRoot").transform;
        for (int i = 0; i < 3; i++)
        {
            Run(10f);
            // Starting at float.MinValue keeps the assert failing if no block is active.
            float furthest = float.MinValue;
            foreach (Transform block in ground)
                if (block.gameObject.activeSelf) furthest = Mathf.Max(furthest, block.position.x);
            Assert.True(furthest > hero.transform.position.x + 4f);
        }
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheSprinterBonusLaysItsMeatPatternAheadAndSpeedsTheHeroUpInsideIt()
    {
        OpenLevel(1, Model.GameStates.State_Standard);
        // Eating the sprinter bonus lays its pattern: within 0.5 s the start line lies over 5
        // units ahead while the speed is still the normal 10.
        Run(10f);
        Eat(BonusCollectScript.Bonuses.UnbeatableSprinter);
        Run(0.5f);
        PatternsTrigger[] lines = Object.FindObjectsOfType<PatternsTrigger>();
        PatternsTrigger start = Array.Find(lines, l => l.type == PatternsTrigger.TriggersPatternTypes.startCollect);
        PatternsTrigger stop = Array.Find(lines, l => l.type == PatternsTrigger.TriggersPatternTypes.stopCollect);
        Assert.True(start.transform.position.x > hero.transform.position.x + 5f);
        Rigidbody2D body = hero.GetComponent<Rigidbody2D>();
        Assert.Equal(10f, body.velocity.x, 0.5f);

        // Steps of 0.1 s until the hero passes the start line, which Run triggers as the hero
        // crosses it; inside the pattern the speed is 15, and after the stop line it falls back to
        // 10, each within 0.5.
        while (hero.transform.position.x < start.transform.position.x)
            Run(0.1f);
        Run(1f);
        Assert.True(hero.transform.position.x < stop.transform.position.x);
        Assert.Equal(15f, body.velocity.x, 0.5f);
        while (hero.transform.position.x < stop.transform.position.x)
            Run(0.1f);
        Run(1f);
        Assert.Equal(10f, body.velocity.x, 0.5f);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void DeathOpensTheResurrectionDialogExtraLifeResumesUnpaidRescueDoesNotContinueShowsTheScore()
    {
        // One extra life in stock; a bone and then three hits kill the hero, and after 2.5 s the
        // dialog is up over stopped time, reporting 1 extra life left.
        OpenLevel(1, Model.GameStates.State_Standard, true, h => h.AddSlotExtraLife(1));
        Run(2f);
        Touch(new GameObject("Bone"), "BoneCollect");
        for (int i = 0; i < 3; i++)
            Touch(new GameObject("SmallDino"), "Enemy");
        Run(2.5f);
        GameObject dialog = GameObject.Find("GUI/ResurrectionDialog");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("EXTRA LIFE\n1 LEFT", dialog.transform.Find("heart/CountText").GetComponent<TypogenicText>().Text);

        // Spending the extra life closes the dialog, restores 3 lives and normal time and puts the
        // hero back at the standard start x, while the distance keeps growing past 30.
        runner.ButtonClick("BtnResDialogExtraLife");
        Assert.False(dialog.activeSelf);
        Assert.Equal(0, Hero.extraLifeCount);
        Assert.Equal(3, Hero.currentLifePoints);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Constants.heroStandardInitialPosition.x, hero.transform.position.x);
        Run(2f);
        Assert.True(Hero.currentDistance > 30f);

        // Lava kills again; with no extra life left the resurrection button shows, but clicking it
        // unpaid keeps the dialog open and the hero dead.
        Touch(new GameObject("Lava"), "Lava");
        Run(2.5f);
        Assert.True(dialog.activeSelf);
        Assert.True(dialog.transform.Find("BtnResDialogResurrection").gameObject.activeSelf);
        runner.ButtonClick("BtnResDialogResurrection");
        EngineHost.RunFrames(3);
        Assert.True(dialog.activeSelf);
        Assert.Equal(HeroGameState.HeroStates.dead, Hero.currentState);

        // Continue closes the dialog; the game over score is at least 10, and the thigh text
        // counts the one bone eaten.
        runner.ButtonClick("BtnResDialogContinue");
        EngineHost.RunFrames(60);
        Assert.False(dialog.activeSelf);
        ScoreDialogScript score = GameObject.Find("GUI/GameOverDialog").GetComponentInChildren<ScoreDialogScript>();
        Assert.Equal("Score " + Mathf.Max(10, Hero.currentScore), score.scoreText.Text);
        Assert.Equal("1", score.thighText.Text);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void FirstRunControlsDialogThenPauseSettingsSavedOnOk()
    {
        // The first run opens the controls dialog over a frozen game.
        OpenLevel(1, Model.GameStates.State_Standard, false);
        ControlsSwitchDialog dialog = Object.FindObjectOfType<ControlsSwitchDialog>();
        Assert.True(dialog);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(hero.activeSelf);

        // Screen-click mode, and W for jumping: its key slot is clicked, then W is pressed.
        dialog.OnButtonClickEvent("ScreenClick");
        dialog.transform.Find("Key0").SendMessage("OnMouseDown");
        EngineHost.SetKey(KeyCode.W, true);
        EngineHost.RunFrame();
        EngineHost.SetKey(KeyCode.W, false);
        Assert.Equal(KeyCode.W, game.settings.GetControlKeyCode(Settings.ControlsNames.Jump));
        Assert.False(dialog.transform.Find("Key0").GetComponent<SpriteRenderer>().enabled);
        // Back closes the dialog and the run starts.
        EngineHost.SetKey(KeyCode.Escape, true);
        EngineHost.RunFrame();
        EngineHost.SetKey(KeyCode.Escape, false);
        EngineHost.RunFrames(2);
        Assert.False(dialog);
        Assert.True(hero.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Settings.ControlsModes.ScreenClick, PlayerPrefsSerializer<Settings>.Load("settings").controlsMode);
        Assert.False(runner.ControlButtons.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(runner.ControlButtons.transform.GetChild(2).gameObject.activeSelf);

        // Pause stops time; Settings opens over it, OK saves the changed music volume and closes
        // it, and Resume restarts time.
        runner.ButtonClick("ButtonPause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameObject.Find("GUI/PauseDialog"));
        runner.ButtonClick("Settings");
        Assert.True(GameObject.Find("GUI/SettingsDialog"));
        game.settings.MusicVolume = 0.2f;
        runner.ButtonClick("OKSettings");
        Assert.Equal(0.2f, PlayerPrefsSerializer<Settings>.Load("settings").MusicVolume);
        Assert.False(GameObject.Find("GUI/SettingsDialog"));
        runner.ButtonClick("ResumeGame");
        Assert.False(GameObject.Find("GUI/PauseDialog"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// The key is down for one frame and released after it; the release takes effect on the next
    /// frame that runs.
    /// </summary>
    static void Press(KeyCode key)
    {
        EngineHost.SetKey(key, true);
        EngineHost.RunFrame();
        EngineHost.SetKey(key, false);
    }

    [Fact]
    public void TheHeroSwitchedOffMidJumpJumpsAndSlamsDownAgainWhenBack()
    {
        OpenLevel(1, Model.GameStates.State_Standard);
        Run(1f);
        Rigidbody2D body = hero.GetComponent<Rigidbody2D>();
        // A jump, a slam down in the air, and the hero is switched off and on before either ends.
        Press(KeyCode.UpArrow);
        Press(KeyCode.DownArrow);
        hero.SetActive(false);
        hero.SetActive(true);
        EngineHost.RunFrames(2);
        Press(KeyCode.UpArrow);
        Assert.True(body.velocity.y > 0f);
        Press(KeyCode.DownArrow);
        Assert.True(body.velocity.y < 0f);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ALevelsCrouchLessonEndsWhenTheFingerSlidesOffTheButtonBeforeLifting()
    {
        // The crouch lesson prefab is loaded from Resources and handed to the spawner, and the
        // hero stays off while it runs.
        OpenLevel(1, Model.GameStates.State_Standard, tutorial: Resources.Load<GameObject>("TutorialsPrefab/TutorialCrouch"));
        GameObject lesson = GameObject.Find("TutorialCrouch(Clone)");
        Assert.False(hero.activeSelf);
        // The crouch button is pressed, the finger slides off it and lifts: the lesson ends a while
        // later and the run starts.
        Vector3 button = lesson.transform.position + new Vector3(5, -3), off = button - Vector3.right * 3;
        EngineHost.SetMouse(ScreenPoint(button), true);
        EngineHost.RunFrame();
        EngineHost.SetMouse(ScreenPoint(off), true);
        EngineHost.RunFrame();
        EngineHost.SetMouse(ScreenPoint(off), false);
        Run(3.5f);
        Assert.False(lesson.activeSelf);
        Assert.True(hero.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheMenuMarksTheCaveWhenTheMeatBuysTheNextAbilityLevelOrAnItem()
    {
        // Only the hero state of a first launch is needed: 199 meat buys nothing and 200 does, so
        // the cheapest thing then costs 200.
        HeroGameState hero = PersistenceTests.FirstLaunch().heroGameState;
        hero.AddSlotMeats(199);
        Assert.False(new EnoughMeatsToBuy().checkForAll());
        hero.AddSlotMeats(1);
        Assert.True(new EnoughMeatsToBuy().checkForAll());
        // Every ability at its last level: the cheapest left is an item, at 2000.
        hero.magnetLevel = hero.scoreBoosterLevel = hero.vsPowerLevel = hero.fearlessKillerLevel = hero.unbeatableSprinterLevel = 8;
        Assert.False(new EnoughMeatsToBuy().checkForAll());
        hero.AddSlotMeats(1800);
        Assert.True(new EnoughMeatsToBuy().checkForAll());
    }
}
