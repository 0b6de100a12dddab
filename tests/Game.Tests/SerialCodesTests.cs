/*
 * Redeems serial codes against a local code server and checks what the hero is credited. xUnit
 * builds a fresh instance for each test, so the constructor starts a server on a free loopback
 * port, points SERIAL_CODES_URL at it and builds a SerialCodes dialog whose Message text starts as
 * "waiting"; Dispose stops the server and clears the variable. Redeem sends a code and runs frames
 * until that text changes, which is how the tests know the reply arrived.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SerialCodeServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SerialCodesTests : IDisposable
{
    readonly CodeServer server;
    readonly SerialCodes codes;
    readonly Text message;

    public SerialCodesTests()
    {
        PersistenceTests.FirstLaunch();
        // Binding to port 0 lets the operating system pick a free port; the listener is stopped at
        // once so the server can take that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new CodeServer(port, Path.Combine(AppContext.BaseDirectory, "codes.json"));
        server.Start();
        Environment.SetEnvironmentVariable("SERIAL_CODES_URL", "http://127.0.0.1:" + port + "/");

        codes = new GameObject("SerialCodes").AddComponent<SerialCodes>();
        GameObject canvas = new GameObject("Canvas");
        canvas.transform.SetParent(codes.transform);
        message = new GameObject("Message", typeof(Text)).GetComponent<Text>();
        message.transform.SetParent(canvas.transform);
        // This is the marker Redeem waits on; any reply overwrites it.
        message.text = "waiting";
    }

    public void Dispose()
    {
        server.Stop();
        Environment.SetEnvironmentVariable("SERIAL_CODES_URL", null);
    }

    void Redeem(string code)
    {
        codes.CheckCodeRequest(code);
        // The wait is capped at 500 frames with 10 ms sleeps, about five seconds, so a server that
        // never answers ends the wait instead of hanging the test.
        for (int i = 0; i < 500 && message.text == "waiting"; i++)
        {
            EngineHost.RunFrame();
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void AListedCodeCreditsTheHeroSavesItAndClosesTheDialog()
    {
        HeroGameState hero = GameManagerScript.Instance.heroGameState;
        int meats = hero.totalMeatsCollected;

        Redeem("DINO-STARTER");

        Assert.Equal("", message.text);
        Assert.False(codes.gameObject.activeSelf);
        // This code gives 1000 meat and magnet level 2, both in memory and in the saved hero.
        Assert.Equal(meats + 1000, hero.totalMeatsCollected);
        Assert.Equal(2, hero.magnetLevel);
        HeroGameState saved = PlayerPrefsSerializer<HeroGameState.HeroSerializer>.Load("hero").hero;
        Assert.Equal(meats + 1000, saved.totalMeatsCollected);
        Assert.Equal(2, saved.magnetLevel);
    }

    [Fact]
    public void AnUnknownCodeSaysSoAndCreditsNothing()
    {
        int meats = GameManagerScript.Instance.heroGameState.totalMeatsCollected;

        Redeem("NOT-A-CODE");

        Assert.Equal("You have entered the wrong code", message.text);
        // A wrong code leaves the dialog open for another try.
        Assert.True(codes.gameObject.activeSelf);
        Assert.Equal(meats, GameManagerScript.Instance.heroGameState.totalMeatsCollected);
    }

    [Fact]
    public void EachRewardOfARedeemedCodeIsShownInTurnWithItsCountAndIcon()
    {
        // Sounds, a main camera and a RewardCodeInfo are set up so the reward popups can be shown.
        GameManagerScript.Instance.LoadSounds(UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Audio/Sounds")));
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        new GameObject("RewardCodeInfo").AddComponent<RewardCodeInfo>();

        Redeem("DINO-FIGHTER");
        // The popups as each appears (each fades out and goes after two seconds).
        List<RewardInfo> popups = new List<RewardInfo>();
        List<string> counts = new List<string>();
        List<Sprite> icons = new List<Sprite>();
        for (int i = 0; i < 300; i++)
        {
            // Over 300 frames each new popup is recorded once, with its count text and icon,
            // before it goes.
            foreach (RewardInfo popup in UnityEngine.Object.FindObjectsOfType<RewardInfo>())
                if (!popups.Contains(popup))
                {
                    popups.Add(popup);
                    counts.Add(popup.transform.Find("TitleText").GetComponent<TypogenicText>().Text);
                    icons.Add(popup.transform.Find("texture").GetComponent<SpriteRenderer>().sprite);
                }
            EngineHost.RunFrame();
        }

        RewardInfo prefab = Resources.Load<RewardInfo>("reward");
        Assert.Equal(new[] { "1", "4" }, counts);
        Assert.Equal(new[] { prefab.Sprites[(int)RewardInfo.RewardType.EXTRA_LIFE], prefab.Sprites[(int)RewardInfo.RewardType.EXTRA_POWER] }, icons);
        // A destroyed Unity object converts to false, so this checks that every recorded popup has
        // been removed.
        Assert.DoesNotContain(popups, popup => popup);
        Assert.Empty(EngineHost.Errors);
    }
}
