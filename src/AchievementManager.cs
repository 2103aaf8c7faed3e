using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps what the run's lines did and reports at the end of a level what the run earned. Lives
/// across scenes; Instance can be called from anywhere.
/// The achievements are named after the riders: a rider's achievement is earned by finishing a
/// level as that rider with at least one landed trick line.
/// </summary>
public class AchievementManager : MonoBehaviour {

	public static AchievementManager Instance;

	static readonly string[] riderAchievements = {
		GPGSIds.achievement_hucker, GPGSIds.achievement_bohan, GPGSIds.achievement_priest, GPGSIds.achievement_buitrago,
		GPGSIds.achievement_lima, GPGSIds.achievement_rich, GPGSIds.achievement_hawk, GPGSIds.achievement_doyle,
		GPGSIds.achievement_mirra, GPGSIds.achievement_dugan, GPGSIds.achievement_roey, GPGSIds.achievement_enarson,
		GPGSIds.achievement_young, GPGSIds.achievement_ellis, GPGSIds.achievement_crandall, GPGSIds.achievement_shepherd
	};

	private int linesLandedThisRun;

	void Awake()
	{
		if (Instance) {
			DestroyImmediate(this.gameObject);
		} else {
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
		}
	}

	/// <summary>
	/// A finished line, as ScoreController scores it.
	/// </summary>
	public void CheckTrick(List<TrickSegment> line)
	{
		foreach (TrickSegment segment in line) {
			if (segment.isPopulated) {
				linesLandedThisRun++;
				return;
			}
		}
	}

	public void ReportAchievements()
	{
		string rider = GameManager.Instance.currentCharacterName ?? string.Empty;
		if (linesLandedThisRun == 0 || rider.Length == 0) {
			return;
		}
		foreach (string id in riderAchievements) {
			// The ids read "ACHIEVEMENT_ID_<RIDER>".
			string riderName = id.Substring("ACHIEVEMENT_ID_".Length);
			if (rider.ToUpperInvariant().Contains(riderName)) {
				GPGSHelper.SubmitAchievement(id, 100);
			}
		}
	}

	public void Reset()
	{
		linesLandedThisRun = 0;
	}
}
