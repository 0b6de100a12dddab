using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static RunnerScene;

public class ShopTests
{
    // ---- scenes, as Unity would load them (scenes are not written)

    // A new launch of a game whose saved hero the test sets: the GameManager comes from the splash
    // screen and the sounds from the loading level on the way to the given level.
    static Transform Launch(string level, Action<HeroGameState> saved)
    {
        PersistenceTests.DropGameEvents();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        EngineHost.Reset();
        HeroGameState hero = new HeroGameState();
        hero.firstStart = false;
        saved(hero);
        PlayerPrefsSerializer<HeroGameState.HeroSerializer>.Save("hero", new HeroGameState.HeroSerializer(hero));
        GameManagerScript game = Object.Instantiate(Resources.Load<GameObject>("GameManager")).GetComponent<GameManagerScript>();
        game.LoadSounds(Object.Instantiate(Resources.Load<GameObject>("Audio/Sounds")));
        EngineHost.SetLoadedLevel(level);
        GameObject scene = new GameObject(level);
        scene.SetActive(false);
        Obj(scene.transform, "Main Camera", typeof(Camera)).tag = "MainCamera";
        return scene.transform;
    }

    static Text Text(Transform parent, string name)
    {
        return Obj(parent, name, typeof(Text)).GetComponent<Text>();
    }

    // The points panel (meat counter, free-spin clock, quick-buy meat dialog) that the menu scenes share.
    static PointsManager Points(Transform parent)
    {
        GameObject go = Obj(parent, "PointsFieldsManager");
        go.SetActive(false);
        PointsManager points = go.AddComponent<PointsManager>();
        points.Points = Obj(go.transform, "Points", typeof(SpriteRenderer), typeof(ScreenRelativePosition));
        Text(Obj(points.Points.transform, "GuiText").transform, "PointsAmount");
        Obj(points.Points.transform, "Plus");
        points.SlotMachine = Obj(go.transform, "slotMachineClicked", typeof(ScreenRelativePosition));
        Transform clock = Obj(points.SlotMachine.transform, "GuiText").transform;
        Text(clock, "TimeLeft");
        Text(clock, "losCount");
        Obj(Obj(points.SlotMachine.transform, "eggPic", typeof(Animation)).transform, "free");
        Obj(points.SlotMachine.transform, "kolko", typeof(SpriteRenderer));
        Transform dialog = Obj(go.transform, "BuyMeatsDialog").transform;
        foreach (string name in new[] { "BuyMeat3kText", "BuyMeat12kText", "BuyMeat200kText" })
            Text(dialog, name);
        Obj(go.transform, "loading", typeof(SpriteRenderer), typeof(LoadingIndicator));
        go.SetActive(true);
        return points;
    }

    static HeroGameState Hero { get { return GameManagerScript.Instance.heroGameState; } }

    static HeroGameState SavedHero { get { return PlayerPrefsSerializer<HeroGameState.HeroSerializer>.Load("hero").hero; } }

    // ---- 1. the shop

    // The shop scene of a launch, after billing has filled its lists.
    static StoreController Shop(Action<HeroGameState> saved)
    {
        Transform s = Launch("ShopScene", saved);
        Obj(s, "loading", typeof(SpriteRenderer), typeof(LoadingIndicator));
        foreach (Type list in new[] { typeof(StoreList), typeof(MeatList), typeof(SocialList) })
            Obj(s, list.Name, typeof(Animator), list);
        Transform gui = Obj(s, "GUI").transform;
        foreach (string name in new[] { "storeButton", "meatButton", "socialButton" })
            Obj(gui, name, typeof(GUIManager));
        Obj(gui, "adButton");
        Points(s);
        StoreController shop = Obj(s, "ShopGUI").AddComponent<StoreController>();
        s.gameObject.SetActive(true);
        EngineHost.RunFrames(2);
        return shop;
    }

    [Fact]
    public void ShopListsTheCatalogueAndSellsForMeatOrThroughBilling()
    {
        StoreController shop = Shop(hero => hero.AddSlotMeats(3500));
        GameObject indicator = shop.transform.parent.Find("loading").gameObject;
        StoreList store = Object.FindObjectOfType<StoreList>();
        MeatList meat = Object.FindObjectOfType<MeatList>();
        SocialList social = Object.FindObjectOfType<SocialList>();
        GameObject adButton = GameObject.Find("GUI").transform.Find("adButton").gameObject;

        // One titled row per catalogue product of each tab.
        Assert.Equal(15, store.items.Count);
        Assert.Equal(7, meat.items.Count);
        Assert.Equal(5, social.items.Count);
        Assert.DoesNotContain("", store.items.Concat(meat.items).Select(i => i.transform.Find("Canvas/Title").GetComponent<Text>().text));
        Assert.False(indicator.activeSelf);

        // With their art (rows 1 high) the store's rows are laid out again, one under another.
        foreach (GameObject row in store.items) row.GetComponent<SpriteRenderer>().sprite = new Sprite();
        store.rebuildList();
        Assert.Equal(-14, store.items[14].transform.localPosition.y, 3);

        // A fast swipe up the list: it follows the finger, then coasts on after the finger lifts and
        // comes to rest within its scroll range.
        foreach (var (phase, y) in new[] { (TouchPhase.Began, -3f), (TouchPhase.Stationary, -2.5f), (TouchPhase.Stationary, -2f), (TouchPhase.Ended, -2f) })
        {
            EngineHost.SetTouches(new Touch(phase, ScreenPoint(new Vector3(0, y))));
            EngineHost.RunFrame();
        }
        Assert.Equal(1, store.transform.position.y, 3);
        EngineHost.RunFrames(5);
        Assert.True(store.transform.position.y > 2);
        EngineHost.RunFrames(120);
        Assert.InRange(store.transform.position.y, 2, 10);

        // Three indestructibilities cost 3000 meat: taken once, then too little is left.
        SingleStoreRow indestructibility = store.items.Select(i => i.GetComponent<SingleStoreRow>()).First(r => r && r.payID == "dino.shop.indestructibility");
        Assert.Equal("3000", indestructibility.itemPriceMeat);
        indestructibility.paymentMeat();
        indestructibility.paymentMeat();
        Assert.Equal(500, Hero.currentMeatsCollected);
        Assert.Equal(4, SavedHero.indestructibilityCount);

        // For money: billing is asked, answers unpaid, nothing is credited and the tab comes back.
        SingleStoreRow meat3000 = meat.items[1].GetComponent<SingleStoreRow>();
        shop.MeatPressed();
        meat3000.payment();
        Assert.True(indicator.activeSelf);
        EngineHost.RunFrame();
        Assert.Equal(500, Hero.currentMeatsCollected);
        Assert.False(indicator.activeSelf);
        Assert.Equal(GUIManager.BUTTON_STATE.HOVER, GameObject.Find("GUI/meatButton").GetComponent<GUIManager>().state);

        // No ad is loaded: the ad button stays hidden and pressing it gives nothing.
        Assert.False(adButton.activeSelf);
        shop.ViewAdPressed();
        EngineHost.RunFrames(2);
        Assert.Equal(500, Hero.currentMeatsCollected);

        // A social reward row pays 300 meat and then shows it received.
        SocialRow like = social.items[0].GetComponent<SocialRow>();
        like.buttonTriger();
        Assert.Equal(800, SavedHero.currentMeatsCollected);
        Assert.False(like.transform.Find("buy_on").gameObject.activeSelf);
        Assert.True(like.transform.Find("received").gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void RestoreAfterAReinstallGivesBackThePaidPowerUpOnly()
    {
        // This test's store account: billing keeps its receipts apart from the game's saved data.
        Environment.SetEnvironmentVariable("UNITY_PURCHASING_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        Shop(hero => { });
        UnityPurchasing.PayNextPurchase();
        foreach (string id in new[] { "dino.cave.powerups.double_jump", "dino.cave.powerups.tough_skin" })
        {
            Object.FindObjectsOfType<SingleStoreRow>().First(r => r.payID == id).payment();
            EngineHost.RunFrame();
        }
        Assert.Equal(HeroGameState.PowerUpState.unlimited, SavedHero.doubleJumpState);

        // Reinstalled, the game has no saved data; restoring (the lists behind the spinner until
        // billing answers) gives back the paid double jump, not the unpaid tough skin.
        StoreController shop = Shop(hero => { });
        Assert.Equal(HeroGameState.PowerUpState.off, SavedHero.doubleJumpState);
        shop.RestorePressed();
        Assert.False(shop.transform.parent.Find("loading").gameObject.activeSelf);
        Assert.Equal(HeroGameState.PowerUpState.unlimited, SavedHero.doubleJumpState);
        Assert.Equal(HeroGameState.PowerUpState.off, SavedHero.toughSkinState);
        Assert.Empty(EngineHost.Errors);
    }

    // ---- 3. the slot machine

    static SlotMachineController SlotMachine(Transform s)
    {
        ScreenFaderController fader = Obj(s, "ScreenFader", typeof(SpriteRenderer), typeof(ScreenFaderController)).GetComponent<ScreenFaderController>();
        fader.gameObject.tag = "fader";
        fader.fadeSprite = fader.GetComponent<SpriteRenderer>();
        GameObject root = Obj(s, "SlotMachine", typeof(AudioSource), typeof(BoxCollider2D), typeof(ScreenTap));
        root.GetComponent<BoxCollider2D>().enabled = false;
        root.GetComponent<ScreenTap>().enabled = false;
        Transform buy = Obj(root.transform, "BuyLots").transform;
        buy.gameObject.SetActive(false);
        Obj(Obj(buy, "BuyButton", typeof(BoxCollider2D), typeof(SpriteRenderer)).transform, "Text", typeof(TypogenicText));
        Obj(buy, "ErrorTable").SetActive(false);
        Points(root.transform);
        Obj(root.transform, "reminder").SetActive(false);
        Obj(root.transform, "eggs", typeof(Animator), typeof(lotteryController));
        Obj(root.transform, "SlotMachinePterodactyl", typeof(Animator), typeof(SlotMachinePterodactylController));
        Transform award = Obj(root.transform, "award", typeof(SpriteRenderer)).transform;
        Obj(award, "Picture", typeof(SpriteRenderer));
        Obj(award, "Label", typeof(TypogenicText));
        Obj(award, "Number", typeof(TypogenicText));
        SlotMachineController slot = root.AddComponent<SlotMachineController>();
        slot.awardSprite = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        s.gameObject.SetActive(true);
        EngineHost.RunFrames(10);
        return slot;
    }

    // A press and release of the mouse over a world point, the host moving the bodies meanwhile.
    static void Tap(Vector3 world)
    {
        Vector3 screen = ScreenPoint(world);
        EngineHost.SetMouse(screen, true);
        Frames(1);
        EngineHost.SetMouse(screen, false);
        Frames(1);
    }

    // Frames in which the host moves the bodies by their velocities (nothing simulates them).
    static bool Frames(int max, Func<bool> done = null)
    {
        for (int i = 0; i < max && (done == null || !done()); i++)
        {
            EngineHost.RunFrame();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * EngineHost.FrameStep);
        }
        return done == null || done();
    }

    [Fact]
    public void SlotMachineGivesAFreeSpinsPrizeOnceAndSellsSpinsThroughBilling()
    {
        SlotMachineController slot = SlotMachine(Launch("SlotMachine", hero => hero.AddLots(1)));
        Transform t = slot.transform;

        // The free spin is spent and its cooldown shows on the clock (a wall-clock second may pass).
        Assert.Equal(0, Hero.lotsCount);
        Assert.Contains(t.Find("PointsFieldsManager/slotMachineClicked/GuiText/TimeLeft").GetComponent<Text>().text, new[] { "10:00", "09:59" });
        Assert.False(t.Find("BuyLots").gameObject.activeSelf);

        // A tap stops the eggs; the pterodactyl's attack ends the draw.
        Tap(Vector3.zero);
        Assert.Equal(0f, t.Find("eggs").GetComponent<Animator>().speed);
        UnityEngine.Random.InitState(2);
        t.Find("SlotMachinePterodactyl").SendMessage("AnimatorEndAttack");
        Assert.Same(slot.awardSprite[0], t.Find("award/Picture").GetComponent<SpriteRenderer>().sprite);
        int prize = int.Parse(t.Find("award/Number").GetComponent<TypogenicText>().Text);

        // A tap just before the screen leaves by itself: the prize is credited once.
        EngineHost.RunFrames(215);
        Tap(Vector3.zero);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "LoadScene", 120));
        Assert.Equal(prize, SavedHero.currentMeatsCollected);
        Assert.Equal(600, SavedHero.initSecondsLeft);
        Assert.Equal("MainMenuScene", GameManagerScript.Instance.NextLoadedScene);

        // With no spins only the buy panel shows; billing answers unpaid: no spins.
        slot = SlotMachine(Launch("SlotMachine", hero => hero.addedLots = true));
        t = slot.transform;
        Assert.True(t.Find("BuyLots").gameObject.activeSelf);
        Assert.False(t.Find("SlotMachinePterodactyl").gameObject.activeSelf);
        Assert.Equal(0f, t.Find("eggs").GetComponent<Animator>().speed);
        // The meat dialog of the points panel, opened and closed, hands billing back to the spins.
        PointsManager points = t.Find("PointsFieldsManager").GetComponent<PointsManager>();
        points.pointsClicked();
        points.CloseBuyMeatsDialog();
        slot.ButtonClick("BuyButton");
        EngineHost.RunFrame();
        Assert.True(t.Find("BuyLots/ErrorTable").gameObject.activeSelf);
        Assert.Equal(0, Hero.lotsCount);

        // Paid, the four spins are credited and saved.
        UnityPurchasing.PayNextPurchase();
        slot.ButtonClick("BuyButton");
        EngineHost.RunFrame();
        Assert.Equal(4, SavedHero.lotsCount);
        Assert.Empty(EngineHost.Errors);
    }

    // ---- 4. the points panel

    [Fact]
    public void PointsPanelCountsTheFreeSpinDownAndSellsMeatThroughBilling()
    {
        // A 4-hour cooldown begun over 4 hours before this month began (its clock counts from the
        // day of the month) has run out: a spin is added.
        DateTime begun = DateTime.Today.AddDays(1 - DateTime.Today.Day).AddSeconds(-14401);
        Transform s = Launch("MainMenuScene", hero => { hero.initSecondsLeft = 14400; hero.beginTime = begun.Day * 86400L + (long)begun.TimeOfDay.TotalSeconds; });
        PointsManager points = Points(s);
        s.gameObject.SetActive(true);
        EngineHost.RunFrames(7);
        Text clock = GameObject.Find("slotMachineClicked/GuiText/TimeLeft").GetComponent<Text>();
        Assert.Equal("00:00", clock.text);
        Assert.Equal(1, SavedHero.lotsCount);

        // A cooldown of 200 s counts down on the clock; when its time has passed a spin is added.
        points.StartTimer(200);
        EngineHost.RunFrames(7);
        Assert.StartsWith("03:", clock.text);
        Hero.beginTime -= 200;
        EngineHost.RunFrames(14);
        Assert.Equal("00:00", clock.text);
        Assert.Equal(2, SavedHero.lotsCount);
        Assert.Equal("2", GameObject.Find("slotMachineClicked/GuiText/losCount").GetComponent<Text>().text);

        // Quick-buy meat asks billing; unpaid, no meat.
        points.ButtonClick("pointsClicked");
        EngineHost.RunFrame();
        points.ButtonClick("BuyMeat3k");
        EngineHost.RunFrames(2);
        Assert.True(IAP.IsIAPReady);
        Assert.Equal(0, Hero.currentMeatsCollected);
        Assert.Equal(PointsManager.guiStates.buyMeatsDialog, points.GetCurrentState());
        Assert.Empty(EngineHost.Errors);
    }

    // ---- 5. the pre-run power-up dialog

    static GameObject PowerUpPanel(Transform dialog, string name)
    {
        Transform panel = Obj(dialog, name).transform;
        Text(Obj(Obj(panel, "BuyForMoney").transform, "GuiText").transform, "MoneyPrice");
        Obj(panel, "GetForAds");
        Obj(panel, "BuyForMeat");
        Text(Obj(Obj(panel, "FreeYet").transform, "GuiText").transform, "UsesLeft");
        return panel.gameObject;
    }

    [Fact]
    public void PowerUpDialogSellsOneUseForAThousandMeatAndTheUnlockThroughBilling()
    {
        // A launch straight into level 7, whose tough skin the dialog offers; billing starts with the level.
        OpenLevel(7, DinoRunner.Model.GameStates.State_Standard, saved: hero => hero.AddSlotMeats(1500));
        GameManagerScript.Instance.gameLevels.gameLevelsArray[6].LevelStatus = DinoRunner.LevelStatuses.Unlocked;
        Transform dialog = GameObject.Find("GUI").transform.Find("PowerUpBuyDialoginGame");
        PowerUpBuyDialogController powerUps = dialog.GetComponent<PowerUpBuyDialogController>();
        Points(dialog);
        Obj(dialog, "InfoDialog");
        powerUps.jumpPanel = PowerUpPanel(dialog, "jumpPanel");
        powerUps.skinPanel = PowerUpPanel(dialog, "skinPanel");
        powerUps.timePanel = PowerUpPanel(dialog, "timePanel");

        // Before the run (the level repeated from the pause menu) the dialog offers the power-ups of
        // the open levels, with the store's prices: here tough skin only.
        runner.ButtonClick("ButtonPause");
        runner.ButtonClick("RepeatLevel");
        Assert.True(powerUps.skinPanel.activeSelf);
        Assert.False(powerUps.jumpPanel.activeSelf);
        Assert.Equal(string.Format("{0:C}", 1.99m), powerUps.skinPanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text);

        powerUps.ButtonClick("BuyForMeatToughSkinClick");
        EngineHost.RunFrame();
        Assert.Equal(500, Hero.currentMeatsCollected);
        Assert.Equal(1, Hero.toughSkinCount);
        Assert.Equal(HeroGameState.PowerUpState.limited, Hero.toughSkinState);
        Assert.False(powerUps.skinPanel.transform.Find("BuyForMeat").gameObject.activeSelf);
        Assert.Equal("1 USE LEFT", powerUps.skinPanel.transform.Find("FreeYet/GuiText/UsesLeft").GetComponent<Text>().text);

        // For money, unpaid: nothing changes and the dialog comes back.
        powerUps.ButtonClick("BuyForMoneyToughSkinClick");
        EngineHost.RunFrames(2);
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal(HeroGameState.PowerUpState.limited, Hero.toughSkinState);

        // Paid: tough skin for good, saved; with nothing left to offer the run starts.
        UnityPurchasing.PayNextPurchase();
        powerUps.ButtonClick("BuyForMoneyToughSkinClick");
        EngineHost.RunFrames(2);
        Assert.Equal(HeroGameState.PowerUpState.unlimited, SavedHero.toughSkinState);
        Assert.False(dialog.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    // ---- 2. the cave

    static GameObject At(Transform parent, string name, float x, float y, params Type[] components)
    {
        GameObject go = Obj(parent, name, components);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static GameObject List(Transform listObject, string view, string container, Type generator)
    {
        GameObject list = Obj(Obj(listObject, view, typeof(Animator)).transform, container, generator);
        list.tag = container;
        list.transform.localPosition = new Vector3(-20, 0, 0);
        return list;
    }

    // Opens a list panel with its button; the panel's slide-in animation then brings the rows on screen.
    static void Open(string button, GameObject list)
    {
        Tap(GameObject.Find(button).transform.position);
        list.transform.parent.position = new Vector3(20, 0, 0);
    }

    static void TapToBuyForMeat(GameObject list, int row)
    {
        Tap(list.transform.GetChild(row + 1).Find("buyMeat").position);
    }

    [Fact]
    public void CaveSellsAbilityLevelsItemsAndPowerUpsForMeatAndItsArrowsCycleTheDinos()
    {
        Transform s = Launch("CaveScene", hero =>
        {
            hero.AddSlotMeats(60000);
            hero.enableToughSkin();
        });
        GameObject camera = s.Find("Main Camera").gameObject;
        CaveCameraScript cameraScript = camera.AddComponent<CaveCameraScript>();
        camera.AddComponent<CaveManager>();
        Transform listObject = Obj(s, "ListObject", typeof(BoxCollider2D), typeof(ScrollController)).transform;
        listObject.GetComponent<BoxCollider2D>().size = new Vector2(10, 40);
        listObject.GetComponent<BoxCollider2D>().enabled = false;
        ScrollController scroll = listObject.GetComponent<ScrollController>();
        scroll.OnBuyMeatSprite = scroll.offBuyMeatSprite = scroll.OnBuySprite = scroll.offBuySprite = new Sprite();
        GameObject abilities = List(listObject, "ScrollViewAbilities", "ListContainerAbilities", typeof(AbilitiesListGenerator));
        GameObject items = List(listObject, "ScrollViewItems", "ListContainerItems", typeof(ItemsListGenerator));
        GameObject powerUps = List(listObject, "ScrollViewPowerups", "ListContainerPowerups", typeof(PowerupsListGenerator));
        Transform leftList = Obj(s, "ItemsLeftList").transform;
        foreach (string name in new[] { "Indestructibility", "VsPower", "ExtraLife" })
        {
            Transform row = Obj(leftList, "ItemsLeftRow" + name, typeof(Animator), typeof(RowLeftViewItems)).transform;
            Text(Obj(row, "CanvasText").transform, "Counter");
            Obj(row, "ItemsObject");
        }
        GUICave gui = Obj(s, "GUICave").AddComponent<GUICave>();
        Transform buttons = Obj(s, "Buttons").transform;
        foreach (string name in new[] { "abilities_btn", "items_btn", "powerups_btn", "collection_btn" })
        {
            GUIManager button = At(buttons, name, 6 + buttons.childCount, -4, typeof(BoxCollider2D), typeof(GUIManager)).GetComponent<GUIManager>();
            button.MethodToCall = name;
            button.trigger = gui.gameObject;
            Obj(button.transform, "mark");
        }
        Obj(buttons, "dino_home_btn");
        Obj(buttons, "back_btn");
        gui.guiLeftObject = At(s, "arrowLeft", -7, 0, typeof(BoxCollider2D), typeof(ButtonClickCave));
        gui.guiRightObject = At(s, "arrowRight", 7, 0, typeof(BoxCollider2D), typeof(ButtonClickCave));
        gui.popup = Obj(Obj(s, "InfoDialog").transform, "InfoDialogCave");
        cameraScript.guiCave = gui;
        cameraScript.dinos = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject dino = cameraScript.dinos[i] = At(s, "HeroStateCave" + (i + 1), i == 0 ? 0 : 20, 1, typeof(Rigidbody2D), typeof(Animator),
                typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(PlatformerController2dCave));
            Obj(Obj(dino.transform, "GroundCheck").transform, "RunDustEffect", typeof(ParticleSystem));
        }
        Obj(Obj(s, "klodka", typeof(Animator)).transform, "unlocked");
        Obj(s, "DinoTapCollider", typeof(BoxCollider2D));
        Obj(Obj(s, "PuchaseLockObject").transform, "lock", typeof(SpriteRenderer));
        Obj(Obj(s, "LoadingObject").transform, "icon");
        Obj(s, "Background", typeof(Animator));
        Obj(s, "CollectionObject");
        ScreenFaderController fader = Obj(s, "ScreenFader", typeof(SpriteRenderer), typeof(ScreenFaderController)).GetComponent<ScreenFaderController>();
        fader.fadeSprite = fader.GetComponent<SpriteRenderer>();
        Points(s);
        s.gameObject.SetActive(true);
        Frames(2);

        // The power-up owned for good is the one marked bought.
        Assert.Equal(new[] { false, false, true, false }, CaveManager.powerupsListIsBought);

        // The right arrow brings each dino in turn; only the first, of the first stage, is unlocked.
        for (int i = 1; i <= 5; i++)
        {
            Tap(gui.guiRightObject.transform.position);
            Assert.True(Frames(600, () => !cameraScript.actualHero.GetComponent<PlatformerController2dCave>().isActive));
            Assert.Equal("HeroStateCave" + (i % 5 + 1), cameraScript.actualHero.name);
            Assert.Equal(i % 5 != 0, cameraScript.actualHero.GetComponent<SpriteRenderer>().color == new Color(0f, 0f, 0f, 1f));
        }

        // Score Booster, level 0 to 1, for 200 meat.
        Open("abilities_btn", abilities);
        TapToBuyForMeat(abilities, 1);
        Assert.Equal(59800, SavedHero.currentMeatsCollected);
        Assert.Equal(1, SavedHero.scoreBoosterLevel);
        Transform booster = abilities.transform.GetChild(2);
        Assert.Equal("LV 1", booster.Find("CanvasText/LevelName").GetComponent<Text>().text);
        Assert.Equal("700", booster.Find("buyMeat/CanvasText/buyText").GetComponent<Text>().text);

        // Its money button then sells Score Booster's next level: paid, level 2.
        UnityPurchasing.PayNextPurchase();
        booster.GetComponent<RowScrollViewAbilities>().startBuyingForMoney();
        Frames(1);
        Assert.Equal(2, SavedHero.scoreBoosterLevel);
        Assert.Equal(0, SavedHero.magnetLevel);
        Assert.Equal("LV 2", booster.Find("CanvasText/LevelName").GetComponent<Text>().text);

        // The items in the cave's order; the Mega Power Pack for 13,000 meat.
        Open("items_btn", items);
        Assert.Equal(CaveManager.itemsListName, Enumerable.Range(1, 5).Select(i => items.transform.GetChild(i).Find("CanvasText/NameText").GetComponent<Text>().text));
        TapToBuyForMeat(items, 1);
        Assert.Equal(46800, SavedHero.currentMeatsCollected);
        Assert.Equal(15, SavedHero.indestructibilityCount);
        Assert.Equal("15", leftList.GetChild(0).Find("CanvasText/Counter").GetComponent<Text>().text);

        // Double Jump for 45,000 meat: owned for good, the row shows it bought.
        Open("powerups_btn", powerUps);
        TapToBuyForMeat(powerUps, 1);
        Assert.Equal(1800, SavedHero.currentMeatsCollected);
        Assert.Equal(HeroGameState.PowerUpState.unlimited, SavedHero.doubleJumpState);
        Assert.False(powerUps.transform.GetChild(2).Find("buyMeat").gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }
}
