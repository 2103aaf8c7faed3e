using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A wheel's in-air trigger. From the trigger contacts of its object it keeps what bikeState reads:
/// whether the wheel touches riding ground, a manual pad or a rail, and the layer it touched last.
/// Contacts are counted per collider, so overlapping surfaces are left one at a time.
/// </summary>
public class WheelCollision : MonoBehaviour {

	/// <summary>
	/// The riding surfaces, as crash_collision names them: ground (13), jumps (18) and manual pads
	/// (12). Rails are layer 9.
	/// </summary>
	public const int manualPadLayer = 12;
	public const int railLayer = 9;
	static readonly int[] groundLayers = { 12, 13, 18 };

	public bool onGround { get; private set; }
	public bool isOnManualPad { get; set; }
	public bool isOverRail { get; set; }
	public int lastCollisionLayer { get; set; }

	protected readonly HashSet<Collider> contacts = new HashSet<Collider>();

	protected virtual bool IsGround(int layer)
	{
		return System.Array.IndexOf(groundLayers, layer) >= 0;
	}

	void OnTriggerEnter(Collider col)
	{
		int layer = col.gameObject.layer;
		if (!IsGround(layer) && layer != railLayer) {
			return;
		}
		contacts.Add(col);
		lastCollisionLayer = layer;
		Refresh();
	}

	void OnTriggerExit(Collider col)
	{
		if (contacts.Remove(col)) {
			Refresh();
		}
	}

	void Refresh()
	{
		contacts.RemoveWhere(c => !c || !c.gameObject.activeInHierarchy);
		bool ground = false, pad = false, rail = false;
		foreach (Collider c in contacts) {
			int layer = c.gameObject.layer;
			ground |= IsGround(layer);
			pad |= layer == manualPadLayer;
			rail |= layer == railLayer;
		}
		onGround = ground;
		isOnManualPad = pad;
		isOverRail = rail;
	}
}
