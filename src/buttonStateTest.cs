/*
 * Writes the state of this object's UIButton to the log every frame.
 */
using UnityEngine;

public class buttonStateTest : MonoBehaviour {
	
	UIButton button;

	void Start () {
		button = transform.GetComponent<UIButton>();
	
	}
	
	void Update () {
		Debug.Log(button.state);
	}
}
