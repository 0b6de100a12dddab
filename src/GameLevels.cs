using System;

/// <summary>
/// The level table, saved under "levels". Index = level number - 1: 45 levels in 5 stages of 9.
/// </summary>
[Serializable]
public class GameLevels
{
	public DinoRunner.GameLevel[] gameLevelsArray;
}
