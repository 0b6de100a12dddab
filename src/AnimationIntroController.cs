/*
 * Runs the intro's effects: showing and hiding the roar objects by sending them "unhide" and
 * "hide", shaking the camera, vibrating the device, playing music, blacking out the screen and
 * asking the camera to play the next scene. The timed sequences are chains of Invoke calls: a
 * counter picks the current step, and each step schedules the next.
 */
using UnityEngine;

public class AnimationIntroController : MonoBehaviour {
    public GameObject roar1;
    private int roarStep = 0;
    private Camera mainCamera;
    private GameManagerScript gameManager;
    private int vibCounter;
    private AudioSource audioSource;

    void Start () {
        mainCamera = Camera.main;
        gameManager = GameManagerScript.Instance;
        audioSource = GetComponent<AudioSource>();
    }

    public void endAnimation()
    {
        // Finds the camera by object name and sends it playNextScene, which IntroController
        // implements if it sits on that object.
        GameObject go = GameObject.Find("Main Camera");
        go.SendMessage("playNextScene");
    }

    public void BlackScreen()
    {
        GameObject screenFader = GameObject.Find("ScreenFader");
        screenFader.GetComponent<ScreenFaderController>().setTopFade(1);
    }

    public void roar1Start()
    {
        roar1.SendMessage("unhide");
        shakeScreen();
    }

    public void roar1End()
    {
        roar1.SendMessage("hide");
    }

    public void roar2Start()
    {
        // Resetting the counter lets the whole chain replay from its first step each time this is
        // called.
        roarStep = 0;
        nextRoarStep();
        shakeScreen();
    }

    private void nextRoarStep()
    {
        roarStep++;
        // Steps fire at 0, 0.75, 1.5, 2.25, 3.0, 3.75 and 4.25 seconds. The step 8 call at 4.75
        // matches no case and schedules nothing, so the chain ends there. Each object stays
        // visible for two or three steps before it is hidden.
        switch (roarStep)
        {
            case 1:
                GameObject.Find("Roar_2").SendMessage("unhide");
                Invoke("nextRoarStep", 0.75f);
                break;
            case 2:
                GameObject.Find("Grrr_1").SendMessage("unhide");
                Invoke("nextRoarStep", 0.75f);
                break;
            case 3:
                GameObject.Find("Grrr_2").SendMessage("unhide");
                GameObject.Find("Wrrr_2").SendMessage("unhide");
                GameObject.Find("Roar_2").SendMessage("hide");
                Invoke("nextRoarStep", 0.75f);
                break;
            case 4:
                GameObject.Find("Wrrr_1").SendMessage("unhide");
                GameObject.Find("Grrr_1").SendMessage("hide");
                Invoke("nextRoarStep", 0.75f);
                break;
            case 5:
                GameObject.Find("Roar_3").SendMessage("unhide");
                GameObject.Find("Wrrr_2").SendMessage("hide");
                GameObject.Find("Grrr_2").SendMessage("hide");
                Invoke("nextRoarStep", 0.75f);
                break;
            case 6:
                GameObject.Find("Wrrr_1").SendMessage("hide");
                Invoke("nextRoarStep", 0.5f);
                break;
            case 7:
                GameObject.Find("Roar_3").SendMessage("hide");
                Invoke("nextRoarStep", 0.5f);
                break;
        }
    }

    public void shakeScreen()
    {
        vibCounter = 0;
        longDeviceVibration();
        // Values are duration, amount and decrease factor, the order ObjectShaker.Shake reads
        // them. With that shaker the shake lasts 0.6 / 0.1 = 6 seconds.
        mainCamera.SendMessage("Shake", new float[] { 0.6f, 0.1f, 0.1f });
    }

    private void longDeviceVibration()
    {
        vibCounter++;
        // Three vibrations at 0, 0.8 and 1.6 seconds. The third schedules nothing, which ends the
        // chain.
        switch (vibCounter)
        {
            case 1:
                gameManager.Vibrate();
                Invoke("longDeviceVibration", 0.8f);
                break;
            case 2:
                gameManager.Vibrate();
                Invoke("longDeviceVibration", 0.8f);
                break;
            case 3:
                gameManager.Vibrate();
                break;
        }
    }

    public void shortShakeScreen()
    {
        gameManager.Vibrate();
        mainCamera.SendMessage("Shake", new float[] { 0.05f, 0.1f, 0.1f });
    }

    public void AnimatorPlayMusic()
    {
        // Volume is read from the settings just before playing, so it matches the setting at the
        // moment the music starts.
        audioSource.volume = GameManagerScript.Instance.settings.MusicVolume;
        audioSource.Play();
    }
}
