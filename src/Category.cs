/// <summary>
/// The icon of an achievement; indexes AchievementRow.icons.
/// </summary>
public enum Category
{
	Meat,
	Friend,
	Trophy,
	Enemy,
	Perfect,
	Boss,
	Spend,
	Level,
	Distance,
	Time
}
