/*
 * Drives the shop screen and the in-app purchase flow. StoreController finds its lists, tab
 * animators, tab buttons and ad button by scene name in Awake, then registers IAP callbacks in
 * Start. It switches between the store, meat and social tabs, and the handler delegate remembers
 * the last tab so that a purchase, restore, failure, cancellation or rewarded ad can re-open it
 * after the lists were hidden. StoreData is a static catalogue: it filters the IAP product catalog
 * into store and meat lists by fixed id sets and fills display rows with counts and meat prices
 * per id. Its Done method grants the bought goods to the hero state and saves the hero.
 */
using DinoRunner;
using DinoRunner.CustomSystem.MissionSystem;
using Torvotor.Payment;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreController : GUIController
{
    private Header header;
    public LoadingIndicator indicator;

    private IAP shop;
    /// <summary>
    /// Holds the tab method shown last; StorePressed, MeatPressed and SocialPressed each assign
    /// themselves here, and Awake seeds it with StorePressed so Start can call it.
    /// </summary>
    private LastButtonDelegate handler;

    private StoreList store;
    private Animator storeAnimator;
    private MeatList meat;
    private Animator meatAnimator;
    private MeatList social;
    private Animator socialAnimator;

    private GUIManager storeButton;
    private GUIManager meatButton;
    private GUIManager socialButton;

    private RewardAds ads;
    private GameObject adsButton;


    /// <summary>
    /// Cleared by BackPressed so later Escape presses do nothing once the change to the main menu
    /// has started.
    /// </summary>
    bool isGUIActive = true;

    // Use this for initialization
    private void Awake()
    {
        Instance = this;

        //initialize game bundle
        if (!GameManagerScript.Instance)
        {
            // Creates the game manager when the shop scene is entered without one, since the rest
            // of Awake and StoreData use GameManagerScript.Instance.
            Instantiate(GameManagerPrefab);
        }

        header = FindObjectOfType<Header>();
        if (header)
        {
            header.title = "Shop";
        }
        indicator = FindObjectOfType<LoadingIndicator>();
        store = FindObjectOfType<StoreList>();
        meat = FindObjectOfType<MeatList>();

        // These lookups depend on fixed GameObject names and paths; GameObject.Find returns null
        // for a missing or inactive object, and the GetComponent call on it would then throw.
        storeAnimator = GameObject.Find("StoreList").GetComponent<Animator>();
        meatAnimator = GameObject.Find("MeatList").GetComponent<Animator>();
        socialAnimator = GameObject.Find("SocialList").GetComponent<Animator>();

        storeButton = GameObject.Find("GUI/storeButton").GetComponent<GUIManager>();
        meatButton = GameObject.Find("GUI/meatButton").GetComponent<GUIManager>();
        socialButton = GameObject.Find("GUI/socialButton").GetComponent<GUIManager>();

        // Reached through Transform.Find on the GUI object because that also finds inactive
        // children, which GameObject.Find does not.
        adsButton = GameObject.Find("GUI").transform.Find("adButton").gameObject;

        handler = StorePressed;
        ads = RewardAds.instance;
        // The button is handed to RewardAds and hidden before RewardAds checks whether a menu ad
        // is ready.
        ads.iconObject = adsButton;
        ads.iconObject.SetActive(false);
        ads.CheckIsMenuAdsReady();
        GameManagerScript.Instance.InitMissionsManager();
    }

    private void Start()
    {
        // IAP reports its results through these static callbacks, so this routes the biller-ready,
        // purchase, restore, cancel and failure events here; they are set in Start, after Awake
        // has found the lists and indicator that the handlers use.
        IAP.OnBillerReady = CreateShop;
        IAP.OnPurchased = Success;
        IAP.OnTransactionsRestored = Restored;
        IAP.OnCancelled = Canceled;
        IAP.OnFailed = Failed;

        shop = IAP.Instance;
        // Opens the store tab on entry, because Awake set handler to StorePressed; this call also
        // plays the click sound.
        handler();
    }

    private void Update()
    {
        // On Android the back button arrives as KeyCode.Escape, so both inputs lead to the main
        // menu.
        if (Input.GetKeyUp(KeyCode.Escape) && isGUIActive)
        {
            BackPressed();
            return;
        }
    }

    #region GUI Button Events

    public void RestorePressed()
    {
        GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
        // All three lists stay hidden during the restore; the Restored callback later hides the
        // indicator and re-opens the last tab through handler.
        storeAnimator.SetBool("show", false);
        meatAnimator.SetBool("show", false);
        socialAnimator.SetBool("show", false);

        indicator.gameObject.SetActive(true);

        IAP.Instance.RestoreTransactions();
    }

    private void CreateShop()
    {
        // Runs when IAP reports the biller ready; the store and meat rows are built then from the
        // StoreData lists, which read IAP's catalog, while the social list is not filled here.
        store.triggerShop();
        meat.triggerShop();
        indicator.gameObject.SetActive(false);
    }

    private void Success(IAPPurchaseEvent e)
    {
        string id = e.ItemID;

        // The goods are granted and saved first. For non-consumable products, every on-screen
        // single or pack row with the same pay id is then marked bought, while consumables leave
        // the rows unchanged.
        StoreData.Done(id);
        if (e.ProductType == ProductType.NonConsumable)
        {
            SingleStoreRow[] singleStoreRow = FindObjectsOfType<SingleStoreRow>();
            foreach (SingleStoreRow row in singleStoreRow)
            {
                if (row.payID == id)
                {
                    row.itemBought = true;
                }
            }
            PackStoreRow[] packStoreRow = FindObjectsOfType<PackStoreRow>();
            foreach (PackStoreRow item in packStoreRow)
            {
                if (item.payID == id)
                {
                    item.itemBought = true;
                }
            }
        }
        indicator.gameObject.SetActive(false);
        handler();
    }

    private void Restored(bool state)
    {
        // A false state only shows the error dialog; a true state re-applies owned goods from IAP
        // purchase counts through StoreData.Restore.
        if (!state)
        {
            ErrorDialogScript.ShowErrorDialog();
        }
        else
        {
            StoreData.Restore();
            List<ProductCatalogItem> restoredItems = new List<ProductCatalogItem>();
            foreach (var unibillitem in restoredItems)
            {
                SingleStoreRow[] singleStoreRow = FindObjectsOfType<SingleStoreRow>();
                foreach (SingleStoreRow row in singleStoreRow)
                {
                    if (row.payID == unibillitem.id)
                    {
                        row.itemBought = true;
                    }
                }
                PackStoreRow[] packStoreRow = FindObjectsOfType<PackStoreRow>();
                foreach (PackStoreRow row in packStoreRow)
                {
                    if (row.payID == unibillitem.id)
                    {
                        row.itemBought = true;
                    }
                }
            }
        }
        // Both outcomes hide the indicator and re-open the last tab, matching the Success, Failed
        // and Canceled paths.
        indicator.gameObject.SetActive(false);
        handler();
    }

    public void Failed()
    {
        print("StoreController.cs Failed()");
        indicator.gameObject.SetActive(false);
        handler();
    }

    public void Canceled()
    {
        print("StoreController.cs Canceled()");
        indicator.gameObject.SetActive(false);
        handler();
    }

    public void BackPressed()
    {
        isGUIActive = false;
        // FindObjectOfType returns null when no ScreenFaderController is in the scene, so the
        // scene change needs one to be present.
        FindObjectOfType<ScreenFaderController>().goToNextScene("MainMenuScene");
        GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
    }

    public void VersionPlusCheckIt()
    {
        Application.OpenURL("market://details?id=pl.torvotor.dinothebeastplus");
    }

    public void StorePressed()
    {
        // Shows only the store list, marks its button HOVER and the others NORMAL, and stores
        // itself in handler so later callbacks return here; MeatPressed and SocialPressed follow
        // the same pattern for their own tabs.
        storeAnimator.SetBool("show", true);

        meatAnimator.SetBool("show", false);
        socialAnimator.SetBool("show", false);

        meatButton.state = GUIManager.BUTTON_STATE.NORMAL;
        storeButton.state = GUIManager.BUTTON_STATE.HOVER;
        socialButton.state = GUIManager.BUTTON_STATE.NORMAL;

        GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
        handler = StorePressed;
    }
    public override void RewardAdsSuccess()
    {
        // The delay runs as a coroutine on this MonoBehaviour, so it stops if the object is
        // destroyed or deactivated before it ends.
        StartCoroutine(RewardAdsSuccessCoroutine());
    }


    public IEnumerator RewardAdsSuccessCoroutine()
    {
        // WaitForSeconds counts scaled time, so the 1.2-second wait stretches or stalls with
        // Time.timeScale before the last tab re-opens.
        yield return new WaitForSeconds(1.2f);
        handler();

    }
    public void SocialPressed()
    {
        storeAnimator.SetBool("show", false);

        meatAnimator.SetBool("show", false);
        socialAnimator.SetBool("show", true);

        meatButton.state = GUIManager.BUTTON_STATE.NORMAL;
        storeButton.state = GUIManager.BUTTON_STATE.NORMAL;
        socialButton.state = GUIManager.BUTTON_STATE.HOVER;

        GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
        handler = SocialPressed;
    }
    public void MeatPressed()
    {
        storeAnimator.SetBool("show", false);

        meatAnimator.SetBool("show", true);
        socialAnimator.SetBool("show", false);

        storeButton.state = GUIManager.BUTTON_STATE.NORMAL;
        meatButton.state = GUIManager.BUTTON_STATE.HOVER;
        socialButton.state = GUIManager.BUTTON_STATE.NORMAL;

        GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
        handler = MeatPressed;
    }

    public void ViewAdPressed()
    {
        // Hides every list before the rewarded ad; the lists come back only when handler is called
        // again, for example from RewardAdsSuccess.
        storeAnimator.SetBool("show", false);
        meatAnimator.SetBool("show", false);
        socialAnimator.SetBool("show", false);

        RewardAds.instance.Show();
    }

    #endregion


    public override void ButtonClick(string name)
    {

    }

    /// <summary>
    /// Shared signature of the three tab methods, so any one of them can be stored in handler and
    /// replayed.
    /// </summary>
    private delegate void LastButtonDelegate();

}

public static class StoreData
{
    public static List<ShopItem> ShopList
    {
        get
        {
            // Built once on first access from IAP's full product catalog, keeping only ids listed
            // in storeIds; the list is then cached for the rest of the run, and its order follows
            // the catalog, not storeIds.
            if (shopList == null)
            {
                shopList = new List<ShopItem>();
                foreach (var item in IAP.Instance.AllProductCatalogItems)
                {
                    if (isAllowedInStore(item.id))
                    {
                        shopList.Add(new ShopItem(item));
                    }
                }
            }
            return shopList;
        }
    }
    public static List<ShopItem> MeatList
    {
        get
        {
            // Same build-once-and-cache scheme as ShopList, filtered by meatIds.
            if (meatList == null)
            {
                meatList = new List<ShopItem>();
                foreach (var item in IAP.Instance.AllProductCatalogItems)
                {
                    if (isAllowedInMeat(item.id))
                    {
                        meatList.Add(new ShopItem(item));
                    }
                }
            }
            return meatList;
        }
    }

    static string[] storeIds
    {
        get
        {
            // Each get allocates a new array; ids are compared exactly, so a catalog id that
            // differs in case or spelling is left out of the list.
            return new string[] { "dino.shop.pack.starterpack", "dino.shop.pack.mediumpack", "dino.shop.pack.megapack", "dino.cave.item.powerspack", "dino.cave.item.megapowerspack", "dino.cave.powerups.double_jump",
                                 "dino.cave.powerups.tough_skin", "dino.cave.powerups.slowmotion", "dino.shop.disable_adds", "dino.shop.indestructibility", "dino.shop.vspower",
                                 "dino.shop.extralife", "dino.shop.skiplevel", "dino.shop.surprisepack", "dino.shop.additional_lives"};
        }
    }
    static string[] meatIds
    {
        get
        {
            return new string[] { "dino.shop.meat1000", "dino.shop.meat3000", "dino.shop.meat12000", "dino.shop.meat25000", "dino.shop.meat55000", "dino.shop.meat200000", "dino.shop.meat600000" };
        }
    }

    static List<ShopItem> shopList;
    static List<ProductCatalogItem> shopListUnibill;
    static List<ShopItem> meatList;
    static Dictionary<string, int> zx;
    static Dictionary<string, int> zy;

    /// <summary>
    /// Fills a single-item row: the display text and pay id come from the IAP item, and the switch
    /// sets the units granted, the BUY_ITEM kind and the meat price as a string. Permanent
    /// power-ups are flagged bought when the hero's state is unlimited; this method only sets that
    /// flag to true and never clears it. Unknown ids fall to the default: count 0, MEAT kind and
    /// meat price "0".
    /// </summary>
    public static void GetItemDetalis(SingleStoreRow singleRow, ShopItem item)
    {
        singleRow.itemTitle = item.Name;
        singleRow.itemPrice = item.LocalizedPriceString;
        singleRow.payID = item.Id;
        singleRow.itemDescription = item.Description;

        switch (item.Id)
        {
            case "dino.cave.powerups.double_jump":
                if (GameManagerScript.Instance.heroGameState.doubleJumpState == HeroGameState.PowerUpState.unlimited)
                { singleRow.itemBought = true; }
                singleRow.itemCount = 0;
                singleRow.itemType = BUY_ITEM.DOUBLE_JUMP;
                singleRow.itemPriceMeat = "85000";
                break;
            case "dino.cave.powerups.tough_skin":
                if (GameManagerScript.Instance.heroGameState.toughSkinState == HeroGameState.PowerUpState.unlimited)
                { singleRow.itemBought = true; }
                singleRow.itemCount = 0;
                singleRow.itemType = BUY_ITEM.TOUGH_SKIN;
                singleRow.itemPriceMeat = "85000";
                break;
            case "dino.cave.powerups.slowmotion":
                if (GameManagerScript.Instance.heroGameState.timeSlowState == HeroGameState.PowerUpState.unlimited)
                { singleRow.itemBought = true; }

                singleRow.itemCount = 0;
                singleRow.itemType = BUY_ITEM.SLOW_MONTION;
                singleRow.itemPriceMeat = "35000";
                break;
            case "dino.shop.disable_adds":
                singleRow.itemCount = 0;
                singleRow.itemType = BUY_ITEM.ADVERTISEMENT;
                singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.indestructibility":
                singleRow.itemCount = 4;
                singleRow.itemType = BUY_ITEM.IMMORTALITY;
                singleRow.itemPriceMeat = "3000";
                break;
            case "dino.shop.vspower":
                singleRow.itemCount = 4;
                singleRow.itemType = BUY_ITEM.POWER;
                singleRow.itemPriceMeat = "3000";
                break;
            case "dino.shop.extralife":
                singleRow.itemCount = 2;
                singleRow.itemType = BUY_ITEM.LIFE;
                singleRow.itemPriceMeat = "4000";
                break;
            case "dino.shop.skiplevel":
                singleRow.itemCount = 1;
                singleRow.itemType = BUY_ITEM.LEVEL;
                singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.surprisepack":
                singleRow.itemCount = 4;
                singleRow.itemType = BUY_ITEM.MACHINE;
                singleRow.itemPriceMeat = "2000";
                break;
            case "dino.shop.additional_lives":
                singleRow.itemCount = 2;
                singleRow.itemType = BUY_ITEM.ADDITIONALLIFE;
                singleRow.itemPriceMeat = "30000";
                break;
            case "dino.shop.meat1000":
                singleRow.itemCount = 1000;
                singleRow.itemType = BUY_ITEM.MEAT;
                singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.meat3000":
                singleRow.itemCount = 3000;
                singleRow.itemType = BUY_ITEM.MEAT;
                singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.meat12000":
                singleRow.itemCount = 12000;
                singleRow.itemType = BUY_ITEM.MEAT;
                singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.meat25000":
                singleRow.itemCount = 25000;
                singleRow.itemType = BUY_ITEM.MEAT;
                singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.meat55000":
                singleRow.itemCount = 55000;
                singleRow.itemType = BUY_ITEM.MEAT;
                singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.meat200000":
                singleRow.itemCount = 200000;
                singleRow.itemType = BUY_ITEM.MEAT;
                singleRow.itemPriceMeat = "0";
                break;
            case "dino.shop.meat600000":
                singleRow.itemCount = 600000;
                singleRow.itemType = BUY_ITEM.MEAT;
                singleRow.itemPriceMeat = "0";
                break;
            default:
                singleRow.itemCount = 0;
                singleRow.itemType = BUY_ITEM.MEAT;
                singleRow.itemPriceMeat = "0";
                break;
        }
    }

    /// <summary>
    /// Fills a pack row with the same name, price and pay id as single rows, plus the pack
    /// contents. The starterpack row, for example, shows 2000 meat, 4 immortality, 4 VS power and 2
    /// extra lives, the same amounts Done grants. There is no default case, so an unlisted id keeps
    /// the prefab's values.
    /// </summary>
    public static void GetPackDetalis(PackStoreRow packRow, ShopItem item)
    {
        packRow.itemTitle = item.Name;
        packRow.itemPrice = item.LocalizedPriceString;
        packRow.payID = item.Id;

        switch (item.Id)
        {
            case "dino.shop.pack.starterpack":
                packRow.itemPriceMeat = "0";
                packRow.meat = 2000;
                packRow.immortality = 4;
                packRow.VSPower = 4;
                packRow.extraLife = 2;
                break;
            case "dino.shop.pack.mediumpack":
                packRow.itemPriceMeat = "0";
                packRow.meat = 8000;
                packRow.immortality = 12;
                packRow.VSPower = 12;
                packRow.extraLife = 4;
                break;
            case "dino.shop.pack.megapack":
                packRow.itemPriceMeat = "0";
                packRow.meat = 40000;
                packRow.immortality = 17;
                packRow.VSPower = 17;
                packRow.extraLife = 8;
                break;
            case "dino.cave.item.powerspack":
                packRow.itemPriceMeat = "12000";
                packRow.meat = 0;
                packRow.immortality = 6;
                packRow.VSPower = 6;
                packRow.extraLife = 2;
                break;
            case "dino.cave.item.megapowerspack":
                packRow.itemPriceMeat = "26000";
                packRow.meat = 0;
                packRow.immortality = 15;
                packRow.VSPower = 15;
                packRow.extraLife = 5;
                break;
            // Sets only the three power-up fields; meat, immortality, VSPower and extraLife keep
            // whatever the prefab holds.
            case "dino.cave.powerups.power_multipack":
                packRow.itemPriceMeat = "150000";
                packRow.tough_skin = 1;
                packRow.slow_motion = 1;
                packRow.double_jump = 1;
                break;
        }
    }

    /// <summary>
    /// Returns without buying when no game manager exists; otherwise the result arrives later
    /// through the IAP callbacks that StoreController registers.
    /// </summary>
    public static void Buy(string itemId)
    {
        if (!GameManagerScript.Instance)
        {
            return;
        }

        IAP.Instance.Buy(itemId);
    }

    /// <summary>
    /// Re-applies owned goods from IAP purchase counts and saves the hero once at the end. Ad
    /// removal both clears the hero flag and disables the ad manager. Additional lives add 2
    /// initial life points only when the purchase count is exactly 1.
    /// </summary>
    public static void Restore()
    {
        if ((IAP.GetPurchaseCount("dino.cave.powerups.double_jump")) > 0)
        {
            GameManagerScript.Instance.heroGameState.enableDoubleJump();
        }
        if ((IAP.GetPurchaseCount("dino.cave.powerups.tough_skin")) > 0)
        {
            GameManagerScript.Instance.heroGameState.enableToughSkin();
        }
        if ((IAP.GetPurchaseCount("dino.cave.powerups.slowmotion")) > 0)
        {
            GameManagerScript.Instance.heroGameState.enableTimeSlow();
        }
        if ((IAP.GetPurchaseCount("dino.shop.disable_adds")) > 0)
        {
            GameManagerScript.Instance.heroGameState.isAdvertisementAllowed = false;
            GleyPlugins.Torvotor.AdsManager.Instance.DisableAds();
        }
        if ((IAP.GetPurchaseCount("dino.shop.additional_lives")) == 1)
        {
            GameManagerScript.Instance.heroGameState.addInitialLifePoint(2);
        }
        GameManagerScript.Instance.SaveHero();
    }

    /// <summary>
    /// Spends meat through the hero state and then grants the item through Done, the same as a real
    /// purchase, including the save; Done is called unconditionally after buyForTheMeats. For
    /// example, BuyItemByMeat(4000, "dino.shop.extralife") calls buyForTheMeats(4000) and then
    /// AddSlotExtraLife(2).
    /// </summary>
    public static void BuyItemByMeat(int meat, string itemId)
    {
        if (!GameManagerScript.Instance)
        {
            return;
        }

        GameManagerScript.Instance.heroGameState.buyForTheMeats(meat);
        Done(itemId);
    }

    /// <summary>
    /// Maps a product id to its rewards on the hero state and then saves the hero; an id with no
    /// case grants nothing, but the save still runs. The pack amounts match GetPackDetalis, and
    /// dino.shop.vspower, for example, adds 4 to the super-attack slot, matching its itemCount.
    /// </summary>
    public static void Done(string itemId)
    {
        switch (itemId)
        {
            case "dino.shop.disable_adds":
                GameManagerScript.Instance.heroGameState.disableAdvertisement();
                break;

            case "dino.shop.pack.starterpack":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(2000);
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(4);
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(4);
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(2);
                break;

            case "dino.shop.pack.mediumpack":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(8000);
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(12);
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(12);
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(4);
                break;

            case "dino.shop.pack.megapack":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(40000);
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(17);
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(17);
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(8);
                break;

            case "dino.cave.item.powerspack":
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(6);
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(6);
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(2);
                break;

            case "dino.cave.item.megapowerspack":
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(15);
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(15);
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(5);
                break;

            // Unlocks all three permanent power-ups at once, using the same calls the three single
            // power-up ids make.
            case "dino.cave.powerups.power_multipack":
                GameManagerScript.Instance.heroGameState.enableToughSkin();
                GameManagerScript.Instance.heroGameState.enableDoubleJump();
                GameManagerScript.Instance.heroGameState.enableTimeSlow();
                break;
            // cave items
            case "dino.shop.indestructibility":
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(4);
                break;

            case "dino.shop.vspower":
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(4);
                break;

            case "dino.shop.extralife":
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(2);
                break;

            case "dino.shop.surprisepack":
                GameManagerScript.Instance.heroGameState.AddLots(4);
                break;

            case "dino.shop.additional_lives":
                GameManagerScript.Instance.heroGameState.addInitialLifePoint(2);
                break;
            case "dino.cave.powerups.double_jump":
                GameManagerScript.Instance.heroGameState.enableDoubleJump();
                break;

            case "dino.cave.powerups.tough_skin":
                GameManagerScript.Instance.heroGameState.enableToughSkin();
                break;

            case "dino.cave.powerups.slowmotion":
                GameManagerScript.Instance.heroGameState.enableTimeSlow();
                break;

            case "dino.shop.meat1000":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(1000);
                break;

            case "dino.shop.meat3000":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(3000);
                break;

            case "dino.shop.meat12000":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(12000);
                break;

            case "dino.shop.meat25000":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(25000);
                break;

            case "dino.shop.meat55000":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(55000);
                break;

            case "dino.shop.meat200000":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(200000);
                break;

            case "dino.shop.meat600000":
                GameManagerScript.Instance.heroGameState.AddSlotMeats(600000);
                break;

        }
        GameManagerScript.Instance.SaveHero();
    }

    /// <summary>
    /// Linear exact-match search of a freshly built storeIds array; null or any unlisted id gives
    /// false.
    /// </summary>
    private static bool isAllowedInStore(string id)
    {
        foreach (var item in storeIds)
        {
            if (id == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The same check, run against meatIds.
    /// </summary>
    private static bool isAllowedInMeat(string id)
    {
        foreach (var item in meatIds)
        {
            if (id == item)
            {
                return true;
            }
        }
        return false;
    }
}
