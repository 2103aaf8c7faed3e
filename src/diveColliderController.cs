/*
 * Shows the dive reminder once per entry: the front wheel entering the trigger arms a flag, and
 * any collider leaving disarms it. LateUpdate shows the message only while both wheels are
 * airborne and the bike is not crashed, paused, covered by an overlay or pumping.
 */
using UnityEngine;

public class diveColliderController : MonoBehaviour {
	private tutorialOneController tutorialOneController;
	private UIController uiController;
	private bikeState bikeState;
	private inputManager inputManager;
	private bool shouldDisplay;

	// Use this for initialization
	void Start () {
		tutorialOneController = GameObject.Find("Tutorials").GetComponent<tutorialOneController>();
		uiController = GameObject.Find("UI Root").GetComponent<UIController>();
		bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
		inputManager = GameObject.Find("2. P3 Player").GetComponent<inputManager>();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (shouldDisplay && !bikeState.hasCrashed && !inputManager.pumpCtrl && !GameManager.Instance.isPaused && !uiController.overlayActive && bikeState.fwInAir && bikeState.bwInAir) {
			tutorialOneController.DisplayTutorialMessage(TutorialMessage.diveReminder);
			// Clearing the flag stops repeats until the front wheel enters again.
			shouldDisplay = false;
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.name.Equals("front_wheel_collider") && !bikeState.hasCrashed) {
			shouldDisplay = true;
		}
	}
	
	void OnTriggerExit(Collider other) {
		shouldDisplay = false;
	}
}
