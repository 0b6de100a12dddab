/*
 * Runs one session of the runner scene: Awake finds or loads the level spawner (the endless
 * spawner with per-level pattern sets, or a numbered level prefab that falls back to Level0),
 * looks up the GUI dialogs, camera and hero, and adds the day or night background. OnEnable then
 * either shows a tutorial or the controls dialog, whose coroutines end in RestartGame, or calls
 * RestartGame directly. RestartGame resets the spawner, camera, timers and power-ups, and may open
 * the power-up purchase dialog with time frozen. Game over goes through DelayedGameOver to the
 * resurrection dialog, whose purchase, reward-ad and extra-life paths meet in ResurrectGame.
 * Pausing is done through Time.timeScale, and currentGUIState tracks the open dialog so Escape
 * maps to its button.
 */
using UnityEngine;
using System.Collections;
using Stores;
using GleyPlugins.Torvotor;

public class RunnerGameController : GUIController
{
    //dialogs
    GameObject GameOverDialog;
    /// <summary>
    /// Each dialog field below is looked up by name under the scene's "GUI" object in Awake, so a
    /// renamed child in the scene makes that lookup throw.
    /// </summary>
    GameObject PauseDialog;
    GameObject WinDialog;
    GameObject SettingsDialog;
    GameObject VSDialog;
    GameObject ResurrectionDialog;
    GameObject ButtonPause;
    GameObject PowerUpDialog;
    /// <summary>
    /// The three power-up buttons are assigned in the inspector; their currentValue and maxValue
    /// hold the charge that the time-slow click and the VS hand-off read.
    /// </summary>
    public PowerUpClick toughPowerUp;
    public PowerUpClick doubleJumpPowerUp;
    public PowerUpClick timeSlowPowerUp;
    SpawnerManager spawnerManager;
    BonusIconScript bonusIconScript;
    CharacterBehaviourScript characterBehaviourScript;
    public GameObject ControlButtons;
    ScreenFaderController screenFader;
    UIScript uiScript;
    Camera mainCamera;
    /// <summary>
    /// Gates every branch of ButtonClick; it is cleared when leaving for another scene so that no
    /// later click can act during the fade, and set again by RestartGame.
    /// </summary>
    bool isGUIActive = true;
    /// <summary>
    /// When true, Update eases Time.timeScale toward targetTimeScale; setTimeSpeed starts it, and
    /// DelayedGameOver clears it so a slow-down in progress cannot undo the game-over freeze.
    /// </summary>
    bool isTimeChange = false;
    /// <summary>
    /// When true, Update eases the camera's orthographic size toward targetCameraScale; in VS state
    /// the end of that zoom loads the VS scene.
    /// </summary>
    bool isCameraChange = false;
    float targetTimeScale;
    float targetCameraScale;
    WinLevelReward winLevelReward;
    HeroGameState heroGameState;
    Camera2DFollow camera2dFollowScript;
    Platformer2DUserControl userControl;

    //score
    public static float startTime;

    //variables for VS
    public static float vsTime = 0.0F;
    /// <summary>
    /// Time.time at which InitVS froze the game for a VS fight; RestartGame's resume branch and
    /// LevelWinTime measure from it.
    /// </summary>
    private static float vsStartTime = 0.0F;

    MagnetScript MagnetScript;

    /// <summary>
    /// Which dialog or menu is open; BackAction maps each value to the button that closes or
    /// advances it, and the purchase callbacks use powerUpBuyMenu to tell a power-up purchase from
    /// a rescue purchase.
    /// </summary>
    enum guiStates
    {
        none,
        inactive,
        pauseMenu,
        winMenu,
        settingsDialog,
        gameOverMenu,
        resurrectionMenu,
        powerUpBuyMenu
    }

    /// <summary>
    /// All prefabs under "PatternsFearlessKiller", one of which is picked at random each time that
    /// bonus is eaten.
    /// </summary>
    GameObject[] patternsFearlessKiller;
    GameObject patternCollectMeat;
    GameObject toughSkinFX;

    GameObject PowerUpButtons;

    /// <summary>
    /// True while a special pattern (bonus platform or end platform) is in progress;
    /// SpawnSpecialPlatform clears it once the camera passes the pattern's end, and RestartGame
    /// clears it at once.
    /// </summary>
    public bool specialPlatfrom = false;

    IAP purchaseData;
    private GameObject UIobject;
    public BonusCollectScript.Bonuses lastBonusActivated;
    /// <summary>
    /// Set in Awake and cleared by the first OnApplicationPause call, so the call Unity makes right
    /// after start-up never opens the pause menu.
    /// </summary>
    private bool afterAwake;
    private RewardAds resurrectAds;
    /// <summary>
    /// Charge percentages (0 to 100, as the division by 100 shows) saved by InitVS; being static
    /// they outlive a scene load, and the next recharge uses them to shorten its wait before
    /// resetting them to 0.
    /// </summary>
    private static float timeChargeSlowValue;
    private static float toughChargeSkinValue;
    private LoadingIndicator loadingIndicator;
    private PowerUpBuyDialogController powerUpBuyDialogController;
    /// <summary>
    /// Current dialog state, see guiStates; it is written by every method that opens or closes a
    /// dialog.
    /// </summary>
    private guiStates currentGUIState;
    public Color backgroundDay;
    public Color backgroundNight;
    private GameObject endlessMiddlePatern;
    private bool waitForNewDino;

    void Awake()
    {
        // Marks the first application-pause callback to be ignored, see OnApplicationPause.
        afterAwake = true;
        if (!GameManagerScript.Instance)
            Instantiate(GameManagerPrefab);

        // A spawner already placed in the scene wins and supplies the level number; otherwise one
        // is loaded from Resources by game mode, which sets spawnerManager before the later
        // lookups that depend on it.
        if ((spawnerManager = FindObjectOfType<SpawnerManager>()) == null)
        {
            if (DinoRunner.Model.GAME_STATE == DinoRunner.Model.GameStates.State_Endless)
            {
                // Endless mode always starts at endless level 1, and the middle pattern is loaded
                // alongside the spawner.
                GameManagerScript.CurrentLevelNumber = 1;
                LoadEndlessLevel();
                endlessMiddlePatern = Resources.Load<GameObject>("EndlessLevels/PatternMiddleEndless");
            }
            else
            {
                LoadLevel(GameManagerScript.CurrentLevelNumber);
            }
        }
        else
        {
            GameManagerScript.CurrentLevelNumber = spawnerManager.levelNo;
        }

        // Keeps the device screen awake for the whole run.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Instance is assigned only after the spawner exists, and before any dialog lookup, so
        // code reached through Instance sees a controller with a level.
        Instance = this;

        GameOverDialog = GameObject.Find("GUI").transform.Find("GameOverDialog").gameObject;
        PauseDialog = GameObject.Find("GUI").transform.Find("PauseDialog").gameObject;
        WinDialog = GameObject.Find("GUI").transform.Find("WinDialog").gameObject;
        SettingsDialog = GameObject.Find("GUI").transform.Find("SettingsDialog").gameObject;
        VSDialog = GameObject.Find("GUI").transform.Find("VSDialog").gameObject;
        ResurrectionDialog = GameObject.Find("GUI").transform.Find("ResurrectionDialog").gameObject;
        ButtonPause = GameObject.Find("GUI").transform.Find("ButtonPause").gameObject;
        // The reward display is found under the main camera here; GameOverEndless and EndGame
        // later re-parent it to mainCamera and place it at local z 99.
        winLevelReward = Camera.main.transform.GetComponentInChildren<WinLevelReward>();
        PowerUpDialog = GameObject.Find("GUI").transform.Find("PowerUpBuyDialoginGame").gameObject;
        uiScript = GetComponentInChildren<UIScript>();
        heroGameState = GameManagerScript.Instance.heroGameState;
        characterBehaviourScript = FindObjectOfType<CharacterBehaviourScript>();
        screenFader = GameObject.Find("ScreenFader").GetComponent<ScreenFaderController>();
        mainCamera = Camera.main;
        camera2dFollowScript = mainCamera.GetComponent<Camera2DFollow>();
        // userControl is taken from the hero, so a scene without CharacterBehaviourScript makes
        // this line throw.
        userControl = characterBehaviourScript.GetComponent<Platformer2DUserControl>();

        // The background prefab is parented to the follow camera so it moves with it, and the
        // camera's clear colour is set to the matching inspector colour.
        if (spawnerManager.day)
        {
            GameObject backgroundDayPrefab = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Backgrounds/Day"));
            backgroundDayPrefab.transform.parent = camera2dFollowScript.GetComponent<Camera>().transform;
            camera2dFollowScript.GetComponent<Camera>().backgroundColor = backgroundDay;
        }
        else
        {
            GameObject backgroundNightPrefab = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Backgrounds/Night"));
            backgroundNightPrefab.transform.parent = camera2dFollowScript.GetComponent<Camera>().transform;
            camera2dFollowScript.GetComponent<Camera>().backgroundColor = backgroundNight;
        }
        // The level's own initial state overrides whatever mode was set before the scene loaded;
        // RestartGame's switch reads this value.
        DinoRunner.Model.GAME_STATE = spawnerManager.initialGameState;

        // The meat-collecting pattern is chosen by the hero's unbeatableSprinterLevel, for example
        // level 2 loads "PatternsCollectMeat/PatternCollectMeat2".
        patternCollectMeat = Resources.Load<GameObject>("PatternsCollectMeat/PatternCollectMeat" + heroGameState.unbeatableSprinterLevel);
        patternsFearlessKiller = Resources.LoadAll<GameObject>("PatternsFearlessKiller");
        toughSkinFX = ObjectPool.findPrefabByName("ToughSkinFX");
        bonusIconScript = GetComponentInChildren<BonusIconScript>();

        PowerUpButtons = transform.Find("PowerUpButtons").gameObject;
        UIobject = transform.Find("UI").gameObject;
        loadingIndicator = transform.Find("loading").GetComponent<LoadingIndicator>();
        // The loading indicator starts hidden and is shown only while a rescue purchase is
        // pending; every purchase callback hides it again.
        loadingIndicator.gameObject.SetActive(false);
        resurrectAds = RewardAds.instance;
        GameManagerScript.Instance.InitMissionsManager();
    }

    #region GameMethods
    /// <summary>
    /// Returns the pause dialog, searching the scene again if the cached reference is missing.
    /// </summary>
    public GameObject GetPauseDialog()
    {
        if (PauseDialog == null)
        {
            PauseDialog = GameObject.Find("GUI").transform.Find("PauseDialog").gameObject;
        }
        return PauseDialog;
    }
    /// <summary>
    /// Swaps the spawner's pattern set for the given endless level without blocking a frame; the
    /// old array is dropped only after the load completes, so spawning keeps using it until then.
    /// </summary>
    IEnumerator LoadEndlessLevelAsync(int level)
    {
        float startLoading = Time.time;
        ResourceRequest request = Resources.LoadAsync<EndlessLevelsPatterns>("EndlessLevels/Level" + level);
        yield return request;
        spawnerManager.patternsArray = null; 
        spawnerManager.patternsArray = (request.asset as EndlessLevelsPatterns).patternsArray;
    }

    IEnumerator UnloadUnusecAssetsCoroutine()
    {
        AsyncOperation async = Resources.UnloadUnusedAssets();
        yield return async;
    }

    /// <summary>
    /// Instantiates the endless spawner prefab and loads the patterns for the given endless level
    /// into it; the default is level 1.
    /// </summary>
    void LoadEndlessLevel(int level = 1)
    {
        GameObject level1Prefab = Resources.Load<GameObject>("EndlessLevels/EndlessSpawner");
        if (level1Prefab != null)
            level1Prefab = Instantiate(level1Prefab, Vector3.zero, Quaternion.identity) as GameObject;
        else
            Debug.LogError("script: RunnerGameController/LoadEndlessLevel(), error loading endless level");
        // If the prefab failed to load, the error is logged and this line then throws on the null
        // reference.
        spawnerManager = level1Prefab.GetComponent<SpawnerManager>();
        LoadEndlessPatterns(level);
    }

    /// <summary>
    /// Synchronous version of the pattern load, used at start-up and when RestartGame returns
    /// endless mode to level 1.
    /// </summary>
    void LoadEndlessPatterns(int level)
    {
        spawnerManager.patternsArray = Resources.Load<EndlessLevelsPatterns>("EndlessLevels/Level" + level).patternsArray;
        if (spawnerManager.patternsArray == null)
            Debug.LogError("script: RunnerGameController/LoadEndlessPatterns(), error loading endless level patterns");
    }

    /// <summary>
    /// Registers the purchase callbacks before anything is bought; if the store is already ready,
    /// its callback will not fire again, so shopReady is called directly.
    /// </summary>
    void Start()
    {
        IAP.OnBillerReady = shopReady;
        IAP.OnPurchased = Succes;
        IAP.OnCancelled = Canceled;
        IAP.OnFailed = Failed;
        purchaseData = IAP.Instance;

        if (IAP.IsIAPReady)
        {
            shopReady();
        }
    }

    /// <summary>
    /// Purchase failure: a failed rescue purchase reopens the resurrection dialog, while a failed
    /// power-up purchase shows the power-up dialog again or, if there is nothing left to offer,
    /// restarts the run.
    /// </summary>
    private void Failed()
    {
        loadingIndicator.gameObject.SetActive(false);
        if (currentGUIState != guiStates.powerUpBuyMenu)
        {
            Debug.LogError("Purchase failed");
            currentGUIState = guiStates.resurrectionMenu;
            ResurrectionDialog.SetActive(true);
        }
        else
        {
            if (!ShowPowerUpDialog())
                RestartGame();
        }
    }

    /// <summary>
    /// Handles a cancelled purchase the same way as a failed one: the dialog that started the
    /// purchase comes back.
    /// </summary>
    private void Canceled()
    {
        loadingIndicator.gameObject.SetActive(false);
        if (currentGUIState != guiStates.powerUpBuyMenu)
        {
            Debug.LogError("Purchase canceled");
            currentGUIState = guiStates.resurrectionMenu;
            ResurrectionDialog.SetActive(true);
        }
        else
        {
            if (!ShowPowerUpDialog())
                RestartGame();
        }
    }

    /// <summary>
    /// Each power-up product enables its power-up, saves the hero and returns to the power-up
    /// dialog (or restarts if nothing is left to offer); the rescue product resurrects the hero.
    /// Unlisted item IDs only hide the loading indicator.
    /// </summary>
    private void Succes(IAPPurchaseEvent obj)
    {
        loadingIndicator.gameObject.SetActive(false);
        switch (obj.ItemID)
        {
            case "dino.cave.powerups.tough_skin":
                heroGameState.enableToughSkin();
                GameManagerScript.Instance.SaveHero();
                if (!ShowPowerUpDialog())
                    RestartGame();
                break;
            case "dino.cave.powerups.slowmotion":
                heroGameState.enableTimeSlow();
                GameManagerScript.Instance.SaveHero();
                if (!ShowPowerUpDialog())
                    RestartGame();
                break;
            case "dino.cave.powerups.double_jump":
                heroGameState.enableDoubleJump();
                GameManagerScript.Instance.SaveHero();
                if (!ShowPowerUpDialog())
                    RestartGame();
                break;
            case "dino.rescue":
                ResurrectGame();
                break;
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only a return to the app (pauseStatus false) while the hero is alive and time is nearly
        // stopped (scale 0.1 or below) opens the pause menu, unless the power-up dialog is up; the
        // first call after Awake is skipped.
        if (GameManagerScript.Instance.heroGameState.currentState == HeroGameState.HeroStates.alive && !afterAwake && !pauseStatus && Time.timeScale <= 0.1f)
        {
            if (!IsPowerUpDialogActive())
                PauseGame();
        }
        // Cleared on every call, so only the first callback after Awake is skipped.
        afterAwake = false;
    }

    private void shopReady()
    {
        PowerUpDialogController().ShopReady();
    }

    /// <summary>
    /// Caches the dialog's controller on first use; until this runs, IsPowerUpDialogActive reports
    /// false because it reads the cached field.
    /// </summary>
    private PowerUpBuyDialogController PowerUpDialogController()
    {
        if (!powerUpBuyDialogController && PowerUpDialog)
            powerUpBuyDialogController = PowerUpDialog.GetComponent<PowerUpBuyDialogController>();
        return powerUpBuyDialogController;
    }

    /// <summary>
    /// Shows a tutorial when the new-controls screen has never been shown, or when the level has a
    /// tutorial prefab that has not been shown and this is not a resume or resurrection; otherwise
    /// starts the run at once. Both paths end in RestartGame.
    /// </summary>
    void OnEnable()
    {
        if (!GameManagerScript.Instance.heroGameState.tutorialNewControlsDisplayed || (spawnerManager.TutorialPrefab && !GameManagerScript.IsResumedOrRessurect && !heroGameState.CurrentLevel().tutorialShowed))
        {
            ShowTutorial();
        }
        else
            RestartGame();
    }

    /// <summary>
    /// Hides the level, hero and HUD, freezes time and shows the controls-switch dialog, then waits
    /// frame by frame until that dialog object is destroyed before bringing everything back and
    /// restarting.
    /// </summary>
    private IEnumerator ShowNewControlsCoroutine()
    {
        ControlButtons.SetActive(false);
        PowerUpButtons.SetActive(false);
        camera2dFollowScript.enabled = false;
        spawnerManager.gameObject.SetActive(false);

        // The level tutorial is marked as shown and saved before display, so quitting midway does
        // not show it again.
        heroGameState.CurrentLevel().tutorialShowed = true;
        GameManagerScript.Instance.SaveGame();

        characterBehaviourScript.gameObject.SetActive(false);

        if (spawnerManager.chasingEnemy)
        {
            spawnerManager.chasingEnemy.SetActive(false);
        }
        ButtonPause.SetActive(false);
        UIobject.SetActive(false);


        GameManagerScript.Instance.heroGameState.tutorialNewControlsDisplayed = true;
        GameManagerScript.Instance.SaveHero();
        // Frames still run at time scale 0, so the per-frame wait below keeps polling while the
        // game is frozen.
        Time.timeScale = 0;
      
        screenFader.clearFade();

        ControlsSwitchDialog dialog = Instantiate<ControlsSwitchDialog>(Resources.Load<ControlsSwitchDialog>("ControlsSwitchDialog"));
        // Unity's overloaded null check turns true once the dialog object is destroyed, which ends
        // the wait.
        while (dialog != null)
        {
            yield return null;
        }

        // Instance is set back to this controller before the hero and buttons return and the run
        // restarts.
        Instance = this;

        characterBehaviourScript.gameObject.SetActive(true);

        if (spawnerManager.chasingEnemy)
        {
            spawnerManager.chasingEnemy.SetActive(true);
        }
        SettingsDialog.SetActive(false);
        ControlButtons.SetActive(true);
        PowerUpButtons.SetActive(true);
        ButtonPause.SetActive(true);
        RestartGame();
    }

    /// <summary>
    /// Hides the level, hero, chasing enemy and HUD, then either instantiates a tutorial (the given
    /// one, or the spawner's TutorialPrefab) under the camera at local z 100 and waits for it, or
    /// shows the new-controls dialog first if that has never been displayed.
    /// </summary>
    private void ShowTutorial(GameObject tutorial = null)
    {
        camera2dFollowScript.enabled = false;
        spawnerManager.gameObject.SetActive(false);

        heroGameState.CurrentLevel().tutorialShowed = true;
        GameManagerScript.Instance.SaveGame();

        characterBehaviourScript.gameObject.SetActive(false);

        if (spawnerManager.chasingEnemy)
        {
            spawnerManager.chasingEnemy.SetActive(false);
        }
        ButtonPause.SetActive(false);
        UIobject.SetActive(false);

        // Set before the tutorial object is created, so the tutorial can read it when it starts.
        TutorialManagerScript.automaticCloseTutorial = true;
        if (GameManagerScript.Instance.heroGameState.tutorialNewControlsDisplayed)
        {
            GameObject o;
            if (tutorial == null)
            {
                o = Instantiate<GameObject>(spawnerManager.TutorialPrefab);
            }
            else
            {
                o = Instantiate<GameObject>(tutorial);
            }
            o.transform.parent = camera2dFollowScript.transform;
            o.transform.localPosition = new Vector3(0, 0, 100);
            this.StartCoroutine(WaitForTutotrial(o));
        }
        else
        {
            this.StartCoroutine(ShowNewControlsCoroutine());
        }
    }

    /// <summary>
    /// Waits until the tutorial object is deactivated, then restores the hero, enemy and buttons
    /// and restarts the run. The parameter hides the component's own gameObject property inside
    /// this method.
    /// </summary>
    private IEnumerator WaitForTutotrial(GameObject gameObject)
    {
        ControlButtons.SetActive(false);
        PowerUpButtons.SetActive(false);
        while (gameObject.activeInHierarchy)
        {
            yield return null;
        }

        Instance = this;

        characterBehaviourScript.gameObject.SetActive(true);

        if (spawnerManager.chasingEnemy)
        {
            spawnerManager.chasingEnemy.SetActive(true);
        }
        ControlButtons.SetActive(true);
        PowerUpButtons.SetActive(true);
        ButtonPause.SetActive(true);
        RestartGame();
    }

    /// <summary>
    /// Brings the hero back in the same run: the level is reset but score and startTime are kept,
    /// and IsResumedOrRessurect is held true from the start until after the hero and level have
    /// been reset.
    /// </summary>
    void ResurrectGame()
    {
        // Stops any running game-over, end-game or recharge coroutine before the state is rebuilt;
        // it is repeated below after the fade is started.
        StopAllCoroutines();
        winLevelReward.gameObject.SetActive(false);
        currentGUIState = guiStates.none;
        GameManagerScript.Instance.ResumeOnlyMusic();
        GameManagerScript.IsResumedOrRessurect = true;

        ObjectPool.RecycleAll();

        ButtonPause.SetActive(true);
        GameOverDialog.SetActive(false);
        SetPauseDialogActive(false);
        WinDialog.SetActive(false);
        Camera.main.transform.position = DinoRunner.Constants.heroStandardInitialPosition;
        screenFader.FadeToClearTopSprite();
        StopAllCoroutines();
        spawnerManager.ResetLevel();
        if (spawnerManager.chasingEnemy)
        {
            spawnerManager.chasingEnemy.SetActive(false);
        }

        camera2dFollowScript.enabled = true;
        camera2dFollowScript.SetFollowTarget(Camera2DFollow.FollowTarget.HERO);
        VSDialog.SetActive(false);
        camera2dFollowScript.SetBaseCameraSize();

        
        // Tough skin recharges from the start if the player has it in any state other than off;
        // time slow gets a fresh 15-second recharge only when its button is shown.
        if (heroGameState.toughSkinState != HeroGameState.PowerUpState.off)
        {
            RechargeToughSkin();
        }
        if (heroGameState.timeSlowState != HeroGameState.PowerUpState.off && timeSlowPowerUp.gameObject.activeInHierarchy)
            timeSlowPowerUp.startRecharging(15);
        if (this.MagnetScript) this.MagnetScript.gameObject.SetActive(false);

        camera2dFollowScript.setFollowMode(Camera2DFollow.FollowModes.standard);
        userControl.TurnOn();
        ControlButtons.SetActive(true);
        screenFader.clearFade();
        // Time resumes only after the camera, controls and power-up buttons are back in place.
        Time.timeScale = 1;

        uiScript.ActiveUI(true);
        characterBehaviourScript.ResurrectCharacter();
        GameManagerScript.IsResumedOrRessurect = false;
        uiScript.RestartUI();
        ControlButtons.SetActive(true);
        SetControlsButtons();
        if (FindObjectOfType<ButtonImmortality>())
            FindObjectOfType<ButtonImmortality>().TurnOffAura();
        bonusIconScript.ResetBonus();
        ReloadPowerUps();
        GameManagerScript.Instance.PlayImmortalityLoop(false);
    }

    void SetPauseDialogActive(bool active)
    {
        PauseDialog.SetActive(active);
    }

    void OnDisable()
    {

        GameManagerScript.Instance.PlayImmortalityLoop(false);
    }

    /// <summary>
    /// Starts or restarts a run: it stops coroutines, recycles pooled objects, resets the spawner
    /// and camera, applies the mode-specific camera and control setup, and then either resets the
    /// whole level or, after a resume, carries over the VS time.
    /// </summary>
    void RestartGame()
    {
        StopAllCoroutines();
        winLevelReward.gameObject.SetActive(false);
        currentGUIState = guiStates.none;
        GameManagerScript.Instance.PlayRandomStartMusic(DinoRunner.SoundNames.runnerSceneMusic_1);
        GameManagerScript.Instance.PlayImmortalityLoop(false);

        ObjectPool.RecycleAll();

        isGUIActive = true;
        UIobject.SetActive(true);
        specialPlatfrom = false;
        screenFader.setFade(0);
        screenFader.FadeToClearTopSprite();
        StopAllCoroutines();
        if (DinoRunner.Model.GAME_STATE == DinoRunner.Model.GameStates.State_Endless)
        {
            // Endless mode always restarts at endless level 1; the patterns are reloaded only if a
            // later endless level had replaced them.
            if (GameManagerScript.CurrentLevelNumber != 1)
            {
                GameManagerScript.CurrentLevelNumber = 1;
                LoadEndlessPatterns(1);
            }
            spawnerManager.ResetLevel();
        }
        else
        {
            spawnerManager.ResetLevel();
        }

        camera2dFollowScript.enabled = true;
        camera2dFollowScript.SetFollowTarget(Camera2DFollow.FollowTarget.HERO);
        VSDialog.SetActive(false);
        camera2dFollowScript.SetBaseCameraSize();
        heroGameState.SetScoreBoosterActive(false);
        if (this.MagnetScript) this.MagnetScript.gameObject.SetActive(false);

        #region GameSetting

        // In chase and escape modes the camera scrolls on its own with player input off until
        // CheckIfRunEnd sees the camera pass its threshold; other modes give control straight
        // away.
        switch (DinoRunner.Model.GAME_STATE)
        {
            case DinoRunner.Model.GameStates.State_Chase:
                camera2dFollowScript.setFollowMode(Camera2DFollow.FollowModes.chasing);
                userControl.TurnOff();
                ControlButtons.SetActive(false);
                StartCoroutine(CheckIfRunEnd());
                break;
            case DinoRunner.Model.GameStates.State_Escape:
                camera2dFollowScript.setFollowMode(Camera2DFollow.FollowModes.escaping);
                userControl.TurnOff();
                ControlButtons.SetActive(false);
                StartCoroutine(CheckIfRunEnd());
                break;
            default:
                camera2dFollowScript.setFollowMode(Camera2DFollow.FollowModes.standard);
                userControl.TurnOn();
                break;
        }

        // A fresh run resets level state, the cached win time, saved charges and counters, and
        // charges one use of each counted power-up; a resume after VS keeps them and adds the time
        // spent away to vsTime.
        if (!GameManagerScript.IsResumedOrRessurect)
        {
            GameManagerScript.Instance.EventRestartGame();
            winLevelEndTime = 0;
            heroGameState.ResetLevel();
            timeChargeSlowValue = toughChargeSkinValue = 0;
            GameManagerScript.Instance.vsFinalBossFightCounter = 0;
            GameManagerScript.Instance.resurrectAdsCounter = 0;
            // The pre-decrement stores count-1 before the clamp, so a count of 3 becomes 2 and a
            // count of 0 ends at 0.
            heroGameState.doubleJumpCount = Mathf.Max(0, --heroGameState.doubleJumpCount);
            heroGameState.timeSlowCount = Mathf.Max(0, --heroGameState.timeSlowCount);
            heroGameState.toughSkinCount = Mathf.Max(0, --heroGameState.toughSkinCount);
            // If the power-up dialog opens, the run starts frozen and HidePowerUpDialog later sets
            // the scale to 1.
            if (ShowPowerUpDialog())
                Time.timeScale = 0;
            else
                Time.timeScale = 1;
            vsTime = 0.0F;
            vsStartTime = 0.0F;
            startTime = Time.time;
            BonusCollectScript.HeartSpawned = false;
        }
        else
        {
            // Example: a VS that began at vsStartTime 50 and resumes at Time.time 65 adds 15
            // seconds, which LevelTime then subtracts.
            vsTime += (Time.time - vsStartTime);
            heroGameState.ResetLevelBetweenBigBossFight();
        }
        characterBehaviourScript.RestartCharacter();
        uiScript.ActiveUI(true);
        GameManagerScript.IsResumedOrRessurect = false;
        uiScript.RestartUI();
        ControlButtons.SetActive(true);
        // This call expects a ButtonImmortality in the scene; ResurrectGame checks for one first.
        FindObjectOfType<ButtonImmortality>().TurnOffAura();
        SetControlsButtons();
        bonusIconScript.ResetBonus();
        ReloadPowerUps();
        #endregion
    }

    /// <summary>
    /// Polls every 0.2 scaled seconds by starting a new copy of itself until the camera's x reaches
    /// the fixed threshold, then gives control back to the player and tells the spawner the enemy
    /// run has ended.
    /// </summary>
    IEnumerator CheckIfRunEnd()
    {
        yield return new WaitForSeconds(0.2f);
        if (mainCamera.transform.position.x < 3.7925007f)
        {
            StartCoroutine(CheckIfRunEnd());
        }
        else
        {
            ControlButtons.SetActive(true);
            userControl.TurnOn();
            spawnerManager.EnemyRunEnd();
            camera2dFollowScript.returnToFollowMode(Camera2DFollow.FollowModes.standard);
        }
    }
    /// <summary>
    /// Runs the two eased transitions and the Escape key. In VS state they chain: the slow-down
    /// ending starts a zoom to 3.5, and the zoom ending freezes time and loads the VS scene.
    /// </summary>
    void Update()
    {
        if (isTimeChange)
        {
            // The step is twice IndependentTime.deltaTime per frame, so going from 1 down to 0.05
            // takes 0.95 / 2 = 0.475 of accumulated IndependentTime.deltaTime.
            Time.timeScale = Mathf.MoveTowards(Time.timeScale, targetTimeScale, IndependentTime.deltaTime * 2f);

            // MoveTowards returns the target exactly once within one step, so this exact
            // comparison ends the transition.
            if (Time.timeScale == targetTimeScale)
            {
                isTimeChange = false;
                if (DinoRunner.Model.GAME_STATE == DinoRunner.Model.GameStates.State_VS)
                {
                    CameraZoom(3.5f);
                }
            }
        }
        if (isCameraChange)
        {
            // The zoom moves 0.3 units of orthographic size per unit of IndependentTime.deltaTime,
            // for example 1.5 units take 5.
            mainCamera.orthographicSize = Mathf.MoveTowards(mainCamera.orthographicSize, targetCameraScale, IndependentTime.deltaTime * 0.3f);

            if (mainCamera.orthographicSize == targetCameraScale)
            {
                isCameraChange = false;
                if (DinoRunner.Model.GAME_STATE == DinoRunner.Model.GameStates.State_VS)
                {
                    Time.timeScale = 0;
                    Application.LoadLevel("VSScene");
                }
            }
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackAction();
            return;
        }
    }

    /// <summary>
    /// Starts an eased change of Time.timeScale to the given value; Update applies it each frame.
    /// </summary>
    public void setTimeSpeed(float value)
    {
        targetTimeScale = value;
        isTimeChange = true;
    }
    /// <summary>
    /// Starts the lead-in to a VS fight: time eases toward 0.05 and, once there, Update zooms the
    /// camera and loads the VS scene.
    /// </summary>
    public void startSlowMotionVS()
    {
        setTimeSpeed(0.05f);
        DinoRunner.Model.GAME_STATE = DinoRunner.Model.GameStates.State_VS;
    }
    void CameraZoom(float value)
    {
        targetCameraScale = value;
        isCameraChange = true;
    }
    #endregion

    #region Loading Objects

    /// <summary>
    /// Instantiates "Levels/Level" plus the level number and names it "ObjectSpawner"; a missing
    /// prefab falls back to Level0, and the spawner is read from whichever was created.
    /// </summary>
    void LoadLevel(int level)
    {
        GameObject level0Prefab = Resources.Load<GameObject>("Levels/Level" + level);
        if (level0Prefab != null)
        {
            level0Prefab = Instantiate(level0Prefab, Vector3.zero, Quaternion.identity) as GameObject;
            level0Prefab.name = "ObjectSpawner";
        }

        else
        {
            Debug.LogError("Failed to load level:" + level);
            Debug.LogError("Trying to load Default Level:");
            level0Prefab = (GameObject)Instantiate(Resources.Load("Levels/Level0"));
            if (level0Prefab == null)
            {
                Debug.LogError("Failed to load Default Level");
            }
        }
        spawnerManager = level0Prefab.GetComponent<SpawnerManager>();
    }
    #endregion
    #region ButtonsFunction

    /// <summary>
    /// Dispatches GUI button names; nothing happens while isGUIActive is false. The first two names
    /// are matched with Contains, the rest must match exactly, and unknown names only log a
    /// warning.
    /// </summary>
    public override void ButtonClick(string name)
    {
        if (isGUIActive)
        {
            if (name.Contains("CloseControlsDialog"))
            {
                // Returning from the controls dialog reopens the settings dialog over a 0.75 fade
                // and refreshes the control and power-up buttons for the chosen mode.
                Instance = this;
                screenFader.setFade(0.75f);
                SettingsDialog.SetActive(true);
                ControlButtons.SetActive(true);
                ButtonPause.SetActive(true);
                PowerUpButtons.SetActive(true);
                ReloadPowerUps();
                SetControlsButtons();
            }
            else if (name.Contains("ChooseControls"))
            {
                ShowControlsDialog();
            }
            else if (name.Equals("RepeatLevel"))
            {
                GameManagerScript.Instance.ResumeOnlyMusic();
                screenFader.clearFade();
                // The spawner is switched off and pooled objects recycled before RestartGame
                // resets the level; the camera is moved back to the hero's start first.
                spawnerManager.gameObject.SetActive(false);
                ObjectPool.RecycleAll();
                ButtonPause.SetActive(true);
                GameOverDialog.SetActive(false);
                SetPauseDialogActive(false);
                WinDialog.SetActive(false);
                Camera.main.transform.position = DinoRunner.Constants.heroStandardInitialPosition;
                RestartGame();
                characterBehaviourScript.RestartCharacter();
            }
            else if (name.Equals("MenuLevels") || name.Equals("NextLevel"))
            {
                isGUIActive = false;
                GameManagerScript.Instance.previouslyLoadedScene = "RunnerScene";
                // After the level, the cave scene is shown when a new dino was unlocked, otherwise
                // the main menu.
                if (heroGameState.newDinoUnlocked)
                {
                    screenFader.goToNextScene("CaveScene");
                }
                else
                {
                    screenFader.goToNextScene("MainMenuScene");
                }
            }
            else if (name.Equals("ButtonPause"))
            {
                PauseGame();
            }
            else if (name.Equals("ResumeGame"))
            {
                GameManagerScript.Instance.ResumeAllSounds();
                screenFader.clearFade();
                Time.timeScale = 1f;
                ButtonPause.SetActive(true);
                SetPauseDialogActive(false);
                uiScript.ActiveUI(true);
                currentGUIState = guiStates.none;
            }
            else if (name.Equals("ButtonTimeSlow"))
            {
                ButtonTimeSlowClick();
            }
            else if (name.Equals("Settings"))
            {
                SetPauseDialogActive(false);
                currentGUIState = guiStates.settingsDialog;
                SettingsDialog.SetActive(true);
            }
            else if (name.Equals("OKSettings"))
            {
                SetPauseDialogActive(true);
                currentGUIState = guiStates.pauseMenu;
                SettingsDialog.SetActive(false);
                GameManagerScript.Instance.SaveSettings();
            }
            else if (name.Equals("BtnResDialogContinue"))
            {
                // A full-screen ad is shown first when ads are allowed and one is loaded; the
                // game-over screen opens either way.
                if (GameManagerScript.Instance.heroGameState.isAdvertisementAllowed && AdsManager.Instance.IsFullScreenLoaded)
                    AdsManager.Instance.TryShowFullScreenAd(null, false);
                ResurrectionDialog.SetActive(false);
                currentGUIState = guiStates.gameOverMenu;
                // Level modes show the score with the cached win time; endless mode hands off to
                // GameOverEndless, which may show rewards before the dialog.
                if (DinoRunner.Model.GAME_STATE != DinoRunner.Model.GameStates.State_Endless)
                {
                    GameOverDialog.SetActive(true);
                    GameOverDialog.GetComponentInChildren<ScoreDialogScript>().ShowScore(heroGameState.currentScore, LevelWinTime(), heroGameState.levelMeatsCollected);
                }
                else
                {
                    StartCoroutine(GameOverEndless());
                }
            }
            else if (name.Equals("BtnResDialogExtraLife"))
            {
                ResurrectionDialog.SetActive(false);
                // An extra life is spent and the hero resurrected in place.
                heroGameState.UseExtraLife();
                ResurrectGame();
            }
            else if (name.Equals("BtnResDialogResurrection"))
            {
                ResurrectionDialog.SetActive(false);
                // The rescue purchase is started and the loading indicator stays up until Succes,
                // Failed or Canceled hides it.
                IAP.Instance.Buy("dino.rescue");
                loadingIndicator.gameObject.SetActive(true);
            }
            else if (name.Equals("BtnResDialogGetFree"))
            {
                // The rewarded-ad result arrives through RewardAdsSuccess, RewardAdsFailed or
                // RewardAdsSkipped below.
                resurrectAds.showResurect();
                ResurrectionDialog.SetActive(false);
            }
            else if (name.Equals("backFromPowerUps"))
            {
                HidePowerUpDialog();
            }
            else if (name.Equals("infoButtonJump"))
            {
                PowerUpDialogController().showInfo(2);
            }
            else if (name.Equals("infoButtonSkin"))
            {
                PowerUpDialogController().showInfo(3);
            }
            else if (name.Equals("infoButtonTime"))
            {
                PowerUpDialogController().showInfo(4);
            }
            else if (name.Equals("InfoDialogExit"))
            {
                PowerUpDialogController().closeInfoDialog();
            }

            else
            {
                Debug.LogWarning("Button " + name + " not supported.");
            }
        }
    }

    /// <summary>
    /// Starts slow motion only at normal speed with a full charge; any other time scale cancels
    /// slow motion early, restoring speed and music tempo and starting a new 15-second recharge.
    /// </summary>
    public void ButtonTimeSlowClick()
    {
        if (Time.timeScale == 1f && timeSlowPowerUp.currentValue == timeSlowPowerUp.maxValue)
        {
            timeSlowPowerUp.currentValue = 0;
            // The coroutine is started by name so that StopCoroutine("SlowTime") can end it.
            StartCoroutine("SlowTime");
        }
        else if (Time.timeScale != 1f)
        {
            StopCoroutine("SlowTime");
            Time.timeScale = 1f;
            GameManagerScript.Instance.SetMusicTempo(1.0f);
            timeSlowPowerUp.startRecharging(15f);
        }
    }

    /// <summary>
    /// Waits one frame, scores the endless run, and if anything was earned shows the reward display
    /// for one second at normal speed before freezing time and opening the game-over dialog.
    /// </summary>
    private IEnumerator GameOverEndless()
    {
        yield return null;//wait one frame to init things
        ScoreInfo scoreInfo = heroGameState.GameOverEndless(LevelTime());
        userControl.TurnOff();
        if (scoreInfo.IsAnyReward())
        {

            winLevelReward.gameObject.SetActive(true);
            winLevelReward.transform.parent = mainCamera.transform;
            winLevelReward.transform.localPosition = Vector3.zero + Vector3.forward * 99;
            winLevelReward.ShowReward(false, false, true);
            Time.timeScale = 1f;
            yield return new WaitForSeconds(1);
        }
        winLevelReward.gameObject.SetActive(false);
        Time.timeScale = 0;
        GameOverDialog.SetActive(true);
        GameOverDialog.GetComponentInChildren<ScoreDialogScript>().ShowScore(heroGameState.currentScore, LevelTime(), heroGameState.levelMeatsCollected,0);
    }

    /// <summary>
    /// Shows the control buttons for the selected mode by child order: Standard shows all children,
    /// ScreenClick hides the first two and shows the rest, and any other mode shows only the third
    /// child.
    /// </summary>
    public void SetControlsButtons()
    {
        switch (GameManagerScript.Instance.settings.controlsMode)
        {
            case Settings.ControlsModes.Standard:
                foreach (Transform child in ControlButtons.transform)
                {
                    child.gameObject.SetActive(true);
                }
                break;
            case Settings.ControlsModes.ScreenClick:
                // Example: with four children, ScreenClick hides children 1 and 2 and shows 3 and
                // 4.
                int i = 0;
                foreach (Transform child in ControlButtons.transform)
                {
                    if (i < 2)
                    {
                        child.gameObject.SetActive(false);
                        i++;
                    }
                    else
                    {
                        child.gameObject.SetActive(true);
                    }
                }
                break;
            default:
                // The counter is incremented before the check, so i == 3 selects the third child.
                i = 0;
                foreach (Transform child in ControlButtons.transform)
                {
                    i++;
                    if (i == 3)
                        child.gameObject.SetActive(true);
                    else
                        child.gameObject.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// Freezes time and hides settings, controls and power-up buttons while the controls dialog is
    /// open; the "CloseControlsDialog" button restores them.
    /// </summary>
    void ShowControlsDialog()
    {
        Time.timeScale = 0;
        screenFader.clearFade();
        SettingsDialog.SetActive(false);
        ControlButtons.SetActive(false);
        ButtonPause.SetActive(false);
        PowerUpButtons.SetActive(false);
        ControlsSwitchDialog dialog = Instantiate<ControlsSwitchDialog>(Resources.Load<ControlsSwitchDialog>("ControlsSwitchDialog"));
    }
    /// <summary>
    /// Does nothing if the pause dialog is already open or the pause button is hidden, which is the
    /// case while another dialog is up.
    /// </summary>
    void PauseGame()
    {
        if (!PauseDialog.activeInHierarchy && ButtonPause.activeInHierarchy)
        {
            currentGUIState = guiStates.pauseMenu;
            uiScript.ActiveUI(false);
            GameManagerScript.Instance.PauseAllSounds();
            Time.timeScale = 0f;
            ButtonPause.SetActive(false);
            SetPauseDialogActive(true);
            screenFader.setFade(0.75f);
        }
    }
    /// <summary>
    /// Opens the power-up purchase dialog and returns true only outside endless mode, when at least
    /// one power-up is both unlocked and not yet unlimited. Levels 3, 6 and 9 of gameLevelsArray
    /// unlock double jump, tough skin and time slow.
    /// </summary>
    bool ShowPowerUpDialog()
    {
        if (DinoRunner.Model.GAME_STATE == DinoRunner.Model.GameStates.State_Endless)
            return false;

        GameLevels allLevels = GameManagerScript.Instance.gameLevels;
        if (allLevels.gameLevelsArray[3].LevelStatus == DinoRunner.LevelStatuses.Locked &&
           allLevels.gameLevelsArray[6].LevelStatus == DinoRunner.LevelStatuses.Locked &&
           allLevels.gameLevelsArray[9].LevelStatus == DinoRunner.LevelStatuses.Locked)
            return false;

        if (heroGameState.doubleJumpState == HeroGameState.PowerUpState.unlimited && heroGameState.timeSlowState == HeroGameState.PowerUpState.unlimited && heroGameState.toughSkinState == HeroGameState.PowerUpState.unlimited)
            return false;

        // Example: level 3 unlocked with double jump limited, levels 6 and 9 locked, gives a count
        // of 1, so the dialog opens.
        int powerUpsNumberToShow = 0;
        if (GameManagerScript.Instance.gameLevels.gameLevelsArray[3].LevelStatus != DinoRunner.LevelStatuses.Locked &&
           heroGameState.doubleJumpState != HeroGameState.PowerUpState.unlimited)
            powerUpsNumberToShow++;
        if (GameManagerScript.Instance.gameLevels.gameLevelsArray[6].LevelStatus != DinoRunner.LevelStatuses.Locked &&
            heroGameState.toughSkinState != HeroGameState.PowerUpState.unlimited)
            powerUpsNumberToShow++;
        if (GameManagerScript.Instance.gameLevels.gameLevelsArray[9].LevelStatus != DinoRunner.LevelStatuses.Locked &&
            heroGameState.timeSlowState != HeroGameState.PowerUpState.unlimited)
            powerUpsNumberToShow++;
        if (powerUpsNumberToShow == 0)
            return false;

        currentGUIState = guiStates.powerUpBuyMenu;
        Time.timeScale = 0;
        uiScript.ActiveUI(false);
        GameManagerScript.Instance.PauseAllSounds();
        ButtonPause.SetActive(false);
        PowerUpDialog.SetActive(true);
        ControlButtons.SetActive(false);
        screenFader.setFade(0.75f);
        return true;
    }
    /// <summary>
    /// Closes the power-up dialog, resumes time, sound and the HUD, and applies the power-up state
    /// that the purchases may have changed.
    /// </summary>
    public void HidePowerUpDialog()
    {
        currentGUIState = guiStates.none;
        GameManagerScript.Instance.ResumeAllSounds();
        screenFader.clearFade();
        Time.timeScale = 1f;
        ButtonPause.SetActive(true);
        ControlButtons.SetActive(true);
        PowerUpDialog.SetActive(false);
        uiScript.ActiveUI(true);
        CheckPowerUps();
    }
    /// <summary>
    /// Shows or hides each power-up button from the hero state; an active tough skin starts
    /// recharging, an inactive one stops its coroutine and clears the hit shield.
    /// </summary>
    void CheckPowerUps()
    {
        if (heroGameState.shouldToughtSkinBeActive())
        {
            toughPowerUp.gameObject.SetActive(true);
            RechargeToughSkin();
        }
        else
        {
            StopCoroutine("RechargeToughSkinCoroutine");
            toughPowerUp.gameObject.SetActive(false);
            heroGameState.hitsToAvoid = 0;
        }
        if (heroGameState.shouldTimeSlowBeActive())
        {
            timeSlowPowerUp.gameObject.SetActive(true);
            // Example: a saved charge of 60 percent leaves 15 × (1 − 60/100) = 6 seconds to
            // recharge; the saved value is then reset so it is used once.
            timeSlowPowerUp.startRecharging(15f * (1 - timeChargeSlowValue / 100), timeChargeSlowValue);
            timeChargeSlowValue = 0;
        }
        else
        {
            timeSlowPowerUp.gameObject.SetActive(false);
        }
        if (heroGameState.shouldDoubleJumpBeActive())
        {
            doubleJumpPowerUp.gameObject.SetActive(true);
            userControl.GetComponent<PlatformerCharacter2D>().SetDoubleJump(true);
        }
        else
        {
            doubleJumpPowerUp.gameObject.SetActive(false);
            userControl.GetComponent<PlatformerCharacter2D>().SetDoubleJump(false);
        }
    }
    /// <summary>
    /// Applies the same power-up rules as CheckPowerUps; it runs on every restart, resurrection and
    /// return from the controls dialog.
    /// </summary>
    void ReloadPowerUps()
    {
        if (heroGameState.shouldToughtSkinBeActive())
        {
            toughPowerUp.gameObject.SetActive(true);
            RechargeToughSkin();
        }
        else
        {
            StopCoroutine("RechargeToughSkinCoroutine");
            toughPowerUp.gameObject.SetActive(false);
            heroGameState.hitsToAvoid = 0;
        }
        if (heroGameState.shouldTimeSlowBeActive())
        {
            timeSlowPowerUp.gameObject.SetActive(true);
            timeSlowPowerUp.startRecharging(15f * (1 - timeChargeSlowValue / 100), timeChargeSlowValue);
            timeChargeSlowValue = 0;
        }
        else
        {
            timeSlowPowerUp.gameObject.SetActive(false);
        }
        if (heroGameState.shouldDoubleJumpBeActive())
        {
            doubleJumpPowerUp.gameObject.SetActive(true);
            userControl.GetComponent<PlatformerCharacter2D>().SetDoubleJump(true);
        }
        else
        {
            doubleJumpPowerUp.gameObject.SetActive(false);
            userControl.GetComponent<PlatformerCharacter2D>().SetDoubleJump(false);
        }
    }

    /// <summary>
    /// Called when a chase ends: it refreshes the HUD and waits for the end platform.
    /// </summary>
    public void ChasingEnd()
    {
        uiScript.RefreshView();
        StartCoroutine(CheckIfEndPlatform());
    }

    /// <summary>
    /// Waits until the spawner is not in the middle of a platform, spawns the end platform, and
    /// once the camera is 15 units past its returned x, switches to escaping mode with player
    /// control off.
    /// </summary>
    IEnumerator CheckIfEndPlatform()
    {
        while (spawnerManager.platformIsSpawning)
        {
            yield return null;
        }
        float endX = spawnerManager.SpawnEndPlatfrom();
        while (mainCamera.transform.position.x < endX + 15)
        {
            yield return new WaitForSeconds(0.2f);
        }
        camera2dFollowScript.returnToFollowMode(Camera2DFollow.FollowModes.escaping);
        spawnerManager.startEndChase();
        characterBehaviourScript.EndChase();
        userControl.TurnOff();
        ControlButtons.SetActive(false);
    }

    /// <summary>
    /// Polls every 0.2 seconds until the camera reaches endX. A level that began as a chase then
    /// reports a won chase; other levels record the win, show any reward for 1 second, wait a
    /// further 2.5 seconds and open the win dialog.
    /// </summary>
    IEnumerator EndGame(float endX)
    {
        while (mainCamera.transform.position.x < endX)
        {
            yield return new WaitForSeconds(0.2f);
        }
        if (spawnerManager.initialGameState == DinoRunner.Model.GameStates.State_Chase)
        {
            userControl.TurnOff();
            spawnerManager.winChase();
        }
        else
        {
            camera2dFollowScript.SetFollowTarget(Camera2DFollow.FollowTarget.NONE);
            ScoreInfo scoreInfo = heroGameState.Win(LevelWinTime());
            userControl.TurnOff();

            if (scoreInfo.IsAnyReward())
            {
                winLevelReward.gameObject.SetActive(true);
                winLevelReward.transform.parent = mainCamera.transform;
                winLevelReward.transform.localPosition = Vector3.zero + Vector3.forward * 99;
                winLevelReward.ShowReward(scoreInfo.completed, scoreInfo.perfect, scoreInfo.bestScore);
                yield return new WaitForSeconds(1);
            }
            // These waits use scaled time, so they run only while the time scale is above 0.
            yield return new WaitForSeconds(2.5f);
            winLevelReward.gameObject.SetActive(false);
            heroGameState.MissionScore();
            LevelWin(scoreInfo.progress);
        }

    }

    /// <summary>
    /// Runs only once per death: the hero's state becomes dead, so later calls are ignored until a
    /// restart or resurrection.
    /// </summary>
    public void GameOver(float delay = 0, bool isBlood = false)
    {
        if (heroGameState.currentState != HeroGameState.HeroStates.dead)
        {
            heroGameState.Death();
            characterBehaviourScript.Death();
            // A blood death skips the dark fade of DelayedGameOver and tints the screen red
            // instead.
            if (!isBlood)
                StartCoroutine(DelayedGameOver(delay));
            else
            {
                StartCoroutine(DelayedGameOver(delay, false));
                screenFader.fadeToColor(0.74f, 0.04f, 0.04f, 0.8f);
            }
            GameManagerScript.IsResumedOrRessurect = false;
        }
    }

    /// <summary>
    /// Freezes the game, opens the win dialog with score, win time, meat and progress, saves, and
    /// shows a full-screen ad when allowed and loaded.
    /// </summary>
    public virtual void LevelWin(int progress)
    {
        Time.timeScale = 0f;
        ButtonPause.SetActive(false);
        uiScript.ActiveUI(false);
        GameManagerScript.Instance.PauseAllSounds();
        currentGUIState = guiStates.winMenu;
        WinDialog.SetActive(true);
        screenFader.setFade(0.75f);
        WinDialog.GetComponentInChildren<ScoreDialogScript>().ShowScore(heroGameState.currentScore, LevelWinTime(), heroGameState.levelMeatsCollected, progress);
        GameManagerScript.Instance.SaveGame();
        if (GameManagerScript.Instance.heroGameState.isAdvertisementAllowed && AdsManager.Instance.IsFullScreenLoaded)
            AdsManager.Instance.TryShowFullScreenAd(null, false);
    }
    /// <summary>
    /// Level time excludes VS fights; example: start 10, now 70, vsTime 15 gives 45 seconds.
    /// </summary>
    public static float LevelTime()
    {

        float gameTime = Time.time - startTime - vsTime;
        return gameTime;
    }
    /// <summary>
    /// Win time cached on first read and reset to 0 by a fresh RestartGame, so the score and the
    /// dialogs all show the same value.
    /// </summary>
    static float winLevelEndTime;
    /// <summary>
    /// The first call fixes the value. In the VS scene the current time cancels out, leaving
    /// vsStartTime − startTime − vsTime, the level time when the fight began; example: 50 − 10 − 0
    /// gives 40.
    /// </summary>
    public static float LevelWinTime(bool inVsScene = false)
    {
        if (winLevelEndTime == 0)
        {
            if (inVsScene)
                winLevelEndTime = LevelTime() - Time.time + vsStartTime;
            else
                winLevelEndTime = LevelTime();
        }
        return winLevelEndTime;
    }

    /// <summary>
    /// Takes control away at once, waits the delay in scaled time, then freezes the game, saves,
    /// and opens the resurrection dialog, with the default dark fade unless isSetFade is false.
    /// </summary>
    IEnumerator DelayedGameOver(float delay = 0, bool isSetFade = true)
    {
        userControl.TurnOff();
        ControlButtons.SetActive(false);
        yield return new WaitForSeconds(delay);
        GameManagerScript.Instance.PauseAllSounds();
        spawnerManager.gameObject.SetActive(false);
        uiScript.RefreshView();
        uiScript.ActiveUI(false);
        uiScript.ResetLifePoint();
        Time.timeScale = 0;
        ButtonPause.SetActive(false);
        GameManagerScript.Instance.SaveGame();
        currentGUIState = guiStates.resurrectionMenu;
        ResurrectionDialog.SetActive(true);
        isTimeChange = false;
        if (isSetFade)
            screenFader.setFade(0.75f);
    }
    #endregion
    #region VS_Methods
    /// <summary>
    /// Stores the current charge of both power-ups in the static fields, freezes time and sound,
    /// and opens the VS dialog with a zoom to 3.5. vsStartTime is set here so the fight can later
    /// be left out of the level time.
    /// </summary>
    public void InitVS()
    {
        if (toughPowerUp)
        {
            toughChargeSkinValue = toughPowerUp.GetComponent<PowerUpClick>().currentValue;
        }
        if (timeSlowPowerUp)
        {
            timeChargeSlowValue = timeSlowPowerUp.GetComponent<PowerUpClick>().currentValue;
        }
        userControl.TurnOff();
        ControlButtons.SetActive(false);
        vsStartTime = Time.time;
        Time.timeScale = 0f;
        GameManagerScript.Instance.PauseAllSounds();

        if (VSDialog)
        {
            screenFader.fadeToColor(0, 0, 0, 0.8f);
            currentGUIState = guiStates.inactive;
            VSDialog.SetActive(true);
            camera2dFollowScript.ZoomCamera(3.5f, true);
        }
    }
    #endregion

    #region Bonuses
    /// <summary>
    /// Called when the run bar fills. In level modes it marks a special platform and spawns the
    /// final boss pattern if there is one, or the end platform and the end-game watcher; in endless
    /// mode it advances to the next endless level.
    /// </summary>
    public void RunBarFilledUp()
    {
        if (DinoRunner.Model.GAME_STATE != DinoRunner.Model.GameStates.State_Endless)
        {
            specialPlatfrom = true;
            if (spawnerManager.finalBoss)
            {
                spawnerManager.SpawnSpecialPattern(spawnerManager.finalBoss, true);
            }
            else
            {
                StartCoroutine(EndGame(spawnerManager.SpawnEndPlatfrom()));
            }
        }
        else
        {
            StartCoroutine(ChangeEndlessLevel());
        }
    }
    /// <summary>
    /// Moves endless mode one level up; pattern sets exist up to level 9, so past that the last set
    /// stays loaded while the hero state still advances.
    /// </summary>
    private IEnumerator ChangeEndlessLevel()
    {
        GameManagerScript.CurrentLevelNumber++;
        if (GameManagerScript.CurrentLevelNumber <= 9)
        {
            yield return StartCoroutine(LoadEndlessLevelAsync(GameManagerScript.CurrentLevelNumber));
        }
        heroGameState.NextEndlessLevel(GameManagerScript.CurrentLevelNumber);
    }
    /// <summary>
    /// Hero state changes only for endless levels 1 to 5; later levels keep the level-5 hero.
    /// </summary>
    public void EnterEndlessPlatform()
    {
        waitForNewDino = false;
        if (GameManagerScript.CurrentLevelNumber <= 5)
            FindObjectOfType<PlatformerMultipleCharacter2D>().LoadHeroState(GameManagerScript.CurrentLevelNumber);
    }
    /// <summary>
    /// Runs once per cut scene: setting the state to inactive makes repeat calls return early. The
    /// camera then follows the enemy and player input is off.
    /// </summary>
    public void StartCutSceneChase()
    {
        if (DinoRunner.Model.GAME_STATE != DinoRunner.Model.GameStates.State_Inactive)
        {
            DinoRunner.Model.GAME_STATE = DinoRunner.Model.GameStates.State_Inactive;
            spawnerManager.StartCutSceneChase();
            camera2dFollowScript.SetFollowTarget(Camera2DFollow.FollowTarget.ENEMY);
            userControl.TurnOff();
            ControlButtons.SetActive(false);
        }
    }
    /// <summary>
    /// Halves time and music tempo for 10 scaled seconds while the button drains, then starts a
    /// 15-second recharge and restores normal speed.
    /// </summary>
    IEnumerator SlowTime()
    {
        GameManagerScript.Instance.SetMusicTempo(0.5f);
        Time.timeScale = 0.5f;
        timeSlowPowerUp.startUnloading(10f);
        yield return new WaitForSeconds(10f);
        timeSlowPowerUp.startRecharging(15f);
        Time.timeScale = 1f;
        GameManagerScript.Instance.SetMusicTempo(1f);
    }

    /// <summary>
    /// Started by name so CheckPowerUps and ReloadPowerUps can stop it with StopCoroutine.
    /// </summary>
    public void RechargeToughSkin()
    {

        StartCoroutine("RechargeToughSkinCoroutine");
    }

    /// <summary>
    /// Waits 0.1 seconds, resets the button size enlarged by ToughSkinEffect, then recharges;
    /// example: a saved charge of 40 percent gives 15 × 0.6 = 9 seconds. Only after that is the
    /// one-hit shield restored and the saved charge cleared.
    /// </summary>
    IEnumerator RechargeToughSkinCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
        toughPowerUp.transform.localScale = Vector3.one;
        float rechargeTime = 15f * (1 - toughChargeSkinValue / 100);
        toughPowerUp.startRecharging(rechargeTime, toughChargeSkinValue);
        yield return new WaitForSeconds(rechargeTime);
        heroGameState.hitsToAvoid = 1;
        toughChargeSkinValue = 0;
    }
    /// <summary>
    /// Applies a collected bonus and remembers it in lastBonusActivated; the magnet and score
    /// booster last 6 seconds plus their upgrade level.
    /// </summary>
    public void EatBonus(BonusCollectScript.Bonuses currentBonus)
    {
        lastBonusActivated = currentBonus;
        switch (currentBonus)
        {
            case BonusCollectScript.Bonuses.Magnet:
                // The magnet object is created on the first magnet bonus and reused after that;
                // restarts and resurrections deactivate it.
                if (!this.MagnetScript)
                {
                    this.MagnetScript = new GameObject().AddComponent<MagnetScript>();
                    this.MagnetScript.gameObject.name = "Miszczowski Magnes Pozeracz Miesa";

                }
                bonusIconScript.StartWorking(BonusCollectScript.Bonuses.Magnet, 6f + heroGameState.magnetLevel);
                this.MagnetScript.StartWorking(heroGameState.magnetLevel);
                GameManagerScript.Instance.EventMagnet();
                break;
            case BonusCollectScript.Bonuses.ScoreBooster:
                StartCoroutine(ScoreBooster());
                GameManagerScript.Instance.EventScoreBooster();
                break;
            case BonusCollectScript.Bonuses.FearlessKiller:
                bonusIconScript.StartWorking(currentBonus);
                StartCoroutine(SpawnSpecialPlatform(currentBonus));
                GameManagerScript.Instance.EventFearlessKiller();
                break;
            case BonusCollectScript.Bonuses.UnbeatableSprinter:
                bonusIconScript.StartWorking(currentBonus);
                StartCoroutine(SpawnSpecialPlatform(currentBonus));
                GameManagerScript.Instance.EventUnbeatableSprinter();
                break;
            case BonusCollectScript.Bonuses.LifePoint:
                heroGameState.AddLifePoint();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Spawns the bonus pattern and keeps specialPlatfrom true until the camera passes the
    /// pattern's end x, checked every 0.5 seconds.
    /// </summary>
    IEnumerator SpawnSpecialPlatform(BonusCollectScript.Bonuses currentBonus)
    {
        specialPlatfrom = true;
        spawnerManager.SpawnSpecialPattern(GetExtraPattern(currentBonus));
        float endX = spawnerManager.patternEndX;
        while (mainCamera.transform.position.x < endX)
        {
            yield return new WaitForSeconds(0.5f);
        }
        specialPlatfrom = false;
    }

    /// <summary>
    /// FearlessKiller picks a random pattern, since Random.Range with ints never returns the array
    /// length; UnbeatableSprinter uses the meat pattern; any other bonus gives null.
    /// </summary>
    GameObject GetExtraPattern(BonusCollectScript.Bonuses currentBonus)
    {
        switch (currentBonus)
        {
            case BonusCollectScript.Bonuses.FearlessKiller:
                return patternsFearlessKiller[Random.Range(0, patternsFearlessKiller.Length)];
            case BonusCollectScript.Bonuses.UnbeatableSprinter:
                return patternCollectMeat;
        }
        return null;
    }

    /// <summary>
    /// Example: scoreBoosterLevel 2 keeps the booster and its icon on for 8 seconds.
    /// </summary>
    IEnumerator ScoreBooster()
    {
        bonusIconScript.StartWorking(BonusCollectScript.Bonuses.ScoreBooster, 6f + heroGameState.scoreBoosterLevel);
        heroGameState.SetScoreBoosterActive(true);
        yield return new WaitForSeconds(6f + heroGameState.scoreBoosterLevel);
        heroGameState.SetScoreBoosterActive(false);
    }

    /// <summary>
    /// Plays the effect when the shield absorbs a hit, enlarges the button to 1.2, and starts a new
    /// recharge, which sets the size back to 1.
    /// </summary>
    public void ToughSkinEffect()
    {
        GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.toughSkin);
        toughSkinFX.Spawn(characterBehaviourScript.transform, Vector3.zero);
        toughPowerUp.transform.localScale = new Vector3(1.2f, 1.2f);
        RechargeToughSkin();
    }

    /// <summary>
    /// Escape handling in priority order: an open controls dialog closes first, then the power-up
    /// dialog if its own sub-state is none, then the button that matches currentGUIState.
    /// </summary>
    private void BackAction()
    {
        var helpDialog = FindObjectOfType<ControlsSwitchDialog>();
        if (helpDialog)
        {
            helpDialog.CloseDialog();
            return;
        }
        if (PowerUpDialog.activeInHierarchy && PowerUpDialogController().GetCurrentState() == PowerUpBuyDialogController.guiStates.none)
        {
            HidePowerUpDialog();
            return;
        }
        switch (currentGUIState)
        {
            case guiStates.none:
                {
                    ButtonClick("ButtonPause");
                    break;
                }
            case guiStates.inactive:
                {
                    break;
                }
            case guiStates.pauseMenu:
                {
                    ButtonClick("ResumeGame");
                    break;
                }
            case guiStates.winMenu:
                {
                    ButtonClick("NextLevel");
                    break;
                }
            case guiStates.settingsDialog:
                {
                    ButtonClick("OKSettings");
                    break;
                }
            case guiStates.gameOverMenu:
                {
                    ButtonClick("MenuLevels");
                    break;
                }
            case guiStates.resurrectionMenu:
                {
                    ButtonClick("BtnResDialogContinue");
                    break;
                }
            case guiStates.powerUpBuyMenu:
                {
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Hides the power-up dialog and restores the controls when a buy button is pressed; time scale
    /// and the HUD are left unchanged here.
    /// </summary>
    public void PowerUpBuyDialogBuyClick()
    {
        ControlButtons.SetActive(true);
        PowerUpDialog.SetActive(false);
    }

    /// <summary>
    /// A skipped or failed rewarded ad both continue to the game-over screen as if the player had
    /// declined resurrection.
    /// </summary>
    public override void RewardAdsSkipped()
    {
        ResurectGameOver();
    }

    void ResurectGameOver()
    {
        ButtonClick("BtnResDialogContinue");
    }

    /// <summary>
    /// Reads the cached controller field, so it is false until PowerUpDialogController has run
    /// once.
    /// </summary>
    bool IsPowerUpDialogActive()
    {
        return powerUpBuyDialogController != null && powerUpBuyDialogController.isActiveAndEnabled;
    }

    public override void RewardAdsFailed()
    {
        ResurectGameOver();
    }

    /// <summary>
    /// A completed rewarded ad counts toward resurrectAdsCounter, which a fresh restart sets back
    /// to 0, then resurrects the hero.
    /// </summary>
    public override void RewardAdsSuccess()
    {
        Time.timeScale = 1f;

        GameManagerScript.Instance.resurrectAdsCounter++;

        ResurrectGame();
    }
    #endregion
}
