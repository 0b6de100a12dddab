/*
 * Checks what the game saves and loads across launches. Launch imitates a new process on the same
 * device: it drops static event handlers, resets the engine host and instantiates the GameManager
 * prefab. FirstLaunch also points the persistent data path at a new temporary directory, so
 * nothing saved earlier is found. The tests read the PlayerPrefsSerializer entries "hero",
 * "levels", "settings", "achievements" and "missions", then launch again to see what is loaded
 * back.
 */
using System;
using System.IO;
using System.Reflection;
using DinoRunner;
using UnityEngine;
using Xunit;

public class PersistenceTests
{
    // A new launch of the game on the same device: a new process, and the GameManager prefab as the
    // game loads it.
    internal static GameManagerScript Launch()
    {
        DropGameEvents();
        EngineHost.Reset();
        // The prefab path comes from GameManagerScript itself, so the game and this test load the
        // same prefab.
        GameObject prefab = Resources.Load<GameObject>(GameManagerScript.PREFAB_PATH);
        return UnityEngine.Object.Instantiate(prefab).GetComponent<GameManagerScript>();
    }

    // The game's static events outlive EngineHost.Reset() and every missions manager subscribes to
    // them: a new process has none of the handlers of earlier launches.
    internal static void DropGameEvents()
    {
        // Every static non-public field of a delegate type on these two types is set to null. This
        // covers the hidden backing fields of field-like static events; public static delegate
        // fields are not touched.
        foreach (Type type in new[] { typeof(HeroGameState), typeof(GameManagerScript) })
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                    field.SetValue(null, null);
    }

    internal static GameManagerScript FirstLaunch()
    {
        // A fresh directory means no saved data exists yet. Calling Launch alone afterwards keeps
        // the same directory, so its saves are found.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        return Launch();
    }

    [Fact]
    public void FirstLaunchSavesTheStartingProgressAndTheNextLaunchLoadsWhatWasSaved()
    {
        GameManagerScript game = FirstLaunch();

        Assert.Equal(1, PlayerPrefsSerializer<HeroGameState.HeroSerializer>.Load("hero").hero.gameStartsCounter);
        DinoRunner.GameLevel[] savedLevels = PlayerPrefsSerializer<GameLevels>.Load("levels").gameLevelsArray;
        // All 45 levels are saved, with only the first one unlocked.
        Assert.Equal(45, savedLevels.Length);
        Assert.Equal(LevelStatuses.Unlocked, savedLevels[0].LevelStatus);
        Assert.Equal(LevelStatuses.Locked, savedLevels[1].LevelStatus);
        Assert.Equal(0.5f, PlayerPrefsSerializer<Settings>.Load("settings").MusicVolume);
        Assert.Equal(30, PlayerPrefsSerializer<AchievementData.Serializer>.Load("achievements").structure.Count);

        game.heroGameState.AddSlotMeats(250);
        game.gameLevels.gameLevelsArray[0].LevelStatus = LevelStatuses.Completed;
        game.settings.MusicVolume = 0.2f;
        game.SaveSettings();
        game.SaveGame();
        // A scene reload that makes a second manager leaves the saved progress alone.
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>(GameManagerScript.PREFAB_PATH));
        // The counter stays at 1, so the second manager did not count a new start.
        Assert.Equal(1, PlayerPrefsSerializer<HeroGameState.HeroSerializer>.Load("hero").hero.gameStartsCounter);

        GameManagerScript next = Launch();
        Assert.NotSame(game, next);
        Assert.Equal(250, next.heroGameState.currentMeatsCollected);
        // The real next launch raises the counter from 1 to 2.
        Assert.Equal(2, next.heroGameState.gameStartsCounter);
        Assert.Equal(LevelStatuses.Completed, next.gameLevels.gameLevelsArray[0].LevelStatus);
        Assert.Equal(0.2f, next.settings.MusicVolume);
    }

    [Fact]
    public void MissionsComeFromTheXmlAndTheirProgressIsSavedUnderMissions()
    {
        GameManagerScript game = FirstLaunch();
        game.InitMissionsManager();
        MissionsData model = game.missionsManager.MissionsModel;
        // The 24 missions come from the XML; the first three are the active ones.
        Assert.Equal(24, model.MissionsXML.Length);
        Assert.Equal(new[] { "Collect 50 meats", "Run 1000 meters", "Score 2000 points" },
            model.activeMissions.ConvertAll(m => m.Description));

        game.heroGameState.collectMeats(5);
        game.SaveMission();

        Mission saved = PlayerPrefsSerializer<MissionsData.MissionSerializer>.Load("missions").missionData.activeMissions[0];
        // Collecting 5 meats shows up as progress 5 on the first active mission once saved.
        Assert.Equal(5f, saved.ProgressValue);
        Assert.Equal(Mission.MissionStates.active, saved.MissionState);
    }
}
