// Stand-in for the virtual-joystick asset: the host's `stick` and `tap` commands set its angle,
// magnitude and tap count.
using UnityEngine;

public class VCAnalogJoystickBase : MonoBehaviour
{
	public Vector2 dragScaleFactor = Vector2.one;
	public float AngleDegrees { get; set; }
	public float MagnitudeSqr { get; set; }
	public int TapCount { get; set; }
}
