/*
 * Handles the claim button on an achievement row; in the main menu it opens the scores scene
 * instead. A claim marks the row's entry obtained and shown, grants its reward meats and saves. It
 * then blinks a medal and updates the attention marker from anyPrizeToObtain. After 0.2 seconds it
 * rebuilds the achievement table, which replaces this row.
 */
using UnityEngine;
using System.Collections;
using Stores;

public class GetPrize : GUIController {
	
	public BlinksManager blinkMan;
	private AchievementRow orig;
	public bool isMainMenu;
	private ScreenFaderController screenFader;

	// Use this for initialization
	void Start () {
		screenFader = GameObject.Find("ScreenFader").GetComponent<ScreenFaderController>();
		orig = (AchievementRow)gameObject.GetComponentInParent<AchievementRow>();
	}
	
	public void GetPrizeClick () {
		GameManagerScript.Instance.PlaySoundEffect (DinoRunner.SoundNames.BtnClickSound);
		if(!isMainMenu){
			// A second tap before the table is rebuilt finds the prize already claimed.
			if (GameManagerScript.Instance.achievementsData.structure[orig ? orig.originalAchievIndex : 0].Obtained) return;
			int orig_index = 0;
			if (orig) {
				// The row's rank is the achievement rank minus one, so after the increment it
				// names the medal to blink: a rank 2 entry gives row rank 1, then 2, and Blink(2)
				// plays blinks[1].
				orig.rank++;
				orig_index = orig.originalAchievIndex;
			}
			var gms = GameManagerScript.Instance;
			var orig_achiev = gms.achievementsData.structure[orig_index];
			orig_achiev.Obtained = true;
			orig_achiev.wasShownToUser = true;
			gms.achievementsData.structure.RemoveAt(orig_index);
			gms.achievementsData.structure.Insert(orig_index, orig_achiev);
			gms.heroGameState.AddSlotMeats(orig_achiev.reward_count);
			gms.SaveGame();
			StartCoroutine(cor());
			GameObject attention;
			if ((attention = GameObject.Find("attention"))) {
				if (GameManagerScript.Instance.achievementsData.anyPrizeToObtain()) {
					attention.SetActive(true);
				} else {
					attention.SetActive(false);
				}
			}
		}else{
			TableSlider.isMainMenu = true;
			GameManagerScript.Instance.previouslyLoadedScene = "MainMenuScene";
			screenFader.goToNextScene("ScoresScene");
		}
	}

	IEnumerator cor(){
		if (orig && orig.rank < 3) {
			blinkMan.Blink(orig.rank);
		}
		yield return new WaitForSeconds(0.2f);
		// Rebuilding destroys every AchievementRow, including the row that holds this button.
		FindObjectOfType<AchievementsTableGenerator>().tableGenerator();
	}

	public void blink(int rank)
	{
		if (rank < 3) {
			blinkMan.Blink(rank);
		}
	}
	public override void ButtonClick(string name){
		GetPrizeClick();
	}
}
