/*
 * Displays one achievement row. Awake finds the icon, name, title and bar children by fixed names,
 * and Refresh pushes into them the public fields that the table generator sets, picking the icon
 * by category and marking the first rank medals.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AchievementRow : MonoBehaviour {

	public string title;
	public string name;
	public Category category;
	public float progress;
	public int rank;

	public BoneMedal[] medal;

	public Achievement original;
	public List<Achievement> achList;
	public int originalAchievIndex;

	public Sprite[] icons;
	public Sprite actualSprite;

	private SpriteRenderer icon;
	private Text nameObj;
	private BarScript bar;
	private Text titleObj;


	/// <summary>
	/// The child names must match the prefab; if Find returns null, reading gameObject from it
	/// throws.
	/// </summary>
	void Awake () {
		icon = transform.Find("icon").gameObject.GetComponent<SpriteRenderer>();
		var name_canvas = transform.Find("name_canvas").gameObject;
		nameObj = name_canvas.transform.Find("name").gameObject.GetComponent<Text>();
		titleObj = name_canvas.transform.Find("TITLE").gameObject.GetComponent<Text>();
		bar = transform.Find("bar").gameObject.GetComponent<BarScript>();
		bar.CurrentValue = 0;
	}
	void Start () {
		Refresh();
	}

	public void Refresh () {
		// rank must not exceed medal.Length, and (int)category must be a valid index into icons.
		for (int i = 0; i < rank; i++) {
			medal[i].scored = true;
		}
		actualSprite = icons[(int)category];
		icon.sprite = actualSprite;
		nameObj.text = name;
		titleObj.text = title;
		bar.CurrentValue = progress;
	}
}
