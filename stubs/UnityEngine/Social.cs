// Stand-in for UnityEngine.Social, the games service (sign-in, leaderboards, achievements): a
// plain local service that signs a local user in and records every score and achievement
// progress reported, so the host can show them. Nothing leaves the machine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class LocalUser
	{
		public bool authenticated { get; private set; }
		public string userName { get { return authenticated ? "Local Player" : ""; } }
		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			Debug.Log("Games service: signed in as " + userName);
			if (callback != null) callback(true);
		}
	}

	public static class Social
	{
		public static LocalUser localUser = new LocalUser();
		/// <summary>Every report, in order: "leaderboard ID score" or "achievement ID percent".</summary>
		public static readonly List<string> Reports = new List<string>();
		public static void ReportScore(long score, string board, Action<bool> callback) {
			bool ok = localUser.authenticated;
			if (ok) Reports.Add("leaderboard " + board + " " + score);
			if (callback != null) callback(ok);
		}
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			bool ok = localUser.authenticated;
			if (ok) Reports.Add("achievement " + achievementID + " " + progress);
			if (callback != null) callback(ok);
		}
		public static void Reset() { localUser = new LocalUser(); Reports.Clear(); }
	}
}
