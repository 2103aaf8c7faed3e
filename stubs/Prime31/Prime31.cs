// Stand-in for the Prime31 plug-ins: P31Prefs, the cloud key-value store, is one store with
// PlayerPrefs here; FlurryAnalytics only logs that a session started.
using UnityEngine;

namespace Prime31
{
	public static class P31Prefs
	{
		public static int getInt(string key) { return PlayerPrefs.GetInt(key); }
		public static int getInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
		public static void setInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
		public static void removeAll() { PlayerPrefs.DeleteAll(); }
	}

	public static class FlurryAnalytics
	{
		public static void startSession(string apiKey, bool enableCrashReporting) { Debug.Log("Analytics session started"); }
	}
}
