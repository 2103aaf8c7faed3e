using UnityEngine;

public class textureController : MonoBehaviour {

	/// <summary>
	/// Only 1 to 4 pick a sky: woodland, canyon, ranch, mountain. Any other value keeps the current
	/// material.
	/// </summary>
	public int skyType = 1;

	// Use this for initialization
	void Start () {
		// This is read once in Start, so changing skyType afterwards does not swap the sky.
		switch (skyType){
			case 1:
				Material skyMat1 = Resources.Load("woodland_sky" ,typeof(Material)) as Material;
				gameObject.GetComponent<MeshRenderer>().material = skyMat1;
				break;
			case 2:
				Material skyMat2 = Resources.Load("canyon_sky" ,typeof(Material)) as Material;
				gameObject.GetComponent<MeshRenderer>().material = skyMat2;
				break;
			case 3:
				Material skyMat3 = Resources.Load("ranch_sky" ,typeof(Material)) as Material;
				gameObject.GetComponent<MeshRenderer>().material = skyMat3;
				break;
			case 4:
				Material skyMat4 = Resources.Load("mountain_sky_DIF" ,typeof(Material)) as Material;
				gameObject.GetComponent<MeshRenderer>().material = skyMat4;
				break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
