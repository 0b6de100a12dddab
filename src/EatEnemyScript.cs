/*
 * Fades a child sprite and a child text out, waits one second, then recycles the object. Alpha
 * drops by 0.06 every 0.1 seconds, so the fade takes 17 steps, or about 1.7 seconds.
 */
using System.Collections;
using UnityEngine;


public class EatEnemyScript : MonoBehaviour
{
    private void OnEnable()
    {
        text = GetComponentInChildren<TypogenicText>();
        meatSprite = GetComponentInChildren<SpriteRenderer>();
        StartCoroutine(AlphaCoroutine());
    }

    IEnumerator AlphaCoroutine()
    {
        // Resetting alpha here lets a pooled object fade again from fully opaque each time it is
        // enabled.
        alpha = 1;

        while (alpha > 0)
        {
            yield return new WaitForSeconds(0.1f);
            // MoveTowards stops at 0, so after 0.04 the next step lands exactly on 0 and ends the
            // loop.
            alpha = Mathf.MoveTowards(alpha, 0, 0.06f);

            meatSprite.color = new Color(1, 1, 1, alpha);
            text.setColor(new Color(0.454901960f, 0.047058824f, 0.227450980f, alpha));
        }

        yield return new WaitForSeconds(1f);
        gameObject.Recycle();
    }

    private TypogenicText text;
    private SpriteRenderer meatSprite;
    private float alpha;
}
