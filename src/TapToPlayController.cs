/*
 * Keeps a panel invisible for 7 seconds, then fades it to 0.9 alpha over 2.5 seconds; the reset
 * method hides it again and restarts the wait.
 */
using UnityEngine;
using System.Collections;

public class TapToPlayController : MonoBehaviour {
	
	private TweenAlpha alphaTween;
	private bool tweenStarted;
	
	// Use this for initialization
	void Start () {
		GetComponent<UIPanel>().alpha = 0f;
		StartCoroutine("WaitToTweenAlpha");	
	}
	
	IEnumerator WaitToTweenAlpha()
	{
		tweenStarted = false;
		yield return new WaitForSeconds(7f);
		alphaTween = TweenAlpha.Begin(this.gameObject, 2.5f, 0.9f);
		tweenStarted = true;		
	}
	
	public void setAlphaToZeroAndRestartCoroutine()
	{
		// alphaTween is unset until the first fade begins, hence the flag; disabling it stops a
		// running fade from raising alpha after the reset.
		if(tweenStarted)
		{
			alphaTween.enabled = false;
		}
		GetComponent<UIPanel>().alpha = 0f;
		StopCoroutine("WaitToTweenAlpha");
		StartCoroutine("WaitToTweenAlpha");
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
