/*
 * Holds the player's options: two volumes, vibration and camera shake toggles, a controls mode and
 * a key binding table indexed by ControlsNames. Custom serialization writes the volumes, toggles
 * and mode under one-letter keys. Key bindings are not written, so after deserialization
 * controlsKeyCodes is null and the getter falls back to the defaults.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[System.Serializable]
public class Settings :ISerializable {
    public enum ControlsModes {
        Standard,ScreenClick,Keyboard
    }
    /// <summary>
    /// Each value is used as an index into the key array, so the order must match defaultKeyCodes:
    /// Jump→UpArrow, Down→DownArrow, Slow→LeftArrow, Crouch→C, Attack→Space, Indestructibility→Z,
    /// TimeSlow→Slash.
    /// </summary>
    public enum ControlsNames {
        Jump, Down, Slow, Crouch, Attack, Indestructibility, TimeSlow
    }
    public enum SettingsPositions {
        MusicVolume, EffectsVolume, VibrationsEnabled, CameraShakeEnabled, None
    }
    public enum Languages {
        English
    }
    /// <summary>
    /// Keys must match those written in GetObjectData; the mode is stored as an int and cast back
    /// to the enum.
    /// </summary>
    public Settings(SerializationInfo info, StreamingContext ctxt)
    {
        MusicVolume=(float)info.GetValue("M",typeof(float));
        EffectsVolume=(float)info.GetValue("E",typeof(float));
        VibrationsEnabled=(bool)info.GetValue("V",typeof(bool));
        CameraShakeEnabled = (bool)info.GetValue("C", typeof(bool));
        controlsMode=(ControlsModes) info.GetValue("A", typeof(int));
    }
    /// <summary>
    /// Assigns the default array itself rather than a copy, so writing elements through
    /// ControlsKeyCodes also changes defaultKeyCodes.
    /// </summary>
    public Settings() {
        controlsKeyCodes=defaultKeyCodes;
    }

    /// <summary>
    /// Shown as a 0 to 1 slider in the Unity inspector.
    /// </summary>
    [Range(0,1)]
    public float MusicVolume=0.5f;
    [Range(0, 1)]
    public float EffectsVolume=0.5f;
    public bool CameraShakeEnabled=true;
    public bool VibrationsEnabled;
    public ControlsModes controlsMode;
    KeyCode[] controlsKeyCodes;

    KeyCode[] defaultKeyCodes = new KeyCode[] { 
    KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.C, 
        KeyCode.Space, KeyCode.Z,KeyCode.Slash };

    /// <summary>
    /// Restores the defaults whenever the table is null, which is the case after deserialization.
    /// </summary>
    public KeyCode[] ControlsKeyCodes {
        get {
            if (controlsKeyCodes == null) {
                controlsKeyCodes=defaultKeyCodes;
            }
            return controlsKeyCodes;
        }
        set {
            controlsKeyCodes=value;
        }
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("M", MusicVolume);
        info.AddValue("E", EffectsVolume);
        info.AddValue("V", VibrationsEnabled);
        info.AddValue("C", CameraShakeEnabled);
        info.AddValue("A", (int)controlsMode);
    }

    public void resetControls() {
        ControlsKeyCodes=defaultKeyCodes;
    }

    /// <summary>
    /// True only on the frame the bound key goes down; GetKey stays true while it is held.
    /// </summary>
    public bool GetKeyDown(ControlsNames name) {
       return Input.GetKeyDown(ControlsKeyCodes[(int)name]);
    }
    public KeyCode GetControlKeyCode(ControlsNames name) {
        return ControlsKeyCodes[(int)name];
    }
    public bool GetKey(ControlsNames name) {
        return Input.GetKey(ControlsKeyCodes[(int)name]);
    }
}
