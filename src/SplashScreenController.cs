/*
 * Drives the splash scene: it makes sure the shared game manager exists, keeps the screen awake
 * and sets up ads, and the ad system's splash callback enables the intro Animator. While it runs,
 * Update keeps the camera jittering around its starting position, strongly while shake is positive
 * and faintly after that. endSplashScreen restores the sleep setting and raises
 * introAnimationFinished, which SplashScreenBinariesManager polls before leaving the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using GleyPlugins.Torvotor;

public class SplashScreenController : MonoBehaviour
{
    GameManagerScript gameManager;

    public GameObject gameManagerPrefab;

    public bool introAnimationFinished;

    Transform camTransform;
    public float shake;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;
    bool makeShake;
    Vector3 originalPos;

    void Awake()
    {
        if (!GameManagerScript.Instance)
        {
            Instantiate(gameManagerPrefab);
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The last argument turns on no-ads mode when the hero's advertisement flag is false.
        AdsManager.Instance.EnableNoAdsPayments(GameManagerScript.Instance,true,!GameManagerScript.Instance.heroGameState.isAdvertisementAllowed);
        AdsManager.Instance.SplashScreenInit(StartSplash,0f,false,35f);
    }

    void StartSplash()
    {
        // Passing true lets GetComponentInChildren find an Animator on an inactive child.
        GetComponentInChildren<Animator>(true).enabled = true;
    }

    void Start()
    {
        camTransform = Camera.main.transform;
        originalPos = camTransform.localPosition;
        gameManager = GameManagerScript.Instance;
        makeShake = true;
    }

    void Update()
    {
        if (makeShake && GameManagerScript.Instance.settings.CameraShakeEnabled && Time.timeScale > 0)
        {
            if (shake > 0)
            {
                camTransform.localPosition = originalPos + UnityEngine.Random.insideUnitSphere * shakeAmount;
                // IndependentTime.deltaTime paces the decay: shortShakeScreen sets shake 0.05 and
                // factor 0.1, giving 0.5 s of jitter at amplitude 0.15.
                shake -= IndependentTime.deltaTime * decreaseFactor;
            }
            else
            {
                // After the strong phase the camera keeps a faint 0.03 jitter for as long as
                // makeShake stays true.
                camTransform.localPosition = originalPos + UnityEngine.Random.insideUnitSphere * 0.03f;
            }
        }
    }

    //shake the screen
    public void shortShakeScreen()
    {
        Shake(new float[] { 0.05f, 0.15f, 0.1f });
    }

    //vibrate phone
    public void vibrateDevice()
    {
        gameManager.Vibrate();
    }

    //shake configure
    void Shake(IList<float> array)
    {
        shake = array[0];
        shakeAmount = array[1];
        decreaseFactor = array[2];
        makeShake = true;
    }

    public void endSplashScreen()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        introAnimationFinished = true;
    }

    public void AnimatorPlayMusic()
    {
        GetComponent<AudioSource>().volume = gameManager.settings.MusicVolume;
        GetComponent<AudioSource>().Play();
    }
}
