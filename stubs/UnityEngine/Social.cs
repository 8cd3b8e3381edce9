// Stand-in for the engine's Social API over a platform's sign-in and leaderboards, plain: the local user the
// host names (EngineHost.LocalUser) signs in, nobody else; reported scores are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
	public static class Social
	{
		static readonly LocalUser user = new LocalUser();
		static readonly List<Score> scores = new List<Score>();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
				scores.Add(new Score { userID = user.id, value = score, leaderboardID = board, date = DateTime.Now });
			callback(user.authenticated);
		}

		public static void ReportProgress(string achievementID, double value, Action<bool> callback)
		{
			callback(user.authenticated);
		}

		/// <summary>The scores reported to that leaderboard, best first.</summary>
		public static void LoadScores(string board, Action<IScore[]> callback)
		{
			List<Score> found = scores.FindAll(s => s.leaderboardID == board);
			found.Sort((a, b) => b.value.CompareTo(a.value));
			callback(found.ToArray());
		}

		/// <summary>Writes every reported score to the log, as the platform's leaderboard screen would show them.</summary>
		public static void ShowLeaderboardUI()
		{
			Debug.Log("Leaderboard (" + scores.Count + " scores)");
			foreach (Score s in scores) Debug.Log("  " + s.leaderboardID + " " + s.userID + " " + s.formattedValue);
		}

		internal static void Reset()
		{
			user.authenticated = false;
			scores.Clear();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		long value { get; }
		string userID { get; }
		DateTime date { get; }
		string formattedValue { get; }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }
		public string userName { get { return authenticated ? EngineHost.LocalUser : ""; } }
		public string id { get { return userName; } }

		/// <summary>Signs in the host's local user; refused when the host names nobody.</summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = EngineHost.LocalUser != null;
			callback(authenticated);
		}
	}

	public class Score : IScore
	{
		public string leaderboardID { get; set; }
		public long value { get; set; }
		public string userID { get; set; }
		public DateTime date { get; set; }
		public string formattedValue { get { return value.ToString(); } }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// <summary>The platform-specific social API; nothing of it is called here.</summary>
	public class GameCenterPlatform { }
}
