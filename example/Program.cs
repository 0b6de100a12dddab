// The start: plays Unity's part of opening the first scene (the splash screen), then runs frames
// until the game has gone through the loading level to the main menu.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        EngineHost.LevelLoaded += level => Console.WriteLine("level loaded: " + level);
        bool reached = Start();
        GameManagerScript game = GameManagerScript.Instance;
        int unlocked = 0;
        foreach (DinoRunner.GameLevel level in game.gameLevels.gameLevelsArray)
        {
            if (level.LevelStatus != DinoRunner.LevelStatuses.Locked)
            {
                unlocked++;
            }
        }
        Console.WriteLine("meat: " + game.heroGameState.currentMeatsCollected + ", unlocked levels: " + unlocked +
            ", game starts: " + game.heroGameState.gameStartsCounter);
        return reached ? 0 : 1;
    }

    /// <summary>
    /// Opens the splash scene, ends its animation and runs frames until MainMenuScene is loaded.
    /// </summary>
    public static bool Start()
    {
        EngineHost.LevelLoaded += BuildLoadingLevel;
        EngineHost.SetLoadedLevel("SplashScreen");

        BuildCamera();
        new GameObject("SplashImage").AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Splash/SplashImage");
        GameObject fader = new GameObject("ScreenFader");
        fader.tag = "fader";
        fader.AddComponent<ScreenFaderController>().fadeSprite = fader.AddComponent<SpriteRenderer>();

        // Inactive until its prefab field is set, as a scene object is before its Awake.
        GameObject splash = new GameObject("SplashScreen");
        splash.SetActive(false);
        splash.AddComponent<Animator>().enabled = false;
        splash.AddComponent<SplashScreenController>().gameManagerPrefab = Resources.Load<GameObject>("GameManager");
        splash.AddComponent<SplashScreenBinariesManager>();
        splash.SetActive(true);

        EngineHost.RunFrames(60);
        splash.SendMessage("endSplashScreen");
        bool reached = EngineHost.RunUntil(() => Application.loadedLevelName == "MainMenuScene", 600);
        EngineHost.LevelLoaded -= BuildLoadingLevel;
        return reached;
    }

    static void BuildCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }

    static void BuildLoadingLevel(string level)
    {
        if (level == "LoadScene")
        {
            BuildCamera();
            new GameObject("LoadAsyncController").AddComponent<LoadAsyncController>();
            new GameObject("Tip").AddComponent<TipGenerator>();
        }
    }
}
