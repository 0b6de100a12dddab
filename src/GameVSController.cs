/*
 * Runs one turn-based versus fight scene. Awake builds the enemy and hero from Resources prefabs
 * chosen by indices held in GameManagerScript. Start wires scene objects and either runs the
 * tutorial chain or starts the timed intro. Each round opens a random mini-game, and public entry
 * points such as Attack, SecondAttack, SuperAttack and NextRound subtract damage from the static
 * VSModel life values. Those turns share the miss, critical and cancel flags, which are set by the
 * dice rolls and by UseVSPower and read by the calls that follow. CheckIsGameEnded starts the win
 * or loss sequence, and ButtonClick and BackAction drive the dialogs, purchases and scene changes
 * that come after it.
 */
using System;
using System.Collections;
using DinoRunner;
using UnityEngine;

/// <summary>
/// Becomes GUIController.Instance in Awake, so only the most recently woken controller of this kind
/// is the registered one.
/// </summary>
public class GameVSController : GUIController
{
    #region Public values

    /// <summary>
    /// PlayRandomGame activates one of these per round, picked uniformly by index, and UseVSPower
    /// cancels the one at currentGameIndex. An empty array makes the index lookup throw.
    /// </summary>
    public GameObject[] gamesArray;

    #endregion

    #region Private values

    /// <summary>
    /// Written only by PlayRandomGame. Before the first round it is 0, so UseVSPower checks
    /// gamesArray[0] then.
    /// </summary>
    private int currentGameIndex;
    enum PopupDialogs { Win, GameOver, Settings, Pause, None};
    /// <summary>
    /// Stays None until the timed ShowPopup sets it. VolkanoBlow only triggers the volcano while it
    /// is None.
    /// </summary>
    private PopupDialogs POPUP_DIALOG = PopupDialogs.None;
    private VSCharacterController heroController;
    private GameObject heroContainer;
    /// <summary>
    /// Typed as the interface so that either a single-character or a group enemy can be held. It
    /// stays null if the enemy prefab has neither component.
    /// </summary>
    private IVSCharacter enemyController;
    private GameObject pauseDialog, settingsDialog, winDialog, gameOverDialog, resurrectionDialog, lowVSPowerDialog;
    private GameObject enemyContainer;
    private GameObject vsSign, winImg, loseImg, winSign, loseSign;
    private GameObject topBarContainer, fightContainer;
    private GameObject volcano;
    private GameObject buttonPause;
    private WinTextController pointsPopup;
    private Animator animEndImg;
    private RandomPopup criticPopup, missPopup, superAttackPopup;
    private VSLifeBarController lifeBarHero, lifeBarEnemy;
    private VSPowerController vsPowerController;
    /// <summary>
    /// These hold the outcome of the latest dice roll and are shared by the hero and enemy turns.
    /// Callers read them right after the roll. Only UseVSPower sets isCanceledAttack, and this
    /// class never clears it.
    /// </summary>
    private bool isCriticHit, isMissHit, isCanceledAttack;
    /// <summary>
    /// Copied from GameManagerScript.CURRENT_VS_ENEMY. The values 4 and 5 select their own entry
    /// and fight-position animation clips.
    /// </summary>
    private int currentEnemy;
    private int currentHero;
    /// <summary>
    /// Becomes true in PrepareFight when the intro fade is lifted. ResumeGame clears the fade only
    /// after that point, so pausing during the intro keeps the intro darkening.
    /// </summary>
    private bool isFaderHide;
    private RandomPopup currentTextPopup;
    enum TextPopups { CRITIC, MISS, SUPER_ATTACK};
    private LoadingIndicator indicator;
    private IAP purchaseData;
    private bool isGUIActive = true;
    enum guiStates {none,inactive, pauseMenu, winMenu, settingsDialog, gameOverMenu, resurrectionMenu, lowVSPowerMenu}
    /// <summary>
    /// BackAction maps Escape to a button name according to this state, so every dialog that opens
    /// must set it.
    /// </summary>
    private guiStates currentGUIState;
    private ScoreInfo scoreInfo;
    private RewardAds resurrectAds;

    private ScreenFaderController fader;

    /// <summary>
    /// When true, Awake picks a random enemy and hero, tutorials are skipped, and scene loads go
    /// back to VSScene.
    /// </summary>
    private bool isTest;


    /// <summary>
    /// Filled from the VSDifficultLevel component on this object during Awake.
    /// </summary>
    public VSDifficultLevel vsDifficultLevel;

	public bool isFinalBossFight;
    #endregion

    /// <summary>
    /// The order matters here. The manager must exist before Instance is read, and the enemy is
    /// built before the hero.
    /// </summary>
    private void Awake()
	{
		// Creates the manager prefab when no instance exists yet. The later Instance calls in this
		// method rely on it.
		if (!GameManagerScript.Instance)
		{
			Instantiate(GameManagerPrefab);
		}

		GUIController.Instance = this;
		// Hands screen dimming back to the device setting instead of keeping the screen awake.
		Screen.sleepTimeout = (int)SleepTimeout.SystemSetting;

        vsDifficultLevel = GetComponent<VSDifficultLevel>();

        if (isTest)
        {
            // The integer Range excludes its maximum, so this yields an enemy from 1 to 7.
            GameManagerScript.CURRENT_VS_ENEMY = UnityEngine.Random.Range(1, 8);
        }
        currentEnemy = GameManagerScript.CURRENT_VS_ENEMY;

		if (currentEnemy == 11)
		{
			isFinalBossFight = true;
		}



		// The single-character controller is checked first. The group controller is used only when
		// the single one is absent.
		GameObject enemy = CreateEnemy();
        if (enemy.GetComponent<VSCharacterController>()!=null)
        {
            enemyController = enemy.GetComponent<VSCharacterController>();
        } else if(enemy.GetComponent<VSCharacterGroupController>()!=null) {
            enemyController = enemy.GetComponent<VSCharacterGroupController>();
        }

        if (isTest)
        {
            // Yields a hero state from 1 to 5, because the maximum is exclusive.
            GameManagerScript.Instance.currentHeroState = UnityEngine.Random.Range(1, 6);
        }
	    currentHero = GameManagerScript.Instance.currentHeroState;
		GameObject hero = CreateHero();
		heroController = hero.GetComponent<VSCharacterController>();

		// Stops whatever music is playing and then resumes music only. Sound effects stay as they
		// are.
		GameManagerScript.Instance.StopMusic();
		GameManagerScript.Instance.ResumeOnlyMusic();

		// The loading indicator stays hidden until a resurrection purchase starts, and each
		// purchase callback hides it again.
		indicator = transform.Find ("loading").GetComponent<LoadingIndicator> ();
        indicator.gameObject.SetActive(false);

		currentGUIState = guiStates.none;

        resurrectAds = RewardAds.instance;

        GameManagerScript.Instance.InitMissionsManager();
	}

    /// <summary>
    /// Lookups happen here rather than in Awake, so the scene's other objects have finished their
    /// own Awake by now.
    /// </summary>
    private void Start()
    {
        // Routes purchase outcomes to the handlers below. Succes reloads the fight, while Failed
        // and Canceled reopen the resurrection dialog.
        IAP.OnBillerReady = shopReady;
        IAP.OnPurchased = Succes;
        IAP.OnCancelled = Canceled;
        IAP.OnFailed = Failed;

        purchaseData = IAP.Instance;
		// The dialogs are inactive, and GameObject.Find skips inactive objects. They are therefore
		// reached through Transform.Find under the active GUI object.
		pauseDialog = GameObject.Find("GUI").transform.Find ("PauseDialog").gameObject;
		settingsDialog = GameObject.Find("GUI").transform.Find("SettingsDialog").gameObject;
		winDialog = GameObject.Find("GUI").transform.Find("WinDialog").gameObject;
		gameOverDialog = GameObject.Find("GUI").transform.Find("GameOverDialog").gameObject;
        resurrectionDialog = GameObject.Find("GUI").transform.Find("ResurrectionDialog").gameObject;
		lowVSPowerDialog = GameObject.Find("GUI").transform.Find("LowVSPowerDialog").gameObject;
		heroContainer = GameObject.Find("HeroContainer");
		enemyContainer = GameObject.Find("EnemyContainer");
		topBarContainer = GameObject.Find("TopBarContainer");
		topBarContainer.SendMessage("StartPos");
        fightContainer = GameObject.Find("FightContainer");
        // Scales the container's position by the camera's half-width in world units divided by
        // 10.24. With an orthographic size of 5.76, a 16:9 view gives 1.777 × 5.76 = 10.24, a
        // factor of 1. A 4:3 view gives 7.68 / 10.24 = 0.75.
        fightContainer.transform.position *= Camera.main.aspect * Camera.main.orthographicSize / 10.24f;
		criticPopup = GameObject.Find("CriticTextContainer").GetComponent<RandomPopup>();
		missPopup = GameObject.Find("MissTextContainer").GetComponent<RandomPopup>();
		superAttackPopup = GameObject.Find("SuperAttackTextContainer").GetComponent<RandomPopup>();

		winImg = GameObject.Find("WinImg");
		loseImg = GameObject.Find("LoseImg");
		winSign = GameObject.Find("WinSign");
		loseSign = GameObject.Find("LoseSign");
		animEndImg = GameObject.Find("EndImgContainer").GetComponent<Animator>();

		lifeBarHero = GameObject.Find("VS_heroLifeBar").GetComponent<VSLifeBarController>();
		lifeBarEnemy = GameObject.Find("VS_enemyLifeBar").GetComponent<VSLifeBarController>();

		vsSign = GameObject.Find("vsSign");
		// Hidden until EnterVSSign shows it, 1.3 seconds into the intro.
		vsSign.SetActive(false);

		volcano = GameObject.Find("VolcanoMenu");
		// Starts the self-repeating volcano loop: the first blow comes after 2 seconds, then one
		// every 10 seconds.
		StartCoroutine(VolkanoBlow(2));

		buttonPause= GameObject.Find("ButtonPause");

		vsPowerController=FindObjectOfType<VSPowerController>();
		pointsPopup=FindObjectOfType<WinTextController>();
        // Puts the fader behind the UI at 70% darkness for the intro. The time scale is reset
        // because a pause sets it to 0, and that global value would otherwise carry over from a
        // scene left while paused.
        fader = GameObject.FindGameObjectWithTag("fader").GetComponent<ScreenFaderController>();
        fader.setSortingLayer("Default");
        fader.setFade(0.70f);
        Time.timeScale = 1;

        // showTutorial parents each tutorial under this object, and changeTutorial looks it up by
        // name.
        GameObject tutObject = new GameObject("TutorialObject");
        tutObject.transform.position = new Vector3(0f, 0f, 0f);

        // A first visit runs the tutorial chain with pausing disabled. Otherwise the power
        // tutorial may be shown. The intro starts only when neither tutorial applies; otherwise
        // changeTutorial starts it once the tutorials are closed.
        if (GameManagerScript.Instance.heroGameState.vsTutorialShownFirstTime&&!isTest)
        {
            buttonPause.SetActive(false);
            changeTutorial(tutorialCounter);
            fader.fadeOutSprite();
            GameManagerScript.Instance.heroGameState.vsTutorialShownFirstTime = false;
        }
        else if (!showVsPowerTutorial())
        {
            startScene();
        }
		
    }

    /// <summary>
    /// Looks the dialog up on demand, so it works even when called before Start has filled the
    /// field.
    /// </summary>
    public GameObject GetPauseDialog()
    {
		if (pauseDialog == null)
		{
			pauseDialog = GameObject.Find("GUI").transform.Find ("PauseDialog").gameObject;
		}
        return pauseDialog;
    }


    /// <summary>
    /// All five coroutines start together. Their waits of 0.2, 0.7, 1.3, 2 and 3 seconds order the
    /// intro. They use scaled time, so a pause freezes them.
    /// </summary>
    void startScene()
    {
        StartCoroutine(EnterHero());
        StartCoroutine(EnterEnemy());
        StartCoroutine(EnterVSSign());
        StartCoroutine(PrepareFight());
        StartCoroutine(InitFight());
    }


    private void Update()
	{
		// Escape is also what the Android back button reports. The state-dependent handling lives
		// in BackAction.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			BackAction();
			return;
		}
	}

    private IEnumerator EnterHero()
	{
		yield return new WaitForSeconds (0.2f);
		heroContainer.GetComponent<Animator>().Play("HeroContainerEnter");
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.VSEnter_1);
	}

	private IEnumerator EnterEnemy()
	{
		yield return new WaitForSeconds (0.7f);
		// Enemies 4 and 5 and the final boss have their own clips. PrepareFight must pick matching
		// fight-position clips in the same order.
		if (currentEnemy == 4)
		{
			enemyContainer.GetComponent<Animator>().Play("EnemyContainerEnterBigDino");
		}
		else if (currentEnemy == 5)
		{
			enemyContainer.GetComponent<Animator>().Play("EnemyContainerEnter5");
		}
		else if (isFinalBossFight)
		{
			enemyContainer.GetComponent<Animator>().Play("EnemyContainerEnter11");
		}
		else
		{
			enemyContainer.GetComponent<Animator>().Play("EnemyContainerEnter");
		}
	}

	private IEnumerator EnterVSSign()
	{
		yield return new WaitForSeconds (1.3f);
		vsSign.SetActive(true);
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.VSSignEnter);
	}

	private IEnumerator PrepareFight()
	{
		yield return new WaitForSeconds (2f);
		topBarContainer.SendMessage("Show");
		// Marks the intro fade as lifted, which lets ResumeGame clear the fade from now on.
		isFaderHide = true;
        fader.fadeOutSprite();
		heroController.PrepareToFight();
		enemyController.PrepareToFight();
		heroContainer.GetComponent<Animator>().Play("HeroContainerFightPos");

		if (currentEnemy == 4)
		{
			enemyContainer.GetComponent<Animator>().Play("EnemyContainerFightPosBigDino");
		}
		else if (currentEnemy == 5)
		{
			enemyContainer.GetComponent<Animator>().Play("EnemyContainerFightPos5");
		}
		else if (isFinalBossFight)
		{
			enemyContainer.GetComponent<Animator>().Play("EnemyContainerFightPos11");
		}
		else
		{
			enemyContainer.GetComponent<Animator>().Play("EnemyContainerFightPos");
		}
	}

	/// <summary>
	/// At 3 seconds the life bars are synced to VSModel and the first mini-game opens.
	/// </summary>
	private IEnumerator InitFight()
	{
		yield return new WaitForSeconds (3f);
		lifeBarHero.setCurrentValue(VSModel.LIFE_HERO);
		lifeBarEnemy.setCurrentValue(VSModel.LIFE_ENEMY);
		PlayRandomGame();
	}

	private IEnumerator InitNextFight(float wait)
	{
		yield return new WaitForSeconds (wait);
		PlayRandomGame();
	}

	private IEnumerator GoToNextScene(string value, float wait=0)
	{
		yield return new WaitForSeconds (wait);
		LoadScene(value);
	}

	/// <summary>
	/// Once the VS power has been used, no more mini-games open. The hero performs the power attack
	/// instead.
	/// </summary>
	private void PlayRandomGame()
	{
		if (!isCanceledAttack)
		{
			currentGameIndex = UnityEngine.Random.Range (0, gamesArray.Length);
			gamesArray[currentGameIndex].SetActive(true);
		}
		else
		{
			heroController.VSPowerAttack();
		}
	}

	/// <summary>
	/// Only hides the bar and plays the hero's death. The end screen is opened through
	/// ShowEndScreen.
	/// </summary>
	private IEnumerator GameOver(float wait)
	{
		yield return new WaitForSeconds (wait);
        topBarContainer.SendMessage("Hide");
        heroController.Death();
	}

	/// <summary>
	/// The kill is counted and saved before the delay, so it is already stored when the enemy's
	/// death animation plays.
	/// </summary>
	private IEnumerator GameWin(float wait)
	{
        GameManagerScript.Instance.heroGameState.AddVsEnemiesKilled();
        GameManagerScript.Instance.SaveGame();
        yield return new WaitForSeconds (wait);
        topBarContainer.SendMessage("Hide");
        enemyController.Death ();
	}

    /// <summary>
    /// Freezes both characters and raises the fader to the UI layer. A win opens the win sequence.
    /// A loss on veryHard or impossible opens the low-power dialog, whose close button leads on to
    /// the resurrection dialog. Any other loss opens the resurrection dialog directly.
    /// </summary>
    public void ShowEndScreen(bool isWin)
	{
		StopCharactersAnimation();
        fader.setSortingLayer("UI");
        fader.setFade(0.75f);
        FindObjectOfType<BackgroundMenuController>().StopVolcano();

        if (isWin)
        {
            ShowWinPopup();
        }
        else if(VSDifficultLevel.VS_DIFFICULT_LVL == VSDifficultLevel.gamesDifficultLevel.veryHard || VSDifficultLevel.VS_DIFFICULT_LVL == VSDifficultLevel.gamesDifficultLevel.impossible)
        {
            ShowLowVSPowerDialogDialog();
        }
        else
        {
            ShowResurrectionDialog();
		}
	}

    void ShowResurrectionDialog()
    {
        buttonPause.SetActive(false);
        FindObjectOfType<BackgroundMenuController>().StopVolcano();
        currentGUIState = guiStates.resurrectionMenu;
        resurrectionDialog.SetActive(true);
    }

    void ShowLowVSPowerDialogDialog()
    {
        buttonPause.SetActive(false);
        FindObjectOfType<BackgroundMenuController>().StopVolcano();
        currentGUIState = guiStates.lowVSPowerMenu;
        lowVSPowerDialog.SetActive(true);
    }

    void ShowGameOverDialog()
    {
		// Hero state 5 uses the lose image, and every other state uses the lose sign. The
		// game-over popup follows 2.5 seconds later.
		if (GameManagerScript.Instance.currentHeroState == 5)
		{
			loseImg.GetComponent<SpriteRenderer>().enabled = true;
			animEndImg.Play("EndImgAnimation");
		}
		else
		{
			loseSign.GetComponent<SpriteRenderer>().enabled = true;
			animEndImg.Play("EndSignAnimation");
		}

		StartCoroutine(ShowPopup(PopupDialogs.GameOver, 2.5f));

		GameManagerScript.Instance.StopMusic();
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.VSLoss);
	}


    void ShowWinPopup()
    {
        // For hero state 5 the image comes after 1 second and the points after 0.5 seconds.
        // Otherwise the sign comes at once and the points after 1.5 seconds.
        if (GameManagerScript.Instance.currentHeroState == 5)
        {
            StartCoroutine(ShowWinImg(1));
            StartCoroutine(ShowPointsPopup(0.5f));
        }
        else
        {
            StartCoroutine(ShowWinImg(0));
            StartCoroutine(ShowPointsPopup(1.5f));
        }

        // When BOSS_VS is 0 the win returns to the runner after 2 seconds. Otherwise the win
        // dialog opens after 3.5 seconds.
        if (GameManagerScript.BOSS_VS == 0)
        {
			if (isTest)
			{
				StartCoroutine(GoToNextScene("VSScene", 2));
			}
			else
			{
                StartCoroutine(GoToNextScene("RunnerScene", 2));
            }
		}
		else
		{
			StartCoroutine(ShowPopup(PopupDialogs.Win, 3.5f));
		}
	}

	/// <summary>
	/// Replaces the music with the win sound and shows the points popup for 2 seconds.
	/// </summary>
	private IEnumerator ShowPointsPopup(float wait)
	{
		yield return new WaitForSeconds (wait);
		GameManagerScript.Instance.StopMusic();
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.VSwin);
		pointsPopup.show();
		yield return new WaitForSeconds (2f);
		pointsPopup.hide();
	}

	/// <summary>
	/// Shows the win image or sign for 2 seconds, chosen by the same hero-state rule as the loss
	/// screen.
	/// </summary>
	private IEnumerator ShowWinImg(float wait)
	{
		yield return new WaitForSeconds (wait);
		if (GameManagerScript.Instance.currentHeroState == 5)
		{
			winImg.GetComponent<SpriteRenderer>().enabled = true;
			animEndImg.Play("EndImgAnimation");
			yield return new WaitForSeconds (2f);
			winImg.GetComponent<SpriteRenderer>().enabled = false;
		}
		else
		{
			winSign.GetComponent<SpriteRenderer>().enabled = true;
			animEndImg.Play("EndSignAnimation");
			yield return new WaitForSeconds (2f);
			winSign.GetComponent<SpriteRenderer>().enabled = false;
		}
	}

	/// <summary>
	/// The hero's life is tested first, so if both lives reach 0 or below in the same exchange, the
	/// fight counts as lost.
	/// </summary>
	private bool CheckIsGameEnded()
	{
		if (VSModel.LIFE_HERO <= 0)
		{
			StartCoroutine(GameOver(1));
			return true;
		}
		else if (VSModel.LIFE_ENEMY <= 0)
		{
			StartCoroutine(GameWin(1));
			return true;
		}
		return false;
	}

	private void SetDefaultValues()
	{
	}

	/// <summary>
	/// Starts from a multiplier of 1 and adds the critical power on a critical roll. The hero deals
	/// power × effectiveness × multiplier − enemy defence. For power 10, effectiveness 1.2 and
	/// critical power 0.5 with enemy defence 2, that is 10 × 1.2 × 1.5 − 2 = 16. The enemy's hit
	/// uses (2 − 1.2) instead, so with hero defence 3 and no critical it is 10 × 0.8 − 3 = 5. The
	/// result is not clamped.
	/// </summary>
	private float CalculateDamage(bool isHeroAttacking)
	{
		float damage = 1;
		if (isHeroAttacking)
		{
			// Random.value lies in the range 0 to 1 inclusive, so a chance of 1 always produces a
			// critical and a chance of 0 almost never does.
			if (UnityEngine.Random.value <= VSModel.CRITIC_CHANCE_HERO)
			{
				damage += VSModel.CRITIC_POW_HERO;
				isCriticHit = true;
			} 
			else
			{
				isCriticHit = false;
			}
			float ret = VSModel.ATTACK_POWER_HERO * VSModel.ATTACK_EFFECTIVNESS_HERO * damage - VSModel.DEF_ENEMY;
			return ret;
		}
		else
		{
			if (UnityEngine.Random.value <= VSModel.CRITIC_CHANCE_ENEMY)
			{
				damage += VSModel.CRITIC_POW_ENEMY;
				isCriticHit = true;
			} 
			else
			{
				isCriticHit = false;
			}
			float ret = VSModel.ATTACK_POWER_HERO * (2-VSModel.ATTACK_EFFECTIVNESS_HERO) * damage - VSModel.DEF_HERO;
			return ret;
		}
	}

	/// <summary>
	/// Rolls for a miss, applies damage only on a hit, then plays the attacker's animation. On a
	/// miss CalculateDamage is skipped, so isCriticHit keeps its previous value. The popup check
	/// tests isMissHit first, so a miss still shows MISS.
	/// </summary>
	public void Attack(bool isHero)
	{
		if (isHero)
		{
            if (!isCanceledAttack)
            {
                if (!CheckIsAttackMissted(isHero))
                {
                    float damage = CalculateDamage(isHero);
                    VSModel.LIFE_ENEMY -= damage;
                }
                heroController.Attack(isCriticHit, true);
            }
            else
            {
                heroController.VSPowerAttack();
                isMissHit = false;
            }
            // isMissHit is refreshed by CheckIsAttackMissted, MissAttack, the enemy cancel branch
            // and the VS power path, which never misses.
            if (isMissHit)
			{
				ShowPopup(TextPopups.MISS);
			}
			else if (isCriticHit)
			{
				ShowPopup(TextPopups.CRITIC);
			}

		}
		else
		{
            // During a VS power attack the enemy does not strike. Setting isMissHit makes
            // GetIsMissHit report a miss to whoever asks.
            if (!isCanceledAttack)
            {
                if (!CheckIsAttackMissted(isHero))
                {
                    float damage = CalculateDamage(isHero);
                    VSModel.LIFE_HERO -= damage;
                }
                enemyController.Attack(isCriticHit, true);
            }
            else
            {
                isMissHit = true;
            }
		}
	}

    /// <summary>
    /// There is no miss roll here, so a super attack always lands, though the critical roll still
    /// applies. The super-attack popup replaces the critical popup.
    /// </summary>
    public void SuperAttack()
    {
        if (!isCanceledAttack)
        {
            float damage = CalculateDamage(true);
            VSModel.LIFE_ENEMY -= damage;

            heroController.Attack(isCriticHit, true);

            ShowPopup(TextPopups.SUPER_ATTACK);
        }
        else
        {
            heroController.VSPowerAttack();
        }

    }

    /// <summary>
    /// Forces a miss without rolling and passes on the critical flag from the last roll.
    /// </summary>
    public void MissAttack()
    {
        isMissHit = true;
        heroController.Attack(isCriticHit, true);
        ShowPopup(TextPopups.MISS);
    }

    /// <summary>
    /// Syncs both bars with the damage from the first strike, then stops if someone has died.
    /// Otherwise the other side answers: isHero true means the enemy hits back at the hero. Only
    /// the hero's answer shows popups.
    /// </summary>
    public void SecondAttack(bool isHero)
	{
        lifeBarEnemy.setCurrentValue(VSModel.LIFE_ENEMY);
        lifeBarHero.setCurrentValue(VSModel.LIFE_HERO);

        if (!CheckIsGameEnded())
		{
			if (isHero)
			{
				if (!CheckIsAttackMissted(!isHero))
				{
					float damage = CalculateDamage(!isHero);
					VSModel.LIFE_HERO -= damage;
				}
                enemyController.Attack(isCriticHit, false);
			}
			else
			{
				if (!CheckIsAttackMissted(!isHero))
				{
					float damage = CalculateDamage(!isHero);
					VSModel.LIFE_ENEMY -= damage;
				}
                heroController.Attack(isCriticHit, false);
				if (isMissHit)
				{
					ShowPopup(TextPopups.MISS);
				}
				else if (isCriticHit)
				{
					ShowPopup(TextPopups.CRITIC);
				}
			}
		}
	}

	private GameObject CreateEnemy()
    {
		// Clears any enemy already in the scene. Destroy takes effect at the end of the frame, so
		// the new instance is not affected.
		GameObject[] objects = GameObject.FindGameObjectsWithTag("Enemy");
		
		for (int i=0; i<objects.Length; i++)
			Destroy(objects[i]);
		
		// Index 4 loads "VSEnemies/VS_Enemy4". A missing prefab makes Instantiate fail here.
		GameObject enemy_inst = (GameObject)Instantiate(Resources.Load<GameObject>("VSEnemies/VS_Enemy" + GameManagerScript.CURRENT_VS_ENEMY));
		Vector3 pos = enemy_inst.transform.position;
		Vector3 scale = enemy_inst.transform.localScale;

		// Setting parent keeps the world position, so the prefab's own position and scale are
		// written back as local values relative to the container.
		enemy_inst.transform.parent = GameObject.Find ("EnemyContainer").transform;
		enemy_inst.transform.localPosition = pos;
		enemy_inst.transform.localScale = scale;

        return enemy_inst;
	}

	private GameObject CreateHero()
	{
		// Same pattern as CreateEnemy. Hero state 3 loads "HeroStates/VS_HeroState3" into
		// HeroContainer.
		GameObject hero_inst = (GameObject) Instantiate(Resources.Load<GameObject>("HeroStates/VS_HeroState" + GameManagerScript.Instance.currentHeroState));
		Vector3 pos = hero_inst.transform.position;
		Vector3 scale = hero_inst.transform.localScale;
		
		hero_inst.transform.parent = GameObject.Find("HeroContainer").transform;
		hero_inst.transform.localPosition = pos;
		hero_inst.transform.localScale = scale;

		return hero_inst;
	}

	/// <summary>
	/// After the VS power has been used, each round end turns into the power attack. Otherwise the
	/// bars are synced and, if nobody has died, the next mini-game opens 2 seconds later.
	/// </summary>
	public void NextRound()
	{
        if (isCanceledAttack)
        {
            heroController.VSPowerAttack();
        }
        else
        {
            lifeBarEnemy.setCurrentValue(VSModel.LIFE_ENEMY);
            lifeBarHero.setCurrentValue(VSModel.LIFE_HERO);

            if (!CheckIsGameEnded())
            {
                StartCoroutine(InitNextFight(2));
            }
        }
	}

	/// <summary>
	/// Ends the fight as a win whatever life the enemy had left.
	/// </summary>
	public void VSPowerAttack()
	{
		VSModel.LIFE_ENEMY = 0;
		lifeBarEnemy.setCurrentValue(VSModel.LIFE_ENEMY);
		StartCoroutine(GameWin(1));
	}

	/// <summary>
	/// The argument names the attacker and chooses whose miss chance is rolled. The result is both
	/// stored in isMissHit and returned.
	/// </summary>
	public bool CheckIsAttackMissted(bool isHero)
	{
		if (isHero)
		{
			if (UnityEngine.Random.value <= VSModel.MISS_CHANCE_HERO)
			{
				isMissHit = true;
			} 
			else
			{
				isMissHit = false;
			}
		}
		else
		{
			if (UnityEngine.Random.value <= VSModel.MISS_CHANCE_ENEMY)
			{
				isMissHit = true;
			} 
			else
			{
				isMissHit = false;
			}
		}
		return isMissHit;
	}

	private void StopCharactersAnimation()
	{
		heroController.SetAnimationSpeed(0);
		enemyController.SetAnimationSpeed(0);
	}

	/// <summary>
	/// Each run waits, blows only while no popup dialog is set, and then starts a fresh copy with a
	/// 10-second wait. The chain ends only when this object's coroutines stop.
	/// </summary>
	private IEnumerator VolkanoBlow(float wait)
	{
		yield return new WaitForSeconds(wait);
		if(POPUP_DIALOG == PopupDialogs.None)
			volcano.SendMessage("Blow");
		StartCoroutine(VolkanoBlow(10));
	}

	public override void ButtonClick(string name)
	{
		if (isGUIActive)
        {
            // These two branches match with Contains, so any button name containing these texts
            // takes them. Every other button needs an exact name.
            if (name.Contains("CloseControlsDialog"))
            {
                fader.setFade(0.75f);
                settingsDialog.SetActive(true);
            }
            else if (name.Contains("ChooseControls"))
            {
                fader.clearFade();
                settingsDialog.SetActive(false);
                // The switch dialog is created from Resources and found again by BackAction, which
                // closes it before any other back handling.
                ControlsSwitchDialog ddialog = (ControlsSwitchDialog)Instantiate(Resources.Load<ControlsSwitchDialog>("ControlsSwitchDialog"));
		    }
		    else if (name.Equals("RepeatLevel"))
		    {
                currentGUIState = guiStates.inactive;
                Time.timeScale = 1;
                GameManagerScript.Instance.ResumeOnlyMusic();
                fader.clearFade();
                // Restarting leaves the fight and loads the runner scene through RestartGame.
                RestartGame();
            }
            else if (name.Equals("MenuLevels"))
            {
                currentGUIState = guiStates.inactive;
                Time.timeScale = 1;
                buttonPause.SetActive(true);
                gameOverDialog.SetActive(false);
                pauseDialog.SetActive(false);
                winDialog.SetActive(false);
                fader.clearFade();
                GameManagerScript.IsResumedOrRessurect = false;
                // After a new dino is unlocked the player is sent to the cave. Otherwise they go
                // to the main menu.
                if (GameManagerScript.Instance.heroGameState.newDinoUnlocked)
                {
                    fader.goToNextScene("CaveScene");

                }
                else
                {
                    fader.goToNextScene("MainMenuScene");
                }
                    
            }
		    else if (name.Equals("ButtonPause"))
		    {
                // Ignored while already paused. Setting the time scale to 0 also freezes every
                // WaitForSeconds coroutine in this class.
                if (!pauseDialog.activeInHierarchy)
                {
                    currentGUIState = guiStates.pauseMenu;
                    GameManagerScript.Instance.PauseAllSounds();
                    Time.timeScale = 0;
                    buttonPause.SetActive(false);
                    pauseDialog.SetActive(true);
                    fader.setSortingLayer("UI");
                    fader.setFade(0.75f);
                }
            }
		    else if (name.Equals("ResumeGame"))
		    {
                currentGUIState = guiStates.none;
                GameManagerScript.Instance.ResumeAllSounds();
                if (isFaderHide)
                    fader.clearFade();
                Time.timeScale = 1;
                fader.setSortingLayer("Default");
                buttonPause.SetActive(true);
                pauseDialog.SetActive(false);
		    }
		    else if (name.Equals("Settings"))
		    {
                pauseDialog.SetActive(false);
                currentGUIState = guiStates.settingsDialog;
                settingsDialog.SetActive(true);
		    }
		    else if (name.Equals("OKSettings"))
		    {
                pauseDialog.SetActive(true);
                currentGUIState = guiStates.pauseMenu;
                settingsDialog.SetActive(false);
		    }
		    else if (name.Equals("NextLevel"))
		    {
                currentGUIState = guiStates.inactive;
                Time.timeScale = 1;
                GameManagerScript.IsResumedOrRessurect = false;

                GameManagerScript.Instance.vsFinalBossFightCounter = 0;


                // Level 45 ends with the outro scene. Like the other branches, it resets the
                // final-boss counter first.
                if (GameManagerScript.CurrentLevelNumber == 45)
                {
                    fader.goToNextScene("OutroGameScene");
                }
                else if (GameManagerScript.Instance.heroGameState.newDinoUnlocked)
                {
                    fader.goToNextScene("CaveScene");

                }
                else
                {
                    fader.goToNextScene("MainMenuScene");
                }
            }
            else if (name.Equals("BtnVSPower"))
		    {
                // Ignored once the power has been used, so it can fire only once per scene.
                if (!isCanceledAttack)
                {
                    UseVSPower();
                }
            }
            else if (name.Equals("BtnResDialogContinue"))
            {
                resurrectionDialog.SetActive(false);
                currentGUIState = guiStates.gameOverMenu;
                GameOverAction();
            }
            else if (name.Equals("BtnResDialogExtraLife"))
            {
                resurrectionDialog.SetActive(false);
                // An extra life reloads VSScene and starts the fight again.
                GameManagerScript.Instance.heroGameState.UseExtraLife();
                ResurrectGame();
            }
            else if (name.Equals("BtnResDialogResurrection"))
            {
				resurrectionDialog.SetActive(false);
				// The result arrives through the IAP callbacks hooked up in Start. The indicator
				// stays visible until one of them runs.
				IAP.Instance.Buy("dino.rescue");
                indicator.gameObject.SetActive(true);

            }
            else if (name.Equals("BtnResDialogGetFree"))
            {
                // The outcome comes back through the three reward-ad overrides at the end of this
                // class.
                resurrectAds.showResurect();
                resurrectionDialog.SetActive(false);
            }
            else if (name.Equals("BtnLowVSPowerDialog"))
            {
                GameManagerScript.IsResumedOrRessurect = false;
                fader.goToNextScene("CaveScene");
            }else if (name.Equals("CloseButtonTutorial"))
            {
                changeTutorial(tutorialCounter);
            }
            else if (name.Equals("BtnCloseLowVSPowerDialog"))
            {
                lowVSPowerDialog.SetActive(false);
                ShowResurrectionDialog();
            }
            else
            {
                Debug.LogError("Button " + name + " not supported.");
            }
		}
	}

    /// <summary>
    /// Runs once: only when the saved flag is unset and the hero has at least one super attack. It
    /// sets closeAfterVsTutorial, so the next close starts the fight, and saves the flag straight
    /// away.
    /// </summary>
    bool showVsPowerTutorial()
    {
        if (!GameManagerScript.Instance.heroGameState.vsPowerTutorialWasShown && GameManagerScript.Instance.heroGameState.superAttackCount > 0)
	    {
	    	closeAfterVsTutorial = true;
	    	showTutorial(4);
            GameManagerScript.Instance.heroGameState.vsPowerTutorialWasShown = true;
            GameManagerScript.Instance.SaveHero();
            return true;
	    }
        return false;
    }

    /// <summary>
    /// changeTutorial steps through indices 0 to 3 on a first visit. Index 4 is reached only
    /// through showVsPowerTutorial.
    /// </summary>
    private string[] tutorials = new string[] {"Tutorial3VSGameSpin",
    "Tutorial3VSPowerBar",
        "Tutorial3VSSlider",
        "Tutorial3VSTouchPoint",
        "Tutorial17VsPower"};

    int tutorialCounter = 0;

    GameObject tutorialOld;
    bool closeAfterVsTutorial;

    /// <summary>
    /// Start calls this with 0, and each close button moves on by one. After index 3 has been shown
    /// the counter is 4, which is not below 4, so the power tutorial gets its chance. Once that is
    /// closed or skipped, the last tutorial is removed and the intro starts.
    /// </summary>
    void changeTutorial(int tutorialCounterLocal)
    {
		if (tutorialCounterLocal < tutorials.Length - 1 && !closeAfterVsTutorial)
		{
			showTutorial(tutorialCounterLocal);
		}
		else if (!showVsPowerTutorial())
		{
			// showTutorial destroys the previous tutorial, so child 0 is the one still on screen.
			GameObject tutObject = GameObject.Find("TutorialObject").transform.GetChild(0).gameObject;
			Destroy(tutObject);
			buttonPause.SetActive(true);
			startScene();
		}
    }

    /// <summary>
    /// The counter advances here even when the power tutorial is shown at index 4.
    /// </summary>
    void showTutorial(int tutorialCounterLocal) {
		if (tutorialOld != null)
		{
			Destroy(tutorialOld);
		}

		GameObject tutorial = Instantiate(Resources.Load ("TutorialsPrefab/" + tutorials[tutorialCounterLocal]), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		tutorialOld = tutorial;
		fader.fadeOutSprite();
		tutorial.transform.parent = GameObject.Find ("TutorialObject").transform;
		tutorialCounter++;

    }

    private void RestartGame()
	{		
		GameManagerScript.IsResumedOrRessurect = false;
		fader.goToNextScene("RunnerScene");
	}

    /// <summary>
    /// Setting POPUP_DIALOG here also stops the volcano blows. In the win case, any reward overlay
    /// sits 99 units in front of the camera for 2.5 seconds. After it, either a cutscene plays, and
    /// EndCutscene shows the win dialog later, or the dialog opens at once.
    /// </summary>
    private IEnumerator ShowPopup(PopupDialogs popup, float wait)
	{
		yield return new WaitForSeconds (wait);
        isGUIActive = true;

         POPUP_DIALOG = popup;


		float levelTime = RunnerGameController.LevelWinTime(true);

		switch (popup)
		{
			case PopupDialogs.Win :

				HeroGameState heroGameState = GameManagerScript.Instance.heroGameState;
				buttonPause.SetActive(false);
                currentGUIState = guiStates.winMenu;
				// Passes true when BOSS_VS is nonzero. The returned scoreInfo is also used later
				// by EndCutscene.
				scoreInfo = heroGameState.Win(levelTime, !(GameManagerScript.BOSS_VS == 0));
				if (scoreInfo.IsAnyReward())
				{
					var reward = Instantiate(Resources.Load<WinLevelReward>("WinLevelReward")) as WinLevelReward;
					reward.transform.parent = Camera.main.transform;
					reward.transform.localPosition = Vector3.zero + Vector3.forward * 99f;
					reward.ShowReward(scoreInfo.completed, scoreInfo.perfect, scoreInfo.bestScore);
					yield return new WaitForSeconds(2.5f);
					DestroyObject(reward.gameObject);
				}

				// Every ninth level plays a chapter cutscene instead of the win dialog. Level 18
				// gives chapter 2, and the cutscene receives 3.
				if (GameManagerScript.Instance.GetCurrentLevel().LevelNumber % 9 == 0)
				{
					print("CutScene");
					int chapter = Mathf.CeilToInt((float)GameManagerScript.CurrentLevelNumber / 9);
					GameObject go = new GameObject("CutScene", typeof(Cutscene));
					go.transform.parent = Camera.main.transform;
					Cutscene cutscene = go.GetComponent<Cutscene>();
					cutscene.ShowCutscene(chapter+1);
					GameManagerScript.Instance.SaveGame();


				}
				else
				{
					winDialog.SetActive(true);
					winDialog.GetComponentInChildren<ScoreDialogScript>().ShowScore(
						heroGameState.currentScore,
						levelTime,
						heroGameState.levelMeatsCollected,
						scoreInfo.progress);
					heroGameState.MissionScore();
					GameManagerScript.Instance.SaveGame();
				}

				break;
			
			// A loss shows the score dialog with zero progress, records the death, saves, and
			// resets the final-boss counter.
			case PopupDialogs.GameOver :
				buttonPause.SetActive(false);
                currentGUIState = guiStates.gameOverMenu;
                GameOverAction();
                GameManagerScript.Instance.heroGameState.Death();
				GameManagerScript.Instance.SaveGame();

                GameManagerScript.Instance.vsFinalBossFightCounter = 0;
                break;
		}
	}


	/// <summary>
	/// Hides the previous text popup before showing the new one, so only one is visible at a time.
	/// </summary>
	private void ShowPopup(TextPopups popup)
	{
		if (currentTextPopup != null)
		{
			currentTextPopup.Hide();
		}
		switch (popup)
		{
			case TextPopups.CRITIC :
				currentTextPopup = criticPopup;
				break;
			
			case TextPopups.MISS :
				currentTextPopup = missPopup;
				break;

			case TextPopups.SUPER_ATTACK :
				currentTextPopup = superAttackPopup;
				break;
		}
		currentTextPopup.Show();
	}

	/// <summary>
	/// In test mode every load returns to VSScene. Otherwise the named scene is loaded through the
	/// fader in both branches.
	/// </summary>
	private void LoadScene(string nextScene, bool isFade = true) 
	{
		if (isFade)
		{
			if (isTest)
			{
				fader.goToNextScene("VSScene");
			}
			else
			{
				fader.goToNextScene(nextScene);
			}
		}
		else
		{
			if (isTest)
			{
				fader.goToNextScene("VSScene");
			}
			else
			{

				fader.goToNextScene(nextScene);
			}
		}
	}

	public void PlayMusic()
	{
		GameManagerScript.Instance.PlayMusic(SoundNames.VSMusic_1, true);
	}

	public bool GetIsMissHit()
	{
		return isMissHit;
	}

	/// <summary>
	/// Does nothing without stored power. Otherwise it raises the cancel flag, spends the power,
	/// and closes the active mini-game. From then on rounds, attacks and super attacks all turn
	/// into the power attack.
	/// </summary>
	private void UseVSPower()
	{
		if (vsPowerController.IsLeftVSPower())
		{
			isCanceledAttack=true;
			vsPowerController.UseVSPower();
            if (gamesArray[currentGameIndex].activeInHierarchy)
            {
                gamesArray[currentGameIndex].GetComponent<Game>().CancelGame();
            }
        }

	}

    public VSCharacterController GetHeroController()
    {
        return heroController;
    }

    /// <summary>
    /// Restores the time scale and reloads the fight scene, which gives the resurrected player a
    /// new fight.
    /// </summary>
    private void ResurrectGame()
    {
        Time.timeScale = 1;
        fader.goToNextScene("VSScene");
    }


    private void shopReady()
    {
        Debug.Log("shopReady");
    }

    /// <summary>
    /// A failed purchase hides the indicator and returns to the resurrection dialog, so the player
    /// can choose again.
    /// </summary>
    private void Failed()
    {
        Debug.LogError("Purchase failed");
        indicator.gameObject.SetActive(false);
        currentGUIState = guiStates.resurrectionMenu;
        resurrectionDialog.SetActive(true);
    }

    private void Canceled()
    {
        Debug.LogError("Purchase canceled");
        indicator.gameObject.SetActive(false);
        currentGUIState = guiStates.resurrectionMenu;
        resurrectionDialog.SetActive(true);
    }

    /// <summary>
    /// A successful purchase clears the fade and reloads the fight.
    /// </summary>
    private void Succes(IAPPurchaseEvent obj)
    {
        currentGUIState = guiStates.none;
        fader.clearFade();
        ResurrectGame();
        indicator.gameObject.SetActive(false);
    }

    /// <summary>
    /// An open controls dialog takes priority. Otherwise Escape presses the button that matches the
    /// current dialog, and in the inactive state it does nothing.
    /// </summary>
    private void BackAction()
    {
        if (FindObjectOfType<ControlsSwitchDialog>())
	    {
            FindObjectOfType<ControlsSwitchDialog>().CloseDialog();
    }
	    else
	    {
            switch (currentGUIState)
            {

                case guiStates.none: //pause menu
                    ButtonClick("ButtonPause");
                    break;

                case guiStates.inactive:
                    break;

                case guiStates.pauseMenu:

                    ButtonClick("ResumeGame");
                    break;
                case guiStates.winMenu:
                    ButtonClick("NextLevel");
                    break;

                case guiStates.settingsDialog:
                    ButtonClick("OKSettings");
                    break;
                case guiStates.gameOverMenu:
                    ButtonClick("MenuLevels");
                    break;
                case guiStates.resurrectionMenu:
                    ButtonClick("BtnResDialogContinue");
                    break;
                case guiStates.lowVSPowerMenu:
                    ButtonClick("BtnCloseLowVSPowerDialog");
                    break;
                default:
                    break;
            }
        }
	}

	#region EndScreen

    /// <summary>
    /// Shows the score with a progress of 0, because a loss makes no progress.
    /// </summary>
    private void GameOverAction()
    {
        float levelTime = RunnerGameController.LevelWinTime(true);
        gameOverDialog.SetActive(true);
        gameOverDialog.GetComponentInChildren<ScoreDialogScript>().ShowScore(
            GameManagerScript.Instance.heroGameState.currentScore,
            levelTime,
            GameManagerScript.Instance.heroGameState.levelMeatsCollected, 0);
    }

    /// <summary>
    /// Repeats the win dialog step that the cutscene branch skipped. It reads scoreInfo, so it must
    /// run after the win case of ShowPopup.
    /// </summary>
    public void EndCutscene()
    {
		float levelTime = RunnerGameController.LevelWinTime(true);		
		HeroGameState heroGameState = GameManagerScript.Instance.heroGameState;
		winDialog.SetActive(true);
		winDialog.GetComponentInChildren<ScoreDialogScript>().ShowScore(
			heroGameState.currentScore,
			levelTime,
			heroGameState.levelMeatsCollected,
			scoreInfo.progress);
		heroGameState.MissionScore();
		GameManagerScript.Instance.SaveGame();
	}

    #endregion

    /// <summary>
    /// Skipped, failed and successful ads all count towards the counter and resurrect the player
    /// alike.
    /// </summary>
    public override void RewardAdsSkipped()
    {
        GameManagerScript.Instance.resurrectAdsCounter++;
        ResurrectGame();
    }

    public override void RewardAdsFailed()
    {
        GameManagerScript.Instance.resurrectAdsCounter++;
        ResurrectGame();
    }

    public override void RewardAdsSuccess()
    {
        GameManagerScript.Instance.resurrectAdsCounter++;
        ResurrectGame();
    }
}
