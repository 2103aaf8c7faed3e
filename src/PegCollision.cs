using UnityEngine;

/// <summary>
/// A peg's in-air trigger: as a wheel's, but a peg rides rails, so a rail counts as ground for it.
/// </summary>
public class PegCollision : WheelCollision {

	protected override bool IsGround(int layer)
	{
		return layer == railLayer || base.IsGround(layer);
	}
}
