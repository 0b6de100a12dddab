/*
 * Drives the outro's ending from two public hooks: one tells the main camera's OutroGameController
 * to start the credits, and the other starts the music at the saved volume. The music also starts
 * timers that fade the screen to black at 77 s and show a red to-be-continued text at 80 s. A 0.1
 * s poll then loads the main menu once the track stops.
 */
using UnityEngine;
using System.Collections;

public class IceCrackController : MonoBehaviour {

    OutroGameController outroController;
    AudioSource audioSource;

    void Start()
    {
        outroController = Camera.main.GetComponent<OutroGameController>();
        audioSource = GetComponent<AudioSource>();
    }

    public void AnimatorStartCredits()
    {
        outroController.StartCredits();
    }

    public void AnimatorPlayMusic()
    {        
        audioSource.volume = GameManagerScript.Instance.settings.MusicVolume;
        audioSource.Play();

        StartCoroutine(CheckIsAudioPlaying());

        StartCoroutine(FadeScreen(77));
        StartCoroutine(ToBeContinued(80));
    }

    IEnumerator FadeScreen(float wait)
    {
        yield return new WaitForSeconds(wait);
        FindObjectOfType<ScreenFaderController>().fadeToColor(0, 0, 0, 1);
    }

    IEnumerator ToBeContinued(float wait)
    {
        yield return new WaitForSeconds(wait);
        GameObject.Find("ToBeContinuedText").GetComponent<TypogenicText>().setColor(new Color(0.86f, 0f, 0f, 0.8f));
    }

    IEnumerator CheckIsAudioPlaying()
    {
        yield return new WaitForSeconds(0.1f);
        if(!audioSource.isPlaying)
        {
            // When the player came from the main menu, the recorded previous scene is rewritten to
            // IntroGameScene before returning there.
            if(GameManagerScript.Instance.previouslyLoadedScene == "MainMenuScene")
            {
                GameManagerScript.Instance.previouslyLoadedScene = "IntroGameScene";
            }
            FindObjectOfType<ScreenFaderController>().goToNextScene("MainMenuScene");
        }
        else
        {
            StartCoroutine((CheckIsAudioPlaying()));
        }
    }
}
