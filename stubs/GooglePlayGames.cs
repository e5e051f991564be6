// Stands in for the Google Play Games sign-in service (GooglePlayGames), which can't be reached here:
// signing in succeeds unless the host cancels it, and what is reported is kept and written out
// instead of being sent.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        private bool signedIn;
        // Host side: the player cancels the next sign-in.
        public bool cancelNextSignIn;
        public readonly List<string> achievements = new List<string>();
        public readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        public static void Activate()
        {
            Social.Active = Instance;
        }

        public bool IsAuthenticated()
        {
            return signedIn;
        }

        // Host side: the player signs out in the service's own UI.
        public void SignOut()
        {
            signedIn = false;
        }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public bool authenticated
        {
            get { return signedIn; }
        }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = !cancelNextSignIn;
            cancelNextSignIn = false;
            callback(signedIn);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements.Add(achievementID);
            Console.WriteLine("Google Play Games: achievement " + achievementID + " unlocked");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.ContainsKey(board))
            {
                scores[board] = new List<long>();
            }
            scores[board].Add(score);
            Console.WriteLine("Google Play Games: score " + score + " posted to " + board);
            callback(true);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("Google Play Games achievements: " + string.Join(", ", achievements));
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("Google Play Games leaderboards: " + string.Join("; ", scores.Select(s => s.Key + " " + string.Join(", ", s.Value))));
        }
    }
}
