using System;
using System.Reflection;
using Torvotor.Api.Installer;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RewardsTests
{
    // The main menu's rewards corner as Unity would load it: the daily reward button and the
    // pooled popups the rewards show.
    static void BuildMenu(string level)
    {
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        ObjectPool pool = new GameObject("ObjectPool").AddComponent<ObjectPool>();
        pool.startupPools = Array.ConvertAll(new[] { "RewardMeatInfo", "RewardCrystalInfo" }, name =>
        {
            GameObject popup = new GameObject(name, typeof(RewardMeatInfo));
            popup.transform.SetParent(prefabs.transform);
            Transform prize = new GameObject("crystal_prize").transform;
            prize.SetParent(popup.transform);
            new GameObject("NoTitleText", typeof(TypogenicText)).transform.SetParent(prize);
            new GameObject("NoTextShadow", typeof(TypogenicText)).transform.SetParent(prize);
            return new ObjectPool.StartupPool { prefab = popup };
        });
        NewRewards rewards = new GameObject("NewRewards").AddComponent<NewRewards>();
        rewards.DailyReward = new GameObject("DailyReward");
        rewards.DailyReward.transform.SetParent(rewards.transform);
    }

    static string Shown(string popup)
    {
        return GameObject.Find(popup + "(Clone)/crystal_prize/NoTitleText").GetComponent<TypogenicText>().Text;
    }

    [Fact]
    public void TheDailyRewardIsGivenOnceADayAndAPartnerAppReportedInstalledPaysItsMeatOnce()
    {
        // A launch (a new process: the installer knows no app yet) that opens the main menu.
        typeof(AppInstaller).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        GameManagerScript game = PersistenceTests.FirstLaunch();
        game.LoadSounds(Object.Instantiate(Resources.Load<GameObject>("Audio/Sounds")));
        EngineHost.SetLoadedLevel("MainMenuScene");
        BuildMenu("MainMenuScene");
        EngineHost.LevelLoaded += BuildMenu;
        EngineHost.RunFrame();

        NewRewards rewards = Object.FindObjectOfType<NewRewards>();
        Assert.True(rewards.DailyReward.activeSelf);
        rewards.DailyRewardClick();
        Assert.False(rewards.DailyReward.activeSelf);
        Assert.Equal("1", Shown("RewardCrystalInfo"));
        // A partner's store page opened from the menu: the app counts as installed and pays.
        rewards.DownloadPackage(new AppInfo("com.partner.game", 300));
        Assert.Equal("market://details?id=com.partner.game", Assert.Single(EngineHost.OpenedUrls));
        Assert.Equal("300", Shown("RewardMeatInfo"));
        Assert.Equal(300, game.heroGameState.currentMeatsCollected);

        // Back in the menu the same day: no daily reward; that app pays no more, another pays once.
        Application.LoadLevel("MainMenuScene");
        EngineHost.RunFrames(2);
        rewards = Object.FindObjectOfType<NewRewards>();
        Assert.False(rewards.DailyReward.activeSelf);
        rewards.DownloadPackage(new AppInfo("com.partner.game", 300));
        rewards.DownloadPackage(new AppInfo("com.partner.other", 200));
        HeroGameState saved = PlayerPrefsSerializer<HeroGameState.HeroSerializer>.Load("hero").hero;
        Assert.Equal(500, saved.currentMeatsCollected);
        Assert.Equal(1, saved.DiamondsCount);
        Assert.Empty(EngineHost.Errors);
    }
}
