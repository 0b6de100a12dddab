using System;

/// <summary>
/// One rank of an achievement: reached when the hero's count for goal_id gets to goal_count.
/// </summary>
[Serializable]
public class Achievement
{
	public string title;
	public string description;
	public Category type;
	public int rank;
	public Goal goal_id;
	public int goal_count;
	public bool Obtained;
	public bool wasShownToUser;
	/// <summary>
	/// Meat given when the prize is claimed.
	/// </summary>
	public int reward_count;
}
