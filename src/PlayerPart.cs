// Used for wheel touches and anything.  Notice that we don't have a "none".
public enum PlayerPart
{
	/// <summary>
	/// any is 0, so an unset PlayerPart field reads as any part.
	/// </summary>
	any,
	backWheel,
	frontWheel,
	feet,
	hands
}
