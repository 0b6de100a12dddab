/*
 * Turns keyboard or touch input into one PlatformerCharacter2D.Move call per frame. Update clears
 * the action flags. With user control on, it reads either touches, mapped to screen regions by the
 * settings' controls mode, or the keys named in Settings. Touch regions are sized from the screen
 * height and highlight the matching ButtonRunnerTouchEffect. These are found under
 * RunnerGameController, or under MultiplayerSceneController in multiplayer. TurnOff stops reading
 * input, but Move still runs each frame with default values.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

[RequireComponent(typeof(PlatformerCharacter2D))]
public class Platformer2DUserControl : MonoBehaviour
{
    /// <summary>
    /// Used by index in the touch handlers: 0 jump, 1 down or crouch, 2 slow, 3 attack. The child
    /// order must match this.
    /// </summary>
    public ButtonRunnerTouchEffect[] buttons { get; private set; }

    private PlatformerCharacter2D character;
    private bool jump;
    private bool attack;
    private bool crouch;
    private bool down;
    private bool slow;
    float screenWidth;
    float screenHeight;
    float moveSpeed;
    /// <summary>
    /// How long a down-region touch has been held. It is reset when no finger is down, or when a
    /// touch begins in that region.
    /// </summary>
    float touchDuration;
    float doubleTapTimeX;
    SpawnerManager.activeButtonsModes buttonMode;
    /// <summary>
    /// Width of one touch-button column. Example: a 1080 px high screen gives 259.2 px columns.
    /// </summary>
    float clickablebuttonWidthPixels;

    Settings settings;

    RunnerGameController runnerGameController;

    bool userControl = true;

    private void Awake()
    {
        character = GetComponent<PlatformerCharacter2D>();

        // Cached once here and used for every region check.
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        if (Model.GAME_STATE != Model.GameStates.State_Multiplayer)
        {
            runnerGameController = FindObjectOfType<RunnerGameController>();
            buttons = runnerGameController.ControlButtons.GetComponentsInChildren<ButtonRunnerTouchEffect>();
        }
        else
        {
            buttons = FindObjectOfType<MultiplayerSceneController>().GetComponentsInChildren<ButtonRunnerTouchEffect>();
        }
        clickablebuttonWidthPixels = 0.24f * screenHeight;
    }
    void OnEnable()
    {
        StartCoroutine(SetButonMode());
        settings = GameManagerScript.Instance.settings;
    }
    IEnumerator SetButonMode()
    {
        // Reads the mode one frame later, so a SpawnerManager set up in the same frame can be
        // found.
        yield return null;
        if (FindObjectOfType<SpawnerManager>())
        {
            buttonMode = FindObjectOfType<SpawnerManager>().activeButtonsMode;
        }
        else
        {
            Debug.LogWarning("Spawner manager not found button mode set to all");
            buttonMode = SpawnerManager.activeButtonsModes.all;
        }
    }
    void Update()
    {
        // Actions last one frame and must be detected again each Update. A moveSpeed of 1 is
        // normal and 0.5 is slow.
        jump = false;
        crouch = false;
        attack = false;
        down = false;

        moveSpeed = 1;
        if (userControl)
        {
            if (Input.touchSupported)
            {
                switch (GameManagerScript.Instance.settings.controlsMode)
                {
                    case Settings.ControlsModes.Standard:
                        StandardControlsMode();
                        break;
                    case Settings.ControlsModes.ScreenClick:
                        ScreenClickControlsMode();
                        break;
                    default:
                        StandardControlsMode();
                        break;
                }
            }

            else
            {
                // Jump fires only on the key's first frame; down, slow, crouch and attack hold
                // while pressed.
                if (settings.GetKeyDown(Settings.ControlsNames.Jump))
                {
                    jump = true;
                }
                if (settings.GetKey(Settings.ControlsNames.Down))
                {
                    down = true;
                }
                if (settings.GetKey(Settings.ControlsNames.Slow))
                {
                    moveSpeed = 0.5f;
                }
                if (settings.GetKey(Settings.ControlsNames.Crouch))
                {
                    crouch = true;
                }
                if (settings.GetKey(Settings.ControlsNames.Attack))
                {
                    attack = true;
                }
                // Time slow is available only in single player, where runnerGameController was
                // found.
                if (settings.GetKeyDown(Settings.ControlsNames.TimeSlow) && runnerGameController)
                {
                    runnerGameController.ButtonTimeSlowClick();
                }
            }
        }

        // Called even with user control off, so the character keeps moving at normal speed with no
        // actions.
        character.Move(moveSpeed, crouch, jump, attack, down, false);

    }
    void KeyAction(int count)
    {
    }

    private void ScreenClickControlsMode()
    {
        // Handle screen touches.
        if (Input.touchCount > 0)
        {
            for (int a = 0; a < Input.touchCount; a++)
            {
                CheckTouchPositionScreenClickMode(Input.GetTouch(a));
            }
        }
        else
        {
            touchDuration = 0;
        }
    }

    Touch CheckTouchPositionScreenClickMode(Touch touch)
    {
        Vector3 pos = touch.position;



        // The upper 60% jumps, except the top-right box above 87% height within 0.6 × height of
        // the right edge. The bottom 26% has attack and slow columns on the right. Everything else
        // is down or crouch. Example at 1920×1080: a touch at y 500 jumps unless x ≥ 1272 and y ≥
        // 939.6.
        if (pos.y > 0.4f * screenHeight)
        {
            if (pos.y < 0.87f * screenHeight || pos.x < screenWidth - 0.6f * screenHeight)
            {
                if (touch.phase == TouchPhase.Began)
                    jump = true;
            }
        }
        else if (pos.y < 0.26f * screenHeight)
        {
            if (pos.x > screenWidth - clickablebuttonWidthPixels)
            {
                attack = true;
                buttons[3].setTouched();
            }
            else if (pos.x > screenWidth - 2 * clickablebuttonWidthPixels)
            {
                moveSpeed = 0.5f;
                buttons[2].setTouched();
            }
            else
            {
                DownActions(touch);
            }
        }
        else
        {
            DownActions(touch);
        }
        return touch;
    }

    /// <summary>
    /// A touch that ends before 0.3 s sets down. Held past 0.1 s, it crouches instead.
    /// touchDuration is shared, so several touches in this region add to it in one frame.
    /// </summary>
    void DownActions(Touch touch)
    {
        if (touch.phase == TouchPhase.Began)
            touchDuration = 0f;

        buttons[1].setTouched();

        touchDuration += Time.deltaTime;
        if (touch.phase == TouchPhase.Ended && touchDuration < 0.3f)
        {
            down = true;
        }
        else if (touchDuration > 0.1f)
        {
            crouch = true;
        }
    }

    private void StandardControlsMode()
    {
        // Handle screen touches.
        if (Input.touchCount > 0)
        {
            for (int a = 0; a < Input.touchCount; a++)
            {
                CheckTouchPosition(Input.GetTouch(a));
            }
        }
        else
        {
            touchDuration = 0;
        }
    }

    void CheckTouchPosition(Touch touch)
    {

        Vector3 pos = touch.position;

        // The top-right box is ignored. The two leftmost columns are jump and down or crouch, and
        // the two rightmost are attack and slow. The middle does nothing.
        if (pos.y < 0.87f * screenHeight || pos.x < screenWidth - 0.6f * screenHeight)
        {
            if (pos.x < clickablebuttonWidthPixels)
            {
                if (touch.phase == TouchPhase.Began)
                    jump = true;

                buttons[0].setTouched();
            }

            else if (pos.x < 2 * clickablebuttonWidthPixels)
            {
                DownActions(touch);
            }
            else if (pos.x > screenWidth - clickablebuttonWidthPixels)
            {
                attack = true;
                buttons[3].setTouched();
            }
            else if (pos.x > screenWidth - 2 * clickablebuttonWidthPixels)
            {
                moveSpeed = 0.5f;
                buttons[2].setTouched();
            }
        }
    }


    public void TurnOff()
    {
        userControl = false;
    }
    public void TurnOn()
    {
        // Missing buttons are looked up again, always under RunnerGameController.
        if (buttons == null || buttons.Length == 0)
            buttons = FindObjectOfType<RunnerGameController>().ControlButtons.GetComponentsInChildren<ButtonRunnerTouchEffect>();
        userControl = true;
    }
}
