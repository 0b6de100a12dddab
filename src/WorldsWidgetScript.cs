/*
 * Builds the row of world stage icons from the game's level list, nine levels per stage. Each
 * stage is marked completed, unlocked or locked from the number of completed levels and shows its
 * progress. It then asks LevelsWidgetScript to load the levels.
 */
using UnityEngine;

public class WorldsWidgetScript : MonoBehaviour {
	
	int	StagesCount;
	public Sprite[] stages_sprite;
	
	public GameObject world;

	float	screenWidth;
	float	screenHeight;
	GameObject StageLayout;

	private GameStage[] stages;

	public Sprite padlock;
	private int _completedLvl;
	private bool _isCompleted;

	public int completedLevel(){
		return _completedLvl;
	}

	public GameStage[] getStages(){
		return stages;
	}

	public bool isCompleted() {
		return _isCompleted;
	}

	public void loadStage () {

		DinoRunner.GameLevel[] levels = GameManagerScript.Instance.gameLevels.gameLevelsArray;
		int levelCount = levels.Length;
		// Integer division: 30 levels give 3 stages, and levels past the last full nine get no
		// stage.
		this.StagesCount = levelCount/9;
		stages= new GameStage[StagesCount];
		
		StageLayout = gameObject.transform.Find ("StagesLayout").gameObject;
		
		// How many levels are completed?
		int unlocked = 0;
		_completedLvl = 0;
		for (int i = 0; i < levelCount; i++) {
			if (levels[i].LevelStatus == DinoRunner.LevelStatuses.Completed) {
				unlocked++;
				_completedLvl++;
			}
		}
		
		// Set only when every level is completed; it is not cleared here.
		if (unlocked == levelCount) {
			this._isCompleted = true;
		}

		// One eighth of the camera's visible width; stages start 3.5 steps left of the x scale and
		// are placed 1.5 steps apart.
		float stageSeparation = Camera.main.orthographicSize*Camera.main.aspect*2;
		stageSeparation = stageSeparation/8;
		float point1 = (float)this.transform.localScale.y*0.3f;
		float point1x = this.transform.localScale.x - stageSeparation*3.5f;
		
		for (int i = 0; i < StagesCount; i++) {
			// CREATE WORLD MODE AND ATTACH IT IN THE SCENE
			Vector3 worldPos = new Vector3(point1x, point1, 0);
	
			stages[i] = new GameStage();
			
			GameObject newStage = (GameObject)Instantiate(world, worldPos, Quaternion.identity);
			newStage.name = "Stage_"+(i+1);

			Vector3 newScale = newStage.transform.localScale;
			newScale *= Camera.main.aspect*Camera.main.orthographicSize/10.24f;

			newStage.transform.localScale = newScale;
				

			int total = 9;
			total = total*(i+1);

			int levelInherited = 0;
			
			// With 12 levels completed, Stage_1 (total 9) is completed at 9/9, Stage_2 (18) is
			// unlocked at 3/9, and Stage_3 (27) is locked.
			if(total<unlocked) {
				levelInherited = 9;
				stages[i].StageStatus = StageStatuses.Completed;
			}
			else if((total-9)>unlocked) {
				stages[i].StageStatus = StageStatuses.Locked;	
				levelInherited = 0;
			}
			else {
				levelInherited = unlocked-(9*i);
				stages[i].StageStatus = StageStatuses.Unlocked;
			}

			//assign the level progress to the stage
			newStage.GetComponentInChildren<TypogenicText>().Text = levelInherited + "/"+9;

			newStage.GetComponent<SpriteRenderer>().sprite = stages_sprite[i];
			// Applied after the count-based status, so any stage after a Completed one ends as
			// Unlocked, even one counted as Completed, while its label still reads 9/9.
			if(i != 0) {
				if(stages[i-1].StageStatus == StageStatuses.Completed)
					stages[i].StageStatus = StageStatuses.Unlocked;
			}

			SpriteRenderer[] renderers = newStage.GetComponentsInChildren<SpriteRenderer>();
			switch(stages[i].StageStatus){
			case StageStatuses.Unlocked:
					newStage.GetComponent<SpriteRenderer>().sprite = stages_sprite[i];
				break;
			case StageStatuses.Locked:
				newStage.GetComponent<SpriteRenderer>().GetComponent<Renderer>().material.color = new Color(0.1f,0.1f,0.1f);
				newStage.GetComponentInChildren<TypogenicText>().Text = string.Empty;

				// Uses the prefab's second sprite renderer for the padlock.
				renderers[1].sprite = padlock;
				renderers[1].transform.localScale = new Vector3(0.7f,0.7f,0);
				break;
			case StageStatuses.Completed:
				break;
			}
			newStage.transform.parent = StageLayout.transform;
			point1x += stageSeparation*1.5f;
		}
		
		this.GetComponent<LevelsWidgetScript> ().loadLevels ();
	}
}
