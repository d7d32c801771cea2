// Part of the plain stand-in of the Unity engine: the social platform, never signed in, so every request fails.
using System;

namespace UnityEngine
{
    public static class Social
    {
        sealed class Leaderboard : SocialPlatforms.ILeaderboard
        {
            public string id { get; set; }
            public SocialPlatforms.IScore[] scores { get; } = new SocialPlatforms.IScore[0];
            public void LoadScores(Action<bool> callback) => callback?.Invoke(false);
        }

        public static SocialPlatforms.ILeaderboard CreateLeaderboard() => new Leaderboard();
        /// <summary>
        /// Only writes a log line here; through Unity's social platform this call opens the
        /// platform's leaderboard view.
        /// </summary>
        public static void ShowLeaderboardUI() => Debug.Log("[Social] ShowLeaderboardUI (not signed in)");
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
        public static void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        public static void LoadScores(string leaderboardID, Action<SocialPlatforms.IScore[]> callback) => callback?.Invoke(new SocialPlatforms.IScore[0]);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement { }
    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
        DateTime date { get; }
        string formattedValue { get; }
        string userID { get; }
    }
    public interface ILeaderboard
    {
        string id { get; set; }
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter { public class GameCenterPlatform { } }
