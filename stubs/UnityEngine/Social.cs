// Stand-in for the Unity engine (UnityEngine): Social (sign-in, achievements, leaderboards) kept locally.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static LocalUser user = new LocalUser();

        // What the game reported, for tests: (board, score) in order.
        public static List<(string board, long score)> ReportedScores = new List<(string, long)>();
        public static int LeaderboardsShown;
        private static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public static ILocalUser localUser => user;

        /// <summary>
        /// Keeps the highest progress per ID and always calls back true at once; Unity passes the
        /// report to the active social platform.
        /// </summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!achievements.TryGetValue(achievementID, out double p) || progress > p) achievements[achievementID] = progress;
            Debug.Log("Social.ReportProgress " + achievementID + " " + progress);
            callback?.Invoke(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            ReportedScores.Add((board, score));
            Debug.Log("Social.ReportScore " + board + " " + score);
            callback?.Invoke(true);
        }

        public static void ShowAchievementsUI()
        {
            var parts = new List<string>();
            foreach (var kv in achievements) parts.Add(kv.Key + "=" + kv.Value);
            Debug.Log("Social.ShowAchievementsUI: " + string.Join(", ", parts));
        }

        public static void ShowLeaderboardUI()
        {
            LeaderboardsShown++;
            var best = new Dictionary<string, long>();
            foreach (var (board, score) in ReportedScores)
                if (!best.TryGetValue(board, out long b) || score > b) best[board] = score;
            var parts = new List<string>();
            foreach (var kv in best) parts.Add(kv.Key + "=" + kv.Value);
            Debug.Log("Social.ShowLeaderboardUI: " + string.Join(", ", parts));
        }

        internal static void ResetState()
        {
            user = new LocalUser();
            ReportedScores.Clear();
            achievements.Clear();
            LeaderboardsShown = 0;
        }

        // Signs in a local player at once.
        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            /// <summary>
            /// Signs in at once and never fails; in Unity the active platform decides the result.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("Social.Authenticate signed in");
                callback?.Invoke(authenticated);
            }
        }
    }
}
