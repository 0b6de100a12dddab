/*
 * Shows a bonus symbol over a bar that either empties as a timer runs down or stays full and
 * blinks until stopped. ResetBonus must run before either StartWorking, since it is where
 * symbolRenderer is found. The timed path runs startCounting, which feeds the remaining time to
 * UpdateBar every tenth of a second. The untimed path runs startBlinking until blinking is
 * cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BonusIconScript : MonoBehaviour {
    private float maxValue = 100;
    /// <summary>
    /// Starts unequal to currentValue's default of 0, so the first UpdateBar call always builds a
    /// sprite.
    /// </summary>
    private float oldValue = -1;
    private float currentValue;
    private Sprite barSprite;
    private Texture2D barTexture;
    private float pixelsToUnits;
    private SpriteRenderer barRenderer;
    private SpriteRenderer symbolRenderer;

    public Sprite[] sprites;

    private Color colorBlink = new Color(1, 1, 1, 0.5f);
    private bool blinking = false;
    
    private void Awake() {
        barRenderer = transform.Find("BackgroundLayer").gameObject.GetComponent<SpriteRenderer>();
        barSprite = barRenderer.sprite;
        barTexture = barSprite.texture;

        // Pixels per world unit, e.g. 128 px over 1.28 units gives 100, so cropped sprites keep
        // the original on-screen scale.
        pixelsToUnits = barSprite.rect.width / barSprite.bounds.size.x;
        // Lowers the layer by the sprite's extent above its pivot, to suit the bottom pivot of the
        // sprites UpdateBar builds.
        barRenderer.gameObject.transform.localPosition -= new Vector3(0, barSprite.bounds.max.y);

        SetActiveChilds(false);
    }

    private void SetActiveChilds(bool active) {
        foreach(Transform child in transform) {
            child.gameObject.SetActive(active);
        }
    }

    public void StartWorking(BonusCollectScript.Bonuses bonus, float duration) {
        SetActiveChilds(true);
        symbolRenderer.sprite = sprites[(int)bonus];

        StopAllCoroutines();
        StartCoroutine(startCounting(duration));
    }

    public void ResetBonus() {
        SetActiveChilds(false);
        StopAllCoroutines();
        // this happens if it is called by BonusCollect script in Start() before it is called by this script
        if (!symbolRenderer) {
            symbolRenderer = transform.Find("Symbol").gameObject.GetComponent<SpriteRenderer>();
            barRenderer = transform.Find("BackgroundLayer").gameObject.GetComponent<SpriteRenderer>();
        }
        symbolRenderer.sprite = null;
        barRenderer.color = Color.white;
        blinking = false;
    }

    private void UpdateBar() {
        // Rebuilds the sprite only when the value has changed; e.g. currentValue 2.5 of maxValue
        // 10 keeps the bottom 25% of the texture rect's height.
        if (oldValue != currentValue) {
            Rect rect = barSprite.rect;
            // keep track of change
            oldValue = currentValue;
            // get fill percent
            float fillPercent = currentValue/maxValue;
            fillPercent = Mathf.Clamp(fillPercent, 0, 1);

            // get height of rectangle based on percentage
            // 0 is 0
            // 1 is full height of rectangle
            rect.height = rect.height * fillPercent;

            // create a new sprite based on the changes to our rectangle
            Vector2 vector2 = new Vector2();
            // Bottom-centre pivot, so only the top edge moves as the bar shrinks.
            vector2.x = 0.5f;
            vector2.y = 0.0f;
            Sprite newSprite = Sprite.Create(barTexture, rect, vector2, pixelsToUnits);
            barRenderer.sprite = newSprite;
        }
    }

    // duration in seconds
    public IEnumerator startCounting(float duration) {
        SetActiveChilds(true);
        float startTime = Time.time;
        maxValue = duration;
        do {
            float delta = Time.time - startTime;
            // E.g. duration 10 after 4 s gives 6, a 60% bar; once it reaches zero or below, the
            // loop ends and the icon hides.
            currentValue = duration - delta;
            UpdateBar();
            yield return new WaitForSeconds(0.1f);
        } while (currentValue > 0);
        SetActiveChilds(false);
    }

    public IEnumerator startBlinking() {
        SetActiveChilds(true);
        blinking = true;
        bool blink = false;
        do {
            // Alternates between opaque and half-transparent every 0.33 s, then restores white and
            // hides the icon once blinking is false.
            blink = !blink;
            if (blink) {
                barRenderer.color = Color.white;
            } else {
                barRenderer.color = colorBlink;
            }
            yield return new WaitForSeconds(.33f);
        } while (blinking);
        barRenderer.color = Color.white;
        SetActiveChilds(false);
    }

    // set halved counter without using any duration as long
    public void StartWorking(BonusCollectScript.Bonuses currentBonus) {
        maxValue = currentValue = 1;
        UpdateBar();
        symbolRenderer.sprite = sprites[(int)currentBonus];
        StopAllCoroutines();
        StartCoroutine(startBlinking());
    }

    public void PatternTrigger(bool startPattern ) {
        if (startPattern) {
            // startBlinking sees this after its current wait and finishes; passing false resets
            // the icon at once instead.
            blinking = false;
        } else {
            ResetBonus();
        }
    }
}
