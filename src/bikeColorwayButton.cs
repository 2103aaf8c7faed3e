using UnityEngine;

/// <summary>
/// Holds one bike colourway, as set in the inspector.
/// </summary>
public class bikeColorwayButton : MonoBehaviour {
	public BikeColorway colorway;
}
