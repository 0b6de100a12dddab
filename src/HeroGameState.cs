/*
 * Holds a player's persistent progress and per-run hero status for a runner game: life points, bar
 * values, scores, currencies, power-up and ability state, and one-off flags. Gameplay code feeds
 * it distances, hits and pickups. These move the rage or run bar and life points, and a filled bar
 * or zero life calls back into the scene's RunnerGameController, which is found lazily. ResetLevel
 * restores per-run values before a level, and Win or GameOverEndless fold the finished run into
 * best scores and level records. Static events report actions to subscribers, and HeroSerializer
 * wraps an instance for ISerializable-based serialization.
 */
using System;
using DinoRunner;
using GleyPlugins.Torvotor;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class HeroGameState
{
	/// <summary>
	/// New players start with three initial life points, no collection objects, no unlocked dino
	/// and the rate dialog enabled. currentLifePoints stays 0 until ResetLevel or Resurrect copies
	/// initialLifePoints into it.
	/// </summary>
	public HeroGameState()
	{
		initialLifePoints = 3;
		lifePointsLost = 0;
		// Nine slots, indexed by the integer value of Constants.collectionObjects in
		// catchCollectionObject.
		collectionObject = new bool[9]; // false all
		setNewDinoUnlocked(false);
		// -1 lies outside the array's index range, so it marks that no object has been unlocked.
		lastCollectionObjectUnlocked = -1;
		showRateDialog = true;
	}

	public int currentLifePoints { get; private set; }

	public int initialLifePoints { get; private set; }

	public float rageBarValue { get; private set; }

	public float runBarValue { get; private set; }

	public float currentScore { get; private set; }

	public float currentDistance { get; private set; }

	public float totalScore { get; private set; }

	public float totalDistance { get; private set; }

	public float levelDeaths { get; private set; }

	public float totalDeaths { get; private set; }

	public int totalMeatsCollected { get; private set; }

	public int meatsSpent { get; private set; }

	public int friendsInvited { get; private set; }

	public int trophiesCollected { get; private set; }

	public int vsEnemiesKilled { get; private set; }

	public int perfectLevels { get; private set; }

	public int bossesKilled { get; private set; }

	public int levelsFinished { get; private set; }

	public int fastFinishedLevels { get; private set; }

	public int indestructibilityCount { get; private set; }

	public int superAttackCount { get; private set; }

	public int extraLifeCount { get; private set; }

	public int lotsCount { get; private set; }

	public int loginDay { get; private set; }

	public int lastLoginDayReward { get; private set; }

	public bool likeDinoFBPage { get; private set; }

	public bool likeTorvotorFBPage { get; private set; }

	public bool followTorvotorTwitterPage { get; private set; }

	public bool visitTorvotorPage { get; private set; }

	public bool subscribeTorvotorYT { get; private set; }

	public bool visitIndiegogoPage { get; private set; }

	/// <summary>
	/// NonSerialized fields exist only at runtime and come back at their defaults after
	/// deserialization, so currentState starts as alive, the enum's first value.
	/// </summary>
	[NonSerialized]
	public HeroStates currentState;

	/// <summary>
	/// Counts ordinary hits since the last ResetLevel or Resurrect; lava and poisoned-bush hits do
	/// not add to it.
	/// </summary>
	private int lifePointsLost;

	[NonSerialized]
	public int levelMeatsCollected;

	/// <summary>
	/// Spendable meat balance: collectMeats and AddSlotMeats add to it, and buyForTheMeats deducts
	/// from it.
	/// </summary>
	public int currentMeatsCollected;

	private int diamondsCount;

	public float bestEndlessDistance;

	public float bestEndlessScore;

	/// <summary>
	/// Each power-up is off, limited to its matching count of uses, or unlimited; the
	/// shouldXBeActive checks read both values.
	/// </summary>
	public PowerUpState doubleJumpState;

	public PowerUpState toughSkinState;

	public PowerUpState timeSlowState;

	public int doubleJumpCount;

	public int toughSkinCount;

	public int timeSlowCount;

	public int gameStartsCounter = 0;

	public int lastPopupDisplayDay = -1;

	public int lastPopupPlusVersionDisplayDay = -1;

	public bool vsTutorialShownFirstTime = true;

	public bool firstStart = true;

	public bool isAdvertisementAllowed = true;

	public bool vsPowerTutorialWasShown;

	public bool tutorialIndestructibilityShown;

	public bool tutorialDoubleJumpShown;

	public bool tutorialToughSkinShown;

	public bool tutorialTimeSlowShown;

	public bool transactionRestored = false;

	/// <summary>
	/// Cleared by any non-bone hit, even one absorbed by indestructibility or tough skin; Win reads
	/// it to award a perfect level.
	/// </summary>
	private bool perfectLevel = true;

	public delegate void MissionIntAction(int value);

	public delegate void MissionFloatAction(float value);

	public delegate void MissionAction();

	/// <summary>
	/// These events are static, so subscribers receive them from whichever HeroGameState raises
	/// them; each is null-checked before it is raised.
	/// </summary>
	public static event MissionIntAction OnClickedMeatCollect;

	public static event MissionIntAction OnSpendMeat;

	public static event MissionFloatAction OnScore;

	public static event MissionAction OnUseExtraLife;

	public static event MissionAction OnIndestructibility;

	public static event MissionAction OnSlotMachine;

	public static event MissionAction OnVSPower;

	public static event MissionAction OnVSWin;

	public static event MissionAction OnDeath;

	public static event MissionAction OnCollision;

	public enum HeroStates
	{
		alive,
		dead,
		win,
		deadRun,
		endlessLevelChangeRun
	}

	public enum PowerUpState
	{
		off,
		limited,
		unlimited
	}

	/// <summary>
	/// A power-up is usable when unlimited, or when limited with uses left; off, or limited at zero
	/// uses, gives false.
	/// </summary>
	public bool shouldDoubleJumpBeActive()
	{
		if (doubleJumpState == PowerUpState.unlimited)
		{
			return true;
		}

		if (doubleJumpState == PowerUpState.limited && doubleJumpCount > 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Same rule as shouldDoubleJumpBeActive, applied to tough skin.
	/// </summary>
	public bool shouldToughtSkinBeActive()
	{
		if (toughSkinState == PowerUpState.unlimited)
		{
			return true;
		}

		if (toughSkinState == PowerUpState.limited && toughSkinCount > 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Same rule as shouldDoubleJumpBeActive, applied to time slow.
	/// </summary>
	public bool shouldTimeSlowBeActive()
	{
		if (timeSlowState == PowerUpState.unlimited)
		{
			return true;
		}

		if (timeSlowState == PowerUpState.limited && timeSlowCount > 0)
		{
			return true;
		}

		return false;
	}

	public bool[] collectionObject { get; private set; }
	public int lastCollectionObjectUnlocked { get; private set; }

	public bool newDinoUnlocked { get; private set; }

	public bool isFBLoginPrizeRecived { get; set; }

	public bool friendInvitePrizeRecived { get; set; }

	public bool isSingUpToNewsletter { get; set; }

	public int currentAdCounter { get; private set; }

	[NonSerialized]
	private RunnerGameController runnerGameController;

	/// <summary>
	/// Unity's overloaded bool test treats a destroyed controller as false, so after a scene change
	/// the next access searches the new scene with FindObjectOfType; the result can be null if no
	/// controller exists.
	/// </summary>
	private RunnerGameController RunnerGameController
	{
		get
		{
			if (!runnerGameController)
			{
				runnerGameController = Object.FindObjectOfType<RunnerGameController>();
			}

			return runnerGameController;
		}
		set
		{
			runnerGameController = value;
		}
	}

	[NonSerialized]
	private bool scoreBoosterActive;

	[NonSerialized]
	private bool indestructibilityWorking;

	[NonSerialized]
	public int hitsToAvoid;

	[NonSerialized]
	public bool isMagnetActive;

	public long beginTime;

	public long initSecondsLeft;

	public int startedSlotMachine;

	public bool addedLots;

	public bool usedLots;

	public bool showRateDialog;

	public int lastLevelRateShowed;

	public bool tutorialNewControlsDisplayed;

	[System.Xml.Serialization.XmlIgnore]
	public System.Action OnDiamondsCountChanged;

	[System.Xml.Serialization.XmlIgnore]
	public System.Action OnDiamondsBuyFailed;

	[System.Xml.Serialization.XmlIgnore]
	public System.Action OnCurrentMeatCollectedChanched;

	[NonSerialized]
	public bool collectPattern;

	[NonSerialized]
	private MultiplayerSceneController multiplayerGameController;

	private MultiplayerSceneController MultiplayerGameController
	{
		get
		{
			if (!multiplayerGameController)
			{
				multiplayerGameController = Object.FindObjectOfType<MultiplayerSceneController>();
			}

			return multiplayerGameController;
		}
	}

	/// <summary>
	/// Range(0, 8) only limits the Unity inspector slider; values assigned in code are not clamped.
	/// </summary>
	[Range(0, 8)]
	public int magnetLevel;

	[Range(0, 8)]
	public int scoreBoosterLevel;

	[Range(0, 8)]
	public int vsPowerLevel;

	[Range(0, 8)]
	public int fearlessKillerLevel;

	[Range(0, 8)]
	public int unbeatableSprinterLevel;

	/// <summary>
	/// Raises OnDiamondsCountChanged only when the value actually changes, so adding 0 notifies
	/// nobody.
	/// </summary>
	public int DiamondsCount
	{
		get { return diamondsCount; }
		set
		{
			if (diamondsCount != value)
			{
				diamondsCount = value;
				if (OnDiamondsCountChanged != null)
				{
					OnDiamondsCountChanged();
				}
			}
		}
	}

	/// <summary>
	/// Deducts through DiamondsCount so listeners hear of the change. With too few diamonds nothing
	/// is deducted and OnDiamondsBuyFailed fires. Example: with 5 diamonds, a cost of 3 leaves 2
	/// and returns true, while a cost of 7 returns false.
	/// </summary>
	public bool BuyForDiamonds(int cost)
	{
		if (DiamondsCount >= cost)
		{
			DiamondsCount -= cost;
			return true;
		}
		if (OnDiamondsBuyFailed != null)
		{
			OnDiamondsBuyFailed();
		}
		return false;
	}

	public void testMethod()
	{
		trophiesCollected = 9;
		friendsInvited = 100;
		currentMeatsCollected = 1000000;
	}

	/// <summary>
	/// Returns all five ability levels to 0; power-up states and counts are untouched.
	/// </summary>
	public void resetAllAbilitiesLevels()
	{
		magnetLevel = 0;
		fearlessKillerLevel = 0;
		scoreBoosterLevel = 0;
		unbeatableSprinterLevel = 0;
		vsPowerLevel = 0;
	}

	/// <summary>
	/// The rage bar fills only while alive. At 100 or more, an endless run switches to
	/// endlessLevelChangeRun and keeps the overshoot until NextEndlessLevel zeroes it; other modes
	/// clamp to 100 and win. In both cases RunBarFilledUp is called after the state change.
	/// </summary>
	private void AddRageBarValue(float rage)
	{
		if (currentState == HeroStates.alive)
		{
			rageBarValue += rage;
			if (rageBarValue >= 100)
			{
				if (Model.GAME_STATE == Model.GameStates.State_Endless)
				{
					currentState = HeroStates.endlessLevelChangeRun;
				}
				else
				{
					currentState = HeroStates.win;
					rageBarValue = 100;
				}

				RunnerGameController.RunBarFilledUp();
			}
		}
	}

	/// <summary>
	/// The run bar starts at 30 after ResetLevel. At 0 or below it clamps, switches to deadRun and
	/// calls ChasingEnd; at 100 or more it calls RunBarFilledUp, then clamps and wins. Only an
	/// alive hero changes it, so later calls after either end do nothing.
	/// </summary>
	private void AddRunBarValue(float rage)
	{
		if (currentState == HeroStates.alive)
		{
			runBarValue += rage;
			if (runBarValue <= 0)
			{
				runBarValue = 0;
                currentState = HeroStates.deadRun;
				RunnerGameController.ChasingEnd();
			}
			else if (runBarValue >= 100)
			{
				RunnerGameController.RunBarFilledUp();
				runBarValue = 100;
				currentState = HeroStates.win;
			}
		}
	}

	/// <summary>
	/// Fails without side effects when the balance is short; an exact balance is enough, so 10
	/// meats covers a cost of 10. On success the spend is tracked in meatsSpent and reported
	/// through OnSpendMeat.
	/// </summary>
	public bool buyForTheMeats(int costInMeats)
	{
		if (currentMeatsCollected >= costInMeats)
		{
			currentMeatsCollected -= costInMeats;
			meatsSpent += costInMeats;

			if (OnSpendMeat != null)
				OnSpendMeat(costInMeats);

			return true;
		}
		return false;
	}

	/// <summary>
	/// How distance feeds the bars depends on the mode. In Standard, rage grows by 5% of distance,
	/// so 20 units adds 1. In chase and escape, above speed 8 the run bar grows by the same 5%; at
	/// 8 or below it drops by ten times that, so 20 units costs 10. VS and other modes move no bar,
	/// but the distance totals grow in every mode.
	/// </summary>
	public void AddDistance(float distance, float speed)
	{
		switch (Model.GAME_STATE)
		{
			case Model.GameStates.State_Standard:
				AddRageBarValue(distance * 0.05f);
			break;

			case Model.GameStates.State_VS:
			break;

			case Model.GameStates.State_Chase:
			case Model.GameStates.State_Escape:
                if (speed > 8f)
                {
                    AddRunBarValue(distance * 0.05f);
                }
                else
                {
                    AddRunBarValue(((-distance) * 0.05f) * 10);
                }
            break;
		}

		currentDistance += distance;
		totalDistance += distance;
	}

	/// <summary>
	/// Forces death whatever the current state, and counts it both for the level and in total;
	/// OnDeath fires after the counts change.
	/// </summary>
	public void Death()
	{
		currentState = HeroStates.dead;
		currentLifePoints = 0;
		levelDeaths++;
		totalDeaths++;

		if (OnDeath != null)
			OnDeath();
	}

	public void AddVsEnemiesKilled()
	{
		vsEnemiesKilled++;
		if (OnVSWin != null)
			OnVSWin();
	}
	public void AddBossesKilled()
	{
		bossesKilled++;
	}


	/// <summary>
	/// An endless run only records bests: distance silently, and score with scoreInfo.bestScore
	/// set. Progress is 0, and the game is saved before returning.
	/// </summary>
	public ScoreInfo GameOverEndless(float time)
	{
		var scoreInfo = new ScoreInfo();

		if (currentDistance > bestEndlessDistance)
			bestEndlessDistance = currentDistance;

		if (currentScore > bestEndlessScore)
		{
			scoreInfo.bestScore = true;
			bestEndlessScore = currentScore;
		}

		scoreInfo.progress = 0;
		GameManagerScript.Instance.SaveGame();

		return scoreInfo;
	}

	/// <summary>
	/// The first completion, judged by LevelStatus, counts levelsFinished and may grant rewards;
	/// later completions skip that block. The time and score bookkeeping below runs on every win.
	/// </summary>
	public ScoreInfo Win(float Time, bool isBossLevel = false)
	{
		var scoreInfo = new ScoreInfo();
		if (CurrentLevel().LevelStatus != LevelStatuses.Completed)
		{
			scoreInfo.completed = true;
            levelsFinished++;


			// Every ninth level (9, 18, 27, 36, 45) adds an initial life point, up to the cap of
			// 10. All of these except 45 also unlock a dino and open the next stage, unless the
			// fifth stage is already open.
			if (CurrentLevel().LevelNumber % 9 == 0)
            {
                if (CurrentLevel().LevelNumber != 45)
                {
                    newDinoUnlocked = true;

                    if (GameManagerScript.Instance.openStage != stagesEnum.fifth)
                        GameManagerScript.Instance.openStage++;
                }

                addInitialLifePoint(1);
            }

			if (isBossLevel)
				GameManagerScript.Instance.heroGameState.AddBossesKilled();

			CurrentLevel().LevelStatus = LevelStatuses.Completed;

			// Levels 3, 6 and 9 each grant three limited uses of one power-up, leaving an
			// unlimited power-up as it is; because of the else-if chain, a win grants at most one
			// of these.
			if (CurrentLevel().LevelNumber == 3 && doubleJumpState != PowerUpState.unlimited)
			{
				doubleJumpState = PowerUpState.limited;
				doubleJumpCount += 3;
			}
			else if (CurrentLevel().LevelNumber == 6 && toughSkinState != PowerUpState.unlimited)
			{
				toughSkinState = PowerUpState.limited;
				toughSkinCount += 3;
			}
			else if (CurrentLevel().LevelNumber == 9 && timeSlowState != PowerUpState.unlimited)
			{
				timeSlowState = PowerUpState.limited;
				timeSlowCount += 3;
			}
		}

		// Counts a fast finish (under 100) the first time the level's record drops below 100, that
		// is, when there is no record (bestTime 0) or the record is 100 or more. This check must
		// run before bestTime is updated below. Example: a first win in 120, then a win in 90
		// counts, then a win in 80 does not.
		if (Time < 100)
		{
			if (CurrentLevel().bestTime != 0)
			{
				if (CurrentLevel().bestTime >= 100)
					fastFinishedLevels++;
			}
			else
				fastFinishedLevels++;
		}

		// A finish at or under the time limit adds 1000; beyond the limit the bonus falls linearly
		// to 0 at 60 over. Example: limit 50 and time 80 give an overrun of 30, so 1000 × 30 / 60
		// = 500.
		var timeBonus = Time - CurrentLevel().timeLimit;

		if (timeBonus <= 0)
		{
			currentScore += 1000;
			totalScore += 1000;
		}
		else if (timeBonus < 60f)
		{
			currentScore += 1000 * (60f - timeBonus) / 60f;
			totalScore += 1000 * (60f - timeBonus) / 60f;
		}

		if (CurrentLevel().bestTime == 0 || Time < CurrentLevel().bestTime)
		{
			CurrentLevel().bestTime = Time;
		}

		// Stars come from this run's score: at least scoreLimit gives three, at least 60% of it
		// gives two, otherwise one. With scoreLimit 1000, a score of 700 gives two. The level
		// stores this progress only when the score beats its bestScore, but the returned progress
		// always reflects this run.
		LevelProgress newProgress;
		if (currentScore >= CurrentLevel().scoreLimit)
			newProgress = LevelProgress.ThreeCanine;
		else if (currentScore >= CurrentLevel().scoreLimit * 0.6f)
			newProgress = LevelProgress.TwoCanine;
		else
			newProgress = LevelProgress.OneCanine;

		if (currentScore > CurrentLevel().bestScore)
		{
			scoreInfo.bestScore = true;

			CurrentLevel().bestScore = currentScore;
			CurrentLevel().levelProgress = newProgress;
		}

		// A perfect run marks the level and counts perfectLevels once per level; repeating a
		// perfect run later does not set scoreInfo.perfect again.
		if (perfectLevel)
		{
			if (!CurrentLevel().perfectLevel)
			{
				scoreInfo.perfect = true;
				perfectLevels++;
				CurrentLevel().perfectLevel = true;
			}
		}
		else
			scoreInfo.perfect = false;

		scoreInfo.progress = (int) newProgress;

		return scoreInfo;
	}

	/// <summary>
	/// Restores per-run values before a level: full initial life, empty rage bar, run bar at 30,
	/// zero distance, score and meats, no tough-skin charges, and the perfect flag set. Lifetime
	/// totals, currencies and power-up counts are kept.
	/// </summary>
	public void ResetLevel()
	{
		collectPattern = false;
		currentState = HeroStates.alive;
		currentLifePoints = initialLifePoints;

		lifePointsLost = 0;
		rageBarValue = 0;
        runBarValue = 30;

		levelDeaths = 0f;
		currentDistance = 0;
		currentScore = 0;
		levelMeatsCollected = 0;
		hitsToAvoid = 0;

		perfectLevel = true;
		indestructibilityWorking = false;
	}

	public void MissionScore()
	{
		if (OnScore != null)
			OnScore(currentScore);
	}

	/// <summary>
	/// Between boss fight phases only the state and the run bar reset; life, score and distance
	/// carry over.
	/// </summary>
	public void ResetLevelBetweenBigBossFight()
	{
		currentState = HeroStates.alive;
		runBarValue = 30;
	}

	public void HardResetHero()
	{
	}

	public void setCollectionCount(int number)
	{
		lastCollectionObjectUnlocked = number;
	}

	/// <summary>
	/// Revives with full initial life but, unlike ResetLevel, keeps bars, score and distance;
	/// indestructibility is switched off without spending a charge.
	/// </summary>
	public void Resurrect()
	{
		lifePointsLost = 0;
		collectPattern = false;
		currentState = HeroStates.alive;
		currentLifePoints = initialLifePoints;
		hitsToAvoid = 0;
		indestructibilityWorking = false;
	}

	/// <summary>
	/// Marks the object as owned and remembers it as the latest; catching an already owned object
	/// still increments trophiesCollected.
	/// </summary>
	public void catchCollectionObject(Constants.collectionObjects collection)
	{
		collectionObject [(int)collection] = true;
		trophiesCollected++;
		lastCollectionObjectUnlocked = (int)collection;
	}

	/// <summary>
	/// Dead heroes ignore hits. BoneCollect outside a pattern feeds the rage bar in standard and
	/// endless, and the run bar in other modes except multiplayer. Any other tag first spoils the
	/// perfect level, then can be absorbed by indestructibility or a tough-skin charge, checked in
	/// that order.
	/// </summary>
	public void GetHit(string tag)
	{
		if (currentState != HeroStates.dead && currentState != HeroStates.deadRun)
        {
            if (tag.Equals("BoneCollect"))
            {
                if (collectPattern == false)
                {
                    if (Model.GAME_STATE == Model.GameStates.State_Standard || Model.GAME_STATE == Model.GameStates.State_Endless)
                        AddRageBarValue(Constants.BONE_COLLECT_VALUE);
                    else if (Model.GAME_STATE != Model.GameStates.State_Multiplayer)
                        AddRunBarValue(Constants.BONE_COLLECT_VALUE);
                }
            }
            else
            {
                perfectLevel = false;

                if (indestructibilityWorking)
                    return;

                if (hitsToAvoid > 0)
                {
                    hitsToAvoid--;
                    RunnerGameController.ToughSkinEffect();
                    return;
                }

                if (OnCollision != null)
                    OnCollision();

                // Multiplayer stops after OnCollision, so no life is lost. Lava tags and
                // PoisonedBushes kill outright without counting lifePointsLost or moving the run
                // bar. Other tags cost one life and, in chase or escape, shift the run bar by the
                // tag's value from Constants.
                if (Model.GAME_STATE != Model.GameStates.State_Multiplayer)
                {
					if (tag.Contains("Lava") || tag == "PoisonedBushes")
						currentLifePoints = 0;
					else
					{
						currentLifePoints--;
						lifePointsLost++;

						if (Model.GAME_STATE == Model.GameStates.State_Chase || Model.GAME_STATE == Model.GameStates.State_Escape)
						{
							AddRunBarValue(Constants.getChaseBarChangeValue(tag));
						}
					}

                    // At zero life the controller ends the game; in escape mode false is passed as
                    // the second argument.
                    if (currentLifePoints <= 0)
                    {
						if (Model.GAME_STATE == Model.GameStates.State_Escape)
						{
							RunnerGameController.GameOver(2, false);
						}
						else
						{
							RunnerGameController.GameOver(2);
						}
                    }
                }
            }
        }
	}

	/// <summary>
	/// The score booster doubles only the default single pickup: 1 becomes 2, while an explicit 5
	/// stays 5. Score rises by a flat 10 per call whatever the amount.
	/// </summary>
	public void collectMeats(int increaseValue = 1)
	{
		if (increaseValue == 1 && scoreBoosterActive)
		{
			increaseValue = 2;
		}

		levelMeatsCollected += increaseValue;
		currentMeatsCollected += increaseValue;
		totalMeatsCollected += increaseValue;
		currentScore += 10;
		totalScore += 10;

		if (OnClickedMeatCollect != null)
			OnClickedMeatCollect(increaseValue);
	}

	public void enableDoubleJump()
	{
		doubleJumpState = PowerUpState.unlimited;
	}

	public void enableToughSkin()
	{
		toughSkinState = PowerUpState.unlimited;
	}

	public void enableTimeSlow()
	{
		timeSlowState = PowerUpState.unlimited;
	}

	public void setInitialLifePoints(int points)
	{
		initialLifePoints = points;
	}

	public void SetScoreBoosterActive(bool active)
	{
		scoreBoosterActive = active;
	}

	/// <summary>
	/// Current life is capped at 10, the same cap addInitialLifePoint applies to initial life
	/// points.
	/// </summary>
	public void AddLifePoint()
	{
		currentLifePoints += 1;

		if(currentLifePoints > 10)
			currentLifePoints = 10;
		
	}

	public void setNewDinoUnlocked(bool state)
	{
		newDinoUnlocked = state;
	}

	public void AddSlotMeats(int meat)
	{
		currentMeatsCollected += meat;
		totalMeatsCollected += meat;
	}

	public void AddSlotIndestructibility(int num)
	{
		indestructibilityCount += num;
	}

	public void AddSlotSuperAttack(int num)
	{
		superAttackCount += num;
	}

	/// <summary>
	/// Decrements on every call and fires OnVSPower each time.
	/// </summary>
	public void DecreaseSlotSuperAttack()
	{
		superAttackCount -= 1;

		if (OnVSPower != null)
			OnVSPower();
	}

	public void AddSlotExtraLife(int num)
	{
		extraLifeCount += num;
	}

	public void AddLots(int num)
	{
		lotsCount += num;
	}

	/// <summary>
	/// Does nothing at zero, so neither the count nor OnSlotMachine changes.
	/// </summary>
	public void decreaseLots()
	{
		if (lotsCount > 0) {
			lotsCount--;
			if (OnSlotMachine != null)
				OnSlotMachine ();
		}
	}

	public void resetLotsCounts()
	{
		lotsCount = 0;
	}

	public GameLevel CurrentLevel()
	{
		return GameManagerScript.Instance.GetCurrentLevel();
	}

	/// <summary>
	/// Spends one indestructibility charge and fires OnIndestructibility only when switching from
	/// off to on. Repeated true calls cost nothing, and false just turns it off.
	/// </summary>
	public void SetIndestructibility(bool val)
	{
		if (val && !indestructibilityWorking)
		{
			indestructibilityCount--;

			if (OnIndestructibility != null)
				OnIndestructibility();
		}

		indestructibilityWorking = val;
	}

	public bool isIndestructibilityWorking()
	{
		return indestructibilityWorking;
	}

	public void UseExtraLife()
	{
		extraLifeCount--;

		if (OnUseExtraLife != null)
			OnUseExtraLife();
	}

	public void setTestValues()
	{
		doubleJumpState = PowerUpState.unlimited;
		indestructibilityCount = 100;
		superAttackCount = 100;
		extraLifeCount = 100;
	}

	public void addFriends(int count)
	{
		friendsInvited += count;
	}

	public void AddDiamonds(int count)
	{
		DiamondsCount += count;
	}

	/// <summary>
	/// Also tells the plugin's AdsManager to disable ads, keeping the flag and the plugin in step.
	/// </summary>
	public void disableAdvertisement()
	{
		isAdvertisementAllowed = false;
		GleyPlugins.Torvotor.AdsManager.Instance.DisableAds();
	}

	public void singUpToNewsletter()
	{
		isSingUpToNewsletter = true;
	}

	public void increaseAdCounter()
	{
		currentAdCounter++;
	}

	/// <summary>
	/// Accepts only if the new total stays at or under 10: 9 + 1 succeeds, while 10 + 1 returns
	/// false and changes nothing.
	/// </summary>
	public bool addInitialLifePoint(int count)
	{
		if (initialLifePoints + count <= 10)
		{
			initialLifePoints += count;
                return true;
        }
        return false;
	}

	public void EndMultiplayer()
	{
		MultiplayerGameController.EndMultiplayer(false);
	}

	/// <summary>
	/// Indices 0 to 5 set the matching social flag, and any other index sets none. Every call still
	/// grants 300 meats and saves, even when the flag was already set.
	/// </summary>
	public void ReciveSocialPrize(int prize)
	{
		switch (prize)
		{
			case 0://likeDinoFBPage
				likeDinoFBPage = true;
				break;
			case 1://likeTorvotorFBPage
				likeTorvotorFBPage = true;
				break;
			case 2://visitTorvotorPage
				visitTorvotorPage = true;
				break;
			case 3://followTorvotorTwitterPage
				followTorvotorTwitterPage = true;
				break;
			case 4://subscribeTorvotorYT
				subscribeTorvotorYT = true;
				break;
			case 5://visitIndiegogoPage
				visitIndiegogoPage = true;
				break;
			default:
				break;
		}


		AddSlotMeats (300);
		GameManagerScript.Instance.SaveHero();
	}
    /// <summary>
    /// Starts the next endless segment: empties rage, revives the hero, and cuts the shared static
    /// bone value to 75%, so a value of 4 becomes 3 and each later bone fills the bar less.
    /// </summary>
    public void NextEndlessLevel(int endlessDifficultyLevel)
    {
        rageBarValue = 0;
        currentState = HeroStates.alive;
		Constants.BONE_COLLECT_VALUE *= 0.75f;
    }

	/// <summary>
	/// Compares only the day of the year with that of the last claim, so any date with the same day
	/// number counts as already claimed.
	/// </summary>
	public bool DailyRewardAvaiable()
	{
		if (lastLoginDayReward != DateTime.Now.DayOfYear)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Grants one diamond, records today's day of the year and saves.
	/// </summary>
	public void ReceiveLoginReward()
	{
		AddDiamonds(1);
		lastLoginDayReward = DateTime.Now.DayOfYear;
		GameManagerScript.Instance.SaveHero();
	}

	/// <summary>
	/// Wraps a HeroGameState for ISerializable-based serialization under the key "A"; the
	/// deserialization constructor reads that same key back, so both must match.
	/// </summary>
	[Serializable]
	public class HeroSerializer : System.Runtime.Serialization.ISerializable
	{
		public HeroGameState hero;

		public HeroSerializer(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext ctxt)
		{
			hero = (HeroGameState)info.GetValue("A", typeof(HeroGameState));
		}

		public HeroSerializer()
		{
			hero = null;
		}

		public HeroSerializer(HeroGameState hero)
		{
			this.hero = hero;
		}

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("A", hero);
		}
	}
}
