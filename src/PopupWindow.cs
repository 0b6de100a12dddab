/*
 * Animates a popup each time it is enabled. It resets to full scale, plays a poof effect, and
 * fills the sprite, icon and texts from the public fields. Update moves the scale toward one using
 * IndependentTime. Once the scale is exactly one, it optionally swaps to brokenSprite after 0.2 s,
 * and it steps the particles by hand each frame.
 */
using UnityEngine;
using System.Collections;

public class PopupWindow : MonoBehaviour {
	public Sprite startSprite;
	public Sprite brokenSprite;

	SpriteRenderer spriteRenderer;
	SpriteRenderer iconRenderer;
	public Sprite iconSprite;

	public string titleText;
	public string descriptionText;

	public float speed = 30f;
	public bool brokeSprite = true;

	private bool shaked;
	private ParticleSystem poofEffect;

	void OnEnable() {
		shaked = false;
		transform.localScale = new Vector3(1f, 1f, 1f);

		poofEffect = transform.Find ("ExitPoof").GetComponent<ParticleSystem> ();
		poofEffect.Play ();

		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = startSprite;

		iconRenderer = transform.Find("Icon").GetComponent<SpriteRenderer>();
		iconRenderer.sprite = iconSprite;

		transform.Find ("Texts").transform.Find ("TitleText").GetComponent<TypogenicText>().Set (titleText);
		transform.Find ("Texts").transform.Find ("DescriptionText").GetComponent<TypogenicText>().Set (descriptionText);
	}

	void Update ()	{
		if (transform.localScale != Vector3.one) {
			// The step grows with distance from 0.5. With speed 30, a 0.02 s frame and scale 0.8,
			// the step is 30 × 0.02 × 0.3 = 0.18.
			float delta = speed * IndependentTime.deltaTime * (transform.localScale.x - 0.5f);
			transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one, delta);
		}
		else if(!shaked) {
			shaked = true;
			if(brokeSprite)
				StartCoroutine(Broke(0.2f));
		}
		// Advancing the particles with Simulate keeps them on the IndependentTime clock.
		poofEffect.Simulate(IndependentTime.deltaTime, true, false);
	}
	
	/// <summary>
	/// Accumulates IndependentTime.deltaTime instead of waiting on WaitForSeconds, so the delay
	/// uses the same clock as the scaling.
	/// </summary>
	IEnumerator Broke(float delay) {
		float start = 0;
		while((start += IndependentTime.deltaTime) < delay) {
			yield return null;
		}
		spriteRenderer.sprite = brokenSprite;
	}
}
