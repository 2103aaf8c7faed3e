/*
 * Turns the player's bike when its rider collider enters the trigger: velocity is redirected by
 * angleChange degrees about the bike's up axis, and the rider-and-bike model is yawed by the same
 * amount.
 */
using UnityEngine;

public class directionTrigger : MonoBehaviour {
	private Rigidbody bikeRigidbody;
	private Transform riderAndBike;

	public float angleChange;

	// Use this for initialization
	void Start () {
		bikeRigidbody = GameObject.Find("2. P3 Player").GetComponent<Rigidbody>();
		riderAndBike = GameObject.Find("player").transform;

	}
	
	// Update is called once per frame
	void Update () {
		Debug.DrawRay(bikeRigidbody.transform.position, bikeRigidbody.transform.up);
	}

	void OnTriggerEnter(Collider other)	{
		if (other.name == "rider_collider") {

			// Magnitude is kept and direction replaced, so the whole speed now runs along the
			// rotated right axis and any other component is dropped.
			Vector3 newTransformRight = Quaternion.AngleAxis(angleChange, bikeRigidbody.transform.up) * bikeRigidbody.transform.right;
			bikeRigidbody.velocity = bikeRigidbody.velocity.magnitude * newTransformRight;

			Vector3 newLocalEulerAngles = new Vector3(riderAndBike.localEulerAngles.x, riderAndBike.localEulerAngles.y + angleChange, riderAndBike.localEulerAngles.z);
			riderAndBike.localEulerAngles = newLocalEulerAngles;
		}
	}
}
