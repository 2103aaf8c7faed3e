/*
 * Wraps Unity's Social API for sign-in, score and achievement reports, and drives the menu's
 * games-service buttons. Reports ignore the success flag, so a failed report is dropped silently.
 * The button helpers look up the button group by name on every call.
 */
using UnityEngine;

/// <summary>
/// The games service (sign-in, leaderboards, achievements) through Unity's Social API, and the
/// games-service buttons of the menu ("GPGS Buttons", tweened with the settings button).
/// </summary>
public static class GPGSHelper {

	public static void Initialize()
	{
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate(success => Debug.Log(success ? "Games service signed in" : "Games service sign-in failed"));
		}
	}

	public static void SubmitLeaderboard(long score, string leaderboardID)
	{
		Social.ReportScore(score, leaderboardID, success => { });
	}

	public static void SubmitAchievement(string achievementID, double percentComplete)
	{
		Social.ReportProgress(achievementID, percentComplete, success => { });
	}

	/// <summary>
	/// GameObject.Find sees only active objects, so the group must be active in the scene, or the
	/// callers below get null.
	/// </summary>
	static GameObject Buttons()
	{
		return GameObject.Find("GPGS Buttons");
	}

	public static void TweenInGPGS(AnimationCurve curve)
	{
		TweenScale tween = Buttons().GetComponent<TweenScale>();
		// The curve is set before playing so that this tween uses it.
		tween.animationCurve = curve;
		tween.PlayForward();
	}

	public static void TweenOutGPGS(AnimationCurve curve)
	{
		TweenScale tween = Buttons().GetComponent<TweenScale>();
		tween.animationCurve = curve;
		tween.PlayReverse();
	}

	public static void EnableGPGSButtons()
	{
		foreach (UIButton button in Buttons().GetComponentsInChildren<UIButton>()) {
			button.isEnabled = true;
		}
	}

	public static void DisableGPGSButtons()
	{
		foreach (UIButton button in Buttons().GetComponentsInChildren<UIButton>()) {
			button.isEnabled = false;
		}
	}
}
