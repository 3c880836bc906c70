// Stand-in for the engine's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): the
// calls go to the active platform, by default the engine's Local one and, once
// PlayGamesPlatform.Activate has run, Play Games. The local player signs in when asked; reported
// scores and achievement progress are kept in memory (ReportedScores, ReportedProgress), and the
// leaderboard and achievement screens print a line.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	internal class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			if (callback != null) callback(true);
		}

		public void SignOut() { authenticated = false; }
	}

	// The engine's own platform, active until another is set; it keeps what is reported in memory.
	public class Local : ISocialPlatform
	{
		// Every score reported, in order: (leaderboard id, score).
		public static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();
		// The highest progress reported per achievement id (100 = unlocked).
		public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();

		internal readonly LocalUser user = new LocalUser();
		internal string label = "Social";

		public ILocalUser localUser { get { return user; } }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
			{
				ReportedScores.Add(new KeyValuePair<string, long>(board, score));
				Debug.Log(label + ": score " + score + " reported to " + board);
			}
			if (callback != null) callback(user.authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated)
			{
				double old;
				if (!ReportedProgress.TryGetValue(achievementID, out old) || progress > old)
				{
					ReportedProgress[achievementID] = progress;
				}
				Debug.Log(label + ": achievement " + achievementID + " at " + progress);
			}
			if (callback != null) callback(user.authenticated);
		}

		public void ShowAchievementsUI() { Debug.Log(label + ": achievements screen shown"); }

		public void ShowLeaderboardUI() { Debug.Log(label + ": leaderboard screen shown"); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			get { return active ?? (active = new Local()); }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
