/// <summary>
/// Selects rider or bike; rider is the default zero value.
/// </summary>
public enum ShadowTarget
{
	rider,
	bike
}
