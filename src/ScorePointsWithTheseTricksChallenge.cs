// Score points with a certain selection of tricks.

using UnityEngine;

[System.Serializable]
public struct ScorePointsWithTheseTricksChallenge
{
	/// <summary>
	/// A default-constructed instance has a null trickList, and all three tier flags are false.
	/// </summary>
	public int points;
	public bool allT1TricksAllowed;
	public bool allT2TricksAllowed;
	public bool allT3TricksAllowed;
	public bool selectionIsWhitelist;
	public TrickID[] trickList;
}
