/*
 * Drives a crouch button from the shared Finger position and state. A press that begins over this
 * collider makes the tutorial manager crouch the dino and shows onSprite. When that press ends,
 * the crouch ends and the sprite captured in Awake comes back.
 */
using UnityEngine;

public class TutorialButtonTouch : MonoBehaviour
{

    public Sprite onSprite;

    private Sprite offSprite;

    private SpriteRenderer spriteRenderer;

    public TutorialManagerScript tutorialScript;

    /// <summary>
    /// Keeps the button tracking its press after the finger leaves the collider, so each crouchDino
    /// call is matched by an endCrouch call.
    /// </summary>
    private bool pressed;

    // Use this for initialization
    void Awake()
    {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        offSprite = spriteRenderer.sprite;
    }

    // Update is called once per frame
    void Update()
    {
        var temp = Finger.realPosition;
        var point = new Vector2(temp.x, temp.y);

        // A press counts over this collider; its release counts wherever the finger is lifted.
        if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(point) || pressed)
        {
            if (Finger.state == Finger.State.BEGAN)
            {
                pressed = true;
                tutorialScript.crouchDino();
                spriteRenderer.sprite = onSprite;
            }
            else if (Finger.state == Finger.State.MOVED || Finger.state == Finger.State.STATIONARY)
            {

            }
            else if (Finger.state == Finger.State.ENDED && pressed)
            {
                pressed = false;
                tutorialScript.endCrouch();
                spriteRenderer.sprite = offSprite;
            }
        }
    }
}
