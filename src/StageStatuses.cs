/// <summary>
/// Each stage is in one of three states: locked, unlocked or completed.
/// </summary>
public enum StageStatuses
{
	Locked,
	Unlocked,
	Completed
}
