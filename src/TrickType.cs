/// <summary>
/// Types of trick.
/// </summary>
public enum TrickType
{
	/// <summary>
	/// Air is 0, so an unset TrickType field reads as an air trick.
	/// </summary>
	Air,
	Grind,
	Manual
}
