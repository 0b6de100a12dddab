/*
 * Skip button for the intro. On the first click it lets the device sleep again and sends the fader
 * to the same scene IntroController.playNextScene picks.
 */
using UnityEngine;

public class SkipScript : MonoBehaviour
{
    private ScreenFaderController screenFader;
    public bool clicked = false;

    void Start ()
    {
        screenFader = FindObjectOfType<ScreenFaderController>();
    }

    /// <summary>
    /// OnMouseDown needs a collider on this object.
    /// </summary>
    void OnMouseDown()
    {
            // clicked blocks repeat clicks. IntroController.playNextScene also sets it, so a skip
            // after the intro ends does nothing.
            if (clicked == false)
            {
                clicked = true;
                Screen.sleepTimeout = -2;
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
}
