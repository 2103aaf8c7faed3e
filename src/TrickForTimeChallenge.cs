// Hold a trick for a certain amount of time.
using UnityEngine;

[System.Serializable]
public struct TrickForTimeChallenge
{
	/// <summary>
	/// A default instance has trickType backflip, the first TrickID, and a zero duration.
	/// </summary>
	public TrickID trickType;
	public float timeLengthInSeconds;
}
