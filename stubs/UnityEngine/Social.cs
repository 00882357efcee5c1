// Stand-in for the game engine's social API (the sign-in service; not the engine itself): a local player
// signs in, scores and progress are logged and reported as sent, the leaderboard and achievement views log.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		Texture2D image { get; }
	}
	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		bool underage { get; }
	}

	internal class LocalPlayer : ILocalUser
	{
		public string userName { get { return authenticated ? "Local Player" : ""; } }
		public string id { get { return authenticated ? "local" : "0"; } }
		public Texture2D image { get; private set; }
		public bool authenticated { get; internal set; }
		public bool underage { get { return false; } }
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			image = new Texture2D { name = "LocalPlayerImage" };
			callback?.Invoke(true);
		}
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		internal static LocalPlayer player = new LocalPlayer();
		public static ILocalUser localUser { get { return player; } }
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Social: score " + score + " posted to " + board);
			callback?.Invoke(true);
		}
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social: achievement " + achievementID + " at " + progress);
			callback?.Invoke(true);
		}
		public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboard view"); }
		public static void ShowAchievementsUI() { Debug.Log("Social: achievements view"); }
	}
}
