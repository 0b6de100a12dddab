/*
 * Tracks mission progress. Missions are read from player preferences, and the code hooks only the
 * game events and timed polls that the current active missions need. UpdateMissionEvents removes
 * every hook, stops the polling coroutines, clears all listen flags, then re-adds hooks through
 * AddEvent for each active mission. It runs after restart, finish and failure, so the hooks follow
 * mission state. Handlers raise ProgressValue and call MissionFinished once it reaches
 * TargetValue, which pays meat, shows the reward and saves. Data is written back when first
 * created, after a data-version refresh, after each finish and on application pause.
 */
using DinoRunner;
using Stores;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionsManager : MonoBehaviour
{
    /// <summary>
    /// Set only in LoadMissions. Its activeMissions list is the one every handler below walks.
    /// </summary>
    public  MissionsData MissionsModel { get; private set; }
    
    /// <summary>
    /// The same list object as MissionsModel.activeMissions, re-read in LoadMissions and
    /// UpdateMissionEvents, so changes made through either name are shared.
    /// </summary>
    List<Mission> activeMissions;
    
    bool listensForRestartGame;    
    /// <summary>
    /// One flag per hook. AddEvent sets it when it subscribes or starts a coroutine, and
    /// UpdateMissionEvents clears it. It keeps a hook from being added twice when several missions
    /// share a target. The polling coroutines also read their flag to decide whether to re-arm.
    /// </summary>
    bool listensForDistanceChange;
    bool listensForEatSmallDino;
    bool listensForExtraLife;
    bool listensForIndestructibility;
    bool listensForMeatCollect;
    bool listensForFearlessKille;
    bool listensForMeatMagnet;
    bool listensForPowerUps;
    bool listensForScoreBooster;
    bool listensForUnbeatableSprinter;
    bool listensForRunTime;
    bool listensForScore;
    bool listensForSlotMachine;
    bool listensForSpendMeat;
    bool listensForPowerVS;
    bool listensForWinVS;
    bool listensForDeat;
    bool listensForMeatByMagnet;
    bool listensForCollision;
    bool listensForTimeLimit;

    GameObject winLevelRewardPrefab;
    /// <summary>
    /// Looked up by name through ObjectPool on first use and cached in the field after that.
    /// </summary>
    GameObject WinLevelRewardPrefab {
        get {
            if ( winLevelRewardPrefab == null ) {
                winLevelRewardPrefab = ObjectPool.findPrefabByName ( "WinLevelReward" );
            }
            return winLevelRewardPrefab;
        }
    }

    void Awake ()
    {
        // Missions must be loaded before the restart hook can fire, because UpdateRestartGame
        // reads MissionsModel straight away.
        LoadMissions ();
        // Unlike the per-mission hooks, this subscription is never removed by UpdateMissionEvents,
        // so it lasts for the object's lifetime.
        GameManagerScript.OnRestartGame += UpdateRestartGame;
        listensForRestartGame = true;
    }

    /// <summary>
    /// MissionView is touched only in these three scenes. In any other scene the call does nothing.
    /// </summary>
    public void InitView() {
        if (Application.loadedLevelName == "MainMenuScene" || Application.loadedLevelName == "RunnerScene" || Application.loadedLevelName == "VSScene") {
            MissionView.Instance.InitView ();
        }
    }

    public void UpdateView() {
        if (Application.loadedLevelName == "MainMenuScene" || Application.loadedLevelName == "RunnerScene" || Application.loadedLevelName == "VSScene") {
            MissionView.Instance.UpdateView ();
        }
    }

    /// <summary>
    /// The active-mission list is presented only in the runner scene.
    /// </summary>
    void ShowActiveMissions() {
        if (Application.loadedLevelName == "RunnerScene") {
            MissionPresentView.Instance.ShowActiveMissions ();
        }
    }

    void LoadMissions ()
    {
        MissionsData.MissionSerializer missionsSerializer = PlayerPrefsSerializer<MissionsData.MissionSerializer>.Load ( "missions" );
        // When nothing is stored under "missions", a fresh MissionsData is built and saved at
        // once, so the next load finds data.
        if ( missionsSerializer == null ) {
            MissionsModel = new MissionsData ();
            SaveMission();
            Debug.LogWarning ( "MissionsData not loaded" );
        } else {
            MissionsModel = missionsSerializer.missionData;
        }

        // Stored data whose bundleVersion differs from "1.3" is refreshed from XML and written
        // back before use.
        if ("1.3" != MissionsModel.bundleVersion) {
            print ("Mission update XML Data");
            MissionsModel.UpdateDataFromXML();
            SaveMission();
        }

        activeMissions = MissionsModel.activeMissions;  
    }

    /// <summary>
    /// Uses the same "missions" key that LoadMissions reads.
    /// </summary>
    public void SaveMission ()
    {
        PlayerPrefsSerializer<MissionsData.MissionSerializer>.Save ( "missions", new MissionsData.MissionSerializer ( MissionsModel ) );
    }

    /// <summary>
    /// Order matters. Active missions are picked first, then the view is built, then hooks are
    /// rebuilt to match the new set.
    /// </summary>
    public void UpdateMissions() {
        MissionsModel.InitActiveMissions ();
        InitView ();
        UpdateMissionEvents ();
    }

    /// <summary>
    /// Gives failed missions another try on restart. Single-run, timed and no-collision missions
    /// must be done within one run, so their progress goes back to 0.
    /// </summary>
    public void UpdateRestartGame(){
        foreach (Mission item in MissionsModel.activeMissions) {
            if (item.MissionState == Mission.MissionStates.failed) {
                item.MissionState = Mission.MissionStates.active;
            }
            if (item.FinishCondition == Mission.MissionFinishConditions.singleRun || item.FinishCondition == Mission.MissionFinishConditions.givenTime || item.FinishCondition == Mission.MissionFinishConditions.noCollision) {
                item.ProgressValue = 0;
            }
        }
        // Failed missions were just made active again. Re-selecting and rebuilding gives them
        // their hooks back before the active list is shown.
        MissionsModel.InitActiveMissions ();
        UpdateView ();
        UpdateMissionEvents ();
        ShowActiveMissions ();
    }

    /// <summary>
    /// Pays out and refreshes after a mission reaches its target. The model records the finish
    /// before hooks are rebuilt, so the rebuild sees the updated mission state.
    /// </summary>
    void MissionFinished(Mission item) {
        print ("Ukończona: " + item.Description);
        MissionsModel.MissionFinished (item);
        UpdateMissionEvents ();

		// The mission's meat reward is added to the hero's slot meats.
		GameManagerScript.Instance.heroGameState.AddSlotMeats (item.MeatRewardValue);
        if (Application.loadedLevelName == "MainMenuScene" || Application.loadedLevelName == "VSScene" || Application.loadedLevelName == "RunnerScene") {
            MissionView.Instance.UpdateView ();
        }
        MissionView.Instance.ShowReward( item );

        // The reward popup is parented to the main camera. A local offset of 99 along z places it
        // in front of the camera at its centre.
        GameObject currentReward = WinLevelRewardPrefab.Spawn();
		currentReward.transform.parent = Camera.main.transform;
		currentReward.transform.localPosition = Vector3.zero + Vector3.forward * 99;
		currentReward.GetComponent<WinLevelReward>().ShowMissionCompleted(item.MeatRewardValue);
        // Saving last persists the state recorded by the model above.
        SaveMission ();
    }

    /// <summary>
    /// Marks the mission failed and rebuilds hooks, so events that only this mission needed are
    /// unsubscribed. The view is then refreshed.
    /// </summary>
    void MissionFailed(Mission item) {
        print ("Mission Fail: " + item.Description);
        item.MissionState = Mission.MissionStates.failed;
        UpdateMissionEvents ();
        UpdateView ();
    }

    public void PrepareRewardRow() {
         MissionView.Instance.PrepareRewardRow();
    }

    public void UpdateMissionEvents() {
        // Stopping by string name matches the string-started coroutines in AddEvent and in their
        // re-arm calls.
        StopCoroutine ("CoroutineMissionTimeLimit");
        StopCoroutine ("CoroutineDistance");

        // Every handler is removed regardless of what was subscribed. Removing a delegate that is
        // not attached leaves a C# event unchanged.
        GameManagerScript.OnEatSmallDino -= EatSmallDino;
        HeroGameState.OnUseExtraLife -= UseExtraLife;
        HeroGameState.OnIndestructibility -= UpdateIndestructibility;
        HeroGameState.OnClickedMeatCollect -= MeatCollect;
        GameManagerScript.OnFearlessKiller -= UpdateFearlessKiller;
        GameManagerScript.OnMagnet -= UpdateMeatMagnet;
        GameManagerScript.OnPowerup -= UpdatePowerUps;
        GameManagerScript.OnScoreBooster -= UpdateScoreBooster;
        GameManagerScript.OnUnbeatableSprinter -= UpdateUnbeatableSprinter;

        StopCoroutine ("CoroutineRunTime");
        HeroGameState.OnScore -= UpdateScore;
        HeroGameState.OnSlotMachine -= UpdateSlotMachine;
        HeroGameState.OnSpendMeat -= UpdateSpendMeat;
        HeroGameState.OnVSPower -= UpdatePowerVS;
        HeroGameState.OnVSWin -= UpdateWinVS;
        HeroGameState.OnDeath -= UpdateDeath;

        // meatByMagnet uses the same event as meat collection but a different handler, so it needs
        // its own removal.
        HeroGameState.OnClickedMeatCollect -= UpdateMeatByMagnet;

        HeroGameState.OnCollision -= UpdateCollision;

        // All flags are cleared so that AddEvent below may hook again from scratch.
        listensForDistanceChange = false;
		listensForEatSmallDino = false;
		listensForExtraLife = false;
		listensForIndestructibility = false;
		listensForMeatCollect = false;
		listensForFearlessKille = false;
		listensForMeatMagnet = false;
		listensForPowerUps = false;
		listensForScoreBooster = false;
		listensForUnbeatableSprinter = false;
        listensForRunTime = false;
		listensForScore = false;
		listensForSlotMachine = false;
		listensForSpendMeat = false;
		listensForPowerVS = false;
		listensForWinVS = false;
		listensForDeat = false;
		listensForMeatByMagnet = false;
		listensForCollision = false;
		listensForTimeLimit = false;

		// Only active missions are hooked. Missions in any other state get no events.
		activeMissions = MissionsModel.activeMissions;
        for (int i = 0; i < activeMissions.Count; i++) {
            if (activeMissions [i].MissionState == Mission.MissionStates.active) {
                AddEvent (activeMissions [i]);
            }
        }
    }

    /// <summary>
    /// Adds up to two hooks for one mission: a finish-condition hook (time-limit poll or collision
    /// event) and a target hook from the switch. A target with no case gets no target hook.
    /// </summary>
    public void AddEvent (Mission item)
    {
        // Failed missions are skipped here because AddEvent is public and may be called outside
        // UpdateMissionEvents.
        if (item.FinishCondition == Mission.MissionFinishConditions.givenTime && item.MissionState != Mission.MissionStates.failed) {
            if (!listensForTimeLimit) {
                StartCoroutine ("CoroutineMissionTimeLimit");
                listensForTimeLimit = true;
            }
        }
        else if (item.FinishCondition == Mission.MissionFinishConditions.noCollision && item.MissionState != Mission.MissionStates.failed) {
            if (!listensForCollision) {
                HeroGameState.OnCollision += UpdateCollision;
                listensForCollision = true;
            }
        }
		switch(item.MissionTarget) {
		case Mission.MissionTargets.distance:
			if (!listensForDistanceChange) {
				// Only the first distance mission added in a rebuild gets a new baseline at the
				// current total distance. Later distance missions keep their stored
				// ProgressStartValue.
				item.ProgressStartValue = GameManagerScript.Instance.heroGameState.totalDistance;
				StartCoroutine("CoroutineDistance");
				listensForDistanceChange = true;
			}
			break;
		case Mission.MissionTargets.eatSmallDino:
			if (!listensForEatSmallDino) {
				GameManagerScript.OnEatSmallDino += EatSmallDino;
				listensForEatSmallDino = true;
			}
			break;
		case Mission.MissionTargets.extraLife:
			if (!listensForExtraLife) {
				HeroGameState.OnUseExtraLife += UseExtraLife;
				listensForExtraLife = true;
			}
			break;
		case Mission.MissionTargets.indestructibility:
			if (!listensForIndestructibility) {
				HeroGameState.OnIndestructibility += UpdateIndestructibility;
				listensForIndestructibility = true;
			}
			break;
		case Mission.MissionTargets.meat:
            if (!listensForMeatCollect) {
				HeroGameState.OnClickedMeatCollect += MeatCollect;
				listensForMeatCollect = true;
			}
			break;
		case Mission.MissionTargets.powerupFearlessKiller:
			if (!listensForFearlessKille) {
				GameManagerScript.OnFearlessKiller += UpdateFearlessKiller;
				listensForFearlessKille = true;
			}
			break;
		case Mission.MissionTargets.powerupMeatMagnet:
			if (!listensForMeatMagnet) {
				GameManagerScript.OnMagnet += UpdateMeatMagnet;
				listensForMeatMagnet = true;
			}
			break;
		case Mission.MissionTargets.powerUps:
			if (!listensForPowerUps) {
				GameManagerScript.OnPowerup += UpdatePowerUps;
				listensForPowerUps = true;
			}
			break;
		case Mission.MissionTargets.powerUpScoreBooster:
			if (!listensForScoreBooster) {
				GameManagerScript.OnScoreBooster += UpdateScoreBooster;
				listensForScoreBooster = true;
			}
			break;
		case Mission.MissionTargets.powerUpUnbeatableSprinter:
			if (!listensForUnbeatableSprinter) {
				GameManagerScript.OnUnbeatableSprinter += UpdateUnbeatableSprinter;
				listensForUnbeatableSprinter = true;
			}
			break;
		case Mission.MissionTargets.runTime:
			if (!listensForRunTime) {
				StartCoroutine("CoroutineRunTime");
				listensForRunTime = true;
			}
			break;
		case Mission.MissionTargets.score:
			if (!listensForScore) {
				HeroGameState.OnScore += UpdateScore;
				listensForScore = true;
			}
			break;
		case Mission.MissionTargets.slotMachine:
			if (!listensForSlotMachine) {
				HeroGameState.OnSlotMachine += UpdateSlotMachine;
				listensForSlotMachine = true;
			}
			break;
		case Mission.MissionTargets.spendMeat:
			if (!listensForSpendMeat) {
				HeroGameState.OnSpendMeat += UpdateSpendMeat;
				listensForSpendMeat = true;
			}
			break;
		case Mission.MissionTargets.superPowerVS:
			if (!listensForPowerVS) {
				HeroGameState.OnVSPower += UpdatePowerVS;
				listensForPowerVS = true;
			}
			break;
		case Mission.MissionTargets.winVS:
			if (!listensForWinVS) {
				HeroGameState.OnVSWin += UpdateWinVS;
				listensForWinVS = true;
			}
			break;
		case Mission.MissionTargets.death:
			if (!listensForDeat) {
				HeroGameState.OnDeath += UpdateDeath;
				listensForDeat = true;
			}
			break;
		case Mission.MissionTargets.meatByMagnet:
			if (!listensForMeatByMagnet) {
				HeroGameState.OnClickedMeatCollect += UpdateMeatByMagnet;
				listensForMeatByMagnet = true;
			}
			break;
		}
	}

	/// <summary>
	/// Every non-failed meat mission in the list gains the collected amount. Example: target 50
	/// with progress 45 finishes on a pickup of 5.
	/// </summary>
	public void MeatCollect(int increaseValue) {
		foreach (Mission item in activeMissions) {
			if (item.MissionTarget == Mission.MissionTargets.meat && item.MissionState != Mission.MissionStates.failed) {
				item.ProgressValue += increaseValue;
				if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
				}
			}
		}
	}

    /// <summary>
    /// Adds the distance covered since the last tick. Example: start 100, ticks at 150 then 200
    /// add 50 and then 50, giving 100.
    /// </summary>
    public void UpdateDistance(float value) {
        foreach (Mission item in activeMissions) {
            if (item.MissionTarget == Mission.MissionTargets.distance && item.MissionState != Mission.MissionStates.failed) {
                item.ProgressValue += (value) - item.ProgressStartValue;
                // Moving the baseline to the current value makes the next tick add only the new
                // distance.
                item.ProgressStartValue = value;
                if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
                } 
            }
        }
    }

	/// <summary>
	/// Counting handler: each event adds 1, so a target of 3 finishes on the third event. The other
	/// handlers without arguments below follow the same pattern for their own target.
	/// </summary>
	public void EatSmallDino() {
		foreach (Mission item in activeMissions) {
			if (item.MissionTarget == Mission.MissionTargets.eatSmallDino && item.MissionState != Mission.MissionStates.failed) {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
                } 
			}
		}
	}

    /// <summary>
    /// Counts each use of an extra life.
    /// </summary>
    public void UseExtraLife() {
        foreach (Mission item in activeMissions) {
            if (item.MissionTarget == Mission.MissionTargets.extraLife && item.MissionState != Mission.MissionStates.failed) {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
                } 
            }
        }
    }

    public void UpdateIndestructibility() {
        foreach (Mission item in activeMissions) {
            if (item.MissionTarget == Mission.MissionTargets.indestructibility && item.MissionState != Mission.MissionStates.failed) {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
                } 
            }
        }
    }

	/// <summary>
	/// Counts each fearless-killer power-up event.
	/// </summary>
	public void UpdateFearlessKiller() {
		foreach (Mission item in activeMissions) {
			if (item.MissionTarget == Mission.MissionTargets.powerupFearlessKiller && item.MissionState != Mission.MissionStates.failed) {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
                } 
			}
		}
	}

	public void UpdateMeatMagnet() {
		foreach (Mission item in activeMissions) {
			if (item.MissionTarget == Mission.MissionTargets.powerupMeatMagnet && item.MissionState != Mission.MissionStates.failed) {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
                } 
			}
		}
	}

	/// <summary>
	/// Counts every power-up event for the general power-up target, apart from the specific
	/// power-up targets.
	/// </summary>
	public void UpdatePowerUps() {
		foreach (Mission item in activeMissions) {
			if (item.MissionTarget == Mission.MissionTargets.powerUps && item.MissionState != Mission.MissionStates.failed) {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
                } 
			}
		}
	}

	public void UpdateScoreBooster() {
		foreach (Mission item in activeMissions) {
			if (item.MissionTarget == Mission.MissionTargets.powerUpScoreBooster && item.MissionState != Mission.MissionStates.failed) {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
                } 
			}
		}
	}

	public void UpdateUnbeatableSprinter() {
		foreach (Mission item in activeMissions) {
			if (item.MissionTarget == Mission.MissionTargets.powerUpUnbeatableSprinter && item.MissionState != Mission.MissionStates.failed) {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
                } 
			}
		}
	}

	/// <summary>
	/// Progress is set, not added, so it equals the current level time. Example: target 60 with 2 s
	/// polls finishes on the first poll at or after 60 s.
	/// </summary>
	public void UpdateRunTime(float value) {
		foreach (Mission item in activeMissions) {
			if (item.MissionTarget == Mission.MissionTargets.runTime && item.MissionState != Mission.MissionStates.failed) {
				item.ProgressValue = value;
                if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
                } 
			}
		}
	}	

    /// <summary>
    /// Fails a timed mission once elapsed level time passes its MissionTime. Example: MissionTime
    /// 30 with 1 s polls fails on the first poll that reads more than 30. Reaching the target first
    /// finishes the mission through its target handler instead.
    /// </summary>
    public void UpdateTimeLimit(float value) {
        foreach (Mission item in activeMissions) {
            if (item.FinishCondition == Mission.MissionFinishConditions.givenTime && item.MissionState != Mission.MissionStates.failed) {
                if (item.MissionTime < value) {
                    MissionFailed (item);
                }
            }
        }
    }

	/// <summary>
	/// Adds each reported value, so progress is the sum of all score events while hooked.
	/// </summary>
	public void UpdateScore(float value) {
		foreach (Mission item in activeMissions) {
			if (item.MissionTarget == Mission.MissionTargets.score && item.MissionState != Mission.MissionStates.failed) {
				item.ProgressValue += value;
				if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
                } 
			}
		}
	}

	public void UpdateSlotMachine() {
		foreach (Mission item in activeMissions) {
			if (item.MissionTarget == Mission.MissionTargets.slotMachine && item.MissionState != Mission.MissionStates.failed) {
				item.ProgressValue += 1;
				if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
                }
			}
		}
	}

	/// <summary>
	/// Adds the amount spent in each event, for example 20 then 30 reaching a target of 50.
	/// </summary>
	public void UpdateSpendMeat(int increaseValue) {
        print ("UpdateSpendMeat " + increaseValue);
		foreach (Mission item in activeMissions) {
			if (item.MissionTarget == Mission.MissionTargets.spendMeat && item.MissionState != Mission.MissionStates.failed) {
				item.ProgressValue += increaseValue;
                if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
                }
			}
		}
	}

	/// <summary>
	/// Counts super-power use in VS mode.
	/// </summary>
	public void UpdatePowerVS() {
		foreach (Mission item in activeMissions) {
			if (item.MissionTarget == Mission.MissionTargets.superPowerVS && item.MissionState != Mission.MissionStates.failed) {
				item.ProgressValue++;
				if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
                }
			}
		}
	}

	/// <summary>
	/// Counts VS wins.
	/// </summary>
	public void UpdateWinVS() {
		foreach (Mission item in activeMissions) {
			if (item.MissionTarget == Mission.MissionTargets.winVS && item.MissionState != Mission.MissionStates.failed) {
				item.ProgressValue += 1;
				if (item.ProgressValue >= item.TargetValue) {
                    MissionFinished (item);
                }
			}
		}
	}

	/// <summary>
	/// Counts deaths.
	/// </summary>
	public void UpdateDeath() {
		foreach (Mission item in activeMissions) {
			if (item.MissionTarget == Mission.MissionTargets.death && item.MissionState != Mission.MissionStates.failed) {
				item.ProgressValue += 1;
                    if (item.ProgressValue >= item.TargetValue) {
                        MissionFinished (item);
                }
			}
		}
	}

	/// <summary>
	/// Hooked to the same meat event as MeatCollect, but counts only while the hero's magnet is
	/// active. One magnet pickup can therefore advance both mission kinds.
	/// </summary>
	public void UpdateMeatByMagnet(int increaseValue) {
		foreach (Mission item in activeMissions) {
			if (item.MissionTarget == Mission.MissionTargets.meatByMagnet && item.MissionState != Mission.MissionStates.failed) {
                if (GameManagerScript.Instance.heroGameState.isMagnetActive) {
				item.ProgressValue += increaseValue;
					if (item.ProgressValue >= item.TargetValue) {
                        MissionFinished (item);
                    }
				}
			}
		}
	}

	/// <summary>
	/// Any collision marks every non-failed no-collision mission failed. Only the state changes
	/// here; hooks and the view change at the next UpdateMissionEvents.
	/// </summary>
	public void UpdateCollision() {
		foreach (Mission item in activeMissions) {
			if (item.FinishCondition == Mission.MissionFinishConditions.noCollision && item.MissionState != Mission.MissionStates.failed) {
				item.MissionState = Mission.MissionStates.failed;
			}
		}
	}

	/// <summary>
	/// Re-arms itself every 2 s while the flag is set. Clearing the flag ends the chain after the
	/// pending tick. The next tick is armed before the update, so a hook rebuild the update causes
	/// stops it and the chain goes on once.
	/// </summary>
	IEnumerator CoroutineRunTime() {
		yield return new WaitForSeconds (2f);
		if (listensForRunTime)
			StartCoroutine ("CoroutineRunTime");
		UpdateRunTime (RunnerGameController.LevelTime ());
	}

    /// <summary>
    /// Every 2 s the total distance is fed to UpdateDistance. It re-arms only while its flag is
    /// set, following the same pattern as CoroutineRunTime.
    /// </summary>
    IEnumerator CoroutineDistance() {
        yield return new WaitForSeconds (2f);
        if (listensForDistanceChange)
            StartCoroutine ("CoroutineDistance");
        UpdateDistance(GameManagerScript.Instance.heroGameState.totalDistance);
    }

    /// <summary>
    /// Polls once a second so that time-limited missions fail close to their deadline.
    /// </summary>
    IEnumerator CoroutineMissionTimeLimit() {
        yield return new WaitForSeconds (1f);
        if (listensForTimeLimit)
            StartCoroutine ("CoroutineMissionTimeLimit");
        UpdateTimeLimit(RunnerGameController.LevelTime());
    }

    /// <summary>
    /// Pushes the current run time and distance at once instead of waiting up to 2 s for the next
    /// poll. It covers only the polls that are currently armed.
    /// </summary>
    public void UpdateProgressValues() {
        if (listensForRunTime) {
            UpdateRunTime (RunnerGameController.LevelTime ());
        }
        if (listensForDistanceChange) {
            UpdateDistance(GameManagerScript.Instance.heroGameState.totalDistance);
        }
    }

    /// <summary>
    /// pauseStatus is not checked, so missions are saved both on pause and on resume.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        SaveMission ();
    }
}
