/*
 * Steers the bike across a hip transfer. Entering the trigger starts a coroutine, guarded by
 * routineActive against overlap. Each frame it eases transferWrapper's yaw 2% toward endPoint's
 * yaw until the bike covers the trigger-to-endPoint x distance. It then points the horizontal
 * speed along endPoint's right axis.
 */
using UnityEngine;
using System.Collections;

public class hipTrigger : MonoBehaviour {

	private bikeState bikeState;
	private Rigidbody bikeRigidbody;
	
	
	private float percentageOfDistance;
	public Transform endPoint;
	private float targetDistance;
	private Transform transferWrapper;
	private bool routineActive;
	
	// Use this for initialization
	void Start () {
		bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
		bikeRigidbody = GameObject.Find("2. P3 Player").GetComponent<Rigidbody>();
		transferWrapper = GameObject.Find("transferWrapper").transform;
	}
	
	void OnTriggerEnter(Collider other)	{
		if (!routineActive) {
			StartCoroutine(TweenToRot());
		}
	}
	
	IEnumerator TweenToRot(){
		routineActive = true;

		float distanceTravelled = 0;
		Vector3 initialPos = bikeRigidbody.position;
		targetDistance = endPoint.position.x - transform.position.x;
		bikeRigidbody.constraints =  RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		while (distanceTravelled < targetDistance && bikeState.isActive) {
			float from = transferWrapper.localEulerAngles.y;
			float to = endPoint.eulerAngles.y;
			
			// Angles above 180 are shifted into -180..180 so the lerp takes the short way: 350
			// becomes -10, and lerping toward 10 passes through 0 rather than 180.
			if (from > 180f) {
				from -= 360;
			}
			if (to > 180f) {
				to -= 360;
			}
			float lerpedAngle = Mathf.Lerp(from, to, 0.02f);
			transferWrapper.localEulerAngles = new Vector3(0, lerpedAngle, 0);
			
			distanceTravelled = bikeRigidbody.position.x - initialPos.x;
			yield return new WaitForEndOfFrame();
		}
		routineActive = false;
		
		Vector3 tempVel = (new Vector3(bikeRigidbody.velocity.x, 0.0f, bikeRigidbody.velocity.z)).magnitude * endPoint.transform.right;
		// Vertical velocity is kept unchanged.
		Vector3 newVel = new Vector3(tempVel.x, bikeRigidbody.velocity.y, tempVel.z);
		bikeRigidbody.velocity = newVel;
		
		yield return null;
	}
}
