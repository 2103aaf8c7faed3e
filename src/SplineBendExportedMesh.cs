/*
 * Stores a parent object; EnableParent reactivates it and destroys this object, so SetParent must
 * run first.
 */
using UnityEngine;

public class SplineBendExportedMesh : MonoBehaviour{
		
	public GameObject parentSplineBend;
	
	public void SetParent(GameObject parent){
		parentSplineBend = parent;
	}
	
	public void EnableParent(){
		parentSplineBend.SetActive(true);
		DestroyImmediate(gameObject);
	}
}
