// Stand-in for the Google Play Games plug-in: a local player signs in, and achievements are kept
// for the run and printed; no service is reached.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {

	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		readonly List<string> reported = new List<string> ();

		// Makes the platform Social.Active; one already active is kept with what it was told.
		public static void Activate () {
			if (!(Social.Active is PlayGamesPlatform)) {
				Social.Active = new PlayGamesPlatform ();
			}
		}

		public ILocalUser localUser { get { return this; } }
		public string userName { get { return Environment.UserName; } }
		public string id { get { return "local:" + Environment.UserName; } }
		public bool underage { get { return false; } }

		public void Authenticate (Action<bool> callback) {
			Console.WriteLine ("Play Games: " + userName + " signed in");
			callback (true);
		}

		public void ReportProgress (string achievementID, double progress, Action<bool> callback) {
			Console.WriteLine ("Play Games: achievement " + achievementID + " at " + progress);
			if (!reported.Contains (achievementID)) {
				reported.Add (achievementID);
			}
			callback (true);
		}

		public void ShowAchievementsUI () {
			Console.WriteLine ("Play Games: achievements " + string.Join (", ", reported));
		}
	}
}
