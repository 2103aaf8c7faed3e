/*
 * Sets this object's MeshRenderer material once at startup, loading it by name from a Resources
 * folder based on the public skyType value.
 */
using UnityEngine;

public class textureController : MonoBehaviour {

	public int skyType = 1;

	// Use this for initialization
	void Start () {
		// Values 1 to 4 each load a different material; any other value leaves the renderer's
		// current material unchanged.
		switch (skyType){
			case 1:
				gameObject.GetComponent<MeshRenderer>().material = Resources.Load("woodland_sky" ,typeof(Material)) as Material;
				break;
			case 2:
				gameObject.GetComponent<MeshRenderer>().material = Resources.Load("canyon_sky" ,typeof(Material)) as Material;
				break;
			case 3:
				gameObject.GetComponent<MeshRenderer>().material = Resources.Load("ranch_sky" ,typeof(Material)) as Material;
				break;
			case 4:
				gameObject.GetComponent<MeshRenderer>().material = Resources.Load("mountain_sky_DIF" ,typeof(Material)) as Material;
				break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
