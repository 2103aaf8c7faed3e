using UnityEngine;

/// <summary>
/// A reward that comes due once enough challenges are completed, with the terms of its message.
/// </summary>
[System.Serializable]
public class GameUnlock
{
	public string unlockName;
	public int challengesRequired;
	public string notificationTitle;
	public string notificationDescription;

	public GameUnlock(string unlockName, int challengesRequired, string notificationTitle, string notificationDescription)
	{
		this.unlockName = unlockName;
		this.challengesRequired = challengesRequired;
		this.notificationTitle = notificationTitle;
		this.notificationDescription = notificationDescription;
	}
}
