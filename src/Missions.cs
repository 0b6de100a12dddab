/*
 * Holds the mission definitions loaded from an XML resource, together with the player's mission
 * progress. MissionsData puts the missions in one list per difficulty level and tries to keep
 * three active missions, picked in level order with distinct targets. Once no locked or unlocked
 * mission is left, it recycles the last level. UpdateDataFromXML rebuilds the lists from fresh XML
 * and keeps the progress of active and finished missions. MissionSerializer wraps a MissionsData
 * for ISerializable-based serialization.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class Mission {

    /// <summary>
    /// Cached reward; 0 means not set, so the getter looks it up from the difficulty table.
    /// </summary>
    private int meatRewardValue;
    
    /// <summary>
    /// Written as an XML attribute; also the key that carries progress across XML reloads.
    /// </summary>
    [XmlAttribute("id")]
    public int id;
    private int difficultyLevel = 1;
    private string description = string.Empty;

    public MissionFinishConditions FinishCondition { get; set; }
    public MissionTargets MissionTarget { get; set; }
    private MissionPlacements missionPlacement;

    /// <summary>
    /// Parameterless constructor that XmlSerializer needs to create missions while reading the XML.
    /// </summary>
    public Mission() {
    }

    public Mission(int id, string description, int difficultyLevel, float progressValue,
        float targetValue, MissionStates missionState, MissionTargets missionTarget, 
        MissionFinishConditions finishCondition, MissionPlacements missionPlacement, float missionTime) {
        this.id = id;
        this.description = description;
        this.difficultyLevel = difficultyLevel;
        this.ProgressValue = progressValue;
        this.TargetValue = targetValue;
        this.MissionState = missionState;
        this.MissionTarget = missionTarget;
        this.FinishCondition = finishCondition;
        this.missionPlacement = missionPlacement;
        this.MissionTime = missionTime;

        // Level-1 missions start unlocked whatever state was passed, so missions built as locked
        // from the XML are available on the first level.
        if (difficultyLevel == 1)
        {
            MissionState = MissionStates.unlocked;
        }
    }

    public MissionPlacements MissionPlacement
    {
        get
        {
            return missionPlacement;
        }
        set
        {
            missionPlacement = value;
        }
    }


    public enum MissionRewardType
    {
        meats,
        other
    }
    public enum MissionTargets
    {
        score,
        meat,
        distance,
        runTime,
        powerUps,
        powerUpScoreBooster,
        powerUpUnbeatableSprinter,
        powerupMeatMagnet,
        powerupFearlessKiller,
        extraLife,
        indestructibility,
        superPowerVS,
        winVS,
        eatSmallDino,
        spendMeat,
        slotMachine,
        death,
        meatByMagnet
    }

    public enum MissionStates
    {
        locked,
        unlocked,
        active,
        finished,
        disabled,
        failed
    }

    public enum MissionFinishConditions
    {
        singleRun,
        givenTime,
        none,
        noCollision
    }

    public enum MissionPlacements
    {
        campaignMode,
        endlessMode,
        anyRunMode,
        vsMode,
        anywhere
    }

    public string Description
    {
        get
        {
            return description;
        }
        set
        {
            description = value;
        }
    }

    public MissionStates MissionState { get; set; }

    public int DifficultyLevel
    {
        get
        {
            return difficultyLevel;
        }
        set
        {
            difficultyLevel = value;
        }
    }

    public float ProgressValue { get; set; }

    public float ProgressStartValue { get; set; }

    public float TargetValue { get; set; }

    public float MissionTime { get; set; }  

    /// <summary>
    /// Example: difficulty 3 gives 300 meats on first read; a level outside the table yields 0,
    /// which is looked up again on every read.
    /// </summary>
    public int MeatRewardValue {
        get {
            if (meatRewardValue == 0)
                meatRewardValue = MissionsData.getMissionMeatReward(difficultyLevel);
            return meatRewardValue;
        }
        set {
            meatRewardValue = value;
        }
    }
}

[Serializable]
public class MissionsData
{
    /// <summary>
    /// Indexed directly by difficulty level; index 0 is never read, so levels 1 to 9 map to
    /// 100..1000.
    /// </summary>
    private static int[] rewards = new int[] { 1, 100, 200, 300, 400, 500, 600, 800, 900, 1000 };

    /// <summary>
    /// Not saved with the rest; MissionsXML reloads it on demand.
    /// </summary>
    [NonSerialized]
    public MissionContainer missionsDataXML;

    /// <summary>
    /// One list per difficulty level, at index level - 1.
    /// </summary>
    public List<Mission>[] missionsArray;
    public List<Mission> activeMissions;
    public String bundleVersion = "0";
    public int maxDifficultLevel = 1;
    /// <summary>
    /// Number of missions InitActiveMissions and UpdateActiveMissions keep in activeMissions.
    /// </summary>
    int maxActiveMissions = 3;

    public MissionsData()
    {
        missionsDataXML = MissionContainer.LoadMissionsFromXml();
        bundleVersion = "1.3";
        maxDifficultLevel = GetMaxDifficultLevel();

        //init missions array and set all missions locked
        missionsArray = new List<Mission>[maxDifficultLevel];
        for (int i = 0; i < missionsArray.Length; i++)
        {
            missionsArray[i] = new List<Mission>();
        }
        foreach (Mission mission in missionsDataXML.missions)
        {
            // Each XML mission is copied with zero progress and locked state, and its difficulty
            // level must be at least 1 because level L goes to index L-1.
            missionsArray[mission.DifficultyLevel - 1].Add(new Mission(mission.id, mission.Description, mission.DifficultyLevel, 0, 
                mission.TargetValue, Mission.MissionStates.locked, mission.MissionTarget, mission.FinishCondition, mission.MissionPlacement, mission.MissionTime));
        }

        InitActiveMissions();

    }

    public static int getMissionMeatReward(int difficultyLevel) {
        // Valid levels are 1 to 9; anything else logs an error and gives no reward.
        if (difficultyLevel > 0 && difficultyLevel < rewards.Length) {
            return rewards[difficultyLevel];
        }
        else {
            UnityEngine.Debug.LogError("class: MissionsData, getMissionMeatReward(difficultyLevel): difficultyLevel in rewards out of array bounds");
            return 0;
        }
    } 

    public void UpdateDataFromXML()
    {
        bundleVersion = "1.3"; 

        missionsDataXML = MissionContainer.LoadMissionsFromXml();
        maxDifficultLevel = GetMaxDifficultLevel();

        Mission[] missions = missionsDataXML.missions;

        List<Mission>[] tempMissionsArray = new List<Mission>[maxDifficultLevel];
        for (int i = 0; i < tempMissionsArray.Length; i++)
        {
            tempMissionsArray[i] = new List<Mission>();
        }

        for (int i = 0; i < missions.Length; i++)
        {
            // Each XML mission starts fresh, then takes the saved values of the mission with the
            // same id if that one was active or finished; all others restart at zero progress.
            Mission currMission = new Mission(missions[i].id, missions[i].Description, missions[i].DifficultyLevel, 0, 
                missions[i].TargetValue, Mission.MissionStates.locked, missions[i].MissionTarget, missions[i].FinishCondition, missions[i].MissionPlacement, missions[i].MissionTime);
            tempMissionsArray[missions[i].DifficultyLevel - 1].Add(currMission);

            // Looks the id up in the old missionsArray, which is replaced only after this loop, so
            // the lookup sees the previous state.
            Mission lastMissionState = GetMissionByID(missions[i].id);
            if (lastMissionState != null)
            {
                if (lastMissionState.MissionState == Mission.MissionStates.active
                    || lastMissionState.MissionState == Mission.MissionStates.finished)
                {
                    // The restored level does not move the mission, which was already added to the
                    // list for its XML level.
                    currMission.DifficultyLevel = lastMissionState.DifficultyLevel;
                    currMission.ProgressValue = lastMissionState.ProgressValue;
                    currMission.TargetValue = lastMissionState.TargetValue;
                    currMission.MissionState = lastMissionState.MissionState;
                    currMission.MissionTarget = lastMissionState.MissionTarget;
                    currMission.FinishCondition = lastMissionState.FinishCondition;
                    currMission.MissionPlacement = lastMissionState.MissionPlacement;
                    currMission.MissionTime = lastMissionState.MissionTime;
                }
            }
        }

        missionsArray = null;
        // The rebuilt lists replace the old ones only now, and the active set is then chosen again
        // from them.
        missionsArray = tempMissionsArray;
        InitActiveMissions();
    }

    private int GetMaxDifficultLevel()
    {
        // Starts at 1 so an empty mission list still yields one level.
        int max = 1;
        foreach (Mission mission in missionsDataXML.missions)
        {
            if (mission.DifficultyLevel > max)
            {
                max = mission.DifficultyLevel;
            }
        }
        return max;
    }

    private Mission GetMissionByID(int id)
    {
        for (int i = 0; i < missionsArray.Length; i++)
        {
            foreach (Mission mission in missionsArray[i])
            {
                if (mission.id == id)
                {
                    return mission;
                }
            }
        }
        return null;
    }

    public Mission[] MissionsXML
    {
        get
        {
            if (missionsDataXML == null)
            {
                missionsDataXML = MissionContainer.LoadMissionsFromXml();
            }
            return missionsDataXML.missions;
        }
    }

    /// <summary>
    /// Called at the end of both the constructor and UpdateDataFromXML.
    /// </summary>
    public List<Mission> InitActiveMissions()
    {
        activeMissions = new List<Mission>();

        int activeCounter = 0;
        for (int i = 0; i < missionsArray.Length; i++)
        {
            foreach (Mission mission in missionsArray[i])
            {
                // Finished missions are retired to disabled before selection, so they are not
                // picked here.
                if (mission.MissionState == Mission.MissionStates.finished)
                {
                    mission.MissionState = Mission.MissionStates.disabled;
                }
                // The first three active missions in level order are listed; further active ones
                // keep their state but are left out.
                if (activeCounter < maxActiveMissions && (mission.MissionState == Mission.MissionStates.active))
                {
                    activeMissions.Add(mission);
                    activeCounter++;
                }
            }
        }

        // Remaining slots are filled one by one; activeMissions already holds earlier picks, so
        // new targets differ from listed ones.
        for (; activeCounter < maxActiveMissions; activeCounter++)
        {
            Mission mission = ActivateNewMission(activeMissions);
            if(mission == null)
            {
                UnityEngine.Debug.Log("activeMissions.Add = null");
            }
            activeMissions.Add(mission);
        }

        return activeMissions;
    }


    public List<Mission> UpdateActiveMissions()
    {
        activeMissions = new List<Mission>();

        for (int i = activeMissions.Count - 1; i >= 0; i--)
        {
            if (activeMissions[i].MissionState == Mission.MissionStates.finished)
            {
                activeMissions[i].MissionState = Mission.MissionStates.disabled;
                activeMissions.RemoveAt(i);
            }
        }

		int activeCounter = 0;
        for (int i = 0; i < missionsArray.Length; i++)
        {
            foreach (Mission mission in missionsArray[i])
            {
                if (mission.MissionState == Mission.MissionStates.finished)
                {
                    mission.MissionState = Mission.MissionStates.disabled;
                }
                else if (mission.MissionState == Mission.MissionStates.failed)
                {
                    // Failed missions become active again and compete for the three slots like any
                    // other active one.
                    mission.MissionState = Mission.MissionStates.active;
                }

                if (activeCounter < maxActiveMissions && (mission.MissionState == Mission.MissionStates.active) )
                {
                    activeMissions.Add(mission);
                    activeCounter++;
                }
            }
        }

        for (; activeCounter < maxActiveMissions; activeCounter++)
        {
            activeMissions.Add(ActivateNewMission(activeMissions));
        }
        return activeMissions;
    }

    /// <summary>
    /// Tries three stages in turn. It first takes the first locked or unlocked mission, lowest
    /// level first, whose target is not yet listed. Otherwise it unlocks the last level's disabled
    /// and locked missions and takes the first one with a free target. Failing both, the first
    /// level-1 mission is forced active even if its target or the mission itself is already listed.
    /// </summary>
    private Mission ActivateNewMission(List<Mission> activeMissions)
    {
        //first check for an unlocked or locked mission to activate
        for (int i = 0; i < missionsArray.Length; i++)
        {
            foreach (Mission mission in missionsArray[i])
            {
                // Locked missions qualify as well as unlocked ones, so the locked state does not
                // keep a mission from activation.
                if ( mission.MissionState == Mission.MissionStates.unlocked || mission.MissionState == Mission.MissionStates.locked )
                {
                    if(ValideNewMissionTarget(mission.MissionTarget))
                    {
                        mission.MissionState = Mission.MissionStates.active;
                        return mission;
                    }
                }
            }
        }

        //otherwise unlock the disabled and locked missions of the last level
        foreach (Mission mission in missionsArray[missionsArray.Length - 1])
        {
            // Recycling the last level lets play go on after all missions are done; e.g. with
            // levels 1..5 used up, level 5's disabled missions become unlocked.
            if (mission.MissionState == Mission.MissionStates.disabled || mission.MissionState == Mission.MissionStates.locked)
            {
                mission.MissionState = Mission.MissionStates.unlocked;
            }
        }
        //and activate new one
        foreach (Mission mission in missionsArray[missionsArray.Length - 1])
        {
            if (mission.MissionState == Mission.MissionStates.unlocked)
            {
                if (ValideNewMissionTarget(mission.MissionTarget))
                {
                    mission.MissionState = Mission.MissionStates.active;
                    return mission;
                }
            }
        }

        missionsArray[0][0].MissionState = Mission.MissionStates.active;
        return missionsArray[0][0];
    }

    private bool ValideNewMissionTarget(Mission.MissionTargets target)
    {
        // Compares against the activeMissions field, the list being built by
        // Init/UpdateActiveMissions; a matching target rejects the candidate.
        foreach (Mission mission in activeMissions)
        {
            if (mission.MissionTarget == target) { return false; }
        }

        return true;
    }

    public void MissionFinished(Mission finishedMission)
    {
        // The mission stays listed as finished until the next Init/UpdateActiveMissions turns it
        // into disabled.
        finishedMission.MissionState = Mission.MissionStates.finished;
    }

    /// <summary>
    /// Root element MissionCollection holding a Missions array of Mission elements.
    /// </summary>
    [XmlRoot("MissionCollection")]
    public class MissionContainer
    {
        [XmlArray("Missions"), XmlArrayItem("Mission")]
        public Mission[] missions;

        public static MissionContainer LoadMissionsFromXml()
        {
            // Reads the text asset at Resources path XmlData/Missions and deserializes it into a
            // MissionContainer.
            UnityEngine.TextAsset asset = (UnityEngine.TextAsset)UnityEngine.Resources.Load("XmlData/Missions", typeof(UnityEngine.TextAsset));

            XmlSerializer serializer = new XmlSerializer(typeof(MissionContainer));
            return serializer.Deserialize(new System.IO.StringReader(asset.ToString())) as MissionContainer;
        }
    }

    [Serializable]
    public class MissionSerializer : System.Runtime.Serialization.ISerializable
    {
        public MissionsData missionData;

        /// <summary>
        /// Deserialization constructor called by the formatter to read the stored data back.
        /// </summary>
        public MissionSerializer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            missionData = (MissionsData)info.GetValue("A", typeof(MissionsData));

        }

        public MissionSerializer()
        {
            missionData = null;
        }
        public MissionSerializer(MissionsData hero)
        {
            missionData = hero;
        }

        public void GetObjectData(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("A", missionData);
        }

    }
}
