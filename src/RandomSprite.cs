/*
 * Each time the object is enabled, it picks a random sprite from Sprites and applies it to its
 * SpriteRenderer, if it has one.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour {
	public Sprite[] Sprites = new Sprite[3];
	int spriteVersion;

	void OnEnable() {
		LoadRandomSprite();
	}

	public void LoadRandomSprite() {
		// The integer Random.Range excludes its upper bound, so every valid index can be chosen.
		spriteVersion = Random.Range(0, Sprites.Length);
		if (GetComponent<SpriteRenderer>()) GetComponent<SpriteRenderer>().sprite = Sprites[spriteVersion];
	}
}
