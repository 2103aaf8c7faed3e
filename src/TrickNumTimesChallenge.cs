// Do a trick a certain amount of time.
using UnityEngine;

[System.Serializable]
public struct TrickNumTimesChallenge
{
	/// <summary>
	/// A default instance asks for backflip zero times.
	/// </summary>
	public TrickID trickType;
	public int numOfTimes;
}
