/*
 * Shows the key bound to one control as an on-screen keycap. On non-touch devices, Awake hides the
 * object's own renderer and instantiates a keycap prefab chosen by the bound KeyCode. The label
 * comes from the KeyCode name and the font size from a group of cases. Arrow keys get a blank
 * small key with a rotated arrow child. On touch devices the object's own renderer stays visible
 * instead. The four prefabs load from Resources/Keys the first time each property is read, unless
 * one is assigned first.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialControlsLoader : MonoBehaviour {

    GameObject smallKey;
    GameObject mediumKey;
    GameObject spaceKey;
    GameObject arrow;

    public GameObject Arrow {
        get {
            // Loads only when nothing is cached; later reads reuse the loaded prefab.
            if (!arrow) {
                arrow=Resources.Load<GameObject>("Keys/Arrow");
            }
            return arrow;
        }
        set {
            arrow=value;
        }
    }

    public GameObject SpaceKey {
        get {
            if (!spaceKey) {
                spaceKey=Resources.Load<GameObject>("Keys/SpaceKey");
            }
            return spaceKey;
        }
        set {
            spaceKey=value;
        }
    }

    public GameObject MediumKey {
        get {
            if (!mediumKey) {
                mediumKey=Resources.Load<GameObject>("Keys/MediumKey");
            }
            return mediumKey;
        }
        set {
            mediumKey=value;
        }
    }

    public GameObject SmallKey {
        get {
            if (!smallKey) {
                smallKey=Resources.Load<GameObject>("Keys/SmallKey");
            }
            return smallKey;
        }
        set {
            smallKey=value;
        }
    }

    /// <summary>
    /// The control whose bound key this object displays.
    /// </summary>
    public Settings.ControlsNames controlName;

    Settings settings;

    private void Awake() {
        // Requires GameManagerScript.Instance to exist when this component wakes.
        this.settings=GameManagerScript.Instance.settings;

        // Only devices without touch input show a keycap; touch devices keep the object's own
        // visual.
        if (Input.touchSupported==false) {
            GetComponent<Renderer>().enabled=false;

            // string.Concat on an enum yields its name, for example KeyCode.Keypad5 gives
            // "Keypad5" and KeyCode.Alpha7 gives "Alpha7".
            string text = string.Concat(settings.GetControlKeyCode(controlName));
            KeyCode key = settings.GetControlKeyCode(controlName);
            switch (key) {
                case KeyCode.Keypad0:
                case KeyCode.Keypad1:
                case KeyCode.Keypad2:
                case KeyCode.Keypad3:
                case KeyCode.Keypad4:
                case KeyCode.Keypad5:
                case KeyCode.Keypad6:
                case KeyCode.Keypad7:
                case KeyCode.Keypad8:
                case KeyCode.Keypad9:
                case KeyCode.KeypadPeriod:
                case KeyCode.KeypadDivide:
                case KeyCode.KeypadMultiply:
                case KeyCode.KeypadMinus:
                case KeyCode.KeypadPlus:
                case KeyCode.KeypadEnter:
                case KeyCode.KeypadEquals:
                    // Substring(6) drops "Keypad", so "Keypad5" is labelled "Num5" and
                    // "KeypadEnter" is labelled "NumEnter".
                    CreateKey(SmallKey, "Num"+text.Substring(6), 25);
                    break;
                // RightArrow uses the arrow unrotated, and the other arrows turn from there about
                // z: -90 for down, 180 for left and 90 for up.
                case KeyCode.DownArrow:
                    CreateArrow(-90);
                    break;
                case KeyCode.RightArrow:
                    CreateArrow();
                    break;
                case KeyCode.LeftArrow:
                    CreateArrow(180);
                    break;
                case KeyCode.Insert:
                case KeyCode.Home:
                case KeyCode.PageUp:
                case KeyCode.PageDown:
                case KeyCode.Numlock:
                case KeyCode.CapsLock:
                case KeyCode.ScrollLock:
                case KeyCode.Break:
                case KeyCode.Delete:
                case KeyCode.Clear:
                case KeyCode.Pause:
                    // These keys show their full enum name, for example "PageDown", at font size
                    // 25; the End and F10 to F15 case below uses 33.
                    CreateKey(SmallKey, text, 25);
                    break;
                case KeyCode.End:
                case KeyCode.F10:
                case KeyCode.F11:
                case KeyCode.F12:
                case KeyCode.F13:
                case KeyCode.F14:
                case KeyCode.F15:
                    CreateKey(SmallKey, text, 33);
                    break;
                case KeyCode.F1:
                case KeyCode.F2:
                case KeyCode.F3:
                case KeyCode.F4:
                case KeyCode.F5:
                case KeyCode.F6:
                case KeyCode.F7:
                case KeyCode.F8:
                case KeyCode.F9:
                case KeyCode.A:
                case KeyCode.B:
                case KeyCode.C:
                case KeyCode.D:
                case KeyCode.E:
                case KeyCode.F:
                case KeyCode.G:
                case KeyCode.H:
                case KeyCode.I:
                case KeyCode.J:
                case KeyCode.K:
                case KeyCode.L:
                case KeyCode.M:
                case KeyCode.N:
                case KeyCode.O:
                case KeyCode.P:
                case KeyCode.Q:
                case KeyCode.R:
                case KeyCode.S:
                case KeyCode.T:
                case KeyCode.U:
                case KeyCode.V:
                case KeyCode.W:
                case KeyCode.X:
                case KeyCode.Y:
                case KeyCode.Z:
                    // Single letters and F1 to F9 use the largest font size, 45.
                    CreateKey(SmallKey, text, 45);
                    break;
                case KeyCode.Alpha0:
                case KeyCode.Alpha1:
                case KeyCode.Alpha2:
                case KeyCode.Alpha3:
                case KeyCode.Alpha4:
                case KeyCode.Alpha5:
                case KeyCode.Alpha6:
                case KeyCode.Alpha7:
                case KeyCode.Alpha8:
                case KeyCode.Alpha9:
                    // Substring(5) drops "Alpha", so Alpha7 is labelled "7".
                    CreateKey(SmallKey, text.Substring(5), 45);
                    break;
                case KeyCode.RightControl:
                    // Modifier keys get short labels on the medium prefab, and the keycap is moved
                    // 0.15 units right of the loader.
                    CreateKey(MediumKey, "RCtrl").transform.position+=Vector3.right*0.15f;
                    break;
                case KeyCode.LeftControl:
                    CreateKey(MediumKey, "LCtrl").transform.position+=Vector3.right*0.15f;
                    break;
                case KeyCode.RightAlt:
                    CreateKey(MediumKey, "RAlt").transform.position+=Vector3.right*0.15f;
                    break;
                case KeyCode.LeftAlt:
                    CreateKey(MediumKey, "LAlt").transform.position+=Vector3.right*0.15f;
                    break;
                case KeyCode.LeftBracket:
                    // Punctuation keys show the literal character and keep the prefab's own font
                    // size.
                    CreateKey(SmallKey, "[");
                    break;
                case KeyCode.Backslash:
                    CreateKey(SmallKey, "\\");
                    break;
                case KeyCode.RightBracket:
                    CreateKey(SmallKey, "]");
                    break;
                case KeyCode.BackQuote:
                    CreateKey(SmallKey, "`");
                    break;
                case KeyCode.Comma:
                    CreateKey(SmallKey, ",");
                    break;
                case KeyCode.Minus:
                    CreateKey(SmallKey, "-");
                    break;
                case KeyCode.Period:
                    CreateKey(SmallKey, ".");
                    break;
                case KeyCode.Slash:
                    CreateKey(SmallKey, "/");
                    break;
                case KeyCode.Semicolon:
                    CreateKey(SmallKey, ";");
                    break;
                case KeyCode.Equals:
                    CreateKey(SmallKey, "=");
                    break;
                case KeyCode.Escape:
                    CreateKey(SmallKey, "Esc");
                    break;
                case KeyCode.Backspace:
                    CreateKey(MediumKey, "BackSpace");
                    break;
                case KeyCode.Tab:
                    CreateKey(MediumKey, "Tab");
                    break;
                case KeyCode.Return:
                    CreateKey(MediumKey, "Return");
                    break;
                case KeyCode.Space:
                    // The space keycap gets no label text.
                    GameObject gameObject=((GameObject)UnityEngine.Object.Instantiate(SpaceKey, base.transform.position, Quaternion.identity));
                    gameObject.transform.SetParent(base.transform);
                    // Moves the loader itself, and with it the keycap just parented to it, 0.66
                    // units right.
                    base.transform.position+=Vector3.right*0.66f;
                    break;
                case KeyCode.UpArrow:
                // Any key not listed above, such as a shift key or mouse button, is also drawn as
                // an up arrow.
                default:
                    CreateArrow(90);
                    break;
            }
        }
        else {
            GetComponent<Renderer>().enabled=true;
        }
    }

    /// <summary>
    /// Instantiates at the loader's position, parents the key to the loader and sets the label on
    /// the first Text found in the prefab's children, which the prefab must contain.
    /// </summary>
    GameObject CreateKey(GameObject prefab, string label) {
        GameObject keyObject=((GameObject)UnityEngine.Object.Instantiate(prefab, base.transform.position, Quaternion.identity));
        keyObject.transform.SetParent(base.transform);
        keyObject.GetComponentInChildren<Text>().text=label;
        return keyObject;
    }

    /// <summary>
    /// Same as the two-argument overload, but also sets the label's font size before the text.
    /// </summary>
    GameObject CreateKey(GameObject prefab, string label, int fontSize) {
        GameObject keyObject=((GameObject)UnityEngine.Object.Instantiate(prefab, base.transform.position, Quaternion.identity));
        keyObject.transform.SetParent(base.transform);
        keyObject.GetComponentInChildren<Text>().fontSize=fontSize;
        keyObject.GetComponentInChildren<Text>().text=label;
        return keyObject;
    }

    /// <summary>
    /// Builds a blank small key, then adds an arrow child raised 0.05 units, and returns the arrow
    /// so the caller can rotate only the arrow.
    /// </summary>
    GameObject CreateArrow() {
        GameObject keyObject=CreateKey(SmallKey, string.Empty);
        GameObject arrowObject=((GameObject)UnityEngine.Object.Instantiate(Arrow, base.transform.position, Quaternion.identity));
        arrowObject.transform.position+=Vector3.up*0.05f;
        arrowObject.transform.parent=keyObject.transform;
        return arrowObject;
    }

    /// <summary>
    /// Sets the arrow's world rotation about z; the keycap under it stays unrotated.
    /// </summary>
    void CreateArrow(float zAngle) {
        CreateArrow().transform.eulerAngles=new Vector3(0, 0, zAngle);
    }
}
