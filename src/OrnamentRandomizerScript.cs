/*
 * Gives an ornament a random rotation, uniform scale, position offset and tint whenever Randomize
 * is called.
 */
using UnityEngine;

public class OrnamentRandomizerScript : MonoBehaviour
{
    public float minRotatation = 0;
    public float maxRotation = 0;
    public float xRandom = 0;
    public float yRandom = 0;
    public float minScale = 1;
    public float maxScale = 1;

    public void Randomize ()
    {
        transform.eulerAngles = new Vector3 (0, 0, Random.Range (minRotatation, maxRotation));
        float toScale = Random.Range (minScale, maxScale);
        transform.localScale = new Vector3 (toScale, toScale, toScale);
        // The offset is added, not set, so each call shifts it further. For example, xRandom 2
        // shifts by up to ±1.
        transform.localPosition += new Vector3 (Random.Range (-xRandom / 2, xRandom / 2), Random.Range (-yRandom / 2, yRandom / 2), 0);
        // Blue ranges lower than red and green, so tints lean yellow.
        gameObject.GetComponent<SpriteRenderer> ().color = new Color (Random.Range (0.8f, 1f), Random.Range (0.8f, 1f), Random.Range (0.5f, 1f));
    }
}
