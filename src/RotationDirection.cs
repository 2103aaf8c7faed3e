/// <summary>
/// Names a spin direction, with none as the default zero value.
/// </summary>
public enum RotationDirection
{
	none,
	clockwise,
	counterclockwise
}
