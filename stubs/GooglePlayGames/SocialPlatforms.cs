// Stand-in for Unity's Social API (UnityEngine.SocialPlatforms): the local user, leaderboard and score
// interfaces that the Play Games stand-in implements.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ILeaderboard
    {
        string id { set; }
        TimeScope timeScope { set; }
        IScore localUserScore { get; }
        void LoadScores(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
    }

    public enum TimeScope
    {
        AllTime
    }
}
