/*
 * A single persistent reward banner that plays one mission reward at a time. ShowReward adds
 * rewards at the front of a queue. AnimateReward shows the oldest one from the back, and
 * AnimatorEndAnimation drops it, then plays the next or hides and detaches the banner once the
 * queue is empty.
 */
using System.Collections.Generic;
    using UnityEngine;
/// <summary>
/// Represents a row in the mission reward menu
/// </summary>
public class MissionRewardRow : MissionRow
{
	private static MissionRewardRow instance;
	private List<Mission> rewardToShow = new List<Mission>();
	private bool isOperationStart = false;

	public static MissionRewardRow Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Instantiate(Resources.Load<MissionRewardRow>("Mission/MissionRewardRow"));
				instance.name = "MissionReward";
				instance.transform.position = Vector3.up * 6.7f;
				instance.gameObject.SetActive(false);
			}

			return instance;
		}
	}

	public void ShowReward(Mission item)
	{
		instance.gameObject.SetActive(true);
		rewardToShow.Insert(0, item);
		// While an animation is running, a new reward only joins the queue instead of restarting
		// playback.
		if (!isOperationStart)
		{
			transform.parent = Camera.main.transform;
			AnimateReward();
		}
	}

	/// <summary>
	/// Creates the hidden banner in advance, in the same way the Instance getter does.
	/// </summary>
	public void PrepareRewardRow()
	{
		if (instance == null)
		{
			instance = Instantiate(Resources.Load<MissionRewardRow>("Mission/MissionRewardRow"));
			instance.name = "MissionReward";
			instance.transform.position = Vector3.up*6.7f;
			instance.gameObject.SetActive(false);
		}
	}

	private void AnimateReward()
	{
		isOperationStart = true;
		Mission item = rewardToShow[rewardToShow.Count - 1];
		InitContent(item);
		SetFinished();
		GetComponent<Animator>().Play("RewardRowAnimation", 0, 0f);
	}

	public void AnimatorEndAnimation()
	{
		rewardToShow.RemoveAt(rewardToShow.Count - 1);
		if (rewardToShow.Count == 0)
		{
			GetComponent<Animator>().StopPlayback();
			isOperationStart = false;
			transform.parent = null;
			instance.gameObject.SetActive(false);
		}
		else
		{
			AnimateReward();
		}
	}

	void Start()
	{
		
		DontDestroyOnLoad(gameObject);
		
	}

	
}
