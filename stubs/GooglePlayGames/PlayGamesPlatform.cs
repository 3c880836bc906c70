// Stand-in for Google Play Games (namespace GooglePlayGames): PlayGamesPlatform, the Social
// platform with a local player who signs in and out. Activate makes it the engine's
// Social.Active; it keeps reported scores and achievements as the engine's Local platform does
// (Local.ReportedScores / ReportedProgress) and its screens print a line.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform()); }
		}

		PlayGamesPlatform()
		{
			label = "Play Games";
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void SignOut()
		{
			user.SignOut();
			Debug.Log("Play Games: signed out");
		}
	}
}
