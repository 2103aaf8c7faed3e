/*
 * Slides a label in when the score is clicked, holds it for 2 seconds, slides it back over 0.6
 * seconds, and ignores clicks until that finishes.
 */
using UnityEngine;
using System.Collections;

public class TopMessageController : MonoBehaviour {
	
	private TweenTransform tween;
	private bool textIsVisible;
	
	
	// Use this for initialization
	void Start () {
		tween = transform.Find("Enable GC Label").GetComponent<TweenTransform>();
	}
	
	public void ScoreClicked()
	{
		if(!textIsVisible)
		{
			tween.enabled = true;
			tween.PlayForward();
			StartCoroutine("TweenOut");
			textIsVisible = true;
		}
	}
	
	IEnumerator TweenOut()
	{
		yield return new WaitForSeconds(2f);
		tween.PlayReverse();
		yield return new WaitForSeconds(0.6f);
		textIsVisible = false;
	}
}
