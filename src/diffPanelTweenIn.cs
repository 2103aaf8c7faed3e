/*
 * Enables the TweenTransform on this object one frame after the first frame finishes rendering.
 */
using UnityEngine;
using System.Collections;

public class diffPanelTweenIn : MonoBehaviour {

	void Start () {
		StartCoroutine("TweenInAtEndOfFrame");
	}

	IEnumerator TweenInAtEndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		yield return null;
		transform.GetComponent<TweenTransform>().enabled = true;
	}
}
