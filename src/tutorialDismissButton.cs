/*
 * Handles the tutorial panel's okay button. Tutorial controllers set one of its flags beforehand,
 * and OnClick acts on the first set flag in the order restart, restart and save, finish level,
 * otherwise passing the click to the input manager. It always clears overlayActive first. Start
 * looks up player and UI components by object name.
 */
using UnityEngine;
using System.Collections;

public class tutorialDismissButton : MonoBehaviour {

	inputManager inputManager;
	ButtonsController bController;
	challengeController challengeController;
	EndOfLevelController levelController;
	UIController uiController;
	Rigidbody rb;
	bikeState bikeState;
	
	public bool okayButtonShouldRestart { get; set; }
	public bool okayButtonShouldRestartAndSave { get; set; }
	public bool okayButtonShouldFinishLevel { get; set; }
	public bool okayButtonShouldSpeedUpTime { get; set; }
	
	private void Start(){
		bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
		rb = GameObject.Find("2. P3 Player").GetComponent<Rigidbody>();
		levelController = GameObject.Find("2. P3 Player").GetComponent<EndOfLevelController>();
		inputManager = GameObject.Find("2. P3 Player").GetComponent<inputManager>();
		bController = GameObject.Find("UI Root").GetComponent<ButtonsController>();
		challengeController = GameObject.Find("2. P3 Player").GetComponent<challengeController>();
		uiController = GameObject.Find("UI Root").GetComponent<UIController>();
	}
	
	/// <summary>
	/// Lets two physics steps run before setting timeScale to 0.
	/// </summary>
	IEnumerator StopTimeAfterNextPhysicsTick(){
	    yield return new WaitForFixedUpdate();
	    yield return new WaitForFixedUpdate();
	    Time.timeScale = 0;
	}
	
	private void OnClick(){
		
		uiController.overlayActive = false;
		
		if(okayButtonShouldRestart == true){		
			bController.RestartButtonPressed();
		}else if(okayButtonShouldRestartAndSave == true){
			uiController.RemoveRetry();
			challengeController.SaveCompletedChallenges();
			bController.RestartButtonPressed();
		}else if(okayButtonShouldFinishLevel == true){
			bikeState.hasFinishedLevel = true;
			uiController.TutorialTweenOut();
			levelController.ForceEndOfLevel(0);
			rb.isKinematic = true;
			bikeState.endOfLevelAnimationPlayed = true;
		}else{
			inputManager.TutorialDismissButtonPressed();
		}
	}
}
