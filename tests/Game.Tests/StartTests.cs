/*
 * Launches the program once from an empty persistent data folder and checks it reaches the main
 * menu, keeping the single game manager it had during the splash level. It then resets the host
 * and checks that the settings, levels and hero records were saved, with one game start counted.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashGoesThroughTheLoadingLevelToTheMainMenuAndSavesTheProgress()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        PersistenceTests.DropGameEvents();
        EngineHost.Reset();
        GameManagerScript fromSplash = null;
        // Keeps only the first manager seen on any level load, since ?? leaves it alone
        // afterwards, so the later Same check shows the splash's manager survived into the main
        // menu.
        Action<string> onLoad = level => fromSplash = fromSplash ?? GameManagerScript.Instance;
        EngineHost.LevelLoaded += onLoad;
        bool reached = Program.Start();
        EngineHost.LevelLoaded -= onLoad;

        Assert.True(reached);
        Assert.Empty(EngineHost.Errors);
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
        Assert.True(fromSplash);
        Assert.Same(fromSplash, GameManagerScript.Instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameManagerScript>());

        // A new launch reads what the first one saved.
        EngineHost.Reset();
        Assert.NotNull(PlayerPrefsSerializer<Settings>.Load("settings"));
        Assert.NotNull(PlayerPrefsSerializer<GameLevels>.Load("levels"));
        Assert.Equal(1, PlayerPrefsSerializer<HeroGameState.HeroSerializer>.Load("hero").hero.gameStartsCounter);
    }
}
