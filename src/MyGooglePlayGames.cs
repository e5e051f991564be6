#if (UNITY_ANDROID && GOOGLE_PLAY_GAMES)

using UnityEngine;
using LitJson;
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class MyGooglePlayGames {
        int mHighestPostedScore = 0;                         // the highest leaderboards score we've posted
		bool mAuthenticating = false;                        // whether we're in the middle of the authentication flow 
		string mAuthProgressMessage = "Signing in...";       // the message we show while authenticating
        static System.Action<bool> mSuccessListener;
        static System.Action<bool> mFailureListener;

	    private Dictionary<string,bool> mUnlockedAchievements = new Dictionary<string, bool>();


		   // Singleton
		static MyGooglePlayGames sInstance = new MyGooglePlayGames();
	    public static MyGooglePlayGames Instance {
		  get { return sInstance; }
	    }
			
		public void ShowAchievementsUI() {
			if (!Authenticated) {
				return;
			}
			Social.ShowAchievementsUI();
		}

		public void UnlockAchievement(string achId) {
			if (!Authenticated) {
				return;
			}

			// don't bother if this achievement is already unlocked
			if (mUnlockedAchievements.ContainsKey(achId)) {
				return;
			}

            Social.ReportProgress(achId, 100, (success) => { });
            mUnlockedAchievements[achId] = true;
		}

		// Show leaderboard UI
		public void ShowLeaderboardUI() {
			if (!Authenticated) {
				return;
			}
			Social.ShowLeaderboardUI();
		}

		// Post to leaderboard
		public void PostToLeaderboard(int score, string boardID) {
			if (!Authenticated) {
				return;
			}

			// don't bother if the score is lower than the highest one we've posted
			if (score <= mHighestPostedScore) {
				return;
			}

			Social.ReportScore(score, boardID, (success) => { });
			// update our record so we don't submit sub-records
			mHighestPostedScore = score;
		}

		// Authenticate with Google Play Games
		public void Authenticate() {
			if (PlayGamesPlatform.Instance.IsAuthenticated() || mAuthenticating) {
				Debug.LogWarning("Ignoring repeated call to Authenticate().");
				return;
			}

			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .Build();
			PlayGamesPlatform.InitializeInstance(config);

			PlayGamesPlatform.Activate();

            mAuthenticating = true;
            
            Social.localUser.Authenticate((success) => {
                    mAuthenticating = false;
                    if (success)
                    {
                        Debug.Log("Login successful!");
                    }
                    else
                    {
                        Debug.LogWarning("Failed to sign in with Google Play Games.");
                    }
                });
		}

		// Is authentication in progress?
		public bool Authenticating {
			get { return mAuthenticating; }
		}

		// Is the player currently authenticated?
		public bool Authenticated {
			get { return Social.Active.localUser.authenticated; }
		}

		// Get message describing current authentication progress
		// This is for showing to the user.
		public string AuthProgressMessage {
			get { return mAuthProgressMessage; }
		}

		public string signInButtonText() {
			if (PlayGamesPlatform.Instance.IsAuthenticated()) {
				return "Signed in to Google Play";
			} else if (this.Authenticating) {
				return "Signing in...";
			} else {
				return "Sign in to Google Play";
			}
		}
}
#endif
