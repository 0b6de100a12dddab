namespace DinoRunner
{
	/// <summary>
	/// The teeth earned on a level; the value is the number of teeth shown.
	/// </summary>
	public enum LevelProgress
	{
		None,
		OneCanine,
		TwoCanine,
		ThreeCanine
	}
}
