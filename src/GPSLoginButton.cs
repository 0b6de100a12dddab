/*
 * Toggles Google Play Games sign-in from a menu button and keeps the button's label and player
 * name in step with the sign-in state. OnEnable hooks the ButtonClick click event and the
 * MultiplayerController authentication event, then draws the current state; OnDisable unhooks
 * both. A click either starts authentication and tells the main menu controller, or logs out and
 * redraws at once. The authentication callback clears the in-progress flag and redraws with its
 * result.
 */
using GooglePlayGames;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class GPSLoginButton : MonoBehaviour
{
    private TypogenicText loginText;

    Text loginName;
    private ButtonClick buttonClick;

    MainMenuGUIController mainMenuGUIController;
    /// <summary>
    /// Looked up in the scene on first use and cached; the lookup repeats on each access while no
    /// controller is found.
    /// </summary>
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



    #region LogInStatuses
    private static class LogInStatuses
    {
        public const string LogOut = "Log Out";

        public const string LogIn = "Log In";
    }
    #endregion

    private TypogenicText LoginText
    {
        get
        {
            if (this.loginText == null)
            {
                this.loginText = GetComponentInChildren<TypogenicText>();
            }

            return this.loginText;
        }
    }

    private Text LoginName
    {
        get
        {
            if (this.loginName == null)
            {
                this.loginName = GetComponentInChildren<Text>();
            }

            return this.loginName;
        }
    }

    /// <summary>
    /// Signed in shows the player's name and a "Log Out" label; signed out blanks the name and
    /// shows "Log In".
    /// </summary>
    void RefreshText(bool signedIn)
    {
        if (signedIn)
        {
            this.LoginText.Text = LogInStatuses.LogOut;
            this.LoginName.text = MultiplayerController.Instance.PlayerName;
        }
        else
        {
            this.LoginName.text = string.Empty;
            this.LoginText.Text = LogInStatuses.LogIn;
        }
    }

    /// <summary>
    /// Starts authentication when signed out, otherwise logs out, with no check for a request
    /// already in progress.
    /// </summary>
    void GpsLoginClick()
    {
        if (!MultiplayerController.Instance.IsAuthenticated)
        {
            MultiplayerController.Instance.AuthenticateLocalPlayer();
            MainMenuGUIController.GpsButtonClick();
        }
        else
        {
            MultiplayerController.Instance.LogOut();

            RefreshText(false);
        }
    }

    /// <summary>
    /// Set when an authentication request is sent and cleared by AuthenticatePlayerEvent, so extra
    /// clicks while a request is pending send nothing more.
    /// </summary>
    private bool authenticatingWorking = false;

    void AuthenticatePlayerEvent(bool succes)
    {
        authenticatingWorking = false;
        RefreshText(succes);
    }

    public void OnEnable()
    {
        buttonClick = GetComponent<ButtonClick>();
        buttonClick.GuiClickActive = false;
        buttonClick.OnClickEvent += OnClickEvent;

        MultiplayerController.Instance.OnAuthenticatePlayerEvent += AuthenticatePlayerEvent;
        // Draws the state as of enabling, since authentication results that arrive while disabled
        // are not received.
        RefreshText(MultiplayerController.Instance.IsAuthenticated);
    }

    public void OnDisable()
    {
        buttonClick.OnClickEvent -= OnClickEvent;
        MultiplayerController.Instance.OnAuthenticatePlayerEvent -= AuthenticatePlayerEvent;
    }

    void OnClickEvent(string name)
    {
        if (!MultiplayerController.Instance.IsAuthenticated)
        {
            if (!authenticatingWorking)
            {
                MultiplayerController.Instance.AuthenticateLocalPlayer();
                MainMenuGUIController.GpsButtonClick();

                authenticatingWorking = true;
            }
        }
        else
        {
            MultiplayerController.Instance.LogOut();

            // The label is redrawn here directly rather than waiting for the authentication event.
            RefreshText(false);
        }
    }
}
