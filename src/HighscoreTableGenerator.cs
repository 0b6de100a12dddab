/*
 * Lays out completed levels as a two-column grid of highscore rows. It also toggles the attention
 * marker found in Awake by whether any achievement prize is unclaimed. tableGenerator stops at the
 * first level that is not Completed, so only the leading run of completed levels appears.
 * assingChild runs one frame after the rows are placed.
 */
using UnityEngine;
using System.Collections;
using Stores;

public class HighscoreTableGenerator : TableGenerator<HighscoreRow> {

	public int unlockedLevels = 0;
	private GameObject attention;

	void Awake () {
		app = Resources.Load<HighscoreRow>("Scores/higscore_row") as HighscoreRow;
		attention = GameObject.Find("attention");
	}
	void Start () {
		tableGenerator();
	}

	public void checkForPrizes()
	{
		if (GameManagerScript.Instance.achievementsData.anyPrizeToObtain()) {
			attention.SetActive(true);
		} else {
			attention.SetActive(false);
		}
	}

	void Update()
	{
		// Holding the s key reruns the prize check; nothing else in this class calls
		// checkForPrizes.
		if(Input.GetKey("s")){
			checkForPrizes();
		}
	}

	public void tableGenerator()
	{
		GameManagerScript gm = GameManagerScript.Instance;
		int i = 0;
		int counter = -1;
		for (; i < gm.gameLevels.gameLevelsArray.Length; i++) {
			if(gm.gameLevels.gameLevelsArray[i].LevelStatus == DinoRunner.LevelStatuses.Completed){
				HighscoreRow instancedApp = (HighscoreRow)Instantiate(app);
				instancedApp.level = gm.gameLevels.gameLevelsArray[i].LevelNumber;
				instancedApp.score = (int) gm.gameLevels.gameLevelsArray[i].bestScore;
				instancedApp.time = (int) gm.gameLevels.gameLevelsArray[i].bestTime;
				// A levelProgress outside these four cases keeps the prefab's rank.
				switch (gm.gameLevels.gameLevelsArray[i].levelProgress) {
					case DinoRunner.LevelProgress.None:
						instancedApp.rank = 0;
						break;
					case DinoRunner.LevelProgress.OneCanine:
					instancedApp.rank = 1;
					break;
					case DinoRunner.LevelProgress.TwoCanine:
					instancedApp.rank = 2;
					break;
					case DinoRunner.LevelProgress.ThreeCanine:
					instancedApp.rank = 3;
					break;
				}
				// Fangs.RefreshFangs already ran in Awake with the prefab's rank, so the new rank
				// is set and the fangs are refreshed again.
				instancedApp.gameObject.transform.Find("fangs").gameObject.GetComponent<Fangs>().rank = instancedApp.rank;
				instancedApp.gameObject.transform.Find("fangs").gameObject.GetComponent<Fangs>().RefreshFangs();
				// Even indexes go left at -1.96 and start a new line, and odd ones go right at
				// 1.96. Because counter starts at -1, levels 0 and 1 sit at zeroPosition and
				// levels 2 and 3 sit one distance below.
				float posX = 1.96f;
				if (i%2 == 0) {
					counter++;
					posX = -posX;
				}
				instancedApp.gameObject.transform.parent = gameObject.transform;
				instancedApp.gameObject.transform.localPosition = new Vector2(posX, zeroPosition-counter*distance);
			} else {
				break;
			}
		}
		StartCoroutine(AssignCoroutine());
	}

	//it need to move childs after a frame, without it the canvas posistions is wrongly computed
	IEnumerator AssignCoroutine()
	{
		yield return null;
		assingChild();
	}
}
