using UnityEngine;

/// <summary>
/// One level's data: where it sits, its scene, and its four level-score tiers, four trick-score
/// tiers and four skill challenges.
/// </summary>
[System.Serializable]
public class LevelChallenge
{
	public string levelName;
	public string levelFileName;
	public int levelWorld;
	public int levelNumber;

	public int levelScore1;
	public int levelScore2;
	public int levelScore3;
	public int levelScore4;

	public int trickScore1;
	public int trickScore2;
	public int trickScore3;
	public int trickScore4;

	public SkillChallenge skillChallenge1;
	public SkillChallenge skillChallenge2;
	public SkillChallenge skillChallenge3;
	public SkillChallenge skillChallenge4;
}
