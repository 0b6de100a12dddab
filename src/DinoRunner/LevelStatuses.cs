/*
 * A level's state; Program counts every level that is not Locked as unlocked.
 */
namespace DinoRunner
{
	public enum LevelStatuses
	{
		Locked,
		Unlocked,
		Completed
	}
}
