using UnityEngine;

public class gameInit : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
}
