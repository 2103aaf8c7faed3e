using UnityEngine;

/// <summary>
/// One trick's data: its name, clips, score and how it plays. trickController builds them all in
/// SetupTricks; ScoreController starts from an empty one.
/// </summary>
[System.Serializable]
public class Trick
{
	public TrickID id;
	public string trickName;
	public string animName;
	/// <summary>
	/// Set for the spins, flips, grinds, manuals and the loopable tricks; nothing reads it.
	/// </summary>
	public bool isContinuous;
	public bool isLoopable;
	public int trickScore;
	public float animSpeed;
	public float endAnimSpeed;
	public float middleAnimSpeed;
	public TrickType trickType;
	public float shouldCrashTimeMultiplier;
	public int trickDifficulty;
	public TrickSoundType soundType;

	public Trick()
	{
	}

	public Trick(TrickID id, string trickName, string animName, bool isContinuous, bool isLoopable, int trickScore, float animSpeed,
		float endAnimSpeed, float middleAnimSpeed, TrickType trickType, float shouldCrashTimeMultiplier, int trickDifficulty, TrickSoundType soundType)
	{
		this.id = id;
		this.trickName = trickName;
		this.animName = animName;
		this.isContinuous = isContinuous;
		this.isLoopable = isLoopable;
		this.trickScore = trickScore;
		this.animSpeed = animSpeed;
		this.endAnimSpeed = endAnimSpeed;
		this.middleAnimSpeed = middleAnimSpeed;
		this.trickType = trickType;
		this.shouldCrashTimeMultiplier = shouldCrashTimeMultiplier;
		this.trickDifficulty = trickDifficulty;
		this.soundType = soundType;
	}
}
