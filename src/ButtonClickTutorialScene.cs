/*
 * Makes a sprite act as a tutorial button. Each frame, Update reads either the single touch or the
 * left mouse button and converts the pointer to a world position. It then hit-tests that position
 * against this object's 2D collider and reports a click to the TutorialsSceneManager on the main
 * camera, passing the GameObject's name. While the button is pressed it can swap to OnSprite and
 * shrink to 90% of its starting scale; otherwise it restores the original sprite and scale. Start
 * must run before Update, because it caches the manager, renderer, off sprite and initial scale
 * that Update relies on.
 */
using UnityEngine;
using DinoRunner;

public class ButtonClickTutorialScene : MonoBehaviour
{

    private float lastTouch;
    public Sprite OnSprite;
    private Sprite offSprite;
    private SpriteRenderer renderer_;

    TutorialsSceneManager tutorialsSceneManager;
    private Vector2 startPosition;

    public bool scaleDown = true;
    /// <summary>
    /// True only when both a SpriteRenderer and an OnSprite exist, so a missing renderer or sprite
    /// simply disables every sprite swap below.
    /// </summary>
    private bool onSpriteActive;
    /// <summary>
    /// Captured once in Start so repeated presses never compound; a scale of (2,2,1) becomes
    /// (1.8,1.8,0.9) while pressed and returns to (2,2,1).
    /// </summary>
    private Vector3 initialScale;

    void Start()
    {
        tutorialsSceneManager = Camera.main.GetComponent<TutorialsSceneManager>();

        renderer_ = GetComponent<SpriteRenderer>();
        if (renderer_ && OnSprite)
        {
            onSpriteActive = true;
            offSprite = renderer_.sprite;
        }
        initialScale = transform.localScale;
    }

    void Update()
    {
        if (Input.touchSupported)
        {
            // Only exactly one touch counts; with zero or several fingers the button shows its
            // normal look.
            if (Input.touchCount == 1)
            {
                Touch t = Input.GetTouch(0);
                Vector2 touchPos = (Vector2)Camera.main.ScreenToWorldPoint(t.position);
                if (t.phase == TouchPhase.Began)
                {
                    // OverlapPoint returns a single collider at the point, so the click registers
                    // only when that returned collider is this object's own.
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPos))
                    {
                        OnClick();
                        if (onSpriteActive)
                        {
                            renderer_.sprite = OnSprite;
                        }
                        if (scaleDown)
                        {
                            transform.localScale = initialScale * 0.9f;
                        }
                    }
                }
                else
                {
                    // Any phase after Began (moved, stationary, ended) restores the normal look,
                    // so on touch devices the pressed look is applied on the frame the touch
                    // begins.
                    if (onSpriteActive)
                    {
                        renderer_.sprite = offSprite;
                    }
                    if (scaleDown)
                    {
                        transform.localScale = initialScale;
                    }
                }
            }
            else
            {
                if (onSpriteActive)
                {
                    renderer_.sprite = offSprite;
                }
                if (scaleDown)
                {
                    transform.localScale = initialScale;
                }
            }
        }
        else
        {
            // On the mouse path the pressed look follows the cursor while the button is held, and
            // the click fires on release rather than on press.
            if (Input.GetMouseButton(0))
            {
                Vector2 touchPos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPos))
                {
                    if (onSpriteActive)
                    {
                        renderer_.sprite = OnSprite;
                    }
                    if (scaleDown)
                    {
                        transform.localScale = initialScale *0.9f;
                    }
                }
                else
                {
                    if (onSpriteActive)
                    {
                        renderer_.sprite = offSprite;
                    }
                    if (scaleDown)
                    {
                        transform.localScale = initialScale;
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // GetMouseButton is already false on the release frame, so this branch sees the
                // release; the click fires only if the cursor is still over the collider.
                Vector2 touchPos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPos))
                {
                    OnClick();
                }
            }
            else
            {
                if (onSpriteActive)
                {
                    renderer_.sprite = offSprite;
                }
                if (scaleDown)
                {
                    transform.localScale = initialScale;
                }
            }
        }
    }

    void OnClick()
    {
        tutorialsSceneManager.ButtonClick(gameObject.name);
    }
}
