using UnityEngine;

public class readVertexData_test : MonoBehaviour {

    public SkinnedMeshRenderer mesh;

	// Use this for initialization
	void Start () {
        // Throws when the mesh has fewer than 11 vertex colours, including none.
        Debug.Log(mesh.sharedMesh.colors[10]);
        foreach (Color vertColor in mesh.sharedMesh.colors)
        {
            Debug.Log(vertColor);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
