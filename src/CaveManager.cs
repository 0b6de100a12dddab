/*
 * Runs the cave scene. On Awake it finds scene objects, copies saved hero progress from
 * GameManagerScript into the static shop tables, decides which dino forms and collection pieces
 * show as unlocked, and binds shop icons from a sprite atlas. Meat purchases go through
 * buyForMeats and the increase, update and buy methods, each of which saves the hero right away.
 * Store purchases arrive through the IAP callbacks set in Start and are passed to the rows whose
 * purchase ID matches. CollectionObject keeps one lock state per collection piece and restyles
 * itself whenever that state changes.
 */
using System;
using System.Collections;
using UnityEngine;

using DinoRunner;


/**
 * 
 * Class that manage all contents in Cave Scene.
 * 
 **/
public class CaveManager : MonoBehaviour {

    /// <summary>
    /// Ability tables are parallel: slot k of the name, description, level and icon arrays
    /// describes the same ability, so all of them must keep the same order and length.
    /// </summary>
    public static String[] abilitiesListName = {"Meat Magnet", "Score Booster", "Extra Power", "Fearless Killer",
                                                "Unbeatable Sprinter"};

    public static String[] abilitiesListDescription = {"All pieces of meat are collected automatically for the duration",
                                                        "All points are worth double for the duration",
                                                        "Dino's power increases during a VS fight",
                                                        "Dino has a possibility to eat many small dinosaurs during the duration and collect pieces of meat" +
                                                        "\nClick      to eat small dinosaurs and collect meat",
                                                        "Dino discovers a special platform without obstacles"};
    /// <summary>
    /// The starting values are only defaults; loadResources overwrites all five slots with the
    /// saved levels during Awake.
    /// </summary>
    public static int[] abilitiesListLevel = { 0,2,3,8,4};
    public static int[] abilitiesListLevelCost = { 200,700,1500,3000,5000,7000,8000,10000,00 };

    public static String[] abilitiesRoarOnOff = {"CaveScene/Abilities/abilities_icon_on","CaveScene/Abilities/mnoznik_udek_icon",
                                                 "CaveScene/Abilities/abilities_icon_on","CaveScene/Abilities/abilities_icon_off"};
    public static String[] abilitiesListIcon = { "meat_magnes","score_booster","vs_speed","fearless_killer",
                                                "unbeatable_sprinter"};

    /// <summary>
    /// Item tables are parallel by slot: 0 and 1 are the packs, and 2 to 4 are the single items
    /// whose counts come from the save.
    /// </summary>
    public static string[] itemsListName = { "Power Pack", "Mega Power Pack", "Indestructibility", "Super Attack", "Extra Life" };
    public static string[] itemsListDescription = {
        "Get three powers in one pack\nx6 Indestructibilities\nx6 Super Attack\nx2 Extra Lives",
        "Get three powers in one pack\nx15 Indestructibilities\nx15 Super Attack\nx5 Extra Lives",
        "Dino is indestructible for 8 seconds",
        "Dino will win a VS fight",
        "Dino can't lose his life during the game"
    };
    public static string[] itemsListMultiplier = { string.Empty, string.Empty, "x4", "x4", "x2" };
    /// <summary>
    /// Slots 0 and 1 are never loaded from the save, so the packs always show a count of 0.
    /// </summary>
    public static int[] itemsListCount = { 0,0, 2, 3, 5 };
    public static int[] itemsMeatCost = { 6000, 13000, 2000, 2000, 3000 };
    public static string[] itemsListIcon = { "item_reborn","item_reborn", "item_immortality", "vs_power", "item_life" };

    /// <summary>
    /// Power-up tables are parallel by slot, and slot 0 is the bundle of the other three.
    /// </summary>
    public static string[] powerupsListName = { "Power Multipack","Double Jump", "Tough Skin", "Slow Motion" };
    public static string[] powerupsListDescription = {
        "Double Jump + Tough Skin + Slow Motion + 1000 pieces of meat\nSpecial offer. You can get three extra powers forever",
        "Dino can jump twice as high\nGet Double Jump forever",
        "Dino can withstand additional damage\nGet Tough Skin forever",
        "Dino can slow down time\nGet Slow Motion forever"
    };
    public static int[] powerupsMeatCost = { 80000, 45000, 45000, 15000 };
    /// <summary>
    /// Filled by loadResources; slot 0 becomes true only when slots 1 to 3 are all true.
    /// </summary>
    public static bool[] powerupsListIsBought = new bool[4];
    public static string[] powerupsListIcon = { "tough_skin", "double_jump", "tough_skin", "slowmotion" };

    private Sprite[] sprites;

    public bool isTest;

    private static PointsManager globalPanels;

    public static CollectionObject[] collectionObjects;

    private static PlatformerController2dCave [] dinoObjects;

    /// <summary>
    /// Dino form index from 0 to 4, set by getCurrentDino. It picks how many entries of dinoObjects
    /// are unlocked.
    /// </summary>
    public static int currentDinoState;

    public static bool newDinoUnlocked = false;

    public GameObject gameManagerPrefab;

    public static CaveManager Instance { get; private set; }

    private CaveCameraScript caveCameraScript;

    [HideInInspector]
    public RowLeftViewItems Indestructibility;
    [HideInInspector]
    public RowLeftViewItems VsPower;
    [HideInInspector]
    public RowLeftViewItems ExtraLife;

    private IAP Iap;

    /// <summary>
    /// Each slot gets the atlas sprite whose name equals the icon string at the same index; it
    /// stays null if no sprite matches.
    /// </summary>
    public Sprite[] abilitiesIconSprites = new Sprite[abilitiesListName.Length];
    public Sprite[] itemsIconSprites = new Sprite[5];
    public Sprite[] powerupsIconSprites = new Sprite[4];

    /// <summary>
    /// The calls below depend on their order. findDinosOnScene must fill dinoObjects, loadResources
    /// must set newDinoUnlocked, and getCurrentDino must set currentDinoState, all before
    /// loadCollectionAndDinosStatesObject reads them.
    /// </summary>
    private void Awake() {

        caveCameraScript = FindObjectOfType<CaveCameraScript>();

        // Only the first CaveManager becomes Instance; a later one keeps running but is not
        // reachable through it.
        if (Instance == null) {
            Instance = this;
        }
        // Every later step reads GameManagerScript.Instance, so a manager is created from the
        // prefab when the scene does not have one.
        if (!GameManagerScript.Instance) {
            Instantiate(gameManagerPrefab);
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Indestructibility = GameObject.Find("ItemsLeftRowIndestructibility").GetComponent<RowLeftViewItems>();
        VsPower = GameObject.Find("ItemsLeftRowVsPower").GetComponent<RowLeftViewItems>();
        ExtraLife = GameObject.Find("ItemsLeftRowExtraLife").GetComponent<RowLeftViewItems>();

        setupSounds();
        findDinosOnScene();
        findSpritesAtlas();
        loadPanelResource();
        loadResources();
        getCurrentDino();
        loadCollectionAndDinosStatesObject();
    }

    void Start() {

        GameManagerScript.Instance.PlayMusic(SoundNames.CaveMusic_1, true);

        // The shop lists are built only once the biller reports ready, not in Start itself.
        IAP.OnBillerReady = GenerateLists;

        IAP.OnPurchased = Succes;
        IAP.OnCancelled = Canceled;
        IAP.OnFailed = Failed;

        // The callbacks are static and assigned before the instance is read, so they are already
        // in place when the biller starts.
        Iap = IAP.Instance;
    }

    public void GenerateLists()
    {
        FindObjectOfType<PowerupsListGenerator>().createPowerupsList();
        FindObjectOfType<AbilitiesListGenerator>().createAbilitiesList();
        FindObjectOfType<ItemsListGenerator>().createItemsList();
    }

    /// <summary>
    /// Records the purchase, releases the UI lock, then routes by substring of the item ID. The
    /// checks run in order, so an ID containing "powerups" never reaches the ability or item
    /// branches. Only rows under this GameObject are searched, and every row with an equal
    /// purchaseID gets buyItem.
    /// </summary>
    public void Succes(IAPPurchaseEvent e)
    {
        CaveData.PurchaseSuccesfull(e.ItemID);

        caveCameraScript.unlockUIPurchase();

        if (e.ItemID.Contains("powerups"))
        {
            var powerupsObjects = GetComponentsInChildren<RowScrollViewPowerups>();

            foreach (var powerup in powerupsObjects) {
                if (powerup.purchaseID == e.ItemID) {
                    powerup.buyItem();
                }
            }
        }
        else if (e.ItemID.Contains("abilities"))
        {
            var abilityObjects = GetComponentsInChildren<RowScrollViewAbilities>();

            foreach (var ability in abilityObjects) {
                if (ability.purchaseID == e.ItemID) {
                    ability.buyItem();
                }
            }
        }
        else if (e.ItemID.Contains("item"))
        {
            var itemObjects = GetComponentsInChildren<RowScrollViewItems>();

            foreach (var item in itemObjects) {
                if (item.purchaseID == e.ItemID) {
                    item.buyItem();
                }
            }
        }
    }

    /// <summary>
    /// Cancel and failure both release the UI lock that a purchase holds, so the shop stays usable
    /// after any outcome.
    /// </summary>
    public void Canceled()
    {
        caveCameraScript.unlockUIPurchase();
    }

    public void Failed()
    {
        caveCameraScript.unlockUIPurchase();
    }

    void setupSounds() {

        // The return value is not kept here.
        GameManagerScript.Instance.GetCurrentLevel();
    }

    /// <summary>
    /// Counts the leading run of Completed levels: a stops at the first level that is not
    /// Completed, or at the array length if all are done. The count maps to a form in steps of
    /// nine. For example, 20 completed levels give a = 20, which is 18 or more but under 27, so
    /// currentDinoState = 2.
    /// </summary>
    void getCurrentDino() {

        int a = 0;

        for (a = 0; a < GameManagerScript.Instance.gameLevels.gameLevelsArray.Length; a++)
        {
            if (GameManagerScript.Instance.gameLevels.gameLevelsArray[a].LevelStatus == LevelStatuses.Completed)
            {
                continue;
            }
            else
            {
                break;
            }
        }

        if (a < 9) // First 9 already unlocked
        {
            currentDinoState = 0;
        }
        else if (a < 18) // First bigger 
        {
            currentDinoState = 1;
        }
        else if (a < 27) // Second bigger
        {
            currentDinoState = 2;
        }
        else if (a < 36) // The same size the lastest bigger
        {
            currentDinoState = 3;
        }
        else if (a <= 45) // After company with dino
        {
            currentDinoState = 4;
        }
    }

    /// <summary>
    /// Builds both the collection display and the dino lock states. In normal mode it uses the
    /// saved data; with isTest it uses fixed states.
    /// </summary>
    void loadCollectionAndDinosStatesObject() {

        collectionObjects = GameObject.Find("CollectionObject").GetComponentsInChildren<CollectionObject>();

        if (!isTest) {

            bool newCollectionUnlockedFlag = false;
            // A value of -1 means no newly unlocked collection piece is waiting;
            // markManageCollection(false) stores the same value.
            int currentlyUnlockedCollection = GameManagerScript.Instance.heroGameState.lastCollectionObjectUnlocked;

            for (int i = 0; i < collectionObjects.Length; i ++) {

                // The flag is set if the object at the saved index reads LOCKED on any pass.
                // Passes before that index read it before its saved state is written.
                if (currentlyUnlockedCollection != -1 && collectionObjects[currentlyUnlockedCollection].state == CollectionObject.CollectionState.LOCKED)
                {
                    newCollectionUnlockedFlag = true;
                }

                GameObject.Find("CollectionObject").GetComponent<BoxCollider2D>().enabled = false;
                // The saved entry is converted to an int and cast to CollectionState, so it must
                // hold 0 or 1 to map to LOCKED or UNLOCKED.
                collectionObjects[i].state = (CollectionObject.CollectionState) Convert.ToInt32(GameManagerScript.Instance.heroGameState.collectionObject[i]);
            }

            // Unlocks forms 0 through currentDinoState. When newDinoUnlocked is set, the newest
            // form is left LOCKED. For example, a state of 2 with a new dino pending unlocks forms
            // 0 and 1 and locks form 2.
            for (int i = 0; i <= currentDinoState; i ++) {

                dinoObjects[i].stateLocked = PlatformerController2dCave.ActveStatus.UNLOCKED;

                if (i == currentDinoState && newDinoUnlocked)
                {
                    dinoObjects[i].stateLocked = PlatformerController2dCave.ActveStatus.LOCKED;
                }
            }

            if (newCollectionUnlockedFlag) {
                
                collectionObjects[currentlyUnlockedCollection].startNewCollectionUnlockedAnimation();

                markManageCollection(true);

                //Da nam som tu sprawdz czy nie nie dostalismy nowego dina w tym wypadku unikamy grania dwunch roznych fanfar jeden po drugim
                if (!newDinoUnlocked)
                    GameManagerScript.Instance.PlaySoundEffect(SoundNames.Fanfar);
            }
        }
        else {
            for (int i = 0; i < collectionObjects.Length; i ++) {

                GameObject.Find("CollectionObject").GetComponent<BoxCollider2D>().enabled = true;
                // Test mode shows the first three collection pieces as unlocked and the rest as
                // locked, whatever the save holds.
                if (i < 3)
                {
                    collectionObjects[i].state = CollectionObject.CollectionState.UNLOCKED;
                }
                else {
                    collectionObjects[i].state = CollectionObject.CollectionState.LOCKED;
                }
            }

            for (int i = 0; i < dinoObjects.Length; i++)
            {
                dinoObjects[i].stateLocked = PlatformerController2dCave.ActveStatus.UNLOCKED;
                newDinoUnlocked = false;
            }
        }
    }

    void loadPanelResource() {
        // The static field lets the static noMoney method reach the panel; it is set during Awake.
        globalPanels = GameObject.Find("PointsFieldsManager").gameObject.GetComponent<PointsManager>();
    }

    /// <summary>
    /// Copies saved levels, item counts and power-up flags into the static tables so each table
    /// slot matches the hero state.
    /// </summary>
    void loadResources() {

        HeroGameState heroGameState = GameManagerScript.Instance.heroGameState;
        abilitiesListLevel[0] = heroGameState.magnetLevel;
        abilitiesListLevel[1] = heroGameState.scoreBoosterLevel;
        abilitiesListLevel[2] = heroGameState.vsPowerLevel;
        abilitiesListLevel[3] = heroGameState.fearlessKillerLevel;
        abilitiesListLevel[4] = heroGameState.unbeatableSprinterLevel;

        itemsListCount[2] = heroGameState.indestructibilityCount;
        itemsListCount[3] = heroGameState.superAttackCount;
        itemsListCount[4] = heroGameState.extraLifeCount;

        // Index order follows powerupsListName: Double Jump, Tough Skin, Slow Motion.
        powerupsListIsBought[1] = heroGameState.doubleJumpState == HeroGameState.PowerUpState.unlimited;
        powerupsListIsBought[2] = heroGameState.toughSkinState == HeroGameState.PowerUpState.unlimited;
        powerupsListIsBought[3] = heroGameState.timeSlowState == HeroGameState.PowerUpState.unlimited;

        // The bundle counts as bought once all three parts are unlimited, even if they were bought
        // one at a time.
        if (powerupsListIsBought[1] && powerupsListIsBought[2] && powerupsListIsBought[3]) {
            powerupsListIsBought[0] = true;
        }

        newDinoUnlocked = heroGameState.newDinoUnlocked;
    }

    /// <summary>
    /// Saves only when the flag is actually set, which avoids a write when nothing changes.
    /// </summary>
    public static void setDinoUnlockedBoolToFalse() {
        if (GameManagerScript.Instance.heroGameState.newDinoUnlocked) {
            GameManagerScript.Instance.heroGameState.setNewDinoUnlocked(false);
            GameManagerScript.Instance.SaveHero();
        }
    }

    /// <summary>
    /// Index k holds form k, so the scene objects HeroStateCave1 to HeroStateCave5 must exist for
    /// both the unlock loop and getCurrentDino's range of 0 to 4.
    /// </summary>
    void findDinosOnScene() {
        dinoObjects = new PlatformerController2dCave[5];
        dinoObjects[0] = GameObject.Find("HeroStateCave1").GetComponent<PlatformerController2dCave>();
        dinoObjects[1] = GameObject.Find("HeroStateCave2").GetComponent<PlatformerController2dCave>();
        dinoObjects[2] = GameObject.Find("HeroStateCave3").GetComponent<PlatformerController2dCave>();
        dinoObjects[3] = GameObject.Find("HeroStateCave4").GetComponent<PlatformerController2dCave>();
        dinoObjects[4] = GameObject.Find("HeroStateCave5").GetComponent<PlatformerController2dCave>();
    }

    /// <summary>
    /// Scans every atlas sprite against all three icon tables. A name listed in two slots fills
    /// both slots, and if the atlas holds two sprites with one name, the later one wins.
    /// </summary>
    void findSpritesAtlas()
    {
        sprites = Resources.LoadAll<Sprite>("CaveScene/Atlas/CaveAtlasARGB");

        for (int i = 0; sprites.Length > i; i++)
        {
            for (int k = 0; k < powerupsListIcon.Length; k++)
            {
                if (sprites[i].name == powerupsListIcon[k])
                {
                    powerupsIconSprites[k] = sprites[i];
                }
            }

            for (int k = 0; k < abilitiesListIcon.Length; k++)
            {
                if (sprites[i].name == abilitiesListIcon[k])
                {
                    abilitiesIconSprites[k] = sprites[i];
                }
            }

            for (int k = 0; k < itemsListIcon.Length; k++)
            {
                if (sprites[i].name == itemsListIcon[k])
                {
                    itemsIconSprites[k] = sprites[i];
                }
            }
        }
    }

    /// <summary>
    /// The hero is saved whether or not the purchase succeeded, and the result from buyForTheMeats
    /// is passed back to the caller.
    /// </summary>
    public bool buyForMeats(int cost) {

        print("buyForMeats");
        bool value = GameManagerScript.Instance.heroGameState.buyForTheMeats(cost);
        GameManagerScript.Instance.SaveHero();

        return value;
    }

    /// <summary>
    /// Each increase method adds one level and saves at once; there is no upper bound here.
    /// </summary>
    public void increaseMeatMagnetLevel() {

        GameManagerScript.Instance.heroGameState.magnetLevel++;
        GameManagerScript.Instance.SaveHero();
    }

    public void increaseScoreBoosterLevel() {

        GameManagerScript.Instance.heroGameState.scoreBoosterLevel++;
        GameManagerScript.Instance.SaveHero();
    }

    public void increaseVSPowerLevel() {

        GameManagerScript.Instance.heroGameState.vsPowerLevel++;
        GameManagerScript.Instance.SaveHero();
    }

    public void increaseFearlessLevel() {

        GameManagerScript.Instance.heroGameState.fearlessKillerLevel++;
        GameManagerScript.Instance.SaveHero();
    }

    public void increaseUnbeatableSprinterLevel() {
        GameManagerScript.Instance.heroGameState.unbeatableSprinterLevel++;
        GameManagerScript.Instance.SaveHero();
    }

    /// <summary>
    /// The three arguments are counts for indestructibility, super attack and extra life, and each
    /// is saved separately.
    /// </summary>
    public void updateMultipackItems(int index1, int index2, int index3) {

        updateIndestructibilityItems(index1);
        updateSuperAttackItems(index2);
        updateExtraLifeItems(index3);
    }

    public void updateIndestructibilityItems(int count) {

        GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(count);
        GameManagerScript.Instance.SaveHero();
    }

    public void updateSuperAttackItems(int count) {

        GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(count);
        GameManagerScript.Instance.SaveHero();
    }

    public void updateExtraLifeItems(int count) {

        GameManagerScript.Instance.heroGameState.AddSlotExtraLife(count);
        GameManagerScript.Instance.SaveHero();
    }

    /// <summary>
    /// Grants all three parts in turn, so the hero is saved three times.
    /// </summary>
    public void buyMultipackPowerups() {

        buyDoubleJump();
        buyToughSkin();
        buySlowMotion();
    }

    public void buyDoubleJump() {

        GameManagerScript.Instance.heroGameState.enableDoubleJump();
        GameManagerScript.Instance.SaveHero();
    }

    public void buyToughSkin() {

        GameManagerScript.Instance.heroGameState.enableToughSkin();
        GameManagerScript.Instance.SaveHero();
    }

    public void buySlowMotion() {

        GameManagerScript.Instance.heroGameState.enableTimeSlow();
        GameManagerScript.Instance.SaveHero();
    }



    /// <summary>
    /// Shows a marker on each ability row that has not reached max and is affordable with the
    /// current meat, then shows the button badge if any row was marked. Rows are read from children
    /// 1 to 5, so child 0 of the container is not treated as a row.
    /// </summary>
    public void markManageAbilities() {
        GameObject markManageGO = GameObject.Find("abilities_btn").transform.GetChild(0).gameObject;

        GameObject abilitiesListScroll = (GameObject)GameObject.Find("ListContainerAbilities").gameObject;

        bool flagShow = false;

        for (int i = 1; i <= abilitiesListName.Length; i++) {

            RowScrollViewAbilities slot = (RowScrollViewAbilities)abilitiesListScroll.gameObject.transform.GetChild(i).GetComponent<RowScrollViewAbilities>();
            GameObject goMarker = slot.transform.Find("WykrzyknikObject").gameObject.transform.GetChild(0).gameObject;
            
            if(!slot.reachedMax){
                if (GameManagerScript.Instance.heroGameState.currentMeatsCollected >= slot.CostMeat) {
                    goMarker.SetActive(true);
                    flagShow = true;
                }
                else {
                    goMarker.SetActive(false);
                }
            }
            else {
                goMarker.SetActive(false);
            }
        }

        if (flagShow) {
            markManageGO.SetActive(true);
        }
        else {
            markManageGO.SetActive(false);
        }
    }

    /// <summary>
    /// Hiding the badge also resets the saved collection count to -1 and saves, which clears the
    /// pending unlock.
    /// </summary>
    public static void markManageCollection(bool show) {

        GameObject markManageGO = GameObject.Find("collection_btn").transform.GetChild(0).gameObject;

        if (show) {
            markManageGO.SetActive(true);
        }
        else {
            markManageGO.SetActive(false);
            GameManagerScript.Instance.heroGameState.setCollectionCount(-1);
            GameManagerScript.Instance.SaveHero();
        }
    }

    /// <summary>
    /// Depends on globalPanels having been set in Awake.
    /// </summary>
    public static void noMoney() {
        globalPanels.tooFewMeat();
    }
}

public class CollectionObject : MonoBehaviour {

    public enum CollectionState {
        LOCKED,
        UNLOCKED,
    };

    public CollectionState currentState;

    /// <summary>
    /// Writing the state also restyles the piece: LOCKED gives normal scale and a dark,
    /// half-transparent tint, while UNLOCKED enlarges the piece to 1.5 and gives it a full tint.
    /// </summary>
    public CollectionState state {

        get {return currentState;}

        set {

            currentState = value;

            if (currentState == CollectionState.LOCKED)
            {
                Vector2 previousScale = this.gameObject.transform.localScale;
                this.gameObject.transform.localScale = new Vector2(1.0f, 1.0f);
                this.gameObject.GetComponent<SpriteRenderer>().color = new Color(0.1f, 0.1f, 0.1f, 0.6f);
            }
            else
            {
                Vector2 previousScale = this.gameObject.transform.localScale;
                this.gameObject.transform.localScale = new Vector2(1.5f, 1.5f);
                this.gameObject.GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 1f);
            }
        }
    }

    /// <summary>
    /// The particle is placed next to this piece under the same parent and is removed after three
    /// seconds by the coroutine.
    /// </summary>
    public void startNewCollectionUnlockedAnimation() {

        GameObject collectablesUnlockedAnimation = (GameObject)Instantiate(Resources.Load("CaveScene/Collection/ParticleCollection"));

        collectablesUnlockedAnimation.transform.parent = transform.parent;
        collectablesUnlockedAnimation.transform.position = transform.position;

        StartCoroutine(destroyParticle(collectablesUnlockedAnimation));

    }

    IEnumerator destroyParticle(GameObject particle) {

        yield return new WaitForSeconds(3);

        Destroy(particle);
    }

    /// <summary>
    /// Writes the field directly, so the scale and tint from the setter are left unchanged.
    /// </summary>
    void Start() {

        currentState = CollectionState.LOCKED;
    }
}
