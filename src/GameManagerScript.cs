/*
 * Acts as the one persistent game manager: it loads and saves settings, levels, hero state and
 * achievements through PlayerPrefsSerializer, owns every AudioSource used for effects and music,
 * and relays gameplay events to mission listeners. Awake keeps only the first instance alive
 * across scenes, then loads saved data, updates the hero state and saves again. The audio channels
 * do not exist until LoadSounds runs, either with a prefab passed in from outside or lazily from
 * PlaySoundEffect, PlayMusic and SetMusicTempo, so most Play methods need that to have happened
 * first. The two Hashtables filled there map sound names to clips and are read by every playback
 * method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Main manager script (singleton). Provides functions and variables accessible throughout the game.
/// </summary>
public class GameManagerScript : MonoBehaviour, GleyPlugins.Torvotor.INoAdsPayments
{
	/// <summary>
	/// Product id passed to IAP.Buy and compared against the purchased item id in
	/// StartNoAdsPayment.
	/// </summary>
	private const string DINO_SHOP_DISABLE_ADDS = "dino.shop.disable_adds";

	#region Public Fields

	public const string PREFAB_PATH = "GameManager";
	
	public bool Wp8TrialActive = false;
	public bool trialPopUpShowed = false;

	public static int CURRENT_VS_ENEMY = 1;

	public Settings settings;
	public GameLevels gameLevels;

    public delegate void MissionAction();

    /// <summary>
    /// Static events, so subscribers attach without holding the manager; they are raised only
    /// through the Event methods near the end of the class.
    /// </summary>
    public static event MissionAction OnEatSmallDino;
    public static event MissionAction OnMagnet;
    public static event MissionAction OnScoreBooster;
    public static event MissionAction OnFearlessKiller;
    public static event MissionAction OnUnbeatableSprinter;
    public static event MissionAction OnPowerup;

    public static event MissionAction OnRestartGame;

    #endregion

    #region Private Fields

    private float currentEffectsVolume;
    private float currentMusicVolume;
    /// <summary>
    /// Created by LoadSounds; null until then, which the lazy-loading checks in PlaySoundEffect,
    /// PlayMusic and SetMusicTempo rely on.
    /// </summary>
    private AudioSource effectsChannel;
    private AudioSource dinoChannel;
    private AudioSource musicChannel;
    private AudioSource stoneEffectChannel;
	private AudioSource immortalEffectChannel;
	/// <summary>
	/// Set to ignore AudioListener.pause, so it can still play while PauseAllSounds has paused
	/// every other source.
	/// </summary>
	private AudioSource pauseGameChannel;
	private AudioSource enemyChannel;

	private int currentPlayingClipNo;
	/// <summary>
	/// Holds the running CheckPlayingMusic coroutine so it can be stopped; the coroutine reassigns
	/// it every time it restarts itself.
	/// </summary>
	private IEnumerator playlistCheck;

	/// <summary>
	/// Key is the Sound component's Name; values are AudioClips, cast back on each lookup.
	/// </summary>
	private Hashtable AudioEffectsTable = new Hashtable();
    private Hashtable AudioMusicsTable = new Hashtable();

    #endregion

    #region Getters and Setters

	/// <summary>
	/// Set once in Awake by the first instance; later instances destroy themselves and leave it
	/// pointing at the original.
	/// </summary>
	public static GameManagerScript Instance { get; private set; }
	public static int CurrentLevelNumber;
	public static int BOSS_VS;
	public int vsFinalBossFightCounter = 0;
	public int resurrectAdsCounter = 0;
	public string previouslyLoadedScene;
	public string NextLoadedScene { get; set; }

	public Sprite[] spriteDontDestroyOnLoad;

	public AchievementData achievementsData { get; private set; }
	public MissionsManager missionsManager;

	public int currentHeroState = 1;
	public HeroGameState heroGameState;

	/// <summary>
	/// Count of stones currently asking for the rolling sound; see PlayStoneSound.
	/// </summary>
	int stoneNumber = 0;
	bool isFadeOutStoneAudio = false;

	/// <summary>
	/// Reports only whether the device has any network (carrier or LAN), not whether a particular
	/// server can be reached.
	/// </summary>
	public static bool isInternetReachable{
		get {
			if(Application.internetReachability != NetworkReachability.NotReachable)
				return true;
			else
				return false;
		}
	}
	public bool isConnectionChecked = false;
	public static bool IsResumedOrRessurect = false; 
	
	public stagesEnum openStage;
	public bool isLotteryActive;
	public bool isMediaOpened;

	public AwardKind prizeForAds;
	public DateTime timeAds;
	public bool isAdsReady = false;
	public bool soundsLoaded = false;
	public static bool isStoreLoaded;

	/// <summary>
	/// Has the EventHandler signature so it can be attached to an event; it only raises the flag.
	/// </summary>
	public void adReady(object sender, EventArgs e)
	{
		isAdsReady = true;
	}

	#endregion

	#region Cached Transform

	private Transform cameraMainTransform;
	public Transform CameraMainTransform
	{
		get
		{
			// Unity's object bool test is also false for a destroyed camera, so after a scene
			// change the main camera is looked up again.
			if(!cameraMainTransform)
			{
				cameraMainTransform = Camera.main.transform;
			}

			return cameraMainTransform;
		}
		set { cameraMainTransform = value; }
	}

	private Transform _transform;
	public Transform Transform
	{
		get
		{
			if(!_transform)
			{
				_transform = transform;
			}

			return _transform;
		}
		set { _transform = value; }
	}

	#endregion

	private IAP iap;

	public void restored(bool state )
	{
		// Only logs when the hero state marks a first start; the state argument is ignored.
		if(Instance.heroGameState.firstStart){
			Debug.Log ("Restored");
		}
	}

    #region Loading

    void Awake()
    {
		// A value of -1 leaves the frame rate at the platform default.
		Application.targetFrameRate = -1;
		Application.logMessageReceived += HandleException;

		// Runs before the singleton check, so even a duplicate manager clears PlayerPrefs when the
		// flag is on.
		if (DinoRunner.Constants.TEST_DELETE_PREFS)
		{
			PlayerPrefs.DeleteAll();
		}

		// A second manager brought in by a reloaded scene is destroyed here and returns before
		// loading or saving anything.
		if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

		// Must come after Instance is set and before the hero calls below, since LoadHero creates
		// or replaces heroGameState.
		LoadGame();

		heroGameState.ResetLevel();

		getRandomPrize();

		AddGameRuns();

		// Saves at once, so the reset level, game-run count and any defaults created during
		// loading are stored.
		SaveGame();
    }

    void LoadGame()
    {
        LoadSettings();
        LoadLevels();
        LoadHero();
        LoadAchivements();
    }

    void Update()
    {
        // Keeps the manager, and with it every AudioSource added to it, at the main camera's
        // position.
        Transform.position = CameraMainTransform.position;
    }


    public void SetSounds()
    {
        // Channels do not exist before LoadSounds, which sets this flag.
        if (!soundsLoaded)
            return;

        // The cached volumes start at 0, so a saved volume of 0 counts as unchanged and is not
        // pushed to the channels.
        if (currentEffectsVolume != settings.EffectsVolume)
        {
            currentEffectsVolume = settings.EffectsVolume;
            effectsChannel.volume = settings.EffectsVolume;
            dinoChannel.volume = settings.EffectsVolume;
            stoneEffectChannel.volume = settings.EffectsVolume;
			enemyChannel.volume = settings.EffectsVolume;

			// 3D sound objects in the scene keep their own volume, so each one is told to refresh.
			Set3DSoundObjectVolume();

        }

        if (currentMusicVolume != settings.MusicVolume)
        {
            currentMusicVolume = settings.MusicVolume;
            musicChannel.volume = settings.MusicVolume;
        }
    }

	private void Set3DSoundObjectVolume()
	{
		Volume3DSoundEffect[] volume3DSoundEffectObjects = GameObject.FindObjectsOfType<Volume3DSoundEffect>();
		foreach (Volume3DSoundEffect volume3DSoundEffect in volume3DSoundEffectObjects)
		{
			volume3DSoundEffect.UpdateSoundVolume();
		}
	}

    public void LoadSounds(GameObject sounds)
    {
		soundsLoaded = true;
        // Reparenting the sound prefab under this object is what lets GetComponentsInChildren
        // below find its Sound components.
        sounds.transform.parent = transform;
        effectsChannel = gameObject.AddComponent<AudioSource>();
        musicChannel = gameObject.AddComponent<AudioSource>();
        dinoChannel = gameObject.AddComponent<AudioSource>();
        stoneEffectChannel = gameObject.AddComponent<AudioSource>();
		enemyChannel = gameObject.AddComponent<AudioSource>();
		// The immortality and pause channels are not updated by SetSounds; they take the effects
		// volume each time they start playing.
		immortalEffectChannel = gameObject.AddComponent<AudioSource>(); 
		pauseGameChannel = gameObject.AddComponent<AudioSource>(); 
		pauseGameChannel.ignoreListenerPause = true;

		DinoRunner.Sound[] sounds2 = GetComponentsInChildren<DinoRunner.Sound>();

        foreach (DinoRunner.Sound sound in sounds2)
        {
            if (sound.SoundType == DinoRunner.SoundTypes.Effect)
            {
				// Hashtable.Add throws on a name already present, so each Sound name must be
				// unique within its table.
				AudioEffectsTable.Add(sound.Name, sound.AudioClip);
            }
            else
            {
				AudioMusicsTable.Add(sound.Name, sound.AudioClip);
            }
        }

        SetSounds();
    }

    public void LoadLevels()
    {
        GameLevels loadedGameLevels = PlayerPrefsSerializer<GameLevels>.Load("levels");

        // On a failed load the existing gameLevels, such as one set in the inspector, is kept and
        // nothing is saved.
        if (loadedGameLevels == null)
        {
            Debug.LogWarning("GameLevels not loaded");
        }
        else
        {
            this.gameLevels = loadedGameLevels;
        }
    }

    public void SaveLevels()
    {
        PlayerPrefsSerializer<GameLevels>.Save("levels", this.gameLevels);
    }

    public void LoadAchivements()
    {
        AchievementData.Serializer loadedAchievementData = PlayerPrefsSerializer<AchievementData.Serializer>.Load("achievements");

        // The AchievementData component is added once and reused by later reloads.
        if (!achievementsData)
        {
            achievementsData = gameObject.AddComponent<AchievementData>();
        }

        if (loadedAchievementData == null)
        {
            // With no saved data the structure is copied from the resource prefab and saved
            // straight away, so later loads find it.
            GameObject achievementsGameObject = Resources.Load<GameObject>("Scores/achievement_data_source");
            achievementsData.structure = achievementsGameObject.GetComponent<AchievementData>().structure;

            Debug.LogWarning("Achievements not loaded");

            SaveAchievements();
        } 
        else
        {
            achievementsData.structure = loadedAchievementData.structure;
        }
    }

    public void SaveAchievements()
    {
        PlayerPrefsSerializer<AchievementData.Serializer>.Save("achievements", new AchievementData.Serializer(achievementsData));
    }

    public void LoadHero()
    {
		HeroGameState.HeroSerializer loadedHero = PlayerPrefsSerializer<HeroGameState.HeroSerializer>.Load("hero");

        if (loadedHero == null)
        {
            // A fresh hero is not saved here; Awake's SaveGame stores it.
            this.heroGameState = new HeroGameState();

            Debug.LogWarning("HeroGameState not loaded");
        }
        else
        {
			heroGameState = loadedHero.hero;
        }
    }

    public void SaveHero()
    {
		PlayerPrefsSerializer<HeroGameState.HeroSerializer>.Save("hero", new HeroGameState.HeroSerializer(heroGameState));
    }

    public void LoadSettings()
    {
        settings = PlayerPrefsSerializer<Settings>.Load("settings");

        if (settings == null)
        {
            Debug.LogWarning("settings not loaded");
            settings = new Settings();

            SaveSettings();
        }

        // Without touch input the controls mode is forced to keyboard on every load, whatever was
        // saved.
        if (!Input.touchSupported)
        {
            settings.controlsMode = Settings.ControlsModes.Keyboard;
        }
    }

    public void SaveSettings()
    {
        PlayerPrefsSerializer<Settings>.Save("settings", this.settings);
    }

    /// <summary>
    /// Settings are not included; they are saved separately through SaveSettings.
    /// </summary>
    public void SaveGame()
    {
        SaveHero();
        SaveLevels();
        SaveAchievements();
    }
        
	#endregion
	
    #region Sounds

    public void PlaySound(DinoRunner.SoundNames soundName)
    {
        // A name that is not in the table gives a null clip.
        AudioClip playSoundClip = (AudioClip)AudioEffectsTable[soundName];
        
        effectsChannel.volume = settings.EffectsVolume;
        effectsChannel.PlayOneShot(playSoundClip);
    }

    public void PlayDinoSound(DinoRunner.SoundNames soundName)
    {
        AudioClip playSoundClip = (AudioClip)AudioEffectsTable[soundName];

        dinoChannel.volume = settings.EffectsVolume;
        dinoChannel.PlayOneShot(playSoundClip);
    }

	public void PlayEnemySound(DinoRunner.SoundNames soundName)
	{
		AudioClip playSoundClip = (AudioClip)AudioEffectsTable[soundName];
		
		enemyChannel.volume = settings.EffectsVolume;
		enemyChannel.PlayOneShot(playSoundClip);
	}

    public void PlayStoneSound(Boolean isPlay, Boolean isFade = false)
    {
        // Works as a reference count: two stones starting give 2, one stopping leaves 1 and the
        // loop keeps playing, and the second stopping reaches 0 and ends the sound.
        if (isPlay)
        {
            // A new stone cancels a running fade, so the fade coroutine does not schedule itself
            // again.
            isFadeOutStoneAudio = false;
            stoneNumber++;
        }
        else if(!isPlay && stoneNumber > 0)
        {
            stoneNumber --;
        }

        // The loop is started only when it is not already playing, so extra stones add to the
        // count without restarting the clip.
        if (stoneNumber > 0 && !stoneEffectChannel.isPlaying)
        {
            AudioClip audioClip = (AudioClip)AudioEffectsTable[DinoRunner.SoundNames.RollingStone];

            stoneEffectChannel.volume = settings.EffectsVolume;
            stoneEffectChannel.loop = true;
            stoneEffectChannel.clip = audioClip;
            stoneEffectChannel.Play();
        }
        else if(stoneNumber == 0)
        {
            // With a fade the channel is stopped later by fadeOutStoneAudio instead of straight
            // away.
            if (isFade)
            {
                isFadeOutStoneAudio = true;
                StartCoroutine(fadeOutStoneAudio());
            }
            else
            {
                stoneEffectChannel.Stop();
            }
        }
    }

	public void PlayImmortalityLoop(Boolean isPlay)
	{
		if (isPlay)
		{
			AudioClip audioClip = (AudioClip)AudioEffectsTable[DinoRunner.SoundNames.indestructibleLoop];
			
			immortalEffectChannel.volume = settings.EffectsVolume;
			immortalEffectChannel.loop = true;
			immortalEffectChannel.clip = audioClip;
			immortalEffectChannel.Play();
		}
		else
		{
		    // The stop path checks the channel, since it may be called before LoadSounds has
		    // created it.
		    if (immortalEffectChannel)
            {
                immortalEffectChannel.Stop();
		    }
		}
	}

    public void PlayHitStoneSound(DinoRunner.SoundNames soundName)
    {
        AudioClip playSoundClip = (AudioClip)AudioEffectsTable[soundName];

        dinoChannel.volume = settings.EffectsVolume;
        dinoChannel.PlayOneShot(playSoundClip);
    }

    public void PlaySoundEffect(DinoRunner.SoundNames soundName)
    {
        // The first effect played can trigger loading of the sound prefab.
        if (effectsChannel == null)
        {
            LoadSounds();
        }

        AudioClip playSoundClip = (AudioClip)AudioEffectsTable[soundName];
        
        effectsChannel.volume = settings.EffectsVolume;
        effectsChannel.PlayOneShot(playSoundClip);
    }

    private void LoadSounds()
    {
        // Instantiates the sound prefab from Resources and hands it to the public LoadSounds,
        // which parents it and builds the clip tables.
        GameObject soundPrefab = Instantiate(Resources.Load<GameObject>("Audio/Sounds"));
        Instance.LoadSounds(soundPrefab);
    }

    public void PlayPauseSoundEffect(DinoRunner.SoundNames soundName)
    {
        AudioClip playSoundClip = (AudioClip)AudioEffectsTable[soundName];

        pauseGameChannel.volume = settings.EffectsVolume;
		pauseGameChannel.ignoreListenerPause = true;
        pauseGameChannel.PlayOneShot(playSoundClip);
    }

	public void StopPauseSoundEffect()
	{
		if(pauseGameChannel != null)
		{
            pauseGameChannel.Stop();   
		}	
	}

    public void PlayRandomBloodSound()
    {
        // The integer Range excludes the upper bound, so ix is 0 to 3 and each blood sound has the
        // same chance.
        int ix = UnityEngine.Random.Range(0, 4);
        switch (ix)
        {
            case 0: PlaySoundEffect(DinoRunner.SoundNames.Blood1);
                break;
            case 1: PlaySoundEffect(DinoRunner.SoundNames.Blood2);
                break;
            case 2: PlaySoundEffect(DinoRunner.SoundNames.Blood3);
                break;
            case 3: PlaySoundEffect(DinoRunner.SoundNames.Blood4);
                break;
        }
    }

	public void PlayStoneImpactSound () {
		AudioClip playSoundClip = (AudioClip)AudioEffectsTable[DinoRunner.SoundNames.StoneImpact];

		effectsChannel.volume = settings.EffectsVolume;
		effectsChannel.PlayOneShot(playSoundClip);
	}
    
    public void Vibrate()
    {
        if (!settings.VibrationsEnabled)
        {
            return;
        }

        // Called only when vibrations are enabled in the saved settings.
        Handheld.Vibrate();
    }

    #endregion

    #region MUSIC

    public void PlayMusic(DinoRunner.SoundNames soundName, bool loop = true)
    {
        if (musicChannel == null)
        {
            LoadSounds();
        }

        // The playlist coroutine is stopped first; otherwise it would notice the channel stopping
        // later and replace this clip.
        if (playlistCheck != null) StopCoroutine(playlistCheck);
        AudioClip playMusicClip = (AudioClip)AudioMusicsTable[soundName];

        musicChannel.volume = settings.MusicVolume;
        musicChannel.loop = loop;
        musicChannel.clip = playMusicClip;
		// Restarts from the beginning even when the same clip was already playing.
		musicChannel.time = 0;

        musicChannel.Play();
    }

    public void PlayRandomStartMusic(DinoRunner.SoundNames soundName)
    {
        AudioClip playMusicClip = (AudioClip)AudioMusicsTable[soundName];

        musicChannel.volume = settings.MusicVolume;
        musicChannel.loop = true;
        musicChannel.clip = playMusicClip;
        // Starts partway into the clip at a time chosen by the constants helper for this sound
        // name.
        float startTime = DinoRunner.Constants.GetRandomSoundMarkerTime(soundName);
        musicChannel.time = startTime;

        musicChannel.Play();
    }

	public void PlayInTimeMusic(DinoRunner.SoundNames soundName, float inTime)
	{
		AudioClip playMusicClip = (AudioClip)AudioMusicsTable[soundName];
		
		musicChannel.volume = settings.MusicVolume;
		musicChannel.loop = true;
		musicChannel.clip = playMusicClip;
		float startTime = inTime;
		musicChannel.time = startTime;
		
		musicChannel.Play();
	}

    public void PlayMusicPlaylist(List<DinoRunner.SoundNames> soundNamesList, int startFrom = 0)
    {
        if (musicChannel.isPlaying)
        {
            musicChannel.Stop();
        }

        currentPlayingClipNo = startFrom;
        // A startFrom past the end falls back to the first entry.
        if (currentPlayingClipNo >= soundNamesList.Count)
        {
            currentPlayingClipNo = 0;
        }
        AudioClip playMusicClip = (AudioClip)AudioMusicsTable[soundNamesList[currentPlayingClipNo]];

        musicChannel.volume = settings.MusicVolume;
        // Looping is off so the clip ends and CheckPlayingMusic can move to the next entry.
        musicChannel.loop = false;
        musicChannel.clip = playMusicClip;

        musicChannel.Play();

        if (playlistCheck != null) StopCoroutine(playlistCheck);
        // Any earlier watcher is stopped first, so only one coroutine advances the playlist.
        StartCoroutine(playlistCheck = CheckPlayingMusic(soundNamesList));
    }

    private IEnumerator CheckPlayingMusic(List<DinoRunner.SoundNames> soundNamesList)
    {
        // Polls every 0.2 seconds. When the clip has ended, it advances to the next entry and
        // wraps to 0 after the last. The routine restarts itself each time, so it keeps running
        // until StopMusic, PlayMusic or the next playlist stops it.
        yield return new WaitForSeconds(0.2f);
        if (!musicChannel.isPlaying)
        {
            currentPlayingClipNo++;
            if (currentPlayingClipNo >= soundNamesList.Count)
            {
                currentPlayingClipNo = 0;
            }

            AudioClip playMusicClip = (AudioClip)AudioMusicsTable[soundNamesList[currentPlayingClipNo]];

            musicChannel.volume = settings.MusicVolume;
            musicChannel.loop = false;
            musicChannel.clip = playMusicClip;

            musicChannel.Play();
        }
        StartCoroutine(playlistCheck = CheckPlayingMusic(soundNamesList));
    }

    public void PauseAllSounds()
    {
        // Pauses every AudioSource except ones set to ignore listener pause, such as the pause
        // channel.
        AudioListener.pause = true;
    }

    public void ResumeAllSounds()
    {
        // Restores normal pitch first, undoing any slow-down applied through SetMusicTempo.
        SetMusicTempo(1f);
        AudioListener.pause = false;
    }

    public void StopMusic()
    {
        if (playlistCheck != null) StopCoroutine(playlistCheck);
        musicChannel.Stop(); 
    }      

    public void ResumeOnlyMusic()
    {
        SetMusicTempo(1f);
        // Stops the effect and dino channels before unpausing, so their paused sounds are dropped
        // rather than resumed along with the music.
        effectsChannel.Stop();
        dinoChannel.Stop();
        AudioListener.pause = false;
    }
    #endregion

    #region Reset Stuff

    /// <summary>
    /// Reset level state
    /// </summary>
    public void ResetGame()
    {
        // Clears the stone count and fade flag so the next level starts with no rolling stone
        // sound pending.
        stoneNumber = 0;
        isFadeOutStoneAudio = false;
    }

    public void HardResetGame()
    {
    }

    #endregion

    public bool CheckPopupTime(int day)
    {
        // Returns true when the given day differs from the stored day, meaning the popup has not
        // been shown that day.
        if (day != heroGameState.lastPopupDisplayDay) return true;
        return false;
    }

    public bool CheckPopupPlusVersionTime(int day)
    {
        if (day != heroGameState.lastPopupPlusVersionDisplayDay) return true;
        return false;
    }

    public void AddGameRuns()
    {
        // The counter stops at 5; Awake calls this once per launch, so after five launches it
        // stays at 5 until ResetGameRuns.
        if (heroGameState.gameStartsCounter < 5)
        {
            heroGameState.gameStartsCounter++;
        }
    }

    public void ResetGameRuns()
    {
        heroGameState.gameStartsCounter = 0;
    }

    private IEnumerator fadeOutStoneAudio()
    {
        // Waits one frame per step, lowering the volume by 0.1 times the frame delta each time.
        yield return null;

        if (stoneEffectChannel.volume > 0.1f)
        {
            stoneEffectChannel.volume -= 0.1f * IndependentTime.deltaTime;
            // Clearing the flag (a new stone or ResetGame) ends the chain after this step without
            // stopping the channel.
            if (isFadeOutStoneAudio)
            {
                StartCoroutine(fadeOutStoneAudio());
            }
        }
        else
        {
            // The channel is stopped once the volume is at or below 0.1.
            stoneEffectChannel.Stop();
        }
    }

    public DinoRunner.GameLevel GetCurrentLevel()
    {
        // Returns null when there are no levels.
        if (gameLevels.gameLevelsArray.Length < 1) return null;

        // CurrentLevelNumber is 1-based; a value out of range is reset to 1 in the static field
        // itself, not only for this call.
        if (CurrentLevelNumber < 1 || CurrentLevelNumber > gameLevels.gameLevelsArray.Length)
        {
            CurrentLevelNumber = 1;
        }

        return gameLevels.gameLevelsArray[CurrentLevelNumber - 1];
    }

    /// <summary>
    /// Sets the game music tempo. Mainly used for the slow down effect (eg. when the hero is hit.
    /// </summary>
    /// <param name="tempo">The tempo.</param>
    public void SetMusicTempo(float tempo)
    {
        if (musicChannel != null)
        {
            // Pitch changes both speed and pitch, so a value below 1 gives the slowed-down effect
            // on music and the three effect channels.
            musicChannel.pitch = tempo;
            effectsChannel.pitch = tempo;
            dinoChannel.pitch = tempo;
            stoneEffectChannel.pitch = tempo;
        }
        else
        {
            // When the channels do not exist yet this call only loads the sounds; the tempo is not
            // applied.
            LoadSounds();
        }
    }

    /// <summary>
    /// Initialises the missions manager.
    /// </summary>
    public void InitMissionsManager()
    {
        if (missionsManager == null)
        {
            // The MissionsManager component is added lazily the first time it is needed.
            missionsManager = gameObject.AddComponent<MissionsManager>();
        }

        missionsManager.UpdateMissions();

        // Compares the active scene by name, so the reward row is prepared only in the scene
        // called RunnerScene.
        if (Application.loadedLevelName == "RunnerScene")
        {
            missionsManager.PrepareRewardRow();
        }
    }

    public void SaveMission () {
        if (missionsManager == null) {
            missionsManager = gameObject.AddComponent<MissionsManager>();
        }

        missionsManager.SaveMission();
    }

    /// <summary>
    /// OnDestroy also runs when the application quits, and for a duplicate manager destroyed in
    /// Awake, which schedules nothing.
    /// </summary>
    void OnDestroy()
    {
        Application.logMessageReceived -= HandleException;
        if (Instance == this) pushNotification();
    }

    public int MaxUnlockedLevelNo()
    {
        // Scans from the last level down and returns the 1-based number of the highest level that
        // is not locked, e.g. 12 when entry 11 is the last unlocked one; 0 means every level is
        // locked.
        for (int i = gameLevels.gameLevelsArray.Length - 1; i >= 0; i--)
        {
            if (gameLevels.gameLevelsArray[i].LevelStatus != DinoRunner.LevelStatuses.Locked)
            {
                return i + 1;
            }
        }
        return 0;
    }

    public int MaxUnlockedHeroState()
    {
        // Every 9 unlocked levels raise the state by one, capped at 5: 0 to 8 levels give 1, 9
        // gives 2, 40 gives 4 + 1 = 5.
        return Mathf.Min(MaxUnlockedLevelNo()/9+1,5);
    }

	private void pushNotification()
	{
		long sec = 0;
		DateTime timeD = DateTime.Now;
		// Counts seconds from the start of the month using day of month, hour, minute and second;
		// e.g. day 2 at 00:00:10 gives 2·86400 + 10 = 172810.
		sec += timeD.Day*24*60*60;
		sec += timeD.Hour*60*60;
		sec += timeD.Minute*60;
		sec += timeD.Second;

		// Subtracting the stored beginTime, which uses the same scale, gives the length of the
		// session in seconds.
		long sesTime = sec-heroGameState.beginTime;
		// A session begun in the previous month counts that month's days.
		if (sesTime < 0) sesTime += DateTime.DaysInMonth(timeD.AddMonths(-1).Year, timeD.AddMonths(-1).Month)*24*60*60;
		
		// Seconds remaining of the hero's countdown once this session's time is taken off.
		long notSeconds = heroGameState.initSecondsLeft-sesTime; 

		// A notification is scheduled only if more than 6 minutes (360 s) remain.
		if(notSeconds>6*60)
		{   
			string messagePush = "Get a free prize!";
			PushNotificationsAndroid notificasion = new PushNotificationsAndroid();
			notificasion.InitPushwoosh(gameObject.name);
			// Earlier local notifications are cleared first, so only this one stays scheduled.
			notificasion.clearLocalNotifications();
			notificasion.scheduleLocalNotification(messagePush, (int)notSeconds);
		} 
	}

	public void getRandomPrize()
	{
		// ix is 0 to 9: 0 to 1 gives an extra life (20%), 2 to 3 VS power (20%), 4 to 6
		// indestructibility (30%) and 7 to 9 meat (30%).
		int ix = UnityEngine.Random.Range(0,10);
		if(ix<=1)
		{
			prizeForAds = AwardKind.Extra_Life;		
		}
		else if(ix<=3)
		{
			prizeForAds = AwardKind.VS_Power;
		}
		else if(ix<=6)
		{
			prizeForAds = AwardKind.Indestructibility;
		}
		else
		{
			prizeForAds = AwardKind.Meat;
		}
	}

	private void HandleException(string condition, string stackTrace, LogType type)
	{
		// Only exceptions and errors are written out again, with condition and stack trace
		// combined into one message.
		if(type == LogType.Exception || type == LogType.Error)
		{
			Debug.LogError ("Type: " + type + "\n" + " Condition: " + condition + "\n" + " Stack Trace: " + stackTrace);
		}
	}

    public void EventEatSmallDino () {
        // An event with no subscribers is null, so each raise is guarded.
        if (OnEatSmallDino != null) {
            OnEatSmallDino();
        }
    }

    public void EventRestartGame () {
        if (OnRestartGame != null) {
            OnRestartGame();
        }
    }

    public void EventMagnet () {
        if (OnMagnet != null) {
            OnMagnet();
        }

        // Each power-up event also raises the shared OnPowerup after its own event, so missions
        // can count power-ups of any kind.
        if (OnPowerup != null) {
            OnPowerup();
        }
    }

    public void EventScoreBooster () {
        if (OnScoreBooster != null) {
            OnScoreBooster();
        }

        if (OnPowerup != null) {
            OnPowerup();
        }
    }

    public void EventFearlessKiller () {
        if (OnFearlessKiller != null) {
            OnFearlessKiller();
        }

        if (OnPowerup != null) {
            OnPowerup();
        }
    }

    public void EventUnbeatableSprinter () {
        if (OnUnbeatableSprinter != null) {
            OnUnbeatableSprinter();
        }

        if (OnPowerup != null) {
            OnPowerup();
        }
    }


	public void StartNoAdsPayment(UnityEngine.Events.UnityAction<bool> NoAdsBuyResult)
	{
		// The IAP instance is fetched on first use and reused afterwards.
		if (iap == null)
			iap = IAP.Instance;

		iap.Buy (DINO_SHOP_DISABLE_ADDS);

		// The callbacks are static on IAP, so each call replaces whatever handlers an earlier
		// purchase attempt had set.
		IAP.OnFailed = () => {NoAdsBuyResult.Invoke(false); return;};
		IAP.OnCancelled = () =>  {NoAdsBuyResult.Invoke(false); return;};
		// Reports success only when the purchased item id matches the no-ads product; any other
		// item reports false.
		IAP.OnPurchased = (IAPPurchaseEvent iapEvent) => 
			{Debug.Log(iapEvent.ItemID); NoAdsBuyResult.Invoke(iapEvent.ItemID.Equals(DINO_SHOP_DISABLE_ADDS));return;};
	}
}
