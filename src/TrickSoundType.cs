/// <summary>
/// Sound tiers run none, slow, medium, fast in ascending numeric order.
/// </summary>
public enum TrickSoundType
{
	none,
	slow,
	medium,
	fast
}
