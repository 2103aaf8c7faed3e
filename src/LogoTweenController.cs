/*
 * Plays each logo's scale tween with a random 0–0.2 s delay and 0.8–1.1 s duration, then starts
 * the panel alpha tween one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LogoTweenController : MonoBehaviour {

	public TweenScale[] logos;
	public TweenAlpha panelAlphaTween;




	public void TweenLogos ()
	{
		foreach (TweenScale tween in logos)
		{
			tween.delay = Random.Range(0f, 0.2f);
			tween.duration = Random.Range(0.8f, 1.1f);
			tween.PlayForward();
		}

		StartCoroutine("TweenOutAlpha");
	}

	IEnumerator TweenOutAlpha ()
	{
		yield return new WaitForSeconds(1f);
		panelAlphaTween.PlayForward();
	}

}
