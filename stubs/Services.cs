// Plain stand-ins for the outside services: Unity Ads (a rewarded ad is always loaded and always
// watched to the end), the Social API and the Google Play Games plug-in (a local player who signs
// in at once; scores and achievement reports are kept for the run and printed). No network.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>
        /// Always true here whatever the placement, while Unity Ads reports whether an ad for that
        /// placement has loaded.
        /// </summary>
        public static bool IsReady(string placementId) => true;
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[ads stand-in] the ad '" + placementId + "' ran to the end");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            /// <summary>
            /// Succeeds at once and synchronously with no network, while the real Social API's
            /// sign-in is asynchronous and can fail.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("[game service stand-in] signed in");
                callback?.Invoke(true);
            }
        }

        static readonly LocalUser user = new LocalUser();
        /// <summary>Every report accepted this run, in order.</summary>
        public static readonly List<string> Reports = new List<string>();

        public static ILocalUser localUser => user;

        internal static void SignOut()
        {
            user.authenticated = false;
            Debug.Log("[game service stand-in] signed out");
        }

        internal static void Report(string what, Action<bool> callback)
        {
            if (!user.authenticated) Debug.Log("[game service stand-in] not signed in, refused: " + what);
            else { Reports.Add(what); Debug.Log("[game service stand-in] " + what); }
            callback?.Invoke(user.authenticated);
        }

        internal static void ResetStandIn() { user.authenticated = false; Reports.Clear(); }

        public static void ReportScore(long score, string board, Action<bool> callback) => Report("score " + score + " on " + board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
            Report("achievement " + achievementID + " at " + progress, callback);

        static void Show(string title, string filter)
        {
            Debug.Log("[game service stand-in] " + title + ":");
            foreach (string r in Reports) if (r.Contains(filter)) Debug.Log("  " + r);
        }
        public static void ShowAchievementsUI() => Show("achievements", "achievement ");
        public static void ShowLeaderboardUI() => Show("leaderboards", "score ");
        internal static void ShowLeaderboardUI(string board) => Show("leaderboard " + board, " on " + board);
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    using UnityEngine;

    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static PlayGamesPlatform Activate() => Instance;
        public void SignOut() => Social.SignOut();
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) =>
            Social.Report("achievement " + achievementID + " +" + steps, callback);
        public void ShowLeaderboardUI(string leaderboardId) => Social.ShowLeaderboardUI(leaderboardId);
    }
}
