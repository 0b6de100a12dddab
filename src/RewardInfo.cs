/*
 * Displays one reward with a sprite per RewardType and a count text, then fades and destroys
 * itself. Awake caches the child text and sprite that the TypeReward and RewardCount setters write
 * to, so the setters work right after Instantiate. Start plays a fanfare, holds for 1 s and fades
 * every child sprite and text to transparent.
 */
using UnityEngine;
using System.Collections;

public class RewardInfo : MonoBehaviour {

    public enum RewardType { MEAT,DOUBLE_JUMP,TOUGH_SKIN,SLOW_MOTION,
                                    INDESTRUCTIBILITY,SUPER_POWER,EXTRA_LIFE,
                                    SUPRISEPACK,ADDITIONAL_LIVES,MEAT_MAGNET ,SCORE_BOOSTER,EXTRA_POWER,
                                    FEARLESS_KILLER,UNBEATABLE_SPRINTER,DISABLE_ADS};

    private float alpha;
    private float target;

    private TypogenicText countText;
    private SpriteRenderer rewardSprite;
    public Sprite[] Sprites;

    private RewardType typeReward;
    /// <summary>
    /// Sprites must follow the enum order, because the setter indexes it by the enum's integer
    /// value, e.g. SLOW_MOTION reads index 3.
    /// </summary>
    public RewardType TypeReward
    {
        get
        {
            return typeReward;
        }
        set
        {
            typeReward = value;
            rewardSprite.sprite = Sprites[(int)typeReward];
        }
    }

    private int rewardCount = 0;
    public int RewardCount
    {
        get
        {
            return rewardCount;
        }
        set
        {
            rewardCount = value;
            countText.Text = rewardCount.ToString();
        }
    }

    void Awake()
    {
        countText = transform.Find("TitleText").GetComponent<TypogenicText>();
        rewardSprite = transform.Find("texture").GetComponent<SpriteRenderer>();
    }

    IEnumerator Start()
    {
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        TypogenicText[] text = GetComponentsInChildren<TypogenicText>();

        // Every text gets the first text's top-left color with only its alpha changed; at least
        // one TypogenicText child is needed.
        Color textColor = text[0].ColorTopLeft;
        Color spritesColor = Color.white;
        alpha = 1;
        spritesColor.a = alpha;

        foreach (SpriteRenderer sprite in sprites)
            sprite.color = spritesColor;

        foreach (var t in text)
        {
            textColor.a = alpha;
            t.setColor(textColor);
        }
        GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.Fanfar);
        yield return new WaitForSeconds(1);

        while (alpha > 0)
        {
            yield return null;
            // Alpha falls by deltaTime each frame, so it reaches 0 after about 1 s.
            alpha = Mathf.MoveTowards(alpha, 0, Time.deltaTime);
            spritesColor.a = alpha;
 
            foreach (SpriteRenderer sprite in sprites)
                sprite.color = spritesColor;

            foreach (var t in text)
            {
                textColor.a = alpha;
                t.setColor(textColor);
            }
        }
        // Destroyed rather than pooled, since RewardCodeInfo instantiates a new one for each
        // reward.
        Destroy(gameObject);
        yield return null;
    }
}
