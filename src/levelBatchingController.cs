using UnityEngine;

/// <summary>
/// Start is empty and the class holds no fields or other methods.
/// </summary>
public class levelBatchingController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
}
