/*
 * Fills one leaderboard entry. Awake finds the score, index, name and avatar children by fixed
 * names, and Start copies the public fields into them.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardRow : MonoBehaviour {

	public int index;
	public string score;
	public string name;
	public Sprite avatar;
	public bool isReversed = false;

	private TypogenicText scoreObject;
	private TypogenicText indexObject;
	private Text nameObject;
	private SpriteRenderer avatarObject;
	// Use this for initialization
	void Awake () 
	{
		scoreObject = transform.Find("score").gameObject.GetComponent<TypogenicText>();
		indexObject = transform.Find("index").gameObject.GetComponent<TypogenicText>();
		nameObject = transform.Find("name_canvas").gameObject.transform.Find("name").gameObject.GetComponent<Text>();
		avatarObject = transform.Find("avatar").gameObject.GetComponent<SpriteRenderer>();
	}
	void Start () {
		scoreObject.Text = score;
		// The index is zero-padded to two digits, so 7 shows as 07.
		indexObject.Text = index.ToString("00");
		nameObject.text = name;
		avatarObject.sprite = avatar;
		// isReversed mirrors only the background horizontally, not the text or avatar.
		if (isReversed) {
			transform.Find("background").gameObject.transform.localScale = new Vector2(-1,1);
		}
	}
	// Update is called once per frame
	void Update () 
	{
	
	}
}
