/*
 * Drives the scores screen through a simulated relaunch and checks its achievement and highscore
 * tables. OpenScores plays a first session through a callback, saves it, resets the engine and
 * builds the ScoresScene by hand, so every test sees the state the game restores from storage.
 * Saved prefs survive EngineHost.Reset, as the loads after the reset in the first test show.
 * TapFirstRow feeds a touch begin and end at the first row's place, and Text reads a labelled
 * child of a row. Both tests end by asserting the host logged no errors.
 */
using System;
using System.Linq;
using DinoRunner;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static RunnerScene;

public class ScoresTests
{
    // A first launch; what the player has done is saved; then a new launch opens the ScoresScene as
    // Unity would load it, whose controller makes the GameManager.
    static void OpenScores(Action<GameManagerScript> played)
    {
        GameManagerScript first = PersistenceTests.FirstLaunch();
        played(first);
        first.SaveGame();

        // Only live engine state is dropped here; the save made just above stays for the new
        // launch to read.
        EngineHost.Reset();
        EngineHost.SetLoadedLevel("ScoresScene");
        GameObject scene = new GameObject("ScoresScene");
        // The scene is built inactive so no component runs before every reference below is wired;
        // activating it at the end starts them together.
        scene.SetActive(false);
        Transform s = scene.transform;
        ScoreController scores = Obj(s, "ScoreController", typeof(ScoreController)).GetComponent<ScoreController>();
        scores.gameManagerPrefab = Resources.Load<GameObject>(GameManagerScript.PREFAB_PATH);
        scores.indicator = Obj(s, "loading", typeof(SpriteRenderer), typeof(LoadingIndicator)).GetComponent<LoadingIndicator>();
        Obj(s, "Main Camera", typeof(Camera)).tag = "MainCamera";
        Obj(s, "ScreenFader", typeof(ScreenFaderController));
        TableSlider slider = Obj(s, "highscores_region", typeof(Animator), typeof(TableSlider)).GetComponent<TableSlider>();
        GameObject achievements = Obj(s, "achievements", typeof(Animator), typeof(TableAnimator));
        slider.achievementsAnimator = achievements.GetComponent<TableAnimator>();
        GameObject table = Obj(achievements.transform, "table");
        table.SetActive(false);
        scores.achievementsObj = slider.achievements = table.AddComponent<AchievementsTableGenerator>();
        scores.highscoreObj = Obj(s, "highscores", typeof(HighscoreTableGenerator)).GetComponent<HighscoreTableGenerator>();
        scores.leaderboardObj = Obj(s, "leaderboard", typeof(LeaderboardTableGenerator)).GetComponent<LeaderboardTableGenerator>();
        scene.SetActive(true);
        // Two frames let the controller create the GameManager from its prefab and fill the
        // tables.
        EngineHost.RunFrames(2);
    }

    static string Text(Component row, string path)
    {
        // Find returns null for a wrong path, so a mistyped path fails here with a
        // NullReferenceException rather than a wrong value.
        return row.transform.Find(path).GetComponent<Text>().text;
    }

    // A tap on the first row's place (y 3.5 in the world: 918 px up a 1080 px screen).
    static void TapFirstRow()
    {
        Vector2 place = new Vector2(960, 918);
        // The touch begins and runs one frame before it ends, so the row sees a separate press and
        // release; the 20 frames after let the claim settle.
        EngineHost.SetTouches(new Touch(TouchPhase.Began, place));
        EngineHost.RunFrame();
        EngineHost.SetTouches(new Touch(TouchPhase.Ended, place));
        EngineHost.RunFrames(20);
    }

    [Fact]
    public void AReachedGoalOffersItsPrizeOnceClaimedItIsPaidSavedAndTheRowShowsComplete()
    {
        // 10000 meat passes all three meat ranks, so each rank has a prize waiting.
        OpenScores(game => game.heroGameState.collectMeats(10000));
        GameManagerScript game = GameManagerScript.Instance;
        AchievementRow meat = Object.FindObjectsOfType<AchievementRow>().Single(row => row.title.StartsWith("Meat"));
        Assert.Equal("Meat eater I", Text(meat, "name_canvas/TITLE"));
        Assert.True(meat.transform.Find("bar/GetPrize").gameObject.activeSelf);

        // Each rank's prize is tapped in turn: 100, 250 and 500 meat.
        foreach (string title in new[] { "Meat eater I", "Meat eater II", "Meat eater III" })
        {
            // The row is looked up again each pass, so the title checked is its current rank after
            // the previous claim.
            meat = Object.FindObjectsOfType<AchievementRow>().Single(row => row.title.StartsWith("Meat"));
            Assert.Equal(title, meat.title);
            TapFirstRow();
        }
        // 10000 collected plus prizes of 100 + 250 + 500 gives 10850.
        Assert.Equal(10850, game.heroGameState.currentMeatsCollected);
        meat = Object.FindObjectsOfType<AchievementRow>().Single(row => row.title.StartsWith("Meat"));
        Assert.Equal("Meat eater III", meat.title);
        Assert.True(meat.transform.Find("bar/Complete").gameObject.activeSelf);
        Assert.False(meat.transform.Find("bar/GetPrize").gameObject.activeSelf);

        // A tap on a complete row pays nothing more.
        TapFirstRow();
        Assert.Equal(10850, game.heroGameState.currentMeatsCollected);
        // Reset drops the live objects, so the loads below read only what was saved.
        EngineHost.Reset();
        Assert.All(PlayerPrefsSerializer<AchievementData.Serializer>.Load("achievements").structure.Take(3), a => Assert.True(a.Obtained));
        Assert.Equal(10850, PlayerPrefsSerializer<HeroGameState.HeroSerializer>.Load("hero").hero.currentMeatsCollected);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheHighscoreTableHasARowForEachCompletedLevelWithItsBestScoreTimeAndFangs()
    {
        OpenScores(game =>
        {
            GameLevel[] levels = game.gameLevels.gameLevelsArray;
            for (int i = 0; i < 3; i++)
            {
                // Levels 1 to 3 get scores 1000 to 3000, times 60 to 62 s and progress 1 to 3;
                // level 4 is open but not completed, so it must get no row.
                levels[i].LevelStatus = LevelStatuses.Completed;
                levels[i].bestScore = 1000 * (i + 1);
                levels[i].bestTime = 60 + i;
                levels[i].levelProgress = (LevelProgress)(i + 1);
            }
            levels[3].LevelStatus = LevelStatuses.Unlocked;
        });
        HighscoreRow[] rows = Object.FindObjectOfType<HighscoreTableGenerator>().GetComponentsInChildren<HighscoreRow>();
        Assert.Equal(new[] { "LV 1", "LV 2", "LV 3" }, rows.Select(row => Text(row, "level_canvas/lvl")));
        Assert.Equal(new[] { "1000", "2000", "3000" }, rows.Select(row => Text(row, "level_canvas/points")));
        // The best time is shown as minutes and seconds: 60 s is "01:00" and 62 s is "01:02".
        Assert.Equal(new[] { "01:00", "01:01", "01:02" }, rows.Select(row => Text(row, "level_canvas/time")));
        Fangs fangs = rows[0].GetComponentInChildren<Fangs>();
        // The fangs drawn with the done sprite in each row match that level's progress: 1, 2 and
        // 3.
        Assert.Equal(new[] { 1, 2, 3 }, rows.Select(row => row.GetComponentsInChildren<SpriteRenderer>().Count(fang => fang.sprite == fangs.doneSprite)));
        Assert.Empty(EngineHost.Errors);
    }
}
