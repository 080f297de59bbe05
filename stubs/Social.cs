// Stand-in for Unity's Social API: it answers through Social.Active, the platform that a sign-in
// service sets; with none active, calls answer false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {

	public interface ILocalUser {
		string userName { get; }
		string id { get; }
		bool underage { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportProgress (string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI ();
	}
}

namespace UnityEngine {

	public static class Social {
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) {
			if (Active == null) {
				callback (false);
			}
			else {
				Active.ReportProgress (achievementID, progress, callback);
			}
		}

		public static void ShowAchievementsUI () {
			if (Active != null) {
				Active.ShowAchievementsUI ();
			}
		}
	}
}
