/*
 * Drives a clickable power-up button whose fill bar shows currentValue against maxValue. Update
 * turns touch or mouse input over the object's own collider into a press scale and a ButtonClick
 * call on the current GUIController. startRecharging and startUnloading restart two coroutines.
 * Recharge moves currentValue toward full or empty, and UpdateBar redraws every 0.1 s when the
 * value has changed. RefreshView rebuilds the bar sprite with its height cut to the fill ratio.
 */
using UnityEngine;
using System.Collections;

public class PowerUpClick : MonoBehaviour
{
    float lastTouch;
    public float currentValue = 0;
    public float maxValue = 100;
    /// <summary>
    /// Value at the last redraw; UpdateBar compares against it to skip redraws when nothing
    /// changed.
    /// </summary>
    private float oldValue = -1;
    /// <summary>
    /// Seconds between Recharge ticks, and also the unsigned size of each tick's step before
    /// scaling.
    /// </summary>
    private float rechargeStep = 0.1f;

    // pixels to world units
    private float pixelsToUnits;
    private SpriteRenderer barRenderer;
    private SpriteRenderer symbolRenderer;

    private Sprite barSprite;
    private Texture2D barTexture;
    private GUIController guiController;

    private Vector2 startPosition;

    public bool clickable = false;

    private GUIController GuiController
    {
        get
        {
            // Found on first use: the singleton first, then by scene, RunnerGameController in the
            // runner scene and any GUIController elsewhere. The result is cached until it becomes
            // null.
            if (guiController == null)
            {
                guiController = GUIController.getInstance();
                if (guiController == null)
                {
                    switch (Application.loadedLevelName)
                    {
                        case "RunnerScene":
                            guiController = FindObjectOfType<RunnerGameController>();
                            break;

                        default:
                            guiController = FindObjectOfType<GUIController>();
                            break;
                    }
                }
            }
            return guiController;
        }
        set { guiController = value; }
    }

    void Awake()
    {
        barRenderer = transform.Find("BackgroundLayer").gameObject.GetComponent<SpriteRenderer>();
        symbolRenderer = transform.Find("Symbol").gameObject.GetComponent<SpriteRenderer>();
        barSprite = barRenderer.sprite;
        barTexture = barSprite.texture;
        // Pixels per world unit of the original sprite, e.g. 128 px over 1.28 units gives 100, so
        // rebuilt sprites keep the same on-screen size.
        pixelsToUnits = barSprite.rect.width / barSprite.bounds.size.x;
        // Moves the bar down by the sprite's top extent, offsetting the bottom-edge pivot that
        // RefreshView gives every rebuilt sprite.
        barRenderer.gameObject.transform.localPosition -= new Vector3(0, barSprite.bounds.max.y);
        initialScale = transform.localScale;
    }

    void OnEnable()
    {
        RefreshView();
    }

    Vector3 initialScale;

    void Update()
    {
        if (clickable)
        {
            if (Input.touchSupported)
            {
                if (Input.touchCount == 1)
                {
                    Touch touch = Input.GetTouch(0);
                    Vector2 coordinates = Camera.main.ScreenToWorldPoint(touch.position);
                    if (touch.phase == TouchPhase.Began)
                    {
                        // Counts as a hit only when the collider Physics2D.OverlapPoint returns at
                        // that point is this object's own.
                        if (gameObject.GetComponent<Collider2D>() == (Physics2D.OverlapPoint(coordinates)))
                        {
                            OnClick();
                            // Shrinks to 90 percent as press feedback; any later phase, or any
                            // touch count other than one, restores the scale.
                            this.transform.localScale = initialScale * 0.9f;
                        }
                    }
                    else
                    {
                        this.transform.localScale = initialScale;
                    }
                }
                else
                {
                    this.transform.localScale = initialScale;
                }

            }
            else if (Input.GetMouseButton(0))
            {
                Vector2 coordinates = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (gameObject.GetComponent<Collider2D>() == (Physics2D.OverlapPoint(coordinates)))
                {
                    // While the mouse is held, the button stays shrunk only over its collider; the
                    // click itself fires on release.
                    this.transform.localScale = this.transform.localScale = (initialScale * 0.9f);
                }
                else
                {
                    transform.localScale = initialScale;
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                
                Vector2 coordinates = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (gameObject.GetComponent<Collider2D>() == (Physics2D.OverlapPoint(coordinates)))
                {
                    // Scale is not reset here; on the next frame with no button held, the last
                    // branch restores it.
                    OnClick();
                }
            }
            else
            {
                 this.transform.localScale = initialScale;
            }
           
        }
    }


    IEnumerator UpdateBar()
    {
        yield return null;
        while (true)
        {
            if (oldValue != currentValue)
            {
                RefreshView();
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    void RefreshView()
    {
        Rect newRect = barSprite.rect;

        oldValue = currentValue;

        // Fill ratio clamped to 0..1, e.g. 30 of 100 keeps 30 percent of the rect height, anchored
        // at the bottom by the pivot below.
        float scale = currentValue / maxValue;
        scale = Mathf.Clamp(scale, 0, 1);
        newRect.height *= scale;
        Sprite newSprite = Sprite.Create(barTexture, newRect, new Vector2(0.5f, 0), pixelsToUnits);
        // Destroys the previous generated sprite but never the original barSprite, which every
        // later rebuild still reads.
        if (barRenderer.sprite != barSprite) Destroy(barRenderer.sprite);
        barRenderer.sprite = newSprite;
        newSprite = null;
    }

    void OnClick()
    {
        GuiController.ButtonClick(gameObject.name);
    }

    public void startRecharging(float timeToFull = 0, float rechargeValue = 0)
    {
        currentValue = rechargeValue;
        // Stops any running Recharge and UpdateBar before starting new ones, so only one pair
        // runs.
        StopAllCoroutines();
     
        StartCoroutine(Recharge(timeToFull));
        StartCoroutine(UpdateBar());
    }
    public void startUnloading(float time = 0)
    {
        // Unloading always starts from 100, not from maxValue.
        currentValue = 100;
        StopAllCoroutines();

        StartCoroutine(Recharge(time, -1));

        StartCoroutine(UpdateBar());
    }

    IEnumerator Recharge(float time, float direction = 1)
    {
        yield return null;
        float step = direction * rechargeStep;
        
        symbolRenderer.color = new Color(1, 1, 1, 0.4f);
        do
        {
            yield return new WaitForSeconds(rechargeStep);
            // Each tick moves step/time of the full range. With time 5 and maxValue 100 that is
            // 0.1/5*100 = 2 per 0.1 s, about 5 s end to end. With time 0 the first step is
            // infinite and the loop ends after one wait.
            currentValue += step / time * maxValue;
        }
        while (currentValue <= maxValue && currentValue >= 0);
        // The loop stops once the value leaves 0..maxValue, and the value is then pinned to the
        // end value; only a full bar brings the symbol back to full opacity.
        currentValue = direction > 0 ? maxValue : 0;
        if (direction > 0) symbolRenderer.color = Color.white;
        RefreshView();
        // Also stops UpdateBar, after RefreshView has drawn the final state.
        StopAllCoroutines();
    }
}
