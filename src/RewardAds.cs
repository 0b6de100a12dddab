/*
 * Keeps one persistent rewarded-ad object across scenes. The instance property loads it from
 * Resources on first use, and Awake keeps the first copy and destroys later ones. Show and
 * showResurect both ask AdsManager for an ad; the isResurect flag set just before decides whether
 * the outcome grants the current prize with a cooldown or is passed on to the scene's GUI
 * controller. The static nextAdShowTime marks when the menu ad icon may reappear, and showButton
 * waits out that time.
 */
using System;
using UnityEngine;
using System.Collections;
using GleyPlugins.Torvotor;

public class RewardAds : MonoBehaviour {
	public double adMinuteInterval = 5;
	
	private static RewardAds _instance;
	public static RewardAds instance {
		get {
			if (!_instance)  _instance = Instantiate(Resources.Load<RewardAds>("Ads/RewardAds"));
			return _instance;
		}
	}
	
	/// <summary>
	/// Static, so the cooldown outlives any one instance; its default value is already in the past,
	/// so the first check waits zero.
	/// </summary>
	private static DateTime nextAdShowTime;

	public GameObject iconObject;

	/// <summary>
	/// Set by Show or showResurect before each request and read by the result callbacks.
	/// </summary>
	private bool isResurect;

	void Awake()
	{
		createInstance();
	}

	void Start () {
		// Outside the runner and VS scenes, the icon simply mirrors whether an ad is loaded,
		// without checking the cooldown.
		if(Application.loadedLevelName != "RunnerScene" && Application.loadedLevelName != "VSScene") {
			if(IsAdReady()) {
				setIconActive(true);
			} else {
				setIconActive(false);
			}
		}
	}

	public void CheckIsMenuAdsReady(){
		if(Application.loadedLevelName != "RunnerScene" && Application.loadedLevelName != "VSScene" && AdsManager.Instance.IsRewardAdLoaded) {
			// Stopping first leaves only one pending showButton wait.
			StopCoroutine("showButton");
			StartCoroutine("showButton");
		}
	}

	void OnLevelWasLoaded(int level) {
		CheckIsMenuAdsReady();
	}

	private void createInstance()
	{
		// A duplicate destroys itself; the RewardInfo child is hidden in either case.
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		transform.Find("RewardInfo").gameObject.SetActive(false);
	}
	
	public void Show(){
		isResurect = false;
		AdsManager.Instance.ShowRewardAd(OnRewardShowed,adShownFailed);
	}
	
	internal void showResurect() {
		isResurect = true;
		AdsManager.Instance.ShowRewardAd(OnRewardShowed,adShownFailed);
	}
	
	internal static bool IsAdReady() {
		return AdsManager.Instance.IsRewardAdLoaded;
    }

	private void OnRewardShowed(bool completed)
	{
		Debug.Log(this + "OnRewardShowed: " + completed);
		
		if (completed)
		{
			adShownSuccess();
		}
		else
		{
			adSkipped();
		}
	}

	public void adReady()
	{
		if ( Application.loadedLevelName != "RunnerScene" && Application.loadedLevelName != "VSScene" ) {
			StopCoroutine("showButton");
			StartCoroutine("showButton");
		}
	}
	
	public void adShownSuccess()
	{
		Debug.Log(this + "adShownSuccess: ");
		// The normal path notifies the GUI, starts an adMinuteInterval cooldown (5 minutes by
		// default), grants the prize and hides the icon.
		if(!isResurect) {
			GUIController guiController = GUIController.getInstance();
			if(guiController != null ) {
				guiController.RewardAdsSuccess();
			}
			nextAdShowTime = DateTime.Now.AddMinutes(adMinuteInterval);
			reciveReward();
			setIconActive(false);
		} else {
			switch(Application.loadedLevelName) {
				case "RunnerScene":
					// In RunnerScene, resurrection results go to the RunnerGameController found in
					// the scene; elsewhere they go to GUIController.getInstance().
					GUIController runnerGUIControler = FindObjectOfType< RunnerGameController >();
					if(runnerGUIControler != null ) {
						runnerGUIControler.RewardAdsSuccess();
					}
					break;
				default:
					GUIController guiController = GUIController.getInstance();
					if(guiController != null ) {
						guiController.RewardAdsSuccess();
					}
					break;
			}
		}
	}
	
	public void adSkipped()
	{
		if(!isResurect) {
			// A skip or failure on the normal path sets the same cooldown as a success but grants
			// nothing.
			nextAdShowTime = DateTime.Now.AddMinutes(adMinuteInterval);
			setIconActive(false);
		} else {
			switch(Application.loadedLevelName) {
				case "RunnerScene":
					GUIController runnerGUIControler = FindObjectOfType< RunnerGameController >();
					if(runnerGUIControler != null ) {
						runnerGUIControler.RewardAdsSkipped();
					}
					break;
				default:
					GUIController guiController = GUIController.getInstance();
					if(guiController != null ) {
						guiController.RewardAdsSkipped();
					}
					break;
			}
		}
	}

	public void adShownFailed()
	{
		if(!isResurect) {
			nextAdShowTime = DateTime.Now.AddMinutes(adMinuteInterval);
			setIconActive(false);
		} else {
			switch(Application.loadedLevelName) {
				case "RunnerScene":
					GUIController runnerGUIControler = FindObjectOfType< RunnerGameController >();
					if(runnerGUIControler != null ) {
						runnerGUIControler.RewardAdsFailed();
					}
					break;
				default:
					GUIController guiController = GUIController.getInstance();
					if(guiController != null ) {
						guiController.RewardAdsFailed();
					}
					break;
			}
		}
	}
	
	private IEnumerator showButton() {
		// For example, if the next show is 2.5 minutes away, this waits 150 seconds; a time
		// already past clamps to zero and shows the icon at once.
		TimeSpan diff = nextAdShowTime.Subtract(DateTime.Now);
		float floatDiff = (float)diff.TotalMinutes;
		if(floatDiff<0) {
			floatDiff = 0;
		}
		yield return new WaitForSeconds(floatDiff * 60);
		setIconActive(true);
	}

	/// <summary>
	/// Grants by prizeForAds one super attack, extra life or indestructibility slot, or 1000 meat.
	/// It then shows RewardInfo, asks for a new random prize and saves. Any exception is logged and
	/// skips the remaining steps.
	/// </summary>
	private void reciveReward() {
		try {
			switch (GameManagerScript.Instance.prizeForAds){
			case AwardKind.VS_Power:
				GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(1);
				break;
			case AwardKind.Extra_Life:
				GameManagerScript.Instance.heroGameState.AddSlotExtraLife(1);
				break;
			case AwardKind.Indestructibility:
				GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(1);
				break;
			case AwardKind.Meat:
				GameManagerScript.Instance.heroGameState.AddSlotMeats(1000);
				break;
			}
			
			transform.Find("RewardInfo").gameObject.SetActive(true);
			GameManagerScript.Instance.getRandomPrize();
			GameManagerScript.Instance.SaveHero();
		} catch (Exception) {
			Debug.LogError("Brak Game Managera");
		}
	}

	private void setIconActive(bool state) {
		try{
			// A missing icon is ignored.
			if(iconObject != null) {
				iconObject.SetActive(state);
			}
		} catch (Exception) {
			Debug.LogWarning("Brak ikony do otwarcia reklamy");
		}
	}
}
