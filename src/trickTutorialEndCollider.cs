/*
 * From LateUpdate, calls EndOfJump once the front wheel has entered this trigger, or, with failure
 * ignored, once both wheels are grounded after a challenge check that frame; both paths wait until
 * the game is unpaused, the bike has not crashed and no overlay is shown.
 */
using UnityEngine;

public class trickTutorialEndCollider : MonoBehaviour {

	UIController uiController;
	public trickTutorialController trickTutorialController;
	bikeState bikeState;
	/// <summary>
	/// Set on trigger entry and cleared when EndOfJump runs, so one entry gives at most one call.
	/// </summary>
	bool shouldDisplay;
	
	private void Start(){
		uiController = GameObject.Find("UI Root").GetComponent<UIController>();
		bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
	}
	
	void LateUpdate(){			
		if(shouldDisplay == true && GameManager.Instance.isPaused == false && bikeState.hasCrashed == false && uiController.overlayActive == false){
			trickTutorialController.EndOfJump(false);			
			shouldDisplay = false;
		}else if(bikeState.challengesCheckedThisFrame == true && GameManager.Instance.isPaused == false && bikeState.hasCrashed == false && uiController.overlayActive == false && bikeState.fwInAir == false && bikeState.bwInAir == false && bikeState.hasFinishedLevel == false){
			trickTutorialController.EndOfJump(true);
			bikeState.challengesCheckedThisFrame = false;
		}
	}
	
	private void OnTriggerEnter(Collider other){
		if(bikeState.hasCrashed == false){
			if(other.name == "front_wheel_collider"){
				shouldDisplay = true;
			}
		}
	}
}
