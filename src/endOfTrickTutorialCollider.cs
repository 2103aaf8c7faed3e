/*
 * Ends the trick tutorial when the handlebar collider enters the trigger after the challenge is
 * completed. OnTriggerEnter only arms a flag, and LateUpdate waits until no UI overlay is active
 * before calling EndOfTutorial and showing the end-of-challenge display.
 */
using UnityEngine;

public class endOfTrickTutorialCollider : MonoBehaviour {
	private EndOfLevelController levelController;
	public trickTutorialController trickTutorialController;
	private UIController uiController;
	private bikeState bikeState;

	private bool shouldEndLevel;

	// Use this for initialization
	void Start () {
		levelController = GameObject.Find("2. P3 Player").GetComponent<EndOfLevelController>();
		uiController = GameObject.Find("UI Root").GetComponent<UIController>();
		bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
	}

	void LateUpdate () {
		if (shouldEndLevel  && !uiController.overlayActive && !bikeState.hasFinishedLevel) {
			levelController.EndOfTutorial();
			trickTutorialController.DisplayEndOfChallenge(3, true);
			// Cleared so the ending fires once per arming.
			shouldEndLevel = false;
		}
	}

	void OnTriggerEnter(Collider other){
		if (!shouldEndLevel && !bikeState.hasCrashed && other.name == "handlebar_collider" && !bikeState.hasFinishedLevel && trickTutorialController.challengeCompleted) {
			shouldEndLevel = true;
		}
	}
}
