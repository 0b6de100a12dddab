/*
 * Platform edge piece that shows one of its Sprites and shifts the sprite child to suit that
 * variant. LoadRandomSprite picks a variant, limited by the platform length. It returns how many
 * extra middle-piece widths the variant takes up. On enable, an empty renderer gets the default
 * sprite after 0.1 s unless one has been set meanwhile.
 */
using UnityEngine;
using System.Collections;

public class PlatformEdgeScript : MonoBehaviour
{
    private int spriteVersion = 0;

    public SpriteRenderer spriteRenderer;
    public Transform SpriteTransform;

    public Sprite[] Sprites = new Sprite[5];
    public bool left = true;

    /// <summary>
    /// Sprite-child x offsets, indexed by the same pick as Sprites.
    /// </summary>
    float[] xTransform = new float[] { 0f, -1f, -0.95f, 0.48f, 1.39f };

    void OnEnable()
    {
        if (spriteRenderer.sprite == null)
        {
            StartCoroutine(LoadDefaultCoroutine());
        }
    }
    IEnumerator LoadDefaultCoroutine()
    {
        yield return new WaitForSeconds(0.1f);

        if (spriteRenderer.sprite == null)
        {
            LoadDefaultSprite();
        }
    }


    public void LoadDefaultSprite()
    {
        spriteRenderer.sprite = Sprites[0];
        SpriteTransform.localPosition = Vector3.zero;
    }

    public int LoadRandomSprite(int PlatformLength)
    {
        int random;
        // Example: a right piece on a length-10 platform picks 0 to 3. Only left pieces on
        // platforms longer than 4 can get variant 4.
        if (PlatformLength > 4 && left)
        {
            random = Random.Range(0, 5);
        }
        else if (PlatformLength > 2)
        {
            random = Random.Range(0, 4);
        }
        else
        {
            random = Random.Range(0, 3);
        }
        spriteRenderer.sprite = Sprites[random];
        if (left)
        {
            SpriteTransform.localPosition = new Vector3(xTransform[random], 0, -0.25f);
        }
        else
        {
            SpriteTransform.localPosition = new Vector3(xTransform[random] + 0.05f, 0, -0.25f);
        }


        switch (random)
        {
            case 0:
            case 1:
            case 2:
            case 3:
                // Variant 4 returns 1. Callers subtract it from the middle count or shift the
                // right piece by one middle width.
                return 0;

            case 4:
                return 1;
            case 5:
                return 2;
            default:
                return 0;
        }
    }
}
