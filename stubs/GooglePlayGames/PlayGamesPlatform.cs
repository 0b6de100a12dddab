// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform): sign-in, leaderboard
// and achievements kept in memory. Sign-in always succeeds for one local player; scores and achievement
// steps are kept and every call answers through its callback; the Show*UI calls only record the request.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        readonly LocalUser user = new LocalUser();
        readonly RealTimeClient realTime = new RealTimeClient();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly Dictionary<string, int> achievementSteps = new Dictionary<string, int>();
        readonly List<string> shownUIs = new List<string>();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        /// <summary>
        /// Unlike Play Games, activation here does not make this platform Social.Active; it only
        /// returns the shared instance.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public IRealTimeMultiplayerClient RealTime
        {
            get { return realTime; }
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            int kept;
            achievementSteps.TryGetValue(achievementID, out kept);
            // Steps add up with no cap and nothing unlocks; Play Games stops at the achievement's
            // total steps and unlocks it there.
            achievementSteps[achievementID] = kept + steps;
            callback(true);
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard(scores);
        }

        public void SignOut()
        {
            user.authenticated = false;
        }

        public bool IsAuthenticated()
        {
            return user.authenticated;
        }

        public string GetUserDisplayName()
        {
            return user.authenticated ? LocalUser.DisplayName : string.Empty;
        }

        public void ShowAchievementsUI()
        {
            shownUIs.Add("achievements");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            shownUIs.Add(leaderboardId);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // The last reported score replaces the kept one, even a lower one, where Play Games
            // keeps the player's best score for the board.
            scores[board] = score;
            if (callback != null)
            {
                callback(true);
            }
        }

        class LocalUser : ILocalUser
        {
            public const string DisplayName = "Player";

            public bool authenticated { get; set; }

            public string id
            {
                get { return authenticated ? "local-player" : string.Empty; }
            }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        class Leaderboard : ILeaderboard
        {
            readonly Dictionary<string, long> scores;
            string boardId;

            public Leaderboard(Dictionary<string, long> scores)
            {
                this.scores = scores;
            }

            public string id
            {
                set { boardId = value; }
            }

            public TimeScope timeScope { get; set; }

            public IScore localUserScore { get; private set; }

            public void LoadScores(Action<bool> callback)
            {
                long value;
                localUserScore = scores.TryGetValue(boardId, out value) ? new Score(value) : null;
                callback(true);
            }
        }

        class Score : IScore
        {
            public Score(long value)
            {
                this.value = value;
            }

            public long value { get; private set; }
        }
    }
}
