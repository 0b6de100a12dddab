/*
 * Shows the active missions as a panel attached to the camera that hides itself five seconds after
 * each show. A lazily created singleton from a Resources prefab survives scene loads. Rows are
 * created once, one per active mission, and refreshed from MissionsManager on each show. Reward
 * pop-ups are handed to MissionRewardRow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionPresentView : MonoBehaviour
{
	private MissionsData missionsModel;
	private static MissionPresentView instance;

	private List<MissionRow> missionRowList = new List<MissionRow>();

	private bool isShowingActiveMissions;

	private float marginTop = 2.3f;
	private float rowPaddingY = 1.28f;

	public static MissionPresentView Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Instantiate(Resources.Load<MissionPresentView>("Mission/MissionPresentView"));
				instance.name = "MissionPresentView";
				instance.transform.localPosition = new Vector3(0f, 8f, 10f);

			}

			return instance;
		}
	}

	public void InitView()
	{
		missionsModel = FindObjectOfType<MissionsManager>().MissionsModel;
		List<Mission> activeMissions = missionsModel.activeMissions;
		for (int i = 0; i < activeMissions.Count; i++)
		{
			// Rows stack downward from marginTop in steps of rowPaddingY: with 2.3 and 1.28, three
			// rows sit at 2.3, 1.02 and -0.26.
			Vector3 position = new Vector3(0f, marginTop - rowPaddingY * i, 10f);
			missionRowList.Add(Instantiate(Resources.Load<MissionRow>("Mission/MissionPresentRow")));
			missionRowList[i].transform.parent = gameObject.transform;
			missionRowList[i].transform.localPosition = position;

			missionRowList[i].InitContent(activeMissions[i]);
			missionRowList[i].Init(activeMissions[i]);
		}
	}

	public void UpdateView()
	{
		missionsModel = FindObjectOfType<MissionsManager>().MissionsModel;
		List<Mission> activeMissions = missionsModel.activeMissions;
		for (int i = 0; i < activeMissions.Count; i++)
		{
			// Refreshes rows by index into those InitView made, so the row list must be at least
			// as long as the active mission list.
			if (missionRowList[i] != null)
			{
				missionRowList[i].InitContent(activeMissions[i]);
				missionRowList[i].Init(activeMissions[i]);
			}
		}
	}

	public void ShowActiveMissions()
	{
		gameObject.SetActive(true);
		if (missionRowList.Count == 0)
		{
			InitView();
		}
		UpdateView();

		isShowingActiveMissions = true;
		transform.parent = Camera.main.transform;
		transform.localPosition = new Vector3(0f, 8f, 10f);


		GetComponent<Animation>().Stop();
		GetComponent<Animation>().Play();

		// Stopped and started by name, because StopCoroutine with a string only stops coroutines
		// started by string; each show therefore gets a fresh five-second timer.
		StopCoroutine("Deactivate");
		StartCoroutine("Deactivate");
	}

	IEnumerator Deactivate()
	{
		yield return new WaitForSeconds(5f);
		gameObject.SetActive(false);
		transform.parent = null;
	}

	public void ShowReward(Mission item)
	{
		MissionRewardRow.Instance.ShowReward(item);
	}

	void OnEnable()
	{
		// In the runner scene the panel is re-attached to the main camera at the same offset
		// ShowActiveMissions uses; rows refresh on every enable.
		if (Application.loadedLevelName == "RunnerScene")
		{
			gameObject.transform.parent = Camera.main.transform;
			transform.localPosition = new Vector3(0f, 8f, 10f);
		}

		foreach (MissionRow missionRow in missionRowList)
		{
			missionRow.UpdateContent();
		}
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Picks the starting row height by scene, for UpdatePosition to lay the rows out again with
	/// it.
	/// </summary>
	void CheckTopMargin()
	{
		if (Application.loadedLevelName == "MainMenuScene")
		{
			marginTop = -2.2f;
		}
		else
		{
			marginTop = 2.46f;
		}
	}

	void UpdatePosition()
	{
		for (int i = 0; i < missionRowList.Count; i++)
		{
			Vector3 position = new Vector3(0f, marginTop - rowPaddingY * i, 10f);

			missionRowList[i].transform.parent = gameObject.transform;
			missionRowList[i].transform.localPosition = position;
		}
	}
}
