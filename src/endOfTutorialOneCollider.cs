/*
 * Shows the tutorial-one completion message when the front wheel enters the trigger without a
 * crash. The display is deferred to LateUpdate until no UI overlay is active and the level is not
 * finished.
 */
using UnityEngine;

public class endOfTutorialOneCollider : MonoBehaviour {
	private tutorialOneController tutorialOneController;
	private UIController uiController;
	private bikeState bikeState;

	private bool shouldDisplay;
	// Use this for initialization
	void Start () {
		uiController = GameObject.Find("UI Root").GetComponent<UIController>();
		tutorialOneController = GameObject.Find("Tutorials").GetComponent<tutorialOneController>();
		bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
	}

	void EndOfTutorialOne() {
		tutorialOneController.DisplayTutorialMessage(TutorialMessage.completeTutorialOne);
	}

	void LateUpdate()
	{
		if(shouldDisplay && !bikeState.hasFinishedLevel && !uiController.overlayActive) {
			EndOfTutorialOne();
			// Reset so the message shows once for each qualifying entry.
			shouldDisplay = false;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(!bikeState.hasCrashed && other.name == "front_wheel_collider" && !bikeState.hasFinishedLevel) {
			shouldDisplay = true;
		}
	}
}
