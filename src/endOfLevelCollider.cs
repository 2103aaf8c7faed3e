/*
 * Ends the level while any collider stays in this trigger, once a wheel is grounded and the bike
 * is active, has pedalled, is onGroundForTime, and has not crashed or finished.
 */
using UnityEngine;

public class endOfLevelCollider : MonoBehaviour {
	private EndOfLevelController levelController;
	private bikeState bikeState;

	// Use this for initialization
	void Start () {
		levelController = GameObject.Find("2. P3 Player").GetComponent<EndOfLevelController>();
		bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
	}

	void OnTriggerStay(Collider other) {
		if (!bikeState.fwInAir || !bikeState.bwInAir) {
			if (!bikeState.hasFinishedLevel && bikeState.isActive && bikeState.hasPedalled && !bikeState.hasCrashed && bikeState.onGroundForTime) {
				levelController.EndOfLevel();
			}
		}
	}
}
