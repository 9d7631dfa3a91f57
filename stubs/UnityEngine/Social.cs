// Stand-in for the Unity engine (UnityEngine): Social (sign-in, achievements, leaderboards) kept locally.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static LocalUser user = new LocalUser();

        // What the game reported, for tests: achievement id → last progress; (board, score) in order.
        public static Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();
        public static List<(string board, long score)> ReportedScores = new List<(string, long)>();
        public static int AchievementsShown;
        public static int LeaderboardsShown;
        // When false, sign-in answers false (a refused sign-in).
        public static bool SignInSucceeds = true;

        public static ILocalUser localUser => user;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            ReportedProgress[achievementID] = progress;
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
            AchievementsShown++;
            Debug.Log("Social.ShowAchievementsUI: " + string.Join(", ", FormatProgress()));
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

        private static IEnumerable<string> FormatProgress()
        {
            foreach (var kv in ReportedProgress) yield return kv.Key + "=" + kv.Value;
        }

        internal static void ResetState()
        {
            user = new LocalUser();
            ReportedProgress.Clear();
            ReportedScores.Clear();
            AchievementsShown = LeaderboardsShown = 0;
            SignInSucceeds = true;
        }

        // Signs in a local player at once.
        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = SignInSucceeds;
                Debug.Log("Social.Authenticate " + (authenticated ? "signed in" : "refused"));
                callback?.Invoke(authenticated);
            }
        }
    }
}
