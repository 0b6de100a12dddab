using UnityEngine;

namespace DinoRunner
{
	/// <summary>
	/// Values shared by the whole game.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// Test switches; all off in the game.
		/// </summary>
		public const bool TEST_DELETE_PREFS = false;
		public const bool TEST_UNLOCK_LEVELS = false;
		public const bool MULTI_TEST_MODE = false;

		/// <summary>
		/// Bar points given by a bone. The spawner sets it for each level.
		/// </summary>
		public static float BONE_COLLECT_VALUE = 5f;

		public static Vector3 heroStandardInitialPosition = new Vector3(0f, 0f, -10f);

		/// <summary>
		/// Offset from the camera where the chasing enemy enters, left of the screen.
		/// </summary>
		public static Vector3 enemyChasingInitialPosition = new Vector3(-12f, -2f, 0f);

		/// <summary>
		/// Offset from the spawner where the chasing enemy starts the first cut scene.
		/// </summary>
		public static Vector3 enemyChasingCutScene1Init = new Vector3(-15f, 0f, 0f);

		/// <summary>
		/// Seconds into a level between which the collection object shows up (min, max).
		/// </summary>
		public static float[] bonusPrefabTimes = new float[] { 20f, 40f };

		/// <summary>
		/// The level holding each collection object, indexed like collectionObjects.
		/// </summary>
		public static int[] collectionObjectsLevels = new int[] { 4, 8, 13, 17, 22, 26, 31, 35, 40 };

		public enum collectionObjects
		{
			trophy1, trophy2, trophy3, trophy4, trophy5, trophy6, trophy7, trophy8, trophy9
		}

		public const int perfectLevelReward = 100;

		public static int GetLevelFinishedMeatsBonus(int levelNumber)
		{
			return 50 + levelNumber * 10;
		}

		/// <summary>
		/// A random place to start a looped music track from, so it does not always start at the
		/// beginning.
		/// </summary>
		public static float GetRandomSoundMarkerTime(SoundNames soundName)
		{
			float[] markers;
			switch (soundName)
			{
				case SoundNames.menuMusic_1:
					markers = new float[] { 0f, 32f, 64f };
					break;
				case SoundNames.runnerSceneMusic_1:
					markers = new float[] { 0f, 24f, 48f, 72f };
					break;
				default:
					return 0f;
			}
			return markers[Random.Range(0, markers.Length)];
		}

		/// <summary>
		/// Minutes and seconds, e.g. 75.4 gives "1:15".
		/// </summary>
		public static string TimeToString(float time)
		{
			int seconds = (int)time;
			return string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
		}

		/// <summary>
		/// Run bar change when the hero hits something in a chase.
		/// </summary>
		public static float getChaseBarChangeValue(string tag)
		{
			switch (tag)
			{
				case "Enemy":
					return -20f;
				default:
					return -10f;
			}
		}
	}
}
