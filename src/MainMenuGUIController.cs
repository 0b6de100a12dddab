/*
 * Runs the game's main menu. Awake registers this object as the GUIController instance, makes sure
 * a game manager exists, finds the child panels by path and hands the ad icon to the rewarded-ads
 * object. Start sets which panels are visible, reads stages and levels from the widgets on
 * MenuPlay, and may open a stage's level grid or the media panel straight away. Buttons report
 * their object name to ButtonClick, which calls show and close methods that toggle panels and set
 * currentState. BackAction and the Escape key in Update step back according to that state, and
 * Update also animates the slide between the start and settings panels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DinoRunner;
using UnityEngine.UI;
using GleyPlugins.Torvotor;

/// <summary>
/// Derives from GUIController, whose static Instance is pointed back at this object in Awake,
/// OnEnable, showAchievementPopup and the btnOk handler.
/// </summary>
public class MainMenuGUIController : GUIController
{
    /// <summary>
    /// Panel and button references. Awake finds most of them by child path, and gpsLoginButton by
    /// FindObjectOfType. A renamed or moved child makes Awake throw when it reads .gameObject from
    /// a null Transform.
    /// </summary>
    private GameObject MenuPlay;
    private GameObject MenuSettings;
    private GameObject MenuStart;
    private GameObject ExitDialog;
    private GameObject AboutObject;
    private GameObject ButtonBack;
    private GameObject levelTable;
    private GameObject switchModeButtons;
    private GameObject storyModeButton;
    private GameObject endlessModeButton;
    private GameObject multiplayerModeButton;
    private GameObject stageTable;
    private GameObject Buttons;
    private GameObject StoreButton;
    private GameObject SlotMachine;
    private GameObject Points;
    private GameObject Buttons_right;
    private GameObject MediaButtons;
    private GameObject ChangeStageButtons;
    private GameObject adsButton;
    /// <summary>
    /// Holds the dialog instance created by CheckRatePopUp. The RateUsNo, RateUsYes and
    /// DontShowRate handlers destroy it.
    /// </summary>
    private GameObject RateDialog;
    private GPSLoginButton gpsLoginButton;


    /// <summary>
    /// ScreenRelativePosition components of MenuStart and MenuSettings. Update animates their
    /// verticalMargin to slide the two panels in and out.
    /// </summary>
    private ScreenRelativePosition startMenuPosition;
    private ScreenRelativePosition settingsMenuPosition;

    /// <summary>
    /// currentState decides what BackAction does and blocks the Settings button during a slide.
    /// destinationState is read only while currentState is moving.
    /// </summary>
    private guiStates currentState, destinationState;

    /// <summary>
    /// Menu states. The value moving marks a slide in progress, and destinationState holds where
    /// that slide ends.
    /// </summary>
    private enum guiStates
    {
        playMenu,
        startMenu,
        aboutMenu,
        settingsMenu,
        moving,
        exitDialog,
        caveMenu,
        storeMenu,
        scoresMenu,
        levelsMenu,
        mediaForm,
        promotionPopup,
        achievementPopup,
        plusVersionPopup
    }

    private ScreenFaderController screenFader;

    /// <summary>
    /// outMenuMargin is the off-screen margin that panels slide from or to. The two in-margins are
    /// read in Start from the components' own verticalMargin, so they hold whatever the scene set.
    /// </summary>
    private float outMenuMargin = -20.0f,
                  inMenuStartMargin,
                  inMenuSettingsMargin;

    /// <summary>
    /// Passed to Mathf.SmoothDamp as its smooth time in seconds, so a larger value gives a slower
    /// slide.
    /// </summary>
    public float slideSpeed = 5.0f;
    /// <summary>
    /// SmoothDamp velocities that carry over from frame to frame, one per panel. They are not reset
    /// between slides.
    /// </summary>
    private float currentVelocity = 0.0f;
    private float currentVelocity2 = 0.0f;

    PlayModesMainMenuPopUp playModesMainMenuPopUp;
	
	/// <summary>
	/// Level objects keyed by names of the form "Level_&lt;stage&gt;_&lt;n&gt;", filled from
	/// LevelsWidgetScript in Start. enableLevels and disableLevels build the same names to index
	/// it.
	/// </summary>
	private Dictionary<string, GameObject> levels;
    public GameObject DinoContainer;
    public GameObject AdsPrefab;
	
	PointsManager pointsManager;
	
	
	private void Awake()
	{
		// Set before anything else, so the base GUIController refers to this menu from the start.
		GUIController.Instance = this;
		// Creates the game manager from its prefab when none exists yet. Later lines read
		// GameManagerScript.Instance, so it must be set by the time Instantiate returns.
		if(!GameManagerScript.Instance){
			GameObject.Instantiate(GameManagerPrefab);
		}

        // Subscribes to the authentication event and may start sign-in. The result comes back
        // through AuthenticatePlayerEvent.
        CheckAutoSignGps();
        // Stops the device screen from dimming while the menu is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        currentState = guiStates.startMenu;
		pointsManager = GameObject.Find("PointsFieldsManager").GetComponent<PointsManager>();
		MenuSettings = transform.Find("MenuSettings").gameObject;
        ButtonBack = transform.Find("ButtonBack").gameObject;
		MenuStart = transform.Find("MenuStart").gameObject;
		MenuPlay = transform.Find("MenuPlay").gameObject;
		ExitDialog = transform.Find("ExitDialog").gameObject;
		AboutObject = transform.Find("AboutObject").gameObject;
        screenFader = GameObject.Find("ScreenFader").GetComponent<ScreenFaderController>();
		// Four attention badges. Start turns 1 and 2 on the cave buttons on or off depending on
		// whether meats suffice to buy. checkPopupsToDisplay sets 3 and 4 on the score buttons
		// from pending achievement prizes.
		attention_1 = transform.Find("Buttons_right/CaveButton/attention_1").gameObject;
		attention_2 = transform.Find("Btns/Buttons/CaveButton/attention_2").gameObject;
		attention_3 = transform.Find("Btns/Buttons/ScoreButton/attention_3").gameObject;
		attention_4 = transform.Find("Buttons_right/ScoreButton/attention_4").gameObject;
        // The same child that disableAdsButton looks up again by path. It is given to RewardAds as
        // its icon.
        adsButton = transform.Find("AdsButton/getFree").gameObject;
        gpsLoginButton = FindObjectOfType<GPSLoginButton>();
		Buttons = transform.Find("Btns/Buttons").gameObject;
		StoreButton = transform.Find("Btns/Buttons/StoreButton").gameObject;
		SlotMachine = transform.Find("PointsFieldsManager/slotMachineClicked").gameObject;
		Points = transform.Find("PointsFieldsManager/pointsClicked").gameObject;
		
        Buttons_right = transform.Find("Buttons_right").gameObject;
        MediaButtons = transform.Find("MediaButtons").gameObject;
        ChangeStageButtons = transform.Find("MenuPlay/goToStageButtons").gameObject;
        levelTable = transform.Find("MenuPlay/LevelsLayout").gameObject;
        stageTable = transform.Find("MenuPlay/StagesLayout").gameObject;
        switchModeButtons = transform.Find("MenuPlay/SwitchModeButtons").gameObject;
        endlessModeButton = transform.Find("MenuPlay/SwitchModeButtons/EndlessMode").gameObject;
        storyModeButton = transform.Find("MenuPlay/SwitchModeButtons/StoryMode").gameObject;
        multiplayerModeButton = transform.Find("MenuPlay/SwitchModeButtons/MultiplayerMode").gameObject;
        playModesMainMenuPopUp = transform.Find("MenuPlay/SwitchModeButtons/PlayModesMainMenuPopUp").GetComponent<PlayModesMainMenuPopUp>();
      
        // Start later hides this icon through ads.iconObject, so this assignment has to come
        // first.
        ads = RewardAds.instance;
        ads.iconObject = adsButton;
       
        // A NullReferenceException from the readiness check is swallowed so Awake still reaches
        // InitMissionsManager.
        try {
            ads.CheckIsMenuAdsReady();
        }
       
        catch (System.NullReferenceException) { }

		GameManagerScript.Instance.InitMissionsManager();
	}
    /// <summary>
    /// Auto sign-in runs only when the stored AutoSingInEnabled flag is set.
    /// AuthenticatePlayerEvent later rewrites that flag from the outcome.
    /// </summary>
    private void CheckAutoSignGps() {
        // This subscription is removed in OnDisable and taken again in OnEnable.
        MultiplayerController.Instance.OnAuthenticatePlayerEvent += AuthenticatePlayerEvent;
        if (MultiplayerController.Instance.PlayerData.AutoSingInEnabled)
        {
            MultiplayerController.Instance.AuthenticateLocalPlayer();
        }
    }
    /// <summary>
    /// Stores the sign-in outcome as the auto sign-in flag and saves it. After a failed attempt,
    /// the next Awake of this menu skips automatic sign-in.
    /// </summary>
    private void AuthenticatePlayerEvent(bool succes)
    {
        if (succes) {
            MultiplayerController.Instance.PlayerData.AutoSingInEnabled = true;
        }
        else {
            MultiplayerController.Instance.PlayerData.AutoSingInEnabled = false;
        }
        MultiplayerController.Instance.SaveMultiplayerData();
    }
	private void OnEnable()
	{
		GUIController.Instance = this;
		// Unity runs Awake before OnEnable on the same object, so screenFader and the attention
		// badges used by checkPopupsToDisplay are already found here.
		GameManagerScript.Instance.ResumeAllSounds();
		GameManagerScript.Instance.PlayRandomStartMusic(DinoRunner.SoundNames.menuMusic_1); 
		checkPopupsToDisplay();
		// Taken again after OnDisable; dropped first so the first enable keeps Awake's one.
		MultiplayerController.Instance.OnAuthenticatePlayerEvent -= AuthenticatePlayerEvent;
		MultiplayerController.Instance.OnAuthenticatePlayerEvent += AuthenticatePlayerEvent;
	}
    /// <summary>
    /// Declared with new, so it hides the base method. It calls the base first, then drops the
    /// subscription that OnEnable takes again.
    /// </summary>
    public new void OnDisable()
    {
        base.OnDisable();
        MultiplayerController.Instance.OnAuthenticatePlayerEvent -= AuthenticatePlayerEvent;
    }

    /// <summary>
    /// Looks the object up by path when the field is still null, so callers get it even before
    /// Awake has filled it.
    /// </summary>
    public GameObject GetSwitchModeButtons() {
        if (switchModeButtons == null)
        {
            switchModeButtons = transform.Find("MenuPlay/SwitchModeButtons").gameObject;
        }

        return switchModeButtons;
    }

    /// <summary>
    /// Shows the rate dialog only when showRateDialog is set, the current level number is a
    /// multiple of 3, and that level is above the last one recorded. For example, level 6 with
    /// lastLevelRateShowed 3 shows the dialog and records 6. Opening the menu again at level 6, or
    /// at level 7, shows nothing. Returns whether the dialog was created.
    /// </summary>
    private bool CheckRatePopUp()
    {
        int levelNr = GameManagerScript.Instance.heroGameState.CurrentLevel().LevelNumber;
        if (GameManagerScript.Instance.heroGameState.showRateDialog && levelNr % 3 == 0 &&
            GameManagerScript.Instance.heroGameState.lastLevelRateShowed < levelNr)
        {
            // Dims the screen behind the dialog. Each of the three RateUs button handlers clears
            // this fade.
            screenFader.setFade(0.75f);
            GameManagerScript.Instance.heroGameState.lastLevelRateShowed = levelNr;
            GameObject rateDialog = Resources.Load<GameObject>("RateUsDialog");
            RateDialog = Instantiate(rateDialog);
            return true;
        }
        else return false;
    }
	
    private void Start()
    {
		int magnetLevel = GameManagerScript.Instance.heroGameState.magnetLevel;
		int meatsCollected = GameManagerScript.Instance.heroGameState.currentMeatsCollected;
        
        // The ad icon starts hidden.
        ads.iconObject.SetActive(false);
        
        // Initial visibility: only the start panel is shown.
        MenuSettings.gameObject.SetActive(false);
        ExitDialog.gameObject.SetActive(false);
		ExitDialog.gameObject.SetActive(false);
		ButtonBack.gameObject.SetActive(false);
        MenuPlay.gameObject.SetActive(false);
        MenuStart.gameObject.SetActive(true);
        AboutObject.SetActive(false);
		
		// Test switch that marks every level completed with ThreeCanine progress. Nothing in this
		// method saves the change.
		if(Constants.TEST_UNLOCK_LEVELS){
			for (int i = 0; i < GameManagerScript.Instance.gameLevels.gameLevelsArray.Length; i++)
			{
				GameManagerScript.Instance.gameLevels.gameLevelsArray[i].LevelStatus = LevelStatuses.Completed;
				GameManagerScript.Instance.gameLevels.gameLevelsArray[i].levelProgress = LevelProgress.ThreeCanine;
			}
		}

		startMenuPosition = MenuStart.GetComponent<ScreenRelativePosition>();
        settingsMenuPosition =MenuSettings.GetComponent<ScreenRelativePosition>();
        settingsMenuPosition.enabledWhilePlaying = true;
        startMenuPosition.enabledWhilePlaying = true;

        // Captures the on-screen margins before any slide changes them. Update uses them as the
        // targets when a panel slides in.
        inMenuStartMargin = startMenuPosition.verticalMargin;
        inMenuSettingsMargin = settingsMenuPosition.verticalMargin;
        
        levelTable.SetActive(false);
        SetStageLayot(false);
        switchModeButtons.SetActive(false);
        
        // loadStage runs before getStages, so the stage array reflects the loaded state.
        MenuPlay.GetComponent<WorldsWidgetScript>().loadStage();
        stages = MenuPlay.GetComponent<WorldsWidgetScript>().getStages();
        levels = MenuPlay.GetComponent<LevelsWidgetScript>().getLevels();
        
        // Assigns isCompleted inside the condition. When every stage is completed, the outro media
        // button shows its active sprite.
        if (isCompleted = MenuPlay.GetComponent<WorldsWidgetScript>().isCompleted())
        {
            enableOutroButton();
        }
        // Turns on the main branch of ButtonClick. Until here, only the exit buttons respond.
        isAcitve = true;
        // _hide becomes true when Start jumps straight into a level grid or the media panel.
        // showMedia then calls none() on the dino controller instead of hide(). Nothing resets it
        // afterwards, so later showMedia calls take the same branch.
        _hide = false;
        SetActiveStage();
        
        // Reopens the stage the player last browsed. For example, openStage second makes whatStage
        // second, and showLevel opens stage 2's level grid.
        if (whatStage != stagesEnum.none)
        {
            _hide = true;
            showLevel(whatStage);
        }        
        // Coming back from the intro scene opens the media panel.
        if (GameManagerScript.Instance.previouslyLoadedScene == "IntroGameScene")
        {
            _hide = true;
            showMedia();
        }
        // isMediaOpened is set by the media buttons before they leave the scene. It is used once
        // here and cleared.
        if(GameManagerScript.Instance.isMediaOpened){
            GameManagerScript.Instance.isMediaOpened = false;
            showMedia();
        }
		
		// The cave badges follow whether enough meats are held, as reported by
		// EnoughMeatsToBuy.checkForAll.
		if(new EnoughMeatsToBuy().checkForAll()){
			attention_1.SetActive(true);
			attention_2.SetActive(true);
		}
		else{
			attention_1.SetActive(false);
			attention_2.SetActive(false);
		}
    }

    /// <summary>
    /// The only place where stageTable is switched on or off.
    /// </summary>
    private void SetStageLayot(bool active)
    {
        stageTable.SetActive(active);
    }

    /// <summary>
    /// Hides the vibration label and checkbox in the settings panel.
    /// </summary>
    private void HideVibrationSettings()
    {
        MenuSettings.transform.Find("Texts/VibrationsText").gameObject.SetActive(false);
        MenuSettings.transform.Find("Widgets/CheckBoxVibration").gameObject.SetActive(false);
    }
	
	/// <summary>
	/// Called from OnEnable each time the menu is enabled. It updates the score-button badges and
	/// may open the rate dialog.
	/// </summary>
	public void checkPopupsToDisplay(){
		if (GameManagerScript.Instance.achievementsData.anyPrizeToObtain()) {
			attention_3.SetActive(true);
			attention_4.SetActive(true);
		} else {
			attention_3.SetActive(false);
			attention_4.SetActive(false);
		}
        CheckRatePopUp();
	}
	
    /// <summary>
    /// The instance is not kept, so nothing in this class closes the trial popup.
    /// </summary>
    private void ShowTrialPopUp()
    {
        GameObject TrialPopUp_GO = Instantiate(Resources.Load<GameObject>("Menu/TrialPopUp"));
    }
	
    /// <summary>
    /// Returns false and does nothing when no achievements were newly unlocked. Otherwise it opens
    /// the first child of AchievementsObject, marks each new achievement as shown, draws up to two
    /// rows, clears the unlocked list and saves.
    /// </summary>
    private bool showAchievementPopup()
    {
        List<Achievement> newAchievements = GameManagerScript.Instance.achievementsData.getListWithUnlockedAchievements();
        
        if(newAchievements.Count > 0) {     
            
            GameObject _achievementObject = GameObject.Find("AchievementsObject").gameObject.transform.GetChild(0).gameObject;
            _achievementObject.SetActive(true);
			List<Achievement> allAchievements = GameManagerScript.Instance.achievementsData.structure;
			for (int i=0; i<newAchievements.Count; ++i) {
				for(int j=0;j<allAchievements.Count;j++){
					// Each matching entry is written back at the same index j by
					// remove-then-insert, which keeps the list order. Achievements are saved once
					// per match.
					if(newAchievements[i].Equals(allAchievements[j])){
						Achievement newAchievement = GameManagerScript.Instance.achievementsData.structure[j];
						newAchievement.wasShownToUser = true;
						GameManagerScript.Instance.achievementsData.structure.RemoveAt(j);
						GameManagerScript.Instance.achievementsData.structure.Insert(j, newAchievement);
						GameManagerScript.Instance.SaveAchievements();
					}
				}
			}
            // With one achievement, the single row sits at -0.13. With two or more, only the first
            // two are drawn, at 0.86 and 0.86 - 2.5 = -1.64. Any further ones are still marked
            // shown and cleared but get no row.
            float rowStartPosition = 0.86f;

            if (newAchievements.Count == 1)
            {
                rowStartPosition = -0.13f;
            }

            if (newAchievements.Count > 1)
            {
                for (int i = 0; i < 2; i++)
                {
                    generateAchievmentRow(newAchievements[i], rowStartPosition);
                    rowStartPosition -= 2.5f;
                }

            }
            else
            {
                generateAchievmentRow(newAchievements[0], rowStartPosition);
            }
            // Clearing the list means the same achievements do not open the popup a second time.
            GameManagerScript.Instance.achievementsData.clearUnlockedAchievementsList();
            GameManagerScript.Instance.SaveAchievements();
            currentState = guiStates.achievementPopup;
			GUIController.Instance = this;
			return true;
        }
		return false;
    }

    /// <summary>
    /// Builds one achievement row from the Resources prefab, copies in the achievement's fields,
    /// and sets the UI sorting layer on all its sprites and canvases so they draw on that layer.
    /// </summary>
    private void generateAchievmentRow(Achievement achievement, float startPosition)
    {
        GameObject _achievementObject = GameObject.Find("AchievementsObject").gameObject.transform.GetChild(0).gameObject;
        AchievementRow _row = Instantiate(Resources.Load<AchievementRow>("Scores/achievement_row_main_menu"),
                new Vector3(0.0f, startPosition, 0.0f), Quaternion.identity);

        _row.title = achievement.title;
        _row.name = achievement.description;
        _row.category = achievement.type;
        _row.rank = achievement.rank;
        foreach (SpriteRenderer sr in _row.GetComponentsInChildren<SpriteRenderer>())
        {
            sr.sortingLayerName = "UI";
        }
        foreach (Canvas ss in _row.GetComponentsInChildren<Canvas>())
        {
            ss.sortingLayerName = "UI";
        }
        // Makes the prize blink according to the row's rank. The prefab must contain the child
        // path bar/GetPrize/blinks holding a BlinksManager.
        _row.gameObject.transform.Find("bar").gameObject.transform.Find("GetPrize").transform.Find("blinks").GetComponent<BlinksManager>().Blink(_row.rank);
        // Setting transform.parent keeps the world position. The next line then places the row
        // relative to the popup.
        _row.transform.parent = _achievementObject.transform;
        _row.transform.localPosition = new Vector3(0.0f, startPosition, 0.0f);
    }
	
    /// <summary>
    /// Buys the item named by the itemId field. Succes, Canceled and Failed handle the result.
    /// </summary>
    private void buyPromotionItem(){
        IAP.Instance.Buy(itemId);
    }

    /// <summary>
    /// Stores the restore flag and restores store data only when the flag is true. The hero state
    /// is saved in both cases.
    /// </summary>
    public void restored(bool state)
    {
        GameManagerScript.Instance.heroGameState.transactionRestored = state;
        if (state)
        {
            StoreData.Restore();
        }

        GameManagerScript.Instance.SaveHero();
    }

    /// <summary>
    /// Compares the third dot-separated part of the id with key. For example,
    /// "dino.promo.starterpack" splits into dino, promo and starterpack, and "starterpack" is
    /// compared. An id with fewer than three parts throws IndexOutOfRangeException.
    /// </summary>
    private bool isPack(string itemId, string key)
    {
        char[] splitter = { '.' };
        var splitted = itemId.Split(splitter);
        return splitted[2] == key;
    }

    /// <summary>
    /// Grants a pack's contents according to the itemId field, not the event argument. Only the
    /// starter and medium packs add meats. An id outside the five cases grants nothing, but the
    /// hero is still saved.
    /// </summary>
    public void Succes(IAPPurchaseEvent e)
    {
        GameManagerScript gms = GameManagerScript.Instance;
        switch (itemId)
        {
            case "dino.promo.starterpack":
                gms.heroGameState.AddSlotMeats(2000);
                gms.heroGameState.AddSlotIndestructibility(4);
                gms.heroGameState.AddSlotSuperAttack(4);
                gms.heroGameState.AddSlotExtraLife(2);
                break;
            case "dino.promo.mediumpack":
                gms.heroGameState.AddSlotMeats(8000);
                gms.heroGameState.AddSlotIndestructibility(12);
                gms.heroGameState.AddSlotSuperAttack(12);
                gms.heroGameState.AddSlotExtraLife(4);
                break;
            case "dino.promo.megapack":     
                gms.heroGameState.AddSlotIndestructibility(15);
                gms.heroGameState.AddSlotSuperAttack(15);
                gms.heroGameState.AddSlotExtraLife(5);
                break;
            case "dino.promo.powerspack":
                gms.heroGameState.AddSlotIndestructibility(6);
                gms.heroGameState.AddSlotSuperAttack(6);
                gms.heroGameState.AddSlotExtraLife(2);
                break;
            case "dino.promo.megapowerspack":
                gms.heroGameState.AddSlotIndestructibility(15);
                gms.heroGameState.AddSlotSuperAttack(15);
                gms.heroGameState.AddSlotExtraLife(5);
                break; 
        }
        gms.SaveHero();
    }


    /// <summary>
    /// A cancelled purchase only resets the menu state through ClosePopups.
    /// </summary>
    public void Canceled()
    {
        ClosePopups();
    }

    public void Failed()
    {
        ClosePopups();
    }

    /// <summary>
    /// Same split as isPack, fixed to "promo". For example, "dino.promo.megapack" returns true.
    /// </summary>
    private bool isPromotionItem(string itemId)
    {
        char[] splitter = { '.' };
        var splitted = itemId.Split(splitter);
        return splitted[2] == "promo";
    }

    /// <summary>
    /// Copies openStage into whatStage only when it is set, so a none value never overwrites an
    /// existing choice.
    /// </summary>
    private void SetActiveStage()
    {
        if (GameManagerScript.Instance.openStage != stagesEnum.none)
            whatStage = GameManagerScript.Instance.openStage;
    }

    /// <summary>
    /// Routes a click by the button's object name. Most tests use case-sensitive Contains, and the
    /// first match wins, so order matters. "PlayEndless" must come before "Play", and
    /// "nextStageButton" before the plain "Stage" test. "MultiplayerMode" does not reach the Play
    /// branch because its "player" is lowercase.
    /// </summary>
    public override void ButtonClick(string name)
    {
        // While isAcitve is false (before Start, after the exit dialog opens, or after a level was
        // chosen), only ExitYes and ExitNo at the end still respond.
        if (isAcitve)
        {
            // Closing the controls dialog brings back the settings panel and the back button that
            // ChooseControls hid.
            if (name.Contains("CloseControlsDialog")) {
                MenuSettings.SetActive(true);
                ButtonBack.SetActive(true);
            } else if (name.Contains("ChooseControls")) {
                MenuSettings.SetActive(false);
                ButtonBack.SetActive(false);
                ControlsSwitchDialog _switchDialog = Instantiate(Resources.Load<ControlsSwitchDialog>("ControlsSwitchDialog"));
            } else if (name.Contains("ResetAdsPreferencesText")) {
                MenuSettings.SetActive(false);
                // BackAction sees currentState, which is still settingsMenu here, and starts the
                // slide back to the start panel before the ad preferences are reset.
                BackAction();
                GleyPlugins.Torvotor.AdsManager.Instance.ResetAdsPreferences();
            }
            else if (name.Contains("Back"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                BackAction();
            }
            else if (name.Contains("Settings"))
            {
                // Ignored unless the start panel is settled. This keeps a second slide from
                // starting while one is running.
                if (currentState == guiStates.startMenu)
                {
                    GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                    showSettingsMenu();
                }
            }
            else if (name.Contains("About"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                ShowAboutDialog();
            }
            else if (name.Contains("PlayEndless")) {
                // Starts an endless run straight away, with no click sound.
                Model.GAME_STATE = Model.GameStates.State_Endless;
                screenFader.goToNextScene("RunnerScene");
            }
            else if (name.Contains("Play"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                showPlayMenu();
            }
            else if (name.Contains("Score"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                showScores();
            }
            else if (name.Contains("Store"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                ShowStore();
            }
            else if (name.Contains("Cave"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                ShowCave();
            }
            else if (name.Contains("StoryMode"))
            {
                if (Model.GAME_STATE != Model.GameStates.State_Standard)
                {
                    Model.GAME_STATE = Model.GameStates.State_Standard;
                }
                SetModesLayout();
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
            }
            else if (name.Contains("EndlessMode"))
            {
                if (Model.GAME_STATE != Model.GameStates.State_Endless)
                {
                    Model.GAME_STATE = Model.GameStates.State_Endless;
                }
                SetModesLayout();
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
            }
            else if (name.Contains("MultiplayerMode"))
            {
                if (Model.GAME_STATE != Model.GameStates.State_Multiplayer)
                {
                    Model.GAME_STATE = Model.GameStates.State_Multiplayer;
                }
                SetModesLayout();
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
            }
            else if (name.Contains("SlotMachine"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);

                showSlotMachinePopup();
            }
            else if (name.Contains("MediaButton"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                showMedia();
            }
            else if (name.Contains("m_"))
            {
                // Set before the scene change, so Start reopens the media panel when the player
                // returns. The outro branch clears it again when the outro is still locked.
                GameManagerScript.Instance.isMediaOpened = true;
                switch (name)
                {
                    case "m_IntroButton":
                        GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                        screenFader.goToNextScene("IntroGameScene");
                        break;
                    case "m_OutroButton":
                        if (isCompleted)
                        {
                            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                            screenFader.goToNextScene("OutroGameScene");
                        }
                        else
                        {   
                            GameManagerScript.Instance.isMediaOpened = false;
                            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
                        }
                        break;
                    case "m_TutorialsButton":
                        GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                        // Tutorials record this scene as the previous one, and isVSTutorials picks
                        // the tutorial set.
                        GameManagerScript.Instance.previouslyLoadedScene = "MainMenuScene";
                        TutorialsSceneManager.isVSTutorials = false;
                        screenFader.goToNextScene("TutorialsScene");
                        break;
                    case "m_TutorialsVsButton":
                        GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                        GameManagerScript.Instance.previouslyLoadedScene = "MainMenuScene";
                        TutorialsSceneManager.isVSTutorials = true;
                        screenFader.goToNextScene("TutorialsScene");
                        break;
                }
            }
            else if (name.Contains("StageButton"))
            {
                switch (name)
                {
                    case "nextStageButton":
                        if (isRightActive)
                        {
                            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                            goToNextStage();
                        }
                        else 
                        {
                            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
                        }
                        break;
                    case "prevStageButton":
                        if (isLeftActive)
                        {
                            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                            goToPrevStage();
                        }
                        else 
                        {   
                            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
                        }
                        break;
                }
            }
            else if (name.Contains("Stage"))
            {
                // The stage number follows "Stage_". For example, "Stage_3" parses to 3 and is
                // checked against stages[2]. A locked stage only plays the disabled sound.
                int num = 0;
                try
                {
                    num = Int32.Parse(name.Substring(6));
                }
                catch (Exception)
                {
                    Debug.LogError("Failed to parse string to int:" + name.Substring(6));
                }
                
                if (stages[num-1].StageStatus != StageStatuses.Locked)
                {
                    GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                    switch(name){
                        case "Stage_1":
                            loadLevel(stagesEnum.first);
                            break;
                        case "Stage_2":
                            loadLevel(stagesEnum.second);
                            break;
                        case "Stage_3":
                            loadLevel(stagesEnum.third);
                            break;
                        case "Stage_4":
                            loadLevel(stagesEnum.fourth);
                            break;
                        case "Stage_5":
                            loadLevel(stagesEnum.fifth);
                            break;
                    }
                }
                else
                {
                    GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
                }

            }
            else if (name.Equals("getFree") || name.Equals("getFreeTutorial"))
            {
                RewardAds.instance.Show();
            }
            else if (name.Contains("Level_"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                int num = 0;
                try
                {
                    num = Int32.Parse(name.Substring(8));
                }
                catch (Exception)
                {
                    Debug.LogError("Failed to parse string to int:" + name.Substring(10));
                }
                if (GameManagerScript.Instance.gameLevels.gameLevelsArray[num - 1].LevelStatus != LevelStatuses.Locked)
                {
                    GameManagerScript.CurrentLevelNumber = num;
                    // Level 1 starts through the intro scene, and every other level goes to the
                    // runner. isAcitve is cleared so no further click acts during the fade.
                    if (num == 1)
                    {   
                        isAcitve = false;
                        screenFader.goToNextScene("IntroGameScene");
                    }
                    else
                    {
                        isAcitve = false;
                        screenFader.goToNextScene("RunnerScene");
                    }
                }
            }
            else if (name.Equals("vs_test"))
            {
                screenFader.goToNextScene("VSScene");
            }
            else if (name.Equals("btnOk"))
            {
                // Hides the achievement popup opened by showAchievementPopup.
                GameObject _achievementObject = GameObject.Find("AchievementsObject").gameObject.transform.GetChild(0).gameObject;
                _achievementObject.SetActive(false);
                GUIController.Instance = this;
            }
            else if (name.Equals("btnBuyPromotion"))
            {
                buyPromotionItem();
            }
            else if (name.Equals("close_button"))
            {
                ClosePopups();
            }
            else if (name.Equals("closePlusVersionPopup"))
            {
                ClosePopups();
            }
            else if (name.Equals("DailyReward"))
            {
                FindObjectOfType<NewRewards>().DailyRewardClick();
            }
            else if (name.Equals("RateUsNo"))
            {
                screenFader.clearFade();
                Destroy(RateDialog);
            }
            else if (name.Equals("RateUsYes"))
            {
                Application.OpenURL("market://details?id=pl.torvotor.dinothebeast");
                screenFader.clearFade();
                Destroy(RateDialog);
            }
            else if (name.Equals("DontShowRate"))
            {
                // Turns the rate prompt off for good by saving the flag.
                GameManagerScript.Instance.heroGameState.showRateDialog = false;
                GameManagerScript.Instance.SaveGame();
                screenFader.clearFade();
                Destroy(RateDialog);
            }
        }
        // Checked outside the isAcitve gate, so the exit dialog still responds.
        if (name.Contains("ExitYes"))
        {
            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
            Application.Quit();
        }
        else if (name.Contains("ExitNo"))
        {
            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
            CloseExitDialog();
        }
    }

    /// <summary>
    /// The back action closes the topmost overlay first: the controls dialog, then the buy-meats
    /// dialog, and only then does it act on currentState. The stage layout is shown afterwards in
    /// story mode and hidden in the other modes.
    /// </summary>
    private void BackAction() {
        if (FindObjectOfType<ControlsSwitchDialog>()) {
            FindObjectOfType<ControlsSwitchDialog>().CloseDialog();
        }
        else if (pointsManager.transform.Find("BuyMeatsDialog").gameObject.activeInHierarchy)
            pointsManager.CloseBuyMeatsDialog();
        else
            switch (currentState)
            {
                case guiStates.startMenu:
                    ShowExitDialog();
                    break;
                case guiStates.aboutMenu:
                    CloseAbout();
                    break;
                case guiStates.playMenu:
                    ClosePlay();
                    break;
                case guiStates.settingsMenu:
                    ShowStartMenu();
                    break;
                case guiStates.exitDialog:
                    CloseExitDialog();
                    break;
                case guiStates.levelsMenu:
                    CloseLevels();
                    break;
                case guiStates.mediaForm:
                    closeMedia();
                    break;
                case guiStates.achievementPopup:
                    ClosePopups();
                    break;
                case guiStates.promotionPopup:
                    ClosePopups();
                    break;
                case guiStates.plusVersionPopup:
                    ClosePopups();
                    break;
                default:
                    break;

            }
		SetStageLayot(Model.GAME_STATE == Model.GameStates.State_Standard);
    }

    /// <summary>
    /// Only resets the state, and hides no objects. While the level grid is open, the state is left
    /// alone so Back still returns to the play menu.
    /// </summary>
    private void ClosePopups()
    {
        if (currentState != guiStates.levelsMenu)
        {
            currentState = guiStates.startMenu;
        }
    }

    /// <summary>
    /// Reverses showPlayMenu and brings the dino back.
    /// </summary>
    private void ClosePlay()
    {
        currentState = guiStates.startMenu;
        MenuPlay.SetActive(false);
        ButtonBack.SetActive(false);
        MenuStart.SetActive(true);
        Buttons.SetActive(true);
        SlotMachine.SetActive(true);
        enableAdsButton();
        DinoContainer.GetComponent<MainMenuDinoController>().show();
    }

    /// <summary>
    /// Undoes ShowExitDialog: clears the fade, restarts the volcano, re-enables clicks and sets
    /// time back to normal speed.
    /// </summary>
    private void CloseExitDialog()
    {
        screenFader.clearFade();
        ExitDialog.gameObject.SetActive(false);
        currentState = guiStates.startMenu;
        FindObjectOfType<BackgroundMenuController>().StartVolcano();
        isAcitve = true;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Pauses the game with timeScale 0. Update still runs, so Escape reaches BackAction, which
    /// sees exitDialog and closes the dialog.
    /// </summary>
    private void ShowExitDialog()
    {
        FindObjectOfType<BackgroundMenuController>().StopVolcano();
        ExitDialog.gameObject.SetActive(true);
        screenFader.setFade(0.75f);
        currentState = guiStates.exitDialog;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Reverses ShowAboutDialog and shows the point panels again.
    /// </summary>
    private void CloseAbout()
    {
        currentState = guiStates.startMenu;
        AboutObject.SetActive(false);
        ButtonBack.SetActive(false);
        MenuStart.SetActive(true);
        Buttons.SetActive(true);
		pointsManager.showPanels();
        enableAdsButton();
        isSettingsOrAboutOpen = false;
    }

    /// <summary>
    /// Goes from a stage's level grid back to the stage picker. disableLevels must run before
    /// whatStage is cleared, because it reads that stage. Clearing openStage stops the next Start
    /// from reopening this stage.
    /// </summary>
    private void CloseLevels()
    {
		
        currentState = guiStates.playMenu;
        GameManagerScript.Instance.openStage = stagesEnum.none;
        SetStageLayot(true);
        switchModeButtons.SetActive(true);
        levelTable.SetActive(false);
        disableLevels(whatStage);
        Buttons_right.SetActive(false);
        ChangeStageButtons.SetActive(false);

        gpsLoginButton.gameObject.SetActive(true);
        whatStage = stagesEnum.none;
        // Runs last, so in endless or multiplayer mode it hides the stage table that was shown
        // above.
        SetModesLayout();
    }

    /// <summary>
    /// Opens the play panel in place of the start panel and hides the dino. Mode buttons and the
    /// stage table follow the current game mode.
    /// </summary>
    private void showPlayMenu()
    {
        MenuStart.SetActive(false);
        PlayMenuActions();
        MenuPlay.SetActive(true);
        currentState = guiStates.playMenu;
        ButtonBack.gameObject.SetActive(true);
        Buttons.SetActive(false);
        SlotMachine.SetActive(true);
        DinoContainer.GetComponent<MainMenuDinoController>().hide();
        SetModesLayout();
    }

    private void PlayMenuActions()
    {
        switchModeButtons.SetActive(true);
        SetModesLayout();
    }

    /// <summary>
    /// Highlights the mode button for Model.GAME_STATE and tells the popup which mode is active.
    /// Any state other than endless or multiplayer is treated as story mode, and only story mode
    /// shows the stage table.
    /// </summary>
    private void SetModesLayout() {

        if (Model.GAME_STATE == Model.GameStates.State_Endless)
        {
            SetActiveModeButton(storyModeButton, false);
            SetActiveModeButton(multiplayerModeButton, false);
            SetActiveModeButton(endlessModeButton, true);
            playModesMainMenuPopUp.SetActive(Model.GameStates.State_Endless);
            SetStageLayot(false);

        }
        else if (Model.GAME_STATE == Model.GameStates.State_Multiplayer)
        {
            SetActiveModeButton(storyModeButton, false);
            SetActiveModeButton(multiplayerModeButton, true);
            SetActiveModeButton(endlessModeButton, false);
            playModesMainMenuPopUp.SetActive(Model.GameStates.State_Multiplayer);
            SetStageLayot(false);
        }
        else
        {
            SetActiveModeButton(storyModeButton, true);
            SetActiveModeButton(multiplayerModeButton, false);
            SetActiveModeButton(endlessModeButton, false);
            playModesMainMenuPopUp.SetActive(Model.GameStates.State_Standard);
            SetStageLayot(true);
        }
    }

    /// <summary>
    /// Active buttons get opaque text, a white sprite and a resting scale of 0.9. Inactive ones get
    /// 0.66 alpha and a scale of 0.8. The button needs a Canvas/Text child, a SpriteRenderer and a
    /// ButtonClick component.
    /// </summary>
    private void SetActiveModeButton(GameObject button, bool active) {

        Color textColor;
        Text text = button.transform.Find("Canvas/Text").gameObject.GetComponent<Text>();
        ButtonClick buttonCLick = button.GetComponent<ButtonClick>();
        Vector3 initialScale = new Vector3(0.9f, 0.9f, 1f);

        if (active)
        {
            textColor = text.color;
            textColor.a = 1;
            text.color = textColor;
            button.GetComponent<SpriteRenderer>().color = Color.white;
            buttonCLick.SetInitialScale(initialScale);
        }
        else
        {
            textColor = text.color;
            textColor.a = 0.66f;
            text.color = textColor;
            button.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.66f);
            buttonCLick.SetInitialScale(new Vector3(0.8f, 0.8f, 1f));
        }
    }

    /// <summary>
    /// Starts the slide to settings. The settings panel is placed at the off-screen margin of -20
    /// and switched on. Update then eases it toward inMenuSettingsMargin while the start panel
    /// moves out.
    /// </summary>
    private void showSettingsMenu()
    {
        currentState = guiStates.moving;
        destinationState = guiStates.settingsMenu;
        settingsMenuPosition.verticalMargin = outMenuMargin;
        MenuSettings.SetActive(true);

        ButtonBack.gameObject.SetActive(true);
        Buttons.SetActive(false);
        DinoContainer.GetComponent<MainMenuDinoController>().hide();
		pointsManager.hidePanels();
        disableAdsButton();
        isSettingsOrAboutOpen = true;
    }

    /// <summary>
    /// Starts the slide back to the start panel. When it ends, Update saves the settings and hides
    /// the settings panel.
    /// </summary>
    private void ShowStartMenu()
    {
        currentState = guiStates.moving;
        destinationState = guiStates.startMenu;
        startMenuPosition.verticalMargin = outMenuMargin;
        ButtonBack.gameObject.SetActive(false);
        MenuStart.SetActive(true);
        Buttons.SetActive(true);
		pointsManager.showPanels();
        DinoContainer.SetActive(true);
        DinoContainer.GetComponent<MainMenuDinoController>().show();
        enableAdsButton();
        isSettingsOrAboutOpen = false;
    }

    /// <summary>
    /// Switches to the about panel at once, with no slide.
    /// </summary>
    private void ShowAboutDialog()
    {
        MenuSettings.gameObject.SetActive(false);
        MenuStart.gameObject.SetActive(false);
        ExitDialog.gameObject.SetActive(false);
        AboutObject.gameObject.SetActive(true);
        ButtonBack.gameObject.SetActive(true);
        Buttons_right.SetActive(false);
        currentState = guiStates.aboutMenu;
        Buttons.SetActive(false);
		pointsManager.hidePanels();
        disableAdsButton();
        isSettingsOrAboutOpen = true;
    }

    /// <summary>
    /// Opens the media buttons in place of the other panels. When Start opened it, _hide is true,
    /// and the dino controller's none() runs instead of hide().
    /// </summary>
    private void showMedia()
    {
        MenuSettings.gameObject.SetActive(false);
        levelTable.SetActive(false);
        SetStageLayot(false);
        switchModeButtons.SetActive(false);
        SetModesLayout();
        MediaButtons.SetActive(true);
        
        MenuStart.gameObject.SetActive(false);
        ExitDialog.gameObject.SetActive(false);
        ButtonBack.gameObject.SetActive(true);
        Buttons_right.SetActive(false);
        ChangeStageButtons.SetActive(false);

        gpsLoginButton.gameObject.SetActive(true);
        currentState = guiStates.mediaForm;
        Buttons.SetActive(false);
        if (!_hide)
        {
            DinoContainer.GetComponent<MainMenuDinoController>().hide();
        }
        else
        {
            DinoContainer.GetComponent<MainMenuDinoController>().none();
        }
    }

    /// <summary>
    /// Closes the media panel and returns to the start panel with the dino shown.
    /// </summary>
    private void closeMedia()
    {
        MediaButtons.SetActive(false);
        currentState = guiStates.startMenu;
        MenuPlay.SetActive(false);
        ButtonBack.SetActive(false);
        MenuStart.SetActive(true);
        Buttons.SetActive(true);
        SlotMachine.SetActive(true);
        DinoContainer.GetComponent<MainMenuDinoController>().show();
    }

    /// <summary>
    /// Store, cave and scores are separate scenes, each reached through the screen fader.
    /// </summary>
    private void ShowStore()
    {
		screenFader.goToNextScene("ShopScene");
    }

    private void ShowCave()
    {
        screenFader.goToNextScene("CaveScene");
    }

    private void showScores()
    {
        screenFader.goToNextScene("ScoresScene");
    }

    private void showSlotMachinePopup(){
    }
    /// <summary>
    /// Swaps the outro button from its inactive to its active sprite.
    /// </summary>
    private void enableOutroButton(){
        MediaButtons.transform.Find("m_OutroButton/InactiveSprite").gameObject.SetActive(false);
        MediaButtons.transform.Find("m_OutroButton/ActiveSprite").gameObject.SetActive(true);
    }

    /// <summary>
    /// ButtonClick calls this only while isRightActive is set, and loadLevel clears that flag for
    /// the fifth stage. It hides the current stage's levels and opens the next stage's.
    /// </summary>
    private void goToNextStage()
    {
        disableLevels(whatStage);
        switch (whatStage)
        {
            case stagesEnum.first:
                showLevel(stagesEnum.second);
                break;
            case stagesEnum.second:
                showLevel(stagesEnum.third);
                break;
            case stagesEnum.third:
                showLevel(stagesEnum.fourth);
                break;
            case stagesEnum.fourth:
                showLevel(stagesEnum.fifth);
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Mirror of goToNextStage, guarded by isLeftActive, which loadLevel clears for the first
    /// stage.
    /// </summary>
    private void goToPrevStage()
    {
        disableLevels(whatStage);
        switch (whatStage)
        {
            case stagesEnum.second:
                showLevel(stagesEnum.first);
                break;
            case stagesEnum.third:
                showLevel(stagesEnum.second);
                break;
            case stagesEnum.fourth:
                showLevel(stagesEnum.third);
                break;
            case stagesEnum.fifth:
                showLevel(stagesEnum.fourth);
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Lays out the play panel and then opens the stage's level grid. The none flag makes the
    /// dino's none() call happen only once.
    /// </summary>
    private void showLevel(stagesEnum stage){
        if (stage == stagesEnum.none)
            return;
        MenuStart.SetActive(false);
        Buttons_right.SetActive(true);
        MediaButtons.SetActive(false);
        SetStageLayot(true);
        switchModeButtons.SetActive(true);
        SetModesLayout();
        MenuPlay.SetActive(true);
        currentState = guiStates.playMenu;
        ButtonBack.gameObject.SetActive(true);
        Buttons.SetActive(false);
        SlotMachine.SetActive(true);
        enableAdsButton();
        if (!_hide)
        {
            DinoContainer.GetComponent<MainMenuDinoController>().hide();
        }
        else if(none)
        {
            DinoContainer.GetComponent<MainMenuDinoController>().none();
            none = false;
        }
        loadLevel(stage);
    }

    /// <summary>
    /// Opens the level grid for a stage. It records whatStage and a 1-based stageNum, colours the
    /// two arrows, and enables that stage's nine levels.
    /// </summary>
    private void loadLevel(stagesEnum stage){
        Buttons_right.SetActive(true);
        switchModeButtons.SetActive(false);
        SetStageLayot(false);
        ChangeStageButtons.SetActive(true);

        gpsLoginButton.gameObject.SetActive(false);
        levelTable.SetActive(true);
        MediaButtons.SetActive(false);
        currentState = guiStates.levelsMenu;
        int stageNum = 0;
        switch(stage){
            case stagesEnum.first:
                whatStage = stagesEnum.first;
                stageNum = 1;
                break;
            case stagesEnum.second:
                whatStage = stagesEnum.second;
                nextStage = stagesEnum.third;
                stageNum = 2;
                break;
            case stagesEnum.third:
                whatStage = stagesEnum.third;
                nextStage = stagesEnum.fourth;
                stageNum = 3;
                break;
            case stagesEnum.fourth:
                whatStage = stagesEnum.fourth;
                nextStage = stagesEnum.fifth;
                stageNum = 4;
                break;
            case stagesEnum.fifth:
                whatStage = stagesEnum.fifth;
                stageNum = 5;
                break;
        }
        // Relies on the first SpriteRenderer under ChangeStageButtons being the previous arrow and
        // the second the next arrow. A dimmed arrow is black at 0.6 alpha, and an active one is
        // tinted (0.25, 1, 1).
        switch (stage)
        {
            case stagesEnum.first:
                ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[0].color = new Color(0.0f, 0.0f, 0.0f, 0.6f);
                ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[1].color = new Color(0.25f, 1.0f, 1.0f, 1.0f);
                isRightActive = true;
                isLeftActive = false;
                
                break;
            case stagesEnum.fifth:
                ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[0].color = new Color(0.25f, 1.0f, 1.0f, 1.0f);
                ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[1].color = new Color(0.0f, 0.0f, 0.0f, 0.6f);
                isRightActive = false;
                isLeftActive = true;
                break;
            default:
                isLeftActive = true;
                isRightActive = true;
                ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[0].color = new Color(0.25f, 1.0f, 1.0f, 1.0f);
                ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[1].color = new Color(0.25f, 1.0f, 1.0f, 1.0f);
                break;
        }

        // stages is zero-based, so stages[stageNum] is the next stage. For example, stageNum 2
        // checks stages[2], which is stage 3. A locked next stage dims the next arrow. The check
        // stageNum < 5 keeps the index within five stages.
        if (stageNum>0 && stageNum<5 && stages[stageNum].StageStatus == StageStatuses.Locked)
        {
            ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[1].color = new Color(0.0f, 0.0f, 0.0f, 0.6f);
            isRightActive = false;
        }
        // Saved so that Start reopens this stage through SetActiveStage after a level is played.
        GameManagerScript.Instance.openStage = whatStage;
        enableLevels(stageNum);
    }

    /// <summary>
    /// Each stage owns nine levels numbered across stages. Stage 3 loops i from 18 to 26, giving
    /// Level_3_19 to Level_3_27. none maps to 0 and returns early. A missing name throws
    /// KeyNotFoundException.
    /// </summary>
    private void disableLevels(stagesEnum stage){
        int _stage = stageToInt(stage);
        if (_stage == 0)
            return;
        for (int i = _stage * 9 - 9; i < _stage * 9;i++)
        {
            string _name = "Level_" + _stage + "_" + (i + 1);
            levels[_name].SetActive(false);
        }
    }

    /// <summary>
    /// Same numbering as disableLevels. Stage 1 enables Level_1_1 to Level_1_9, and every name must
    /// exist in levels.
    /// </summary>
    private void enableLevels(int _stage){
        for (int i = _stage * 9 - 9; i < _stage * 9; i++)
        {
            string _name = "Level_" + _stage + "_" + (i + 1);
            levels[_name].SetActive(true);
        }
    }

    /// <summary>
    /// Maps the stage enum to 1 to 5, and none to 0.
    /// </summary>
    private int stageToInt(stagesEnum stage){
        switch (stage)
        {
            case stagesEnum.first:
                return 1;
            case stagesEnum.second:
                return 2;
            case stagesEnum.third:
                return 3;
            case stagesEnum.fourth:
                return 4;
            case stagesEnum.fifth:
                return 5;
            default:
                return 0;
        }
    }

    private void disableAdsButton()
    {
        transform.Find("AdsButton/getFree").gameObject.SetActive(false);
    }

    public void EnterMultiplayerScene()
    {
        Model.GAME_STATE = Model.GameStates.State_Multiplayer;
        screenFader.goToNextScene("MultiplayerScene");
    }

    /// <summary>
    /// Switches to multiplayer mode before opening the play menu, so SetModesLayout highlights the
    /// multiplayer button.
    /// </summary>
    public void GpsButtonClick()
    {
        Model.GAME_STATE = Model.GameStates.State_Multiplayer;
        showPlayMenu();
    }

    private void enableAdsButton()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // While a slide runs, each frame eases both margins. Once the moving panel is within 0.03
        // of its target, both margins snap to their end values and the state settles. For example,
        // a start margin of -20 moving toward 2 keeps easing until it reaches 1.97 or more.
        if (currentState == guiStates.moving)
        {
            switch (destinationState)
            {
                case guiStates.startMenu:
                    if (Mathf.Abs(startMenuPosition.verticalMargin - inMenuStartMargin) > 0.03f)
                    {
                        startMenuPosition.verticalMargin = Mathf.SmoothDamp(startMenuPosition.verticalMargin, inMenuStartMargin,
                                                                            ref currentVelocity, slideSpeed);
                        settingsMenuPosition.verticalMargin = Mathf.SmoothDamp(settingsMenuPosition.verticalMargin, outMenuMargin,
                                                                            ref currentVelocity2, slideSpeed);
                    }
                    else
                    {
                        startMenuPosition.verticalMargin = inMenuStartMargin;
                        settingsMenuPosition.verticalMargin = outMenuMargin;
                        currentState = guiStates.startMenu;
                        // Settings are saved and the settings panel is hidden only after the slide
                        // back has finished.
                        GameManagerScript.Instance.SaveSettings();
                        MenuSettings.SetActive(false);
                    }
                    break;
                case guiStates.settingsMenu:
                    if (Mathf.Abs(startMenuPosition.verticalMargin - outMenuMargin) > 0.03f)
                    {
                        startMenuPosition.verticalMargin = Mathf.SmoothDamp(startMenuPosition.verticalMargin, outMenuMargin,
                                                                            ref currentVelocity, slideSpeed);
                        settingsMenuPosition.verticalMargin = Mathf.SmoothDamp(settingsMenuPosition.verticalMargin, inMenuSettingsMargin,
                                                                            ref currentVelocity2, slideSpeed);
                    }
                    else
                    {
                        startMenuPosition.verticalMargin = outMenuMargin;
                        settingsMenuPosition.verticalMargin = inMenuSettingsMargin;
                        currentState = guiStates.settingsMenu;
                        MenuStart.SetActive(false);
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Escape is read only when no slide is running, so Back cannot interrupt an animation.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                BackAction();
                return;
            }
        }
    }

    private RewardAds ads;

    /// <summary>
    /// Stages from WorldsWidgetScript, indexed from zero. The button "Stage_n" checks stages[n-1].
    /// </summary>
    private GameStage[] stages;
    private bool isCompleted = false;
    /// <summary>
    /// Set by loadLevel from the current stage's position and the next stage's lock. ButtonClick
    /// reads them to decide whether an arrow works.
    /// </summary>
    private bool isLeftActive = false;
    private bool isRightActive = false;

    private GameObject attention_1;
    private GameObject attention_2;
    private GameObject attention_3;
    private GameObject attention_4;

    private bool adsClicked = false;
	private bool isLoaded = false;
    /// <summary>
    /// The stage whose level grid is open, or none when the picker or another panel is shown.
    /// </summary>
    stagesEnum whatStage = stagesEnum.none;
    stagesEnum nextStage = stagesEnum.none;
    /// <summary>
    /// Gate for the main branch of ButtonClick.
    /// </summary>
    private bool isAcitve = false;
    private bool _hide = false;
    private bool isSettingsOrAboutOpen = false;
    /// <summary>
    /// One-shot flag, so showLevel calls the dino controller's none() only the first time.
    /// </summary>
    private bool none = true;

    private bool isActiveAds = false;

    public bool shopLoaded = false;

    private IAP purchaseData;
	
	/// <summary>
	/// Read by buyPromotionItem and Succes to pick the product and the rewards.
	/// </summary>
	private string itemId = "";
	private string itemUrl;
	
	private SystemLanguage currentLanguage;
}
