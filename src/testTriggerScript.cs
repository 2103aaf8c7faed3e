/*
 * Prints "CLICKED" to the console whenever this component's OnClick is called.
 */
using UnityEngine;

public class testTriggerScript : MonoBehaviour {

	void OnClick () {
		print("CLICKED");
	}
}
