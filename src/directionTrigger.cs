using UnityEngine;

public class directionTrigger : MonoBehaviour {
	private Rigidbody bikeTransform;
	private Transform riderAndBike;

	public float angleChange;

	// Use this for initialization
	void Start () {
		bikeTransform = GameObject.Find("2. P3 Player").GetComponent<Rigidbody>();
		riderAndBike = GameObject.Find("player").transform;

	}
	
	// Update is called once per frame
	void Update () {
		Debug.DrawRay(bikeTransform.transform.position, bikeTransform.transform.up);
	}

	void OnTriggerEnter(Collider other)	{
		if (other.name == "rider_collider") {

			// Rotate the bike's right axis about its up axis by angleChange degrees; speed is kept
			// and only direction changes.
			Vector3 newTransformRight = Quaternion.AngleAxis(angleChange, bikeTransform.transform.up) * bikeTransform.transform.right;
			bikeTransform.velocity = bikeTransform.velocity.magnitude * newTransformRight;

			// Turn the rider model by the same angle so it stays in step with the new velocity.
			Vector3 newLocalEulerAngles = new Vector3(riderAndBike.localEulerAngles.x, riderAndBike.localEulerAngles.y + angleChange, riderAndBike.localEulerAngles.z);
			riderAndBike.localEulerAngles = newLocalEulerAngles;
		}
	}
}
