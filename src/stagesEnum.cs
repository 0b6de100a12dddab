/// <summary>
/// The stages in order, so the next stage is the value plus one.
/// </summary>
public enum stagesEnum
{
	none,
	first,
	second,
	third,
	fourth,
	fifth
}
