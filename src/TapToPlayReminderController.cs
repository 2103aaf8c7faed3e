/*
 * Pins this object to a target's position every frame and, on retarget or reset, stops and rewinds
 * a bounce tween and replays an initial tween from its start.
 */
using UnityEngine;

public class TapToPlayReminderController : MonoBehaviour {
	
	public GameObject target;
	public TweenPosition initialTween;
	public TweenPosition bounceTween;
	
	
	// Use this for initialization
	void Start () {
	}
	
	public void UpdateTarget(GameObject newTarget)
	{
		target = newTarget;
		
		// Setting the forward direction first makes ResetToBeginning rewind to the forward start;
		// the disable then keeps the bounce stopped.
		bounceTween.PlayForward();
		bounceTween.enabled = false;
		bounceTween.ResetToBeginning();
		
		initialTween.enabled = false;
		initialTween.ResetToBeginning();
		initialTween.PlayForward();
	}
	
	// Update is called once per frame
	void Update () {
		this.transform.position = target.transform.position;
	}
	
	public void Reset()
	{
		bounceTween.PlayForward();
		bounceTween.enabled = false;
		bounceTween.ResetToBeginning();
		
		initialTween.enabled = false;
		initialTween.ResetToBeginning();
		initialTween.PlayForward();
	}
}
