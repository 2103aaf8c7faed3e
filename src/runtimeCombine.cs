using UnityEngine;

public class runtimeCombine : MonoBehaviour {
	void Start () {
	

		
	Transform m_nonStaticG = this.transform.Find("Non-Static Props");

	// Detaching moving props before gathering children keeps them out of the static batch.
	if(m_nonStaticG!=null)
		m_nonStaticG.parent=null;
		

	Transform[] m_allChildren = gameObject.GetComponentsInChildren<Transform>();	
    GameObject[] m_allObjects = new GameObject[m_allChildren.Length];
    for(int i=0; i<m_allObjects.Length; i++)
        m_allObjects[i] = m_allChildren[i].gameObject;
    StaticBatchingUtility.Combine(m_allObjects, gameObject);

   
	
	}
}
