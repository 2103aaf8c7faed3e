using UnityEngine;

/// <summary>
/// One skill challenge: its type, and the parameters of that type, each field numbered after the
/// SkillChallengeType it serves.
/// </summary>
[System.Serializable]
public class SkillChallenge
{
	public SkillChallengeType skillChallenge;
	public TrickID _2_targetTrick;
	public int _3_numberOfTricksInLine;
	public TrickNumTimesChallenge _4_trickNumTimesChallenge;
	public TrickForTimeChallenge _5_trickTimeChallenge;
	public ScorePointsWithTheseTricksChallenge _6_scoreWithTheseTricksChallenge;
	public int _7_numberOfJumps;
	public int _11_gapID;
	public TrickNumTimesChallenge _12_targetTrickNumTimesChallenge;
}
