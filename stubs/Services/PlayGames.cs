// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): not signed in, so the leaderboard is not shown
// (it logs, as the plugin does); a leaderboard shown to a signed-in player is recorded.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Engine.Cleared += () => Instance.leaderboardsShown.Clear();
        }

        /// <summary>Makes this platform the active one (Social.Active) and returns it.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        readonly SignedOutUser user = new SignedOutUser();

        /// <summary>The leaderboard ids shown, in order.</summary>
        public readonly List<string> leaderboardsShown = new List<string>();

        public ILocalUser localUser { get { return user; } }

        /// <summary>Nobody is signed in, so the score is not reported.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null) callback(false);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (!user.authenticated)
            {
                Debug.Log("ShowLeaderboardUI can only be called after authentication.");
                return;
            }
            leaderboardsShown.Add(leaderboardId);
        }
    }
}
