/*
 * While a collider stays in this trigger, with no challenge armed and no panel visible, advances
 * the trick tutorial each physics step.
 */
using UnityEngine;

public class trickTutorialStartCollider : MonoBehaviour {

	public trickTutorialController trickTutorialController;
	UIController uiController;
	
	private void OnEnable(){
		uiController = GameObject.Find("UI Root").GetComponent<UIController>();
	}
	
	private void OnTriggerStay(Collider other){
		if(trickTutorialController.challengeSet == false && uiController.tutorialPanelIsVisible == false){
			trickTutorialController.DisplayTutorialChallenge();
		}
	}
}
