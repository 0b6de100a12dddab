/*
 * Builds the achievement table. It destroys every AchievementRow in the scene, then walks the
 * shared achievement list and creates a row from the prefab loaded in Awake for each selected
 * entry. Each row gets its list position, texts, category and progress. Once progress reaches 100,
 * the bar is swapped for a claim button or a complete marker. Rows are parented here and stacked
 * downward from zeroPosition by distance, and assingChild runs one frame later from a coroutine.
 * GetPrize calls tableGenerator again after a claim.
 */
using UnityEngine;
using System.Collections;

public class AchievementsTableGenerator : TableGenerator<AchievementRow> {
	
	void Awake () {
		app = Resources.Load<AchievementRow>("Scores/achievement_row") as AchievementRow;
		tableGenerator();
	}
	
	public void tableGenerator()
	{
		var rows = GameObject.FindObjectsOfType<AchievementRow>();
		for (int i = 0; i < rows.Length; i++) Destroy(rows[i].gameObject);
		GameManagerScript instance = GameManagerScript.Instance;
		var lastGoal = Goal.NO_COLLISION;
		var counter = 0;
		var index = 0;
		foreach (var achiev in instance.achievementsData.structure) {
			// A row is made for an unclaimed entry whose goal differs from the last row's goal, so
			// only the first unclaimed entry of a run with one goal appears, or for a claimed
			// entry of rank 3. lastGoal changes only when a row is made and starts at
			// NO_COLLISION, so an unclaimed NO_COLLISION entry at the start is passed over.
			if (!achiev.Obtained && achiev.goal_id != lastGoal || achiev.Obtained && achiev.rank == 3) {
				AchievementRow instancedApp = (AchievementRow)Instantiate(app);
				instancedApp.achList = instance.achievementsData.structure;
				instancedApp.originalAchievIndex = index;
				instancedApp.original = achiev;
				instancedApp.title = achiev.title;
				instancedApp.name = achiev.description;
				instancedApp.category = achiev.type;
				// Stored one lower so the row marks rank-1 medals; a claimed row at 100 percent
				// gets the medal back below. For example, a claimed rank 3 entry marks 3 medals,
				// and an unclaimed one marks 2.
				instancedApp.rank = achiev.rank-1;
				switch (achiev.goal_id) {
				case Goal.MEAT:
					instancedApp.progress = (float)instance.heroGameState.totalMeatsCollected / achiev.goal_count * 100f;
					break;
				case Goal.FRIEND:
					instancedApp.progress = (float)instance.heroGameState.friendsInvited / achiev.goal_count * 100f;
					break;
				case Goal.TROPHY:
					instancedApp.progress = (float)instance.heroGameState.trophiesCollected / achiev.goal_count * 100f;
					break;
				case Goal.ENEMY:
					instancedApp.progress = (float)instance.heroGameState.vsEnemiesKilled / achiev.goal_count * 100f;
					break;
				case Goal.NO_COLLISION:
					instancedApp.progress = (float)instance.heroGameState.perfectLevels / achiev.goal_count * 100f;
					break;
				case Goal.BOSS:
					instancedApp.progress = (float)instance.heroGameState.bossesKilled / achiev.goal_count * 100f;
					break;
				case Goal.SPEND:
					instancedApp.progress = (float)instance.heroGameState.meatsSpent / achiev.goal_count * 100f;
					break;
				case Goal.PASS_LVL:
					instancedApp.progress = (float)instance.heroGameState.levelsFinished / achiev.goal_count * 100f;
					break;
				case Goal.METERS:
					instancedApp.progress = instance.heroGameState.totalDistance / achiev.goal_count * 100f;
					break;
				case Goal.TIME:
					instancedApp.progress = (float)instance.heroGameState.fastFinishedLevels / achiev.goal_count * 100f;
					break;
				
				}
				// At 100 or more both bar textures are hidden; unclaimed entries show GetPrize,
				// and claimed ones show Complete plus one more medal.
				if (instancedApp.progress >= 100f) {
					instancedApp.gameObject.transform.Find("bar/BackTexture").gameObject.SetActive(false);
					instancedApp.gameObject.transform.Find("bar/BarTexture").gameObject.SetActive(false);
					if (!achiev.Obtained) {
						instancedApp.gameObject.transform.Find("bar/GetPrize").gameObject.SetActive(true);
					}
					if (achiev.Obtained) {
						instancedApp.rank++;
						instancedApp.gameObject.transform.Find("bar/Complete").gameObject.SetActive(true);
					}
				}

				instancedApp.gameObject.transform.parent = gameObject.transform;
				instancedApp.gameObject.transform.localPosition = new Vector2(0, zeroPosition-counter++*distance);
				instancedApp.GetComponent<AchievementRow>().Refresh();
				lastGoal = achiev.goal_id;
			}
			// Counts every entry, shown or not, so originalAchievIndex indexes structure directly.
			index++;
		}
		StartCoroutine(AssignCoroutine());
	}
	
	IEnumerator AssignCoroutine()
	{
		yield return null;
		assingChild();
	}
}
