/*
 * Runs the meat counter and slot-machine panels shared by several scenes. Awake caches child
 * objects under Points and SlotMachine, and Start seeds the shown count and, by scene name, starts
 * the countdown and counter coroutines. The countdown measures time from a start stamp kept in
 * heroGameState, and on reaching zero it grants a lot and refreshes the lots badge and egg. While
 * the buy-meat dialog is open the static IAP callbacks point at this class; on close they go to
 * the scene's own controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using DinoRunner;
using System;

public class PointsManager : GUIController
{
		/// <summary>
		/// GetCurrentState returns one of these; ScoreGUI uses it to let Escape close the dialog
		/// instead of leaving the scene.
		/// </summary>
		public enum guiStates
		{
			none,
			buyMeatsDialog
		}
		public GameObject SlotMachine;
        public GameObject Points;
		private GameObject screenFader;
		private GameObject BuyMeatsDialog;
		private GameObject MeatsAmount;
		private GameObject TimeLeft;		
		private GameObject CanvasOfPoints;
		private GameObject plus;

		/// <summary>
		/// Static, so it outlives this component; it is the count currently drawn, stepped toward
		/// heroGameState.currentMeatsCollected by refreshMeatCoroutine.
		/// </summary>
		private static int meats;
		/// <summary>
		/// Seconds of highlight left; set to 0.8 on each counter step and lowered every frame, and
		/// the counter settles back only once it is at or below zero.
		/// </summary>
		private float glowTime = 0;

		private GameObject PointsAmount;
		private float secondsLeft;
		private GameObject eggPic;
		private GameObject circlePic;
		private GameObject lotsCounter;
		public string zeroTimerText;
		public GUIController guiController;
		/// <summary>
		/// Whole-second value last drawn, so setTimeDisplay rewrites the label only when the second
		/// changes.
		/// </summary>
		private long lastDrawClock;

		private bool meatChangerRunning;

		private GUIController oldInstance;
		private bool isShopReady;
		private LoadingIndicator indicator;
		public UnityEngine.UI.Text buy3kText = null;
		public UnityEngine.UI.Text buy12kText = null;
		public UnityEngine.UI.Text buy200kText = null;

		private StoreController store=null;
		private MainMenuGUIController mainMenu=null;
		private CaveManager cave=null;

		private void Awake()
		{
			oldInstance = GUIController.getInstance ();
			zeroTimerText = "00:00";
			MeatsAmount = Points.transform.Find ("GuiText").Find ("PointsAmount").gameObject;
			TimeLeft = SlotMachine.transform.Find ("GuiText").Find ("TimeLeft").gameObject;
			CanvasOfPoints = Points.transform.Find ("GuiText").gameObject;
			eggPic = SlotMachine.transform.Find ("eggPic").gameObject;
			PointsAmount = Points.transform.Find ("GuiText").Find ("PointsAmount").gameObject;
			plus = Points.transform.Find ("Plus").gameObject;
			circlePic = SlotMachine.transform.Find ("kolko").gameObject;
			lotsCounter = SlotMachine.transform.Find ("GuiText").Find ("losCount").gameObject;
			BuyMeatsDialog = gameObject.transform.Find ("BuyMeatsDialog").gameObject;
			// GameObject.Find skips inactive objects, so the dialog is switched on while the three
			// price labels are looked up and then switched off again.
			BuyMeatsDialog.SetActive (true);
			buy3kText = GameObject.Find ("BuyMeat3kText").GetComponent<UnityEngine.UI.Text> ();
			buy12kText = GameObject.Find ("BuyMeat12kText").GetComponent<UnityEngine.UI.Text> ();
			buy200kText = GameObject.Find ("BuyMeat200kText").GetComponent<UnityEngine.UI.Text> ();
			BuyMeatsDialog.SetActive (false);

			// GetComponentInChildren skips inactive children by default, so the loading object is
			// switched on to find the indicator, which is then hidden.
			gameObject.transform.Find ("loading").gameObject.SetActive (true);
			indicator = GetComponentInChildren<LoadingIndicator>();
			indicator.gameObject.SetActive (false);
			BuyMeatsDialog.SetActive (false);
		}
		
		/// <summary>
		/// Calls the method of this component whose name is passed, such as BuyMeat3k or
		/// CloseBuyMeatsDialog, through Invoke with no delay.
		/// </summary>
		public override void ButtonClick (string name)
		{
			Invoke (name, 0);
		}
		
		private void Failed ()
		{
			Debug.LogError("Purchase failed");
			indicator.gameObject.SetActive (false);
		}
		
		private void Canceled ()
		{
			Debug.LogWarning("Purchase canceled");
			indicator.gameObject.SetActive (false);
		}
		
		/// <summary>
		/// Outside ShopScene it credits 3000, 12000 or 200000 slot meats for the matching product
		/// id and saves the hero; in ShopScene it only hides the indicator. An unknown id logs a
		/// warning and credits nothing.
		/// </summary>
		private void succes (IAPPurchaseEvent obj)
		{
			if (Application.loadedLevelName != "ShopScene") {
				switch(obj.ItemID)
				{
					case "dino.shop.meat3000":
						GameManagerScript.Instance.heroGameState.AddSlotMeats (3000);
						GameManagerScript.Instance.SaveHero ();
						break;
					case "dino.shop.meat12000":
						GameManagerScript.Instance.heroGameState.AddSlotMeats (12000);
						GameManagerScript.Instance.SaveHero ();
						break;
					case "dino.shop.meat200000":
						GameManagerScript.Instance.heroGameState.AddSlotMeats (200000);
						GameManagerScript.Instance.SaveHero ();
						break;
				
					default:
						Debug.LogWarning("obj.Purchaseditem.id:" + obj.ItemID + " not working");
						break;
				}
			}
			indicator.gameObject.SetActive (false);
		}
		
		/// <summary>
		/// Fills the three price labels from the catalog's Google price, formatted with {0:C} as
		/// currency for the current culture; other product ids are skipped.
		/// </summary>
		private void shopReady ()
		{
			foreach(var item in IAP.Instance.AllProductCatalogItems)
			{
				if(item.id=="dino.shop.meat3000")
				{
					buy3kText.text=String.Format("{0:C}", item.googlePrice.value);
				}else
					if(item.id=="dino.shop.meat12000")
					{
						buy12kText.text=String.Format("{0:C}", item.googlePrice.value);
					}else
						if(item.id=="dino.shop.meat200000")
						{
							buy200kText.text=String.Format("{0:C}", item.googlePrice.value);
						}
			}
		}
		
		void Start ()
		{
			screenFader = GameObject.FindGameObjectWithTag ("fader");
			meats = GameManagerScript.Instance.heroGameState.currentMeatsCollected;

			// On the very first start the countdown is armed with zero seconds and the lots badge
			// is hidden; StartTimer does not start the coroutine while firstStart is set, so the
			// scene check below does.
			if (GameManagerScript.Instance.heroGameState.firstStart) {
				GameManagerScript.Instance.heroGameState.startedSlotMachine = 0;
				StartTimer (0);
				circlePic.GetComponent<Renderer> ().enabled = false;
				lotsCounter.SetActive (false);
			}
	
			// The countdown runs in every scene but RunnerScene, and the animated counter in every
			// scene but SlotMachine.
			if (Application.loadedLevelName != "RunnerScene") {
				startSlotMachineRefresh ();
			}
						
			if (Application.loadedLevelName != "SlotMachine") {
				refreshMeatCounter ();
			}
			refreshLotsCount ();
		}
		
		public void BuyMeat3k ()
		{
			IAP.Instance.Buy ("dino.shop.meat3000");
		}
		
		public void BuyMeat12k ()
		{
			IAP.Instance.Buy ("dino.shop.meat12000");
		}
		
		public void BuyMeat200k ()
		{
			IAP.Instance.Buy ("dino.shop.meat200000");
		}
		
		/// <summary>
		/// In ShopScene the click goes to the store controller, looked up once and cached;
		/// elsewhere it opens the buy dialog and, in ScoresScene, turns off the score table's
		/// scrolling while the dialog is open.
		/// </summary>
		public void pointsClicked ()
		{
			GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
			indicator.gameObject.SetActive (false);
			if (Application.loadedLevelName == "ShopScene") {
				if (!store) {
					store = FindObjectOfType<StoreController> ();
				}
				if (store) {
					store.MeatPressed ();
				}
			} else {
				BuyMeatsDialog.SetActive (true);
				if (Application.loadedLevelName == "ScoresScene") {
					GameObject.Find ("highscores_region").GetComponent<TableSlider> ().enabled = false;
				}
				// The dialog takes over the IAP callbacks; CloseBuyMeatsDialog hands them back to
				// the menu, cave or slot machine screen.
				IAP.OnBillerReady = shopReady;
				IAP.OnPurchased = succes;
				IAP.OnCancelled = Canceled;
				IAP.OnFailed = Failed;
				// When IAP is already ready the prices are filled at once instead of waiting for
				// OnBillerReady.
				if (IAP.IsIAPReady) {
					shopReady ();
				}
			}
		}
		
		public void CloseBuyMeatsDialog ()
		{
			BuyMeatsDialog.SetActive (false);
			if (Application.loadedLevelName == "ScoresScene") {
				GameObject.Find ("highscores_region").GetComponent<TableSlider> ().enabled = true;
			}
			// Outside ShopScene all four callbacks are cleared first, so a scene not matched below
			// is left with none; MainMenuScene gets no OnBillerReady back, and SlotMachine
			// re-registers its own through the initMicropayments message.
			if (Application.loadedLevelName != "ShopScene") {
				IAP.OnBillerReady = null;
				IAP.OnPurchased = null;
				IAP.OnCancelled = null;
				IAP.OnFailed = null;
			}
			if (Application.loadedLevelName == "MainMenuScene") {
				if (!mainMenu) {
					mainMenu = FindObjectOfType<MainMenuGUIController > ();
				}
				if (mainMenu) {
					IAP.OnPurchased = mainMenu.Succes;
					IAP.OnFailed = mainMenu.Failed;
					IAP.OnCancelled = mainMenu.Canceled;
				}
			} else if (Application.loadedLevelName == "CaveScene") {
				if (!cave) {
					cave = FindObjectOfType<CaveManager > ();
				}
				if (cave) {
					IAP.OnBillerReady = cave.GenerateLists;
					IAP.OnPurchased = cave.Succes;
					IAP.OnFailed = cave.Failed;
					IAP.OnCancelled = cave.Canceled;
				}
			} else if (Application.loadedLevelName == "SlotMachine") {
				FindObjectOfType<SlotMachineController> ().SendMessage ("initMicropayments");
			}
		}
		
		public void goToShop ()
		{
			if (Application.loadedLevelName != "ShopScene") {
				screenFader.GetComponent<ScreenFaderController> ().goToNextScene ("ShopScene");
			}
		}
				
		public void slotMachineClicked ()
		{
			GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
			
			
			// Shrinks the egg to 90% as press feedback; StartTimer and refreshLotsCount set its
			// scale back to 1.
			Vector3 scaleVec = eggPic.transform.localScale;
			
			eggPic.transform.localScale = scaleVec * 0.9f;
			screenFader.GetComponent<ScreenFaderController> ().goToNextScene ("SlotMachine");
		}
		
		public void showPanels ()
		{
			Points.GetComponent<ScreenRelativePosition> ().verticalMargin = 0f;
			SlotMachine.GetComponent<ScreenRelativePosition> ().verticalMargin = 0f;
		}
		
		public void hidePanels ()
		{
			Points.GetComponent<ScreenRelativePosition> ().verticalMargin = -30f;
			SlotMachine.GetComponent<ScreenRelativePosition> ().verticalMargin = -30f;
		}
				
		public void setPoints (int p)
		{
			eggPic = SlotMachine.transform.Find ("eggPic").gameObject;				
			MeatsAmount.GetComponent<UnityEngine.UI.Text>().text = p.ToString ();
		}
		
		/// <summary>
		/// Formats a countdown as H:MM:SS, MM:SS or 00:SS. For 3725 s, 3725/3600 = 1 hour,
		/// (3725/60)%60 = 2 minutes padded by checker to 02, and 3725%60 = 5 seconds padded by
		/// divider to :05, giving 1:02:05; 125 gives 02:05. Zero or negative input shows
		/// zeroTimerText.
		/// </summary>
		private void setTimeDisplay (int seconds)
		{
			if (lastDrawClock != seconds) {					
				lastDrawClock = seconds;
				
				String divider;
				
				if (seconds % 60 < 10)
					divider = ":0";
				else
					divider = ":";
									
				String checker;
				
				if ((seconds / 60) % 60 < 10)
					checker = "0";
				else
					checker = string.Empty;
				
				if (((seconds / 3600)) > 0) {
					TimeLeft.GetComponent<UnityEngine.UI.Text>().text = ((seconds / 3600)).ToString () + ":" + checker + ((seconds / 60) % 60).ToString () + divider + ((seconds) % 60).ToString ();
				} else if (((seconds / 60)) > 0) {
					TimeLeft.GetComponent<UnityEngine.UI.Text>().text = (checker) + ((seconds / 60) % 60).ToString () + divider + ((seconds) % 60).ToString ();
				} else {
					TimeLeft.GetComponent<UnityEngine.UI.Text>().text = ("00") + divider + ((seconds) % 60).ToString ();
				}					
				if (seconds <= 0) {
					TimeLeft.GetComponent<UnityEngine.UI.Text>().text = zeroTimerText;
				}
			}
		}
		
		/// <summary>
		/// Stamps the start as day-of-month seconds: the 3rd at 10:20:30 gives 3*86400 + 10*3600 +
		/// 20*60 + 30 = 296430. The countdown length goes to initSecondsLeft.
		/// </summary>
		public void StartTimer (int seconds)
		{
			GameManagerScript.Instance.heroGameState.beginTime = 0;
			DateTime start = DateTime.Now;
			// The timestamp counts seconds from the day of the month, so across a month boundary
			// the elapsed time turns negative; the clock then adds the past month's length.
			GameManagerScript.Instance.heroGameState.beginTime += ((long)start.Day * 86400);
			GameManagerScript.Instance.heroGameState.beginTime += ((long)start.Hour * 3600);
			GameManagerScript.Instance.heroGameState.beginTime += ((long)start.Minute * 60);
			GameManagerScript.Instance.heroGameState.beginTime += (long)start.Second;
			GameManagerScript.Instance.heroGameState.initSecondsLeft = seconds;
			// Clearing addedLots lets the next expiry grant one lot; the lottery stays off and the
			// egg at normal size until then.
			GameManagerScript.Instance.heroGameState.addedLots = false;
			eggPic.transform.localScale = new Vector3 (1f, 1f, 1f);
			GameManagerScript.Instance.isLotteryActive = false;			
			if (!GameManagerScript.Instance.heroGameState.firstStart) {
				startSlotMachineRefresh ();
			}
		}				
		
		/// <summary>
		/// Plays the counter's refusal feedback, with a legacy Animation when one is attached,
		/// otherwise the Animator state noMoney.
		/// </summary>
		public void tooFewMeat ()
		{
			if (PointsAmount.GetComponent<Animation> () != null) {
				PointsAmount.GetComponent<Animation> ().Play ();	
			} else if (PointsAmount.GetComponent<Animator> () != null) {
				PointsAmount.GetComponent<Animator> ().Play ("noMoney");
			}
		}
		
		IEnumerator refreshMeatCoroutine()
		{
			while (true) 
			{
				// Waits 0.3 s by summing IndependentTime frame deltas before checking the counter.
				float start = 0f;
				float delay = 0.3f;
				start += IndependentTime.deltaTime;
				while (start < delay)
				{
					yield return null;   
					start += IndependentTime.deltaTime;
				}
				
				while (GameManagerScript.Instance.heroGameState.currentMeatsCollected.ToString()!=MeatsAmount.GetComponent<UnityEngine.UI.Text>().ToString())
				{
					yield return null;
					meatChangerRunning=true;
					if (GameManagerScript.Instance.heroGameState.currentMeatsCollected.ToString()!=MeatsAmount.GetComponent<UnityEngine.UI.Text>().text.ToString()) {
						
						// Step size follows the gap to the saved total in either direction: over
						// 10000 moves 5000, over 1000 moves 250, over 100 moves 10, otherwise 1. A
						// gain of 12000 adds 5000 once, then 250 per frame to a gap of 1000, then
						// 10 to 100, then 1.
						var difference=GameManagerScript.Instance.heroGameState.currentMeatsCollected-meats;
						
						glowTime=0.8f;
						if (difference>1) {
							if (difference>10000) {
								meats+=5000;
							} else if (difference>1000) {
								meats+=250;
							} else if (difference>100) {
								meats+=10;
							} else {
								meats+=1;
							}
						}
						else if (difference<-1) {
							if (difference<-10000) {
								meats-=5000;
							} else if (difference<-1000) {
								meats-=250;
							} else if (difference<-100) {
								meats-=10;
							} else {
								meats-=1;
							}
						}
						else {
							// Gaps of -1, 0 or 1 are applied in one go, and a gain of exactly 1
							// pops the counter straight to 1.4 scale.
							meats+=difference;
							if (difference>0) {
								CanvasOfPoints.transform.localScale=new Vector3(1.4f,1.4f);
							}
						}
						
						// While gaining, the counter grows by 0.01 per frame up to 1.4, turns
						// yellow and tilts 10 degrees.
						if (difference>0) {
							if (CanvasOfPoints.transform.localScale.x<1.4f)
							{
								CanvasOfPoints.transform.localScale=new Vector3(CanvasOfPoints.transform.localScale.x+0.01f, CanvasOfPoints.transform.localScale.y+0.01f);
							}
							CanvasOfPoints.transform.GetComponentInChildren<UnityEngine.UI.Text>().color=new Color(1, 1, 0);
							CanvasOfPoints.transform.eulerAngles=new Vector3(0, 0, 10);
						}
						// A zero gap with a differing label means only the text is stale, so meats
						// is resynced to the total before redrawing.
						if (difference<1 && difference >-1) meats=GameManagerScript.Instance.heroGameState.currentMeatsCollected;
						setPoints(meats);
					}
					else
					{             
						// Once the highlight time has run out, the tilt is cleared and the counter
						// shrinks 0.01 per frame back to scale 1, then returns to its brown
						// colour.
						if (glowTime<=0f) {
							CanvasOfPoints.transform.eulerAngles=new Vector3(0, 0, 0);
							if (CanvasOfPoints.transform.localScale.x>1f)
								CanvasOfPoints.transform.localScale=new Vector3(CanvasOfPoints.transform.localScale.x-0.01f, CanvasOfPoints.transform.localScale.y-0.01f);
							else CanvasOfPoints.transform.GetComponentInChildren<UnityEngine.UI.Text>().color=new Color(0.34f, 0.17f, 0);
						}
					}
					glowTime-=IndependentTime.deltaTime;
				}
				meatChangerRunning=false;
			}
		}
		
		void OnDisable()
		{
			// Hands the shared GUIController instance back to the one captured in Awake.
			GUIController.Instance = oldInstance;
		}
		
		public void Plus ()
		{
			pointsClicked ();
		}
		
		public void refreshMeatCounter ()
		{
			StartCoroutine (refreshMeatCoroutine ());
		}
		
		/// <summary>
		/// Every 0.1 s, recomputes elapsed time as the current day-of-month seconds minus beginTime
		/// and draws what is left, until it reaches zero.
		/// </summary>
		IEnumerator refreshSlotMachineClockCoroutine ()
		{
			do {
				long nowSeconds = 0;
				DateTime now = DateTime.Now;
				nowSeconds += ((long)now.Day * 86400);
				nowSeconds += ((long)now.Hour * 3600);
				nowSeconds += ((long)now.Minute * 60);
				nowSeconds += (long)now.Second;
				
				long seconds = nowSeconds - GameManagerScript.Instance.heroGameState.beginTime;
				// Begun on the 31st at 23:00 (2761200) and checked on the 1st at 01:00 (90000)
				// after a 31-day month, the raw -2671200 plus 31*86400 gives 7200 s elapsed.
				if (seconds < 0) {
					DateTime lastMonth = now.AddMonths (-1);
					seconds += (long)DateTime.DaysInMonth (lastMonth.Year, lastMonth.Month) * 86400;
				}
				secondsLeft = GameManagerScript.Instance.heroGameState.initSecondsLeft - seconds;
				if (secondsLeft > 4 * 3600f) //maksymalny czas to 4h
				{
					// With over four hours left, beginTime is moved to 14000 s before now and
					// 14000 s is drawn for this pass.
					GameManagerScript.Instance.heroGameState.beginTime = nowSeconds - 14000L;
					secondsLeft = 14000f;
				}
				setTimeDisplay ((int)secondsLeft);

				yield return new WaitForSeconds (0.1f);
			} while (secondsLeft > 0f);
			
			// At zero the lottery opens. The first expiry only clears firstStart; later ones add
			// one lot, guarded by addedLots so each StartTimer grants at most one. Either branch
			// saves the hero.
			GameManagerScript.Instance.isLotteryActive = true;
			GameManagerScript.Instance.heroGameState.usedLots = false;
			if (GameManagerScript.Instance.heroGameState.firstStart) {
				GameManagerScript.Instance.heroGameState.firstStart = false;
				GameManagerScript.Instance.SaveHero ();
			} else if (!GameManagerScript.Instance.heroGameState.addedLots) {
				GameManagerScript.Instance.heroGameState.AddLots (1);
				GameManagerScript.Instance.heroGameState.addedLots = true;
				GameManagerScript.Instance.SaveHero ();
			}
			
			refreshLotsCount ();
		}
		
		public void startSlotMachineRefresh ()
		{
			StartCoroutine (refreshSlotMachineClockCoroutine ());			
		}
		
		public void refreshLotsCount ()
		{
			// The badge shows counts up to 9 and 9+ beyond, and is hidden along with its circle at
			// zero or below.
			if (lotsCounter != null && circlePic != null) {
				int liczbaLosow = GameManagerScript.Instance.heroGameState.lotsCount;
				if (liczbaLosow < 10)
					lotsCounter.GetComponent<UnityEngine.UI.Text>().text = liczbaLosow.ToString ();
				else
					lotsCounter.GetComponent<UnityEngine.UI.Text>().text = "9+";
				
				if (liczbaLosow <= 0) {
					circlePic.GetComponent<Renderer> ().enabled = false;
					lotsCounter.SetActive (false);
				} else {
					circlePic.GetComponent<Renderer> ().enabled = true;
					lotsCounter.SetActive (true);
				}				
			}
			// Any lots turn the lottery on and show the egg's free marker with its animation
			// playing; none turn both off.
			if (GameManagerScript.Instance.heroGameState.lotsCount > 0) {
				GameManagerScript.Instance.isLotteryActive = true;
				transform.Find ("slotMachineClicked/eggPic/free").gameObject.SetActive (true);
				eggPic.transform.localScale = new Vector3 (1f, 1f, 1f);
				eggPic.GetComponent<Animation> ().enabled = true;
				eggPic.GetComponent<Animation> ().Play ();					
			} else {
				GameManagerScript.Instance.isLotteryActive = false;
				transform.Find ("slotMachineClicked/eggPic/free").gameObject.SetActive (false);
				eggPic.GetComponent<Animation> ().enabled = false;
				eggPic.GetComponent<Animation> ().Stop ();
			}
		}
		
		void OnEnable ()
		{
			// Re-enabling the component restarts the counter coroutine, except in SlotMachine.
			if (Application.loadedLevelName != "SlotMachine") {
				refreshMeatCounter ();
			}
		}
		
		public float getSecondsLeft ()
		{
			return secondsLeft;
		}

		public guiStates GetCurrentState()
		{
			// activeInHierarchy is used, so a dialog under a hidden parent also reports none.
			if (BuyMeatsDialog == null)
				return guiStates.none;
			
			if (BuyMeatsDialog.gameObject.activeInHierarchy)
				return guiStates.buyMeatsDialog;
			else
				return guiStates.none;
		}
}
