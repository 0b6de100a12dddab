/*
 * Shows one completed level's number, best score, best time and fang count. Awake finds the child
 * components by fixed names, and Start fills them from fields that the table generator sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighscoreRow : MonoBehaviour {
	
	public int rank;
	public int level;
	public int score;
	public int time;

	private Fangs fangs;
	private Text levelObj;
	private Text scoreObj;
	private Text timeObj;


	void Awake () {
		fangs = transform.Find("fangs").gameObject.GetComponent<Fangs>();
		var level_canvas = transform.Find("level_canvas").gameObject;
		levelObj = level_canvas.transform.Find("lvl").gameObject.GetComponent<Text>();
		scoreObj = level_canvas.transform.Find("points").gameObject.GetComponent<Text>();
		timeObj = level_canvas.transform.Find("time").gameObject.GetComponent<Text>();
	}
	void Start () {
		fangs.rank = this.rank;
		levelObj.text = level.ToString("LV 0");
		scoreObj.text = score.ToString();
		int seconds;
		// time is in whole seconds and is shown as mm:ss, so 125 becomes 02:05; minutes are padded
		// to two digits but not capped.
		int minutes = time/60;
		seconds = time%60;
		timeObj.text = minutes.ToString("00") + ":"  + seconds.ToString("00");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
