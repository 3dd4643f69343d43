// Stand-in for UnityEngine.Social (the platform's game services, e.g. Google Play Games): a
// local user signs in at once; reported scores are kept per leaderboard (the best one) and the
// leaderboard UI prints them.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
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
			/// Always succeeds at once, where the platform's sign-in may fail or take time.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Console.WriteLine("leaderboard signed in");
				if (callback != null) callback(true);
			}
		}

		static LocalUser user = new LocalUser();
		static SortedDictionary<string, long> best = new SortedDictionary<string, long>();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!user.authenticated)
			{
				if (callback != null) callback(false);
				return;
			}
			if (!best.TryGetValue(board, out long b) || score > b) best[board] = score;
			Console.WriteLine("leaderboard score " + board + " " + score);
			if (callback != null) callback(true);
		}

		public static void ShowLeaderboardUI()
		{
			foreach (var kv in best) Console.WriteLine("leaderboard " + kv.Key + ": " + kv.Value);
		}

		// A new launch (Engine.Reset): nobody signed in, no scores.
		internal static void Reset()
		{
			user.authenticated = false;
			best.Clear();
		}
	}
}
