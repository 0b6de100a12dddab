/*
 * Each time it is enabled, shows the child matching GameManagerScript.Instance.prizeForAds and
 * then fades it out. Sprites and text start opaque and a fanfare plays. After one second, alpha
 * drops by Time.deltaTime each frame, so the fade takes about one second before the object
 * deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class RewardInfoScript: MonoBehaviour{
	private GameObject _prize;
	
	private float alpha;
	private float target;
	
	void OnEnable () {
		switch (GameManagerScript.Instance.prizeForAds)
		{
		case AwardKind.Meat:
			_prize = transform.Find("bone_prize").gameObject;
			break;
		case AwardKind.Extra_Life:
			_prize = transform.Find("heart_prize").gameObject;
			break;
		case AwardKind.Indestructibility:
			_prize = transform.Find("indestructibility_prize").gameObject;
			break;
		case AwardKind.VS_Power:
			_prize = transform.Find("vs_power_prize").gameObject;
			break;
		}
		StartCoroutine(RewardAnimation());
	}
	
	private IEnumerator RewardAnimation(){
		_prize.SetActive(true);
		var _sprites = _prize.GetComponentsInChildren< SpriteRenderer >();
		var _text = _prize.GetComponentInChildren< TypogenicText >();
		// The text keeps its top-left color's RGB; only alpha changes, applied through setColor.
		var _textColor = _text.ColorTopLeft;
		// Sprite colors are forced to white, so any tint is replaced and only alpha varies.
		var _spritesColor = Color.white;
		
		alpha = 1;
		_spritesColor.a = alpha;
		foreach (var sprite in _sprites)
		{
			sprite.color = _spritesColor;
		}
		
		
		_textColor.a = alpha;
		_text.setColor(_textColor);
		
		GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.Fanfar);
		yield return new WaitForSeconds(1);

		while (alpha > 0)
		{
			yield return null;
			alpha = Mathf.MoveTowards(alpha, 0, Time.deltaTime);

			_spritesColor.a = alpha;
			foreach (var sprite in _sprites)
			{
				sprite.color = _spritesColor;
			}

			_textColor.a = alpha;
			_text.setColor(_textColor);
		}
		gameObject.SetActive(false);
	}
	
	
	
}
