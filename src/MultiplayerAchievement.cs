using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Class represents multiplayer google play achievement.
/// </summary>
public class MultiplayerAchievement
{
    /// <summary>
    /// Achievement id.
    /// </summary>
    public string id;
    /// <summary>
    /// Set once reported steps reach targetSteps; finished achievements are skipped by the
    /// increment and report loops.
    /// </summary>
    public bool finished;
    /// <summary>
    /// The target steps. If achievement is incremental target step equals acievement total number of steps
    /// </summary>
    public int targetSteps;
    /// <summary>
    /// Already reported steps
    /// </summary>
    public int reportedSteps;
    /// <summary>
    /// Untill reported steps
    /// </summary>
    public int notReportedSteps;
    /// <summary>
    /// True for match-win achievements, false for run-distance achievements.
    /// </summary>
    public bool winAchievement;

    public MultiplayerAchievement(string id, int targetSteps, bool winAchievement = false)
    {
        this.id = id;
        this.targetSteps = targetSteps;
        this.winAchievement = winAchievement;
    }

    /// <summary>
    /// Parameterless constructor, for creating instances without arguments.
    /// </summary>
    public MultiplayerAchievement()
        : base()
    {
    }

    /// <summary>
    /// Called when achievement has been succesfully reported to Google Play Services.
    /// </summary>
    /// <param name="steps">Number of steps reported.</param>
    public void ReportSuccess(int steps)
    {
        reportedSteps += steps;
        notReportedSteps = Mathf.Max(0, notReportedSteps - steps);

        if(reportedSteps >= this.targetSteps)
        {
            finished = true;
        }
    }
}
