/*
 * Checks how winning a story level updates the level's saved record and the hero's rewards, and
 * when an achievement prize starts waiting to be claimed. Each test starts from the state
 * PersistenceTests.FirstLaunch returns. The two level tests go through PlayLevel, which picks the
 * level and plays meats into the hero before the test calls Win with a finishing time.
 */
using DinoRunner;
using Xunit;

public class HeroProgressTests
{
    /// <summary>
    /// Selects the level only through the static GameManagerScript.CurrentLevelNumber, resets the
    /// hero's run with ResetLevel, then calls collectMeats once per meat; with meats at zero or
    /// below the loop does not run. The same hero object is returned, so one game can play several
    /// runs in a row.
    /// </summary>
    static HeroGameState PlayLevel(GameManagerScript game, int level, int meats)
    {
        GameManagerScript.CurrentLevelNumber = level;
        HeroGameState hero = game.heroGameState;
        hero.ResetLevel();
        for (int i = 0; i < meats; i++)
            hero.collectMeats();
        return hero;
    }

    [Fact]
    public void WinningTheLastLevelOfAStageGivesTeethRecordsAndItsUnlocks()
    {
        GameManagerScript game = PersistenceTests.FirstLaunch();
        // Level 9: score limit 1900, time limit 68 s. 30 meats (300) and the full time bonus
        // (1000) reach 60% of the limit.
        HeroGameState hero = PlayLevel(game, 9, 30);

        ScoreInfo info = hero.Win(60f);

        // The array is zero-based, so index 8 holds level 9.
        GameLevel level = game.gameLevels.gameLevelsArray[8];
        Assert.True(info.completed && info.bestScore && info.perfect);
        // A progress of 2 goes with the TwoCanine record asserted below.
        Assert.Equal(2, info.progress);
        Assert.Equal(LevelStatuses.Completed, level.LevelStatus);
        Assert.Equal(LevelProgress.TwoCanine, level.levelProgress);
        Assert.Equal(1300f, level.bestScore);
        Assert.Equal(60f, level.bestTime);
        Assert.True(level.perfectLevel);
        Assert.Equal(HeroGameState.PowerUpState.limited, hero.timeSlowState);
        // These counters come from the stage's unlocks and the finished-level counts; the next
        // test checks that a second win does not raise them again.
        Assert.Equal(3, hero.timeSlowCount);
        Assert.Equal(4, hero.initialLifePoints);
        Assert.True(hero.newDinoUnlocked);
        Assert.Equal(1, hero.levelsFinished);
        Assert.Equal(1, hero.fastFinishedLevels);
    }

    [Fact]
    public void AWorseReplayKeepsTheBestScoreAndTeethButTakesTheBetterTime()
    {
        GameManagerScript game = PersistenceTests.FirstLaunch();
        // The first run sets the 1300-point record that the worse replay is measured against.
        PlayLevel(game, 9, 30).Win(60f);
        HeroGameState hero = PlayLevel(game, 9, 10);
        // A hit during the replay, on top of only 10 meats (100 points), keeps this run below the
        // record.
        hero.GetHit("Enemy");

        // Finished in 50 s, 10 s faster than the first run's 60 s, so only the time record may
        // change.
        ScoreInfo info = hero.Win(50f);

        GameLevel level = game.gameLevels.gameLevelsArray[8];
        // None of the first-win flags come back: the level was already completed, and 1300 stays
        // the best score.
        Assert.False(info.completed || info.bestScore || info.perfect);
        Assert.Equal(LevelProgress.TwoCanine, level.levelProgress);
        Assert.Equal(1300f, level.bestScore);
        Assert.Equal(50f, level.bestTime);
        Assert.Equal(3, hero.timeSlowCount);
        Assert.Equal(4, hero.initialLifePoints);
        // Unchanged from the first win, so finishing the same level again is not counted twice.
        Assert.Equal(1, hero.levelsFinished);
        Assert.Equal(1, hero.fastFinishedLevels);
    }

    [Fact]
    public void AnAchievementPrizeWaitsOnceItsGoalIsReachedUntilClaimed()
    {
        GameManagerScript game = PersistenceTests.FirstLaunch();
        AchievementData achievements = game.achievementsData;
        // Nothing is waiting on a new launch.
        Assert.False(achievements.anyPrizeToObtain());

        // 500 slot meats are enough for exactly one achievement, so the list of unlocked ones
        // holds a single entry.
        game.heroGameState.AddSlotMeats(500);

        Assert.True(achievements.anyPrizeToObtain());
        Achievement reached = Assert.Single(achievements.getListWithUnlockedAchievements());
        Assert.Equal("Meat eater I", reached.title);
        // Marking the prize obtained is enough to clear the waiting state; no other call is
        // needed.
        reached.Obtained = true;
        Assert.False(achievements.anyPrizeToObtain());
    }
}
