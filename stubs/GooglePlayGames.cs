// Stand-in for the Google Play Games sign-in and leaderboard (GooglePlayGames, UnityEngine.Social):
// signing in succeeds, a reported score and the leaderboard are only logged: nothing leaves this
// machine. Also the DG.Tweening namespace that the scripts only use.
using System;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static void Activate() { }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser();

		public class LocalUser
		{
			public void Authenticate(Action<bool> callback) { callback(true); }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Leaderboard " + board + " received score " + score + " (stand-in)");
			callback(true);
		}
		public static void ShowLeaderboardUI() { Debug.Log("Leaderboard UI shown (stand-in)"); }
	}
}

namespace DG.Tweening
{
	class Placeholder { }
}
