using System;
using UnityEngine;

/// <summary>
/// Lets the player pick the controls mode (buttons named after Settings.ControlsModes) and, for
/// the keyboard, the key of each control: a click on a key slot (KeyboardContolsCollider) selects
/// it and the next key pressed is taken. CloseDialog saves the settings and hands back to the
/// screen that opened the dialog.
/// </summary>
public class ControlsSwitchDialog : MonoBehaviour, UIClickReceiver
{
    private Settings settings;
    private int activeControl = -1;

    void Awake()
    {
        settings = GameManagerScript.Instance.settings;
    }

    void Update()
    {
        if (activeControl < 0)
            return;
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
        {
            // Escape stays the back key, which closes the dialog.
            if (key != KeyCode.Escape && Input.GetKeyDown(key))
            {
                KeyCode[] keys = (KeyCode[])settings.ControlsKeyCodes.Clone();
                keys[activeControl] = key;
                settings.ControlsKeyCodes = keys;
                ClearColliders();
                break;
            }
        }
    }

    public void OnButtonClickEvent(string name)
    {
        if (name.Equals("CloseControlsDialog"))
            CloseDialog();
        else
            settings.controlsMode = (Settings.ControlsModes)Enum.Parse(typeof(Settings.ControlsModes), name);
    }

    /// <summary>
    /// Unmarks every key slot.
    /// </summary>
    public void ClearColliders()
    {
        activeControl = -1;
        foreach (KeyboardContolsCollider slot in GetComponentsInChildren<KeyboardContolsCollider>())
        {
            slot.GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    /// <summary>
    /// The marked slot waits for a key for the control at controlArrayPosition.
    /// </summary>
    public void ActiveColliders(GameObject collider, int controlArrayPosition)
    {
        activeControl = controlArrayPosition;
    }

    public void CloseDialog()
    {
        GameManagerScript.Instance.SaveSettings();
        Destroy(gameObject);
        GUIController controller = GUIController.getInstance();
        if (controller == null)
            controller = FindObjectOfType<GUIController>();
        controller.ButtonClick("CloseControlsDialog");
    }
}
