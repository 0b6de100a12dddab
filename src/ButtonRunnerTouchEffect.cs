/*
 * Gives a button a rotated, alternate-sprite look while setTouched keeps being called, and
 * restores the idle look shortly after the calls stop.
 */
using UnityEngine;

public class ButtonRunnerTouchEffect : MonoBehaviour {

    float timeTouched;
    public Sprite onSprite;
    private Sprite offSprite;
    private SpriteRenderer spriteRenderer;

    private TouchPhases phase;
    private enum TouchPhases {inactive, started, active};


    public float Rotation;
    private Vector3 rotationVector;

    void Awake() {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        offSprite = spriteRenderer.sprite;
        phase = TouchPhases.inactive;
        // Rotation is read only here, so later changes to it have no effect.
        rotationVector = new Vector3(0, 0, Rotation);
    }

    public void setTouched() {
        timeTouched = Time.time;
        if (phase == TouchPhases.inactive) {
            phase = TouchPhases.started;
            transform.eulerAngles = rotationVector;
            if (spriteRenderer) { spriteRenderer.sprite = onSprite; }
        }
    }

    void Update() {
        // The started phase lasts one Update, so the pressed look shows for at least a frame
        // before it can be cleared.
        if (phase == TouchPhases.started) {
            phase = TouchPhases.active;
        }

        // restore the idle look if it has not been touched for a while
        if (phase == TouchPhases.active && Time.time - timeTouched > 0.05f) {
            transform.eulerAngles = Vector3.zero;
            spriteRenderer.sprite = offSprite;
            phase = TouchPhases.inactive;
        }
    }

}
