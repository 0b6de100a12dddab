/*
 * Sets up the scores scene: creates the game manager from the prefab when no instance exists,
 * hides the loading indicator and initializes missions, then activates the achievements table in
 * Start.
 */
using UnityEngine;
using Stores;

public class ScoreController : MonoBehaviour {

	public HighscoreTableGenerator highscoreObj;
	public LeaderboardTableGenerator leaderboardObj;
	public AchievementsTableGenerator achievementsObj;
	public LoadingIndicator indicator;
	public GameObject gameManagerPrefab;

	void Awake()
	{
		if(!GameManagerScript.Instance){
			Instantiate(gameManagerPrefab);
		}
		indicator.enabled = false;
		GameManagerScript.Instance.InitMissionsManager ();
	}
	
	void Start () {
		achievementsObj.gameObject.SetActive(true);
	}
}
