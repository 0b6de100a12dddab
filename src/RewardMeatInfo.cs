/*
 * Shows a pooled prize popup with a number, fades it out and returns it to the object pool.
 * SetPrizeNo writes the number into the title and shadow texts under the prize child and starts
 * RewardAnimation. The animation plays a fanfare, holds for 1 s and fades for about 1 s before
 * Recycle.
 */
using UnityEngine;
using System.Collections;

public class RewardMeatInfo : MonoBehaviour
{

    GameObject _prize;

    private float alpha;
    private float target;

    public void SetPrizeNo(int no)
    {

        // Sets _prize, which RewardAnimation needs, so the animation is only started from here.
        _prize = transform.Find("crystal_prize").gameObject;
        TypogenicText NoTitleText = transform.Find("crystal_prize/NoTitleText").gameObject.GetComponent<TypogenicText>();
        TypogenicText NoTextShadow = transform.Find("crystal_prize/NoTextShadow").gameObject.GetComponent<TypogenicText>();
        NoTitleText.Text = no.ToString();
        NoTextShadow.Text = no.ToString();

        StartCoroutine(RewardAnimation());
    }

    IEnumerator RewardAnimation()
    {
        _prize.SetActive(true);
        SpriteRenderer[] sprites = _prize.GetComponentsInChildren<SpriteRenderer>();
        TypogenicText[] text = _prize.GetComponentsInChildren<TypogenicText>();

        Color spritesColor = Color.white;
        alpha = 1;
        spritesColor.a = alpha;

        foreach (SpriteRenderer sprite in sprites)
            sprite.color = spritesColor;

        foreach (var t in text)
        {
            // Unlike RewardInfo, each text keeps its own color and only its alpha changes.
            var textColor2 = t.ColorTopLeft;
            textColor2.a = alpha;
            t.setColor(textColor2);
        }
        GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.Fanfar);
        yield return new WaitForSeconds(1);
        while (alpha > 0)
        {
            yield return null;
            alpha = Mathf.MoveTowards(alpha, 0, Time.deltaTime);
            spritesColor.a = alpha;

            foreach (SpriteRenderer sprite in sprites)
                sprite.color = spritesColor;

            foreach (var t in text)
            {
                var textColor2 = t.ColorTopLeft;
                textColor2.a = alpha;
                t.setColor(textColor2);
            }
        }

        // Recycled rather than destroyed, matching the Spawn calls that create it.
        gameObject.Recycle();
    }
}
