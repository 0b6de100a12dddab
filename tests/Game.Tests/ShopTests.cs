using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ShopTests : IDisposable
{
    // Launches in one process share the game's static events, to which every GameManager's
    // missions manager subscribes: the handlers of finished launches are dropped.
    public void Dispose()
    {
        DropStaticHandlers();
    }

    static void DropStaticHandlers()
    {
        foreach (Type type in new[] { typeof(HeroGameState), typeof(GameManagerScript) })
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                    field.SetValue(null, null);
    }

    // ---- scenes, as Unity would load them (scenes are not written)

    // A new launch of a game whose saved hero the test sets: the GameManager comes from the splash
    // screen and the sounds from the loading level on the way to the given level.
    static Transform Launch(string level, Action<HeroGameState> saved)
    {
        DropStaticHandlers();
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

    static GameObject Obj(Transform parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        foreach (Type t in components) go.AddComponent(t);
        return go;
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

    [Fact]
    public void ShopListsTheCatalogueAndSellsForMeatOrThroughBilling()
    {
        Transform s = Launch("ShopScene", hero => hero.AddSlotMeats(3500));
        GameObject indicator = Obj(s, "loading", typeof(SpriteRenderer), typeof(LoadingIndicator));
        StoreList store = Obj(s, "StoreList", typeof(Animator), typeof(StoreList)).GetComponent<StoreList>();
        MeatList meat = Obj(s, "MeatList", typeof(Animator), typeof(MeatList)).GetComponent<MeatList>();
        SocialList social = Obj(s, "SocialList", typeof(Animator), typeof(SocialList)).GetComponent<SocialList>();
        Transform gui = Obj(s, "GUI").transform;
        foreach (string name in new[] { "storeButton", "meatButton", "socialButton" })
            Obj(gui, name, typeof(GUIManager));
        GameObject adButton = Obj(gui, "adButton");
        Points(s);
        StoreController shop = Obj(s, "ShopGUI").AddComponent<StoreController>();
        s.gameObject.SetActive(true);
        EngineHost.RunFrames(2);

        // One row per catalogue product of each tab.
        Assert.Equal(15, store.items.Count);
        Assert.Equal(7, meat.items.Count);
        Assert.Equal(5, social.items.Count);
        Assert.False(indicator.activeSelf);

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
        Assert.Equal(500, Hero.currentMeatsCollected);
        Assert.False(indicator.activeSelf);
        Assert.Equal(GUIManager.BUTTON_STATE.HOVER, GameObject.Find("GUI/meatButton").GetComponent<GUIManager>().state);

        // Restoring purchases hides the lists behind the spinner until billing answers.
        shop.RestorePressed();
        Assert.False(indicator.activeSelf);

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

    static void Tap()
    {
        EngineHost.SetMouse(Vector3.zero, true);
        EngineHost.RunFrame();
        EngineHost.SetMouse(Vector3.zero, false);
        EngineHost.RunFrame();
    }

    [Fact]
    public void SlotMachineGivesAFreeSpinsPrizeOnceAndSellsSpinsThroughBilling()
    {
        SlotMachineController slot = SlotMachine(Launch("SlotMachine", hero => hero.AddLots(1)));
        Transform t = slot.transform;

        // The free spin is spent and its cooldown shows on the clock.
        Assert.Equal(0, Hero.lotsCount);
        Assert.Equal("10:00", t.Find("PointsFieldsManager/slotMachineClicked/GuiText/TimeLeft").GetComponent<Text>().text);
        Assert.False(t.Find("BuyLots").gameObject.activeSelf);

        // A tap stops the eggs; the pterodactyl's attack ends the draw.
        Tap();
        Assert.Equal(0f, t.Find("eggs").GetComponent<Animator>().speed);
        UnityEngine.Random.InitState(2);
        t.Find("SlotMachinePterodactyl").SendMessage("AnimatorEndAttack");
        Assert.Same(slot.awardSprite[0], t.Find("award/Picture").GetComponent<SpriteRenderer>().sprite);
        int prize = int.Parse(t.Find("award/Number").GetComponent<TypogenicText>().Text);

        // A tap just before the screen leaves by itself: the prize is credited once.
        EngineHost.RunFrames(215);
        Tap();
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
        slot.ButtonClick("BuyButton");
        Assert.True(t.Find("BuyLots/ErrorTable").gameObject.activeSelf);
        Assert.Equal(0, Hero.lotsCount);

        // Paid, the four spins are credited and saved.
        UnityPurchasing.PayNextPurchase();
        slot.ButtonClick("BuyButton");
        Assert.Equal(4, SavedHero.lotsCount);
        Assert.Empty(EngineHost.Errors);
    }
}
