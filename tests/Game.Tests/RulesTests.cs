/*
 * Checks small pieces of game logic in isolation: the slot machine's award ordering, the rival
 * name generator, the byte layout of a networked position, random sound choice and the two
 * shakers. Each test builds only the objects it needs, and the audio and shaker tests reset the
 * engine host before building them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void TheSlotMachineSortsAwardsByAdjustedProbabilityWithNullFirst()
    {
        Award meat = new Award(AwardKind.Meat, 100, 50);
        Award life = new Award(AwardKind.Extra_Life, 1, 20);
        Award power = new Award(AwardKind.VS_Power, 1, 30);
        // Changing life's value after construction is what moves it past meat in the expected
        // order, while null sorts ahead of every award.
        life.setProbaility(40);
        List<Award> awards = new List<Award> { meat, null, life, power };

        awards.Sort(new AwardsComparer());

        Assert.Equal(new Award[] { null, power, meat, life }, awards);
    }

    [Fact]
    public void ARivalsNameIsAGivenNameThenItsSurname()
    {
        // A fixed seed makes the 20000 draws the same on every run, so the set either always holds
        // the expected given-name-then-surname pair or never does.
        UnityEngine.Random.InitState(7);
        NameGenerator generator = new NameGenerator();
        HashSet<string> seen = new HashSet<string>();
        for (int i = 0; i < 20000; i++)
            seen.Add(generator.GetRandomName());

        Assert.Contains("Laura Jessen", seen);
        Assert.DoesNotContain("Jessen Laura", seen);
    }

    [Fact]
    public void APositionTravelsAsTwelveBytesOfTimeXAndY()
    {
        byte[] data = new PositionData(1.5f, new Vector2(20f, -3f)).ToBytes();

        // Three 4-byte floats at offsets 0, 4 and 8, read back in the machine's byte order.
        Assert.Equal(12, data.Length);
        Assert.Equal(new[] { 1.5f, 20f, -3f }, new[] { BitConverter.ToSingle(data, 0), BitConverter.ToSingle(data, 4), BitConverter.ToSingle(data, 8) });
    }
}

public class AudioControllerTests
{
    [Fact]
    public void TwoRandomSoundsTakeTurns()
    {
        EngineHost.Reset();
        AudioController audio = new GameObject("Audio").AddComponent<AudioController>();
        audio.audioClip = new[] { new AudioClip(), new AudioClip() };

        // With only two clips, the second call must pick the clip the first call did not.
        AudioClip first = audio.getRandomSound();
        Assert.NotSame(first, audio.getRandomSound());
    }
}

public class ShakerTests
{
    [Fact]
    public void ABarShakesWhenSwitchedOnAgainOnceShownAndARotatingShakerTurnsItsTarget()
    {
        EngineHost.Reset();
        GameObject bar = new GameObject("RageBar", typeof(BarScript), typeof(ObjectLevelShaker), typeof(BarShakeController));
        bar.GetComponent<BarScript>().fill = bar.transform;
        bar.GetComponent<BarScript>().CurrentValue = 100;
        // The first ShakeActive call lands while the bar is off; only the call made after it is
        // switched back on has to start the shake, which must show after 70 frames.
        bar.SetActive(false);
        bar.GetComponent<BarShakeController>().ShakeActive(true);
        bar.SetActive(true);
        bar.GetComponent<BarShakeController>().ShakeActive(true);
        EngineHost.RunFrames(70);
        Assert.NotEqual(Vector3.zero, bar.transform.localPosition);

        GameObject holder = new GameObject("Shaker");
        holder.SetActive(false);
        ObjectShaker shaker = holder.AddComponent<ObjectShaker>();
        shaker.objTransform = new GameObject("Target").transform;
        shaker.shakeRotationEnabled = true;
        holder.SetActive(true);
        // The target turns while the holder keeps its identity rotation, so the shaker moves only
        // objTransform.
        holder.SendMessage("Shake", new float[] { 1, 0.1f, 1 });
        EngineHost.RunFrames(2);
        Assert.NotEqual(Quaternion.identity, shaker.objTransform.rotation);
        Assert.Equal(Quaternion.identity, holder.transform.rotation);
    }
}
