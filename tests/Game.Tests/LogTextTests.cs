/*
 * Checks that LogText numbers each logged line from 1 and shows only the last three in the
 * TypogenicText on its object, padding with empty lines while fewer than three exist.
 */
using Torvotor.Utils;
using UnityEngine;
using Xunit;

public class LogTextTests
{
    [Fact]
    public void TheLabelShowsTheLastThreeLinesNumberedFromTheFirst()
    {
        EngineHost.Reset();
        GameObject label = new GameObject("Log", typeof(TypogenicText));
        LogText log = label.AddComponent<LogText>();

        log.Log("start");
        Assert.Equal("1. start\n\n\n", label.GetComponent<TypogenicText>().Text);
        foreach (string line in new[] { "a", "b", "c" })
            log.Log(line);
        Assert.Equal("2. a\n3. b\n4. c\n", label.GetComponent<TypogenicText>().Text);
    }
}
