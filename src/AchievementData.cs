/*
 * Holds the achievement list and, from the hero's counters, works out which entries have reached
 * their goal. anyPrizeToObtain turns each counter into a percentage of goal_count. It queues newly
 * reached entries that were never shown into newUnlockedAchievment, and reports whether any
 * reached entry is still unclaimed. Callers read and empty that queue through the two accessors.
 * The nested Serializer stores the list as an array under one key and rebuilds a new list from
 * that array on load.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;

public class AchievementData : MonoBehaviour {
	public List<Achievement> structure;
	public List<Achievement> newUnlockedAchievment = new List<Achievement>();


	/// <summary>
	/// Progress is the counter divided by goal_count, times 100: 25 meats against a goal of 50
	/// gives 50 and nothing happens, while 50 or more gives at least 100 and counts as reached. A
	/// goal_id matching no case leaves progress at 0.
	/// </summary>
	public bool anyPrizeToObtain()
	{
		HeroGameState instance = GameManagerScript.Instance.heroGameState;
		bool anyPrize = false;
		foreach (var achiev in structure) {
			float progress = 0;
			switch (achiev.goal_id) {
				case Goal.MEAT:
				progress = (float)instance.totalMeatsCollected / achiev.goal_count * 100;
				break;
				case Goal.FRIEND:
					progress = (float)instance.friendsInvited / achiev.goal_count * 100;
					break;
				case Goal.TROPHY:
					progress = (float)instance.trophiesCollected / achiev.goal_count * 100;
					break;
				case Goal.ENEMY:
					progress = (float)instance.vsEnemiesKilled / achiev.goal_count * 100;
					break;
				case Goal.NO_COLLISION:
					progress = (float)instance.perfectLevels / achiev.goal_count * 100;
					break;
				case Goal.BOSS:
					progress = (float)instance.bossesKilled / achiev.goal_count * 100;
					break;
				case Goal.SPEND:
					progress = (float)instance.meatsSpent / achiev.goal_count * 100;
					break;
				case Goal.PASS_LVL:
					progress = (float)instance.levelsFinished / achiev.goal_count * 100;
					break;
				case Goal.METERS:
					progress = instance.totalDistance / achiev.goal_count * 100;
					break;
				case Goal.TIME:
					progress = (float)instance.fastFinishedLevels / achiev.goal_count * 100;
					break;
			}
			// The Contains check stops repeated calls from queuing an entry twice, and
			// wasShownToUser keeps already presented entries out of the queue even while they are
			// unclaimed.
			if (!achiev.wasShownToUser && !achiev.Obtained && progress >= 100f && !newUnlockedAchievment.Contains(achiev)) {
				newUnlockedAchievment.Add(achiev);
			}
			if(!achiev.Obtained && progress >= 100f) {
				anyPrize = true;
			}
		}
		return anyPrize;
	}

	public List<Achievement> getListWithUnlockedAchievements()
	{
		return this.newUnlockedAchievment;
	}
	public void clearUnlockedAchievementsList()
	{
		this.newUnlockedAchievment.Clear();
	}
	[Serializable]
	public class Serializer : ISerializable
	{
		public List<Achievement> structure;
		public Achievement[] achievementsArray;
		
		/// <summary>
		/// Deserialization constructor: reads back the array that GetObjectData wrote under the
		/// same key and wraps it in a new list.
		/// </summary>
		public Serializer (SerializationInfo info, StreamingContext ctxt)
		{
			this.achievementsArray = (Achievement[])info.GetValue ("B", typeof(Achievement[]));
			this.structure = new List<Achievement>(achievementsArray);
		}
		
		public Serializer (AchievementData data)
		{
			structure = data.structure;
		}
		
		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			this.achievementsArray = structure.ToArray();
			info.AddValue ("B", this.achievementsArray);
		}
	}

}
