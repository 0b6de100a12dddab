/*
 * Holds the splash scene until its intro animation ends, then offers a full-screen ad and moves to
 * the main menu once the ad closes or fails to load. Before that, Awake lowers texture resolution
 * on small screens that show high-density art.
 */
using UnityEngine;
using System.Collections;
using GleyPlugins.Torvotor;

public class SplashScreenBinariesManager : MonoBehaviour
{

	private SplashScreenController splashScreenController;
    public GameObject IntroContainer;
    bool loadingStarted;

    void Awake()
    {
        splashScreenController = (SplashScreenController)FindObjectOfType(typeof(SplashScreenController));
        Sprite image = FindObjectOfType<SpriteRenderer>().sprite;
        // Pixels per world unit of the first sprite found: a sprite 1024 px wide spanning 10 units
        // gives 102.4, which on an 800-pixel-wide camera sets masterTextureLimit to 1, halving
        // texture resolution.
        float ppu = image.rect.width / image.bounds.size.x;
        if (Camera.main.GetComponent<Camera>().pixelWidth <= 1024 && ppu > 75)
        {
            QualitySettings.masterTextureLimit = 1;
        }
        else
        {
            QualitySettings.masterTextureLimit = 0;
        }
        LoadMainMenuScene();
    }

    void LoadMainMenuScene()
    {
        // loadingStarted keeps a second call from starting another polling coroutine.
        if (!loadingStarted)
        {
            loadingStarted = true;
            StartCoroutine(WaitForAnimation());
        }
    }

    IEnumerator WaitForAnimation()
    {
        // Polls every 0.2 s for the flag that SplashScreenController.endSplashScreen sets.
        while (splashScreenController.introAnimationFinished == false)
        {
            yield return new WaitForSeconds(.2f);
        }
        AdsManager.Instance.TryShowFullScreenAd(OnClosedOrNotLoaded,false);
    }

    //if ad is closed or not loaded
    void OnClosedOrNotLoaded()
    {
        FindObjectOfType<ScreenFaderController>().goToNextScene("MainMenuScene");
    }
}
