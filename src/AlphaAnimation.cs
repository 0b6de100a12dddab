/*
 * Makes a sprite blink while it is on screen. Becoming visible restarts it at full opacity and
 * starts a loop that fades it out and back in, and becoming invisible stops that loop.
 */
using UnityEngine;
using System.Collections;

public class AlphaAnimation : MonoBehaviour {

    SpriteRenderer sprite;
    float alpha;
    float target;

    void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    void OnBecameVisible()
    {
        target = alpha = 1;
        StartCoroutine(AlphaCoroutine());
    }
    void OnBecameInvisible()
    {
        StopAllCoroutines();
    }

    IEnumerator AlphaCoroutine()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.1f);
            // Steps of 0.1 every 0.1 s take about a second per fade, and MoveTowards lands exactly
            // on the target, so the equality check below matches.
            alpha = Mathf.MoveTowards(alpha, target, 0.1f);
            sprite.color = new Color(1f, 1f, 1f, alpha);

            if(alpha == target)
            {
                if(target == 1)
                {
                    target = 0;
                }
                else
                {
                    target = 1;
                }
            }
        }
    }
}
