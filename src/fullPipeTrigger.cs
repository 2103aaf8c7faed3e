/*
 * Moves the bike across a full-pipe section. When the object named "fPipe Start" is entered, it
 * marks the bike as in the full pipe and runs a coroutine. That coroutine waits for the bike to
 * reach startOfTransition's height, then shifts its z toward endOfTransition as it advances in x.
 * EndOfFullPipe clears the flags, which ends that loop.
 */
using UnityEngine;
using System.Collections;

public class fullPipeTrigger : MonoBehaviour {
	
	private bikeState bikeState;
	private Rigidbody bikeRigidbody;

	private float percentageOfDistance;
	public Transform startOfTransition;
	public Transform endOfTransition;
	public Transform endOfFullPipeArea;
	private float targetDistance;

	private bool triggerActive;
	
	// Use this for initialization
	void Start () {
		bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
		bikeRigidbody = GameObject.Find("2. P3 Player").GetComponent<Rigidbody>();
	}
	
	void OnTriggerEnter(Collider other)	{
		if (!triggerActive && gameObject.name == "fPipe Start") {
			// Bikes moving in negative x are ignored.
			if (other.attachedRigidbody.velocity.x < 0) {
				return;
			}
			triggerActive = true;
			bikeState.isInFullPipe = true;
			if (startOfTransition != null && endOfTransition != null) {
				StartCoroutine(TweenToPos());
			}
		}
	}

	public void EndOfFullPipe() {
		if (triggerActive) {
			triggerActive = false;
			bikeState.isInFullPipe = false;
		}
	}
	
	IEnumerator TweenToPos(){
		while (bikeRigidbody.position.y < startOfTransition.position.y && bikeState.isActive) {
			yield return new WaitForEndOfFrame();
		}

		float distanceTravelled = 0;
		Vector3 initialPos = bikeRigidbody.position;
		targetDistance = endOfTransition.position.x - bikeRigidbody.position.x;
		while (triggerActive && bikeState.isActive) {
			yield return new WaitForEndOfFrame();
			Vector3 currentPos = bikeRigidbody.position;
			Vector3 adjustedCurrentPos = new Vector3(currentPos.x, currentPos.y, initialPos.z);
			Vector3 targetPos = new Vector3(currentPos.x, currentPos.y, endOfTransition.position.z);
			// t is the x distance covered over targetDistance, and Lerp clamps it to 0..1: with
			// targetDistance 10, 5 units of travel put z halfway to endOfTransition's z.
			bikeRigidbody.MovePosition(Vector3.Lerp(adjustedCurrentPos, targetPos, distanceTravelled/targetDistance));
			distanceTravelled = bikeRigidbody.position.x - initialPos.x;
		}
		bikeState.isInFullPipe = false;
		triggerActive = false;
	}
}
