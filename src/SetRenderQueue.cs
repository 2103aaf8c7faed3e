/*
 * Gives this object's renderer, or its particle system's renderer, a private material copy with
 * the set render queue, and destroys the copy with the object.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour {
	
	public int renderQueue = 3000;
	private Material mMat;

	void Start ()
	{
		var r = GetComponent<Renderer>();
		
		if (r == null)
		{
			var ps = GetComponent<ParticleSystem>();
			if (ps != null)
				r = ps.GetComponent<Renderer>();
		}
		
		if (r != null)
		{
			// Copying keeps the queue change off other objects that share the material.
			mMat = new Material(r.sharedMaterial);
			mMat.renderQueue = renderQueue;
			r.material = mMat;
		}
	}
	
	void OnDestroy()
	{
		if (mMat != null)
			Destroy(mMat);
	}
}
