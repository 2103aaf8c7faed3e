/*
 * Merges this object's child meshes into static batches at startup, after first detaching the
 * non-static props so they stay movable.
 */
using UnityEngine;

public class runtimeCombine : MonoBehaviour {
	void Start () {
	

		
	Transform nonStaticProps = this.transform.Find("Non-Static Props");

	if(nonStaticProps!=null)
		nonStaticProps.parent=null;
		

	// The result holds this object's own transform plus those of its active descendants.
	Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();	
    GameObject[] allObjects = new GameObject[allChildren.Length];
    for(int i=0; i<allObjects.Length; i++)
        allObjects[i] = allChildren[i].gameObject;
    StaticBatchingUtility.Combine(allObjects, gameObject);

   
	
	}
}
