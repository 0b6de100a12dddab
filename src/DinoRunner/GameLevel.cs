using System;

namespace DinoRunner
{
	/// <summary>
	/// One level of the campaign and the player's result on it.
	/// </summary>
	[Serializable]
	public class GameLevel
	{
		public int LevelNumber;
		public LevelStatuses LevelStatus;
		public LevelProgress levelProgress;
		public float bestScore;
		/// <summary>
		/// 0 means the level has no time yet.
		/// </summary>
		public float bestTime;
		public float scoreLimit;
		public float timeLimit;
		public bool perfectLevel;
		public bool tutorialShowed;
	}
}
