/*
 * Lazily creates one mission panel from a Resources prefab and lists the active missions of the
 * scene's MissionsManager as a column of MissionRow objects. InitView attaches the panel to a
 * scene-specific parent and sets the top offset. It then spawns one row per mission. UpdateView
 * refreshes the rows in place by index, and OnEnable asks the manager to recompute progress before
 * each row rereads its stored mission.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionView : MonoBehaviour 
{
	private static MissionView instance;
	public static MissionView Instance
	{
		get
		{
			// Unity's null check also treats a destroyed instance as null, so a fresh panel is
			// loaded when the previous one was destroyed.
			if(instance == null)
			{
				instance = Instantiate(Resources.Load<MissionView>("Mission/MissionView"));
				instance.name = "MissionView";
			}

			return instance;
		}
	}

	/// <summary>
	/// Reference to mission data model
	/// </summary>
	MissionsData missionsModel;

	/// <summary>
	/// Check if view will show active or completed missions
	/// </summary>
	bool isShowingActiveMissions;
	/// <summary>
	/// Upper margint
	/// </summary>
	float marginTop = 2.30f;
	/// <summary>
	/// The row padding y.
	/// </summary>
	float rowPaddingY = 1.28f;
	/// <summary>
	/// The mission row list.
	/// </summary>
	List<MissionRow> missionRowList = new List<MissionRow>();


	/// <summary>
	/// Init MissionView and draw missions
	/// </summary>
	public void InitView()
	{
		UpdateParent();
		CheckTopMargin();

		missionsModel = FindObjectOfType<MissionsManager>().MissionsModel;

		List<Mission> currentMissionsList = missionsModel.activeMissions;

		for (int i = 0; i < currentMissionsList.Count; i++)
		{
			// Calculate row position
			Vector3 pos = new Vector3(0, marginTop - rowPaddingY * i, 0f);

			missionRowList.Add(Instantiate(Resources.Load<MissionRow>("Mission/MissionRow")));
			missionRowList[i].transform.parent = gameObject.transform;
			missionRowList[i].transform.localPosition = pos;
			// InitContent sets the text and icon, and Init keeps the mission so OnEnable can
			// refresh the row later.
			missionRowList[i].InitContent(currentMissionsList[i]);
			missionRowList[i].Init(currentMissionsList[i]);
		}
	}

	/// <summary>
	/// Updates the missions in view
	/// </summary>
	public void UpdateView()
	{
		missionsModel = FindObjectOfType<MissionsManager>().MissionsModel;

		List<Mission> currentMissionsList = missionsModel.activeMissions;

		for (int i = 0; i < currentMissionsList.Count; i++)
		{
			// Row i is paired with mission i. SetFinished or SetFailed runs after InitContent
			// because the ShowIcon call inside it resets the reward and completed markers.
			if(missionRowList[i] != null)
			{
				missionRowList[i].InitContent(currentMissionsList[i]);
				missionRowList[i].Init(currentMissionsList[i]);

				if(currentMissionsList[i].MissionState == Mission.MissionStates.finished)
				{
					missionRowList[i].SetFinished();
				}
				else if(currentMissionsList[i].MissionState == Mission.MissionStates.failed)
				{
					missionRowList[i].SetFailed();
				}
			}
		}
	}

	/// <summary>
	/// Show mission reward view
	/// </summary>
	/// <param name="item">Mission to reward</param>
	public void ShowReward(Mission item)
	{
		MissionRewardRow.Instance.ShowReward(item);
	}

	/// <summary>
	/// Preparations the reward row.
	/// </summary>
	public void PrepareRewardRow()
	{
		MissionRewardRow.Instance.PrepareRewardRow();
	}

	void OnEnable()
	{
		FindObjectOfType<MissionsManager>().UpdateProgressValues();

		foreach (MissionRow item in missionRowList)
		{
			item.UpdateContent();
		}
	}

	void CheckTopMargin()
	{
		// Replaces the field's initial 2.30, so in the main menu the column starts lower, at
		// -1.90.
		if(Application.loadedLevelName == "MainMenuScene")
		{
			marginTop = -1.90f;
		}
		else
		{
			marginTop = 2.46f;
		}
	}

	void UpdatePosition()
	{
		for(int i = 0; i < missionRowList.Count; i++)
		{
			Vector3 pos = new Vector3(0, marginTop - rowPaddingY * i, 0f);
			missionRowList[i].transform.parent = gameObject.transform;
			missionRowList[i].transform.localPosition = pos;
		}
	}

	void UpdateParent()
	{
		// In any scene not listed here, the panel keeps its current parent.
		switch(Application.loadedLevelName)
		{
		case "MainMenuScene":
			gameObject.transform.parent = FindObjectOfType<MainMenuGUIController>().GetSwitchModeButtons().transform;
			break;
		case "RunnerScene":
			gameObject.transform.parent = FindObjectOfType<RunnerGameController>().GetPauseDialog().transform;
			break;
		case "VSScene":
			gameObject.transform.parent = FindObjectOfType<GameVSController>().GetPauseDialog().transform;
			break;
		}
	}
}
