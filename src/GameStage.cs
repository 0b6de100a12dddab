/// <summary>
/// Holds one stage's lock status, number and completed level, starting locked at zero.
/// </summary>
public class GameStage
{
    public StageStatuses StageStatus;
    public int StageNumber;
    public int completedLevel;

    public GameStage()
    {
        StageStatus = StageStatuses.Locked;
        StageNumber = 0;
        completedLevel = 0;
    }
}
