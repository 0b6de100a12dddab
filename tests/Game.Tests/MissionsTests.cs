using System.Linq;
using DinoRunner;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static RunnerScene;

public class MissionsTests
{
    static void Touch(string tag)
    {
        RunnerScene.Touch(new GameObject(tag), tag);
    }

    // The hero bites a small dino that runs into its head.
    static void EatSmallDino()
    {
        GameObject dino = new GameObject("SmallDino", typeof(Animator), typeof(CircleCollider2D), typeof(Rigidbody2D));
        Obj(dino.transform, "GroundCheck");
        dino.AddComponent<EnemyRunnerController>();
        hero.SendMessage("setIsAttack", 1);
        GameObject head = Obj(hero.transform, "Head", typeof(CircleCollider2D));
        head.tag = "HeroHead";
        dino.SendMessage("OnTriggerEnter2D", head.GetComponent<Collider2D>());
        hero.SendMessage("setIsAttack", 0);
    }

    // A mission view's rows: each row's text of the given child ("DescriptionText", "ProgressText").
    static string[] Rows(Component view, string text)
    {
        return view.GetComponentsInChildren<MissionRow>().Select(row => row.transform.Find("Canvas/" + text).GetComponent<Text>().text).ToArray();
    }

    static Mission Saved(int id)
    {
        MissionsData saved = PlayerPrefsSerializer<MissionsData.MissionSerializer>.Load("missions").missionData;
        return saved.missionsArray.SelectMany(level => level).First(mission => mission.id == id);
    }

    [Fact]
    public void ThreeMissionsAreShownPlayAdvancesThemAndAFinishedOnePaysItsMeatAndIsSaved()
    {
        OpenLevel(1, Model.GameStates.State_Standard);
        MissionPresentView shown = Object.FindObjectOfType<MissionPresentView>();
        Assert.Equal(new[] { "Collect 50 meats", "Run 1000 meters", "Score 2000 points" }, Rows(shown, "DescriptionText"));

        // 50 pieces of meat finish the first mission: its 100 meat is paid, shown and the mission saved.
        for (int i = 0; i < 50; i++)
            Touch("BoneCollect");
        Assert.Equal(150, Hero.currentMeatsCollected);
        Assert.Equal(Mission.MissionStates.finished, Saved(1).MissionState);
        Assert.Equal("Collect 50 meats", Rows(MissionRewardRow.Instance, "DescriptionText").Single());
        float start = Hero.totalDistance;
        Run(4f);
        WinLevelReward reward = Camera.main.GetComponentsInChildren<WinLevelReward>().Single();
        Assert.Equal("100", reward.transform.Find("MissionCompleted/RewardValue").GetComponent<TypogenicText>().Text);

        // The pause dialog lists the missions with the distance run since.
        runner.ButtonClick("ButtonPause");
        MissionView list = Object.FindObjectOfType<MissionView>();
        Assert.Same(GameObject.Find("GUI/PauseDialog").transform, list.transform.parent);
        int percent = Mathf.FloorToInt((Hero.totalDistance - start) / 1000f * 100f);
        Assert.True(percent > 0);
        Assert.Equal(new[] { "Complete", "Progress: " + percent + "%", "Progress: 0%" }, Rows(list, "ProgressText"));

        // A new run puts the next mission in place of the finished one; eating a dino advances it.
        runner.ButtonClick("RepeatLevel");
        Assert.Equal(new[] { "Run 1000 meters", "Score 2000 points", "Eat 5 small dinos" }, Rows(shown, "DescriptionText"));
        EatSmallDino();
        runner.ButtonClick("ButtonPause");
        Assert.Equal("Progress: 20%", Rows(list, "ProgressText")[2]);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TimedAndNoCollisionMissionsFailWithinTheRunAndStartAgainOnARestart()
    {
        // A player who has done the first 18 missions.
        OpenLevel(1, Model.GameStates.State_Standard);
        foreach (Mission mission in game.missionsManager.MissionsModel.missionsArray.SelectMany(level => level))
            mission.MissionState = mission.id < 19 ? Mission.MissionStates.disabled : Mission.MissionStates.locked;
        game.missionsManager.UpdateMissions();
        game.SaveMission();
        OpenLevel(1, Model.GameStates.State_Standard, sameDevice: true);
        Assert.Equal(new[] { "Collect 100 meats in 90 seconds", "Run 2000 meters without a hit", "Score 5000 points" },
            Rows(Object.FindObjectOfType<MissionPresentView>(), "DescriptionText"));

        // A hit fails the no-collision mission; the timed one fails once its 90 s are over.
        Run(2f);
        Touch("Enemy");
        for (int i = 0; i < 10; i++)
            Touch("BoneCollect");
        EngineHost.RunFrames(1700); // the hero stands, so the level does not end
        runner.ButtonClick("ButtonPause");
        MissionView list = Object.FindObjectOfType<MissionView>();
        Assert.Equal(new[] { "Progress: 10%", "Fail", "Progress: 0%" }, Rows(list, "ProgressText"));
        runner.ButtonClick("ResumeGame");
        EngineHost.RunFrames(80);
        runner.ButtonClick("ButtonPause");
        Assert.Equal(new[] { "Fail", "Fail", "Progress: 0%" }, Rows(list, "ProgressText"));

        // A new run gives both another try from nothing.
        runner.ButtonClick("RepeatLevel");
        Mission[] active = game.missionsManager.MissionsModel.activeMissions.ToArray();
        Assert.All(active, mission => Assert.Equal(Mission.MissionStates.active, mission.MissionState));
        Assert.Equal(new[] { 0f, 0f }, active.Take(2).Select(mission => mission.ProgressValue));
        Assert.Empty(EngineHost.Errors);
    }
}
