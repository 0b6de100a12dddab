/*
 * Runs the scores screen. Awake shows the achievements table and restores the system sleep
 * timeout, and Escape or back returns to the main menu, except that Escape while the buy-meat
 * dialog is open closes the dialog instead.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using DinoRunner;

public class ScoreGUI : MonoBehaviour
{
	public string message;
	public string title;
	private bool isGuiActive=true;
	public TableAnimator achievementsObj;
	
	public ScoreGUI()
	{
	}
	
	public void Awake()
	{
		achievementsObj.active = true;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	public void addFriend()
	{
	}

	public void back()
	{
		// isGuiActive makes the scene change happen only once, while the click sound still plays
		// on every call.
		if (this.isGuiActive)
		{
			this.isGuiActive = false;
			GameManagerScript.Instance.previouslyLoadedScene="ScoresScene";
			FindObjectOfType<ScreenFaderController>().goToNextScene("MainMenuScene");
		}
		GameManagerScript.Instance.PlaySoundEffect (SoundNames.BtnClickSound);
	}

	private void Update()
	{
		if (!Input.GetKeyUp(KeyCode.Escape))
		{
			return;
		}
		this.BackAction();
	}
	
	private void BackAction()
	{
		if (FindObjectOfType<PointsManager>().GetCurrentState() != PointsManager.guiStates.buyMeatsDialog)
		{
			this.back();
		}
		else
		{
			FindObjectOfType<PointsManager>().CloseBuyMeatsDialog();
		}
	}
}
