/*
 * Starts the intro scene and picks the scene that follows it. Awake creates the game manager if
 * none exists, stops its music and keeps the screen awake. playNextScene hands the chosen scene to
 * the screen fader.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroController : MonoBehaviour {
    public GameObject gameManagerPrefab;
    private ScreenFaderController screenFader;

    void Awake () {
        if(!GameManagerScript.Instance)
        {
            // The next line reads Instance right away, so the new object's setup must have set it.
            Instantiate(gameManagerPrefab);
        }
        GameManagerScript.Instance.StopMusic();
        // -1 is SleepTimeout.NeverSleep; -2 below is SleepTimeout.SystemSetting, which restores
        // the system setting.
        Screen.sleepTimeout = -1;
    }

    public void playNextScene()
    {
        Screen.sleepTimeout = -2;
        // Marking the skip button as used stops it from starting a second scene load.
        FindObjectOfType<SkipScript>().clicked = true;
        screenFader = FindObjectOfType<ScreenFaderController>();
        // An opened media flag leads to the main menu; both remaining branches lead to the runner
        // scene.
        if (GameManagerScript.Instance.isMediaOpened)
        {
            screenFader.goToNextScene("MainMenuScene");
        }
        else if (GameManagerScript.Instance.previouslyLoadedScene == "MainMenuScene")
        {
            screenFader.goToNextScene("RunnerScene");
        }
        else
        {
            screenFader.goToNextScene("RunnerScene");
        }
        GameManagerScript.Instance.previouslyLoadedScene = "IntroGameScene";
    }
}
