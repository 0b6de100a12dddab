/*
 * Routes clicks from a pop-up of Google Play Games buttons, by the clicked object's name, to
 * achievements, the leaderboard or multiplayer matches. Each action needs a signed-in player; with
 * none, the click only starts authentication and the user must click again once signed in. The
 * ButtonClick subscription is made on enable and removed on disable.
 */
using GooglePlayGames;
using UnityEngine;

public class GPSPopUpButton : MonoBehaviour
{
    private ButtonClick buttonClick;

    MainMenuGUIController mainMenuGUIController = null;
    public MainMenuGUIController MainMenuGUIController
    {
        get
        {
            if (this.mainMenuGUIController == null)
            {
                this.mainMenuGUIController = FindObjectOfType<MainMenuGUIController>();
            }
            return this.mainMenuGUIController;
        }
    }

    public void OnEnable()
    {
        buttonClick = GetComponent<ButtonClick>();
        buttonClick.GuiClickActive = false;
        buttonClick.OnClickEvent += OnClickEvent;
    }

    public void OnDisable()
    {
        buttonClick.OnClickEvent -= OnClickEvent;
    }

    /// <summary>
    /// Names other than the three listed only log an error, so a renamed button does nothing else.
    /// </summary>
    void OnClickEvent(string name)
    {
        switch (name)
        {
            case "GPSAchievements":
                GPSAchievementClick();
                break;
            case "GPSLeaderboard":
                GPSLeaderboardClick();
                break;
            case "GPSMatches":
                GPSMatchesClick();
                break;
            default:
                Debug.LogError(name + " OnClickEvent not implemented");
                break;
        }
    }

    void GPSMatchesClick()
    {
        // The test-mode constant lets the multiplayer scene open without sign-in.
        if (MultiplayerController.Instance.IsAuthenticated || DinoRunner.Constants.MULTI_TEST_MODE)
        {
            MainMenuGUIController.EnterMultiplayerScene();
        }
        else
        {
            MultiplayerController.Instance.AuthenticateLocalPlayer();
        }
    }

    static void GPSLeaderboardClick()
    {
        if (MultiplayerController.Instance.IsAuthenticated)
        {
            MultiplayerController.Instance.ShowLeaderboard();
        }
        else
        {
            MultiplayerController.Instance.AuthenticateLocalPlayer();
        }
    }

    static void GPSAchievementClick()
    {
        if (MultiplayerController.Instance.IsAuthenticated)
        {
            MultiplayerController.Instance.ShowAchievements();
        }
        else
        {
            MultiplayerController.Instance.AuthenticateLocalPlayer();
        }
    }
}
