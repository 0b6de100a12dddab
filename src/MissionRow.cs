/*
 * Drives one row of a mission list. Awake finds the child objects by fixed paths under Canvas and
 * hides every icon. InitContent fills the text and picks one icon from the mission's target, and
 * Init stores the mission for later refreshes, which UpdateContent reads again. SetFinished and
 * SetFailed override the progress text afterwards. ShowIcon turns the reward back on and the
 * completed marker off, so SetFinished and SetFailed must run after InitContent for their changes
 * to stay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionRow : MonoBehaviour
{
	GameObject background;
	GameObject rewardObject;
	GameObject complitedObject;
	Text descriptionText;
	Text progressText;
	Text rewardText;

	/// <summary>
	/// Set by Init and read only by UpdateContent, so UpdateContent needs Init to have run first.
	/// </summary>
	Mission rowMissionModel;

	/// <summary>
	/// Number of the icons in MissionIconGallery
	/// </summary>
	int iconAmount = 12;
	/// <summary>
	/// List of icons
	/// </summary>
	List<GameObject> iconList = new List<GameObject>();

	void Awake()
	{
		for(int i = 1; i <= iconAmount; i++)
		{
			// Icon number n lands at index n - 1, which is how ShowIcon indexes the list.
			iconList.Add(transform.Find("Canvas/Icon/MissionIcon" + i).gameObject);
		}

		HideIcons();

		background = transform.Find("Canvas/Background").gameObject;
		rewardObject = transform.Find("Canvas/Reward").gameObject;
		complitedObject = transform.Find("Canvas/Complited").gameObject;

		descriptionText = transform.Find("Canvas/DescriptionText").GetComponent<Text>();
		progressText = transform.Find("Canvas/ProgressText").GetComponent<Text>();
		rewardText = transform.Find("Canvas/Reward/RewardText").GetComponent<Text>();

		descriptionText.text = "test";
		progressText.text = string.Empty;
		rewardText.text = string.Empty;
		rewardObject.SetActive(true);
		complitedObject.SetActive(false);
	}

	/// <summary>
	/// Set mission model
	/// </summary>
	/// <param name="rowMissionModel">Row mission model.</param>
	public void Init(Mission rowMissionModel)
	{
		this.rowMissionModel = rowMissionModel;
	}

	/// <summary>
	/// Update content after row has been inited
	/// </summary>
	public void UpdateContent()
	{
		descriptionText.text = rowMissionModel.Description;
		if(rowMissionModel.MissionState == Mission.MissionStates.finished)
		{
			progressText.text = "Complete";
		}
		else if(rowMissionModel.MissionState == Mission.MissionStates.failed)
		{
			progressText.text = "Fail";
		}
		else
		{
			// Floors the progress ratio as a percent: a ratio of 0.756 gives 75.6, shown as 75%.
			progressText.text = "Progress: " + Mathf.FloorToInt(rowMissionModel.ProgressValue / rowMissionModel.TargetValue * 100f).ToString() + "%";
		}

		rewardText.text = rowMissionModel.MeatRewardValue.ToString();
	}

	/// <summary>
	/// Initialize mission row
	/// </summary>
	/// <param name="value">Mission model with data</param>
	public void InitContent(Mission value)
	{
		descriptionText.text = value.Description;
		// Unlike UpdateContent, this always shows a percentage, whatever the mission state is.
		progressText.text = "Progress: " + Mathf.FloorToInt(value.ProgressValue / value.TargetValue * 100f).ToString() + "%";
		rewardText.text = value.MeatRewardValue.ToString();


		// Set icon
		switch(value.MissionTarget)
		{
		case Mission.MissionTargets.distance:
			ShowIcon(1);
			break;
		case Mission.MissionTargets.eatSmallDino:
			ShowIcon(2);
			break;
		case Mission.MissionTargets.extraLife:
			ShowIcon(3);
			break;
		case Mission.MissionTargets.indestructibility:
			ShowIcon(4);
			break;
		case Mission.MissionTargets.meat:
			ShowIcon(5);
			break;
		case Mission.MissionTargets.powerupMeatMagnet:
			ShowIcon(6);
			break;
		case Mission.MissionTargets.powerUps:
			ShowIcon(6);
			break;
		case Mission.MissionTargets.powerUpScoreBooster:
			ShowIcon(6);
			break;
		case Mission.MissionTargets.powerUpUnbeatableSprinter:
			ShowIcon(6);
			break;
		case Mission.MissionTargets.powerupFearlessKiller:
			ShowIcon(6);
			break;
		case Mission.MissionTargets.runTime:
			ShowIcon(7);
			break;
		case Mission.MissionTargets.score:
			ShowIcon(8);
			break;
		case Mission.MissionTargets.slotMachine:
			ShowIcon(9);
			break;
		case Mission.MissionTargets.spendMeat:
			ShowIcon(10);
			break;
		case Mission.MissionTargets.superPowerVS:
			ShowIcon(11);
			break;
		case Mission.MissionTargets.winVS:
			ShowIcon(12);
			break;
		// Default mission
		default:
			ShowIcon(7);
			break;
		}
	}

	/// <summary>
	/// Called when mission has been completed
	/// </summary>
	public void SetFinished()
	{
		progressText.text = "Complete";
		rewardObject.SetActive(false);
		complitedObject.SetActive(true);
	}

	/// <summary>
	/// Called when mission has been failed
	/// </summary>
	public void SetFailed()
	{
		progressText.text = "Fail";
	}

	/// <summary>
	/// Show chose icon from mission icon galery
	/// </summary>
	/// <param name="value">Value.</param>
	void ShowIcon(int value)
	{
		// Hides all icons first so only the chosen one stays visible; value runs from 1 to
		// iconAmount.
		HideIcons();
		// Resets the reward and completed markers, which undoes an earlier SetFinished on this
		// row.
		rewardObject.SetActive(true);
		complitedObject.SetActive(false);
		iconList[value - 1].SetActive(true);
	}

	/// <summary>
	/// Hide all icons
	/// </summary>
	void HideIcons()
	{
		foreach (GameObject item in iconList)
		{
			item.SetActive(false);
		}
	}
}
