/*
 * Runs a tutorial button whose vertical fill bar refills over time, and passes each click to the
 * tutorial manager's slow-motion handler. Awake caches the bar's original sprite, its texture and
 * its pixels-per-unit ratio. UpdateBar rebuilds a sprite cropped to the current fill each frame
 * that currentValue changes. The Recharge coroutine raises currentValue from zero to maxValue and
 * dims the symbol until the bar is full. Update reads touch or mouse input only while clickable is
 * set, and shows the press by scaling the button to 90%.
 */
using UnityEngine;
using System.Collections;
public class TutorialButtonClick : MonoBehaviour
{
    public float maxValue = 100f;
    public float defaultRechargeTime = 30f;
    private float lastTouch;
    public float currentValue;

    public bool emptyOnstart;
    private float pixelsToUnits; 

    private float rechargeStep = 0.1f;

    private SpriteRenderer barRenderer;
    private SpriteRenderer symbolRenderer;
    private Sprite barSprite;
    private Texture2D barTexture;
    private TutorialManagerScript controller;
    /// <summary>
    /// Starts at -1 so the first UpdateBar call builds a sprite, unless currentValue is also -1.
    /// </summary>
    private float oldValue = -1f;
    private Vector2 startPosition;
    public bool clickable;
    private Vector3 initialScale;
    private void Awake()
    {
        controller = FindObjectOfType<TutorialManagerScript>().GetComponent<TutorialManagerScript>();
        barRenderer = transform.Find("BackgroundLayer").gameObject.GetComponent<SpriteRenderer>();
        symbolRenderer = transform.Find("Symbol").gameObject.GetComponent<SpriteRenderer>();
        barSprite = barRenderer.sprite;
        barTexture = barSprite.texture;
        // Pixels per world unit of the original sprite, so sprites rebuilt from the same texture
        // keep its world size. For example, a sprite 128 px wide that spans 1.28 units gives 100.
        pixelsToUnits = barSprite.rect.width / barSprite.bounds.size.x;
        // Lowers the layer by the sprite's top extent. For a centred pivot and height h that is
        // h/2, so the bottom-pivoted sprites built by UpdateBar cover the span the original sprite
        // covered.
        barRenderer.gameObject.transform.localPosition -= new Vector3(0f, barSprite.bounds.max.y);
        initialScale = transform.localScale;
    }

    private void OnEnable()
    {
        // With emptyOnstart set, every enable restarts the bar from zero at the default duration.
        if(emptyOnstart)
            startRecharging(defaultRechargeTime);

        // startRecharging above has just set currentValue to 0, so an empty-on-start button shows
        // its symbol dimmed.
        if (currentValue != maxValue)
        {
            symbolRenderer.color = new Color(1f, 1f, 1f, 0.4f);
        }
        else
        {
            symbolRenderer.color = Color.white;
        }
    }

    void Update()
    {
        UpdateBar();
        if (clickable)
        {   
            if (Input.touchSupported)
            {
                if (Input.touchCount == 1)
                {
                    Touch touch = Input.GetTouch(0);
                    Vector2 touchPosWorld = Camera.main.ScreenToWorldPoint(touch.position);
                    // On touch, the click fires as the touch begins. Any later phase restores the
                    // scale, so the 90% shrink lasts only one frame.
                    if (touch.phase == TouchPhase.Began)
                    {
                        // Counts only when this object's collider is the one that OverlapPoint
                        // returns for that point.
                        if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosWorld))
                        {
                            OnClick();
                            transform.localScale = initialScale * 0.9f;
                        }
                    }
                    else
                    {
                        transform.localScale = initialScale;
                    }
                }
                else
                {
                    transform.localScale = initialScale;
                }
            }
            else
            {
                // With the mouse, the button stays shrunk while held over it, and the click fires
                // on release over it.
                if (Input.GetMouseButton(0))
                {
                    Vector2 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosWorld))
                    {
                        transform.localScale = transform.localScale = initialScale * 0.9f;
                    }
                    else
                    {
                        transform.localScale = initialScale;
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    Vector2 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosWorld))
                    {
                        OnClick();
                    }                
                }
                else
                {
                   transform.localScale = initialScale;
                }
            }
        }
    }

    private void UpdateBar()
    {
        if (oldValue != currentValue)
        {
            Rect newRect = barSprite.rect;
            oldValue = currentValue;
            // Example: currentValue 25 and maxValue 100 give 0.25, so a 200 px tall rect becomes
            // 50 px. Because rect heights grow upward from the rect's bottom edge, the bar shrinks
            // down toward its base.
            float value = currentValue / maxValue;
            value = Mathf.Clamp(value, 0f, 1f);
            newRect.height = newRect.height * value;
            // The bottom-centre pivot keeps the base fixed while the height changes.
            var newSprite = Sprite.Create(barTexture, newRect, new Vector2(0.5f, 0f), pixelsToUnits);
            // Frees the sprite built on the previous change, but never the original sprite that
            // every crop is taken from.
            if (barRenderer.sprite != barSprite) Destroy(barRenderer.sprite);
            barRenderer.sprite = newSprite;
            newSprite = null;
        }
    }

    public void OnClick()
    {
        if (GameManagerScript.Instance)
        {
            
        }
        controller.slowMotionClick();
    }

    /// <summary>
    /// Zero, the default, means defaultRechargeTime. Stopping all coroutines first makes a new call
    /// restart from zero instead of running two recharges at once.
    /// </summary>
    public void startRecharging(float timeToFull = 0f)
    {
        if (timeToFull == 0f)
        {
            timeToFull = defaultRechargeTime;
        }
        currentValue = 0f;
        StopAllCoroutines();
        StartCoroutine(Recharge(timeToFull));
    }

    IEnumerator Recharge(float time)
    {
        // Waits one frame before dimming, so the colour set in OnEnable does not override it.
        yield return null;
        symbolRenderer.color = new Color(1f, 1f, 1f, 0.4f);
        do
        {
            yield return new WaitForSeconds(rechargeStep);
            // Example: with time 30, rechargeStep 0.1 and maxValue 100, each step adds about
            // 0.333, so the bar fills after about 300 steps. WaitForSeconds runs on scaled time,
            // so a lower time scale slows the refill.
            currentValue += (rechargeStep / time * maxValue);
        } while (currentValue <= maxValue);
        // The loop stops only after passing maxValue, so the value is clamped back down here.
        currentValue = maxValue;
        symbolRenderer.color = Color.white;
    }
}
