using UnityEngine;

/// <summary>
/// Crouch button driven by Finger's shared state instead of Unity input directly.
/// </summary>
public class TutorialButtonTouch : MonoBehaviour
{

    public Sprite onSprite;

    private Sprite offSprite;

    private SpriteRenderer spriteRenderer;

    public TutorialManagerScript tutorialScript;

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

        // Reacts only while the finger is over this collider; a finger released elsewhere never
        // calls endCrouch or restores the sprite.
        if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(point))
        {
            if (Finger.state == Finger.State.BEGAN)
            {
                tutorialScript.crouchDino();
                spriteRenderer.sprite = onSprite;
            }
            else if (Finger.state == Finger.State.MOVED || Finger.state == Finger.State.STATIONARY)
            {

            }
            else if (Finger.state == Finger.State.ENDED)
            {
                tutorialScript.endCrouch();
                spriteRenderer.sprite = offSprite;
            }
        }
    }
}
