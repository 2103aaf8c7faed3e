using UnityEngine;

/// <summary>
/// A held in-level button (pump, spin, T2, T3). Follows NGUI's OnPress on its object: Pressed while
/// a finger holds it, and PressBeganThisFrame / PressEndedThisFrame for the one frame in which the
/// press begins or ends. A disabled ButtonController takes no press and reports nothing.
/// </summary>
public class ButtonController : MonoBehaviour {

	private bool pressed;
	private bool began;
	private bool ended;

	/// <summary>
	/// The finger holding the button, as NGUI numbers touches; inputManager reads its pressure.
	/// </summary>
	public int touchID { get; private set; }

	public bool Pressed { get { return enabled && pressed; } }
	public bool PressBeganThisFrame { get { return enabled && began; } }
	public bool PressEndedThisFrame { get { return enabled && ended; } }

	void OnPress(bool isDown)
	{
		if (isDown && !pressed && enabled) {
			pressed = true;
			began = true;
			touchID = UICamera.currentTouchID;
		} else if (!isDown && pressed) {
			pressed = false;
			ended = true;
		}
	}

	/// <summary>
	/// Drops a held press, as when the button's collider is switched off under the finger.
	/// </summary>
	public void ForceRelease()
	{
		if (pressed) {
			pressed = false;
			ended = true;
		}
	}

	void LateUpdate()
	{
		// Every script has seen this frame's edges by now.
		began = false;
		ended = false;
	}
}
