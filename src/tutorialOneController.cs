/*
 * Drives the first tutorial's messages. DisplayTutorialMessage, DisplayInAirMessage and
 * DisplayReleaseMessages each choose a panel through ChangeTutorialText, tween it in and set or
 * clear the shared tutorialDisplayInProgress flag, while two counters track progress through the
 * in-air and release sequences. Some messages set a dismissButton flag so its next click restarts,
 * or restarts and saves. Update shows a hold-pump reminder while shouldBePumping is set and pump
 * is not held. The three display methods return early once the level is finished.
 */
using UnityEngine;

public class tutorialOneController : MonoBehaviour {

	UIController uiController;
	inputManager inputManager;
	bikeState bikeState;
	
	public tutorialDismissButton dismissButton;
	challengeController challengeController;
	releaseColliderController releaseColliderController;
	
	public bool bothInAirMessagesShown { get; set; }
	
	int inAirMessagesShown;
	
	public bool allReleaseMessagesShown { get; set; }
	
	int releaseMessagesShown;
	
	public bool shouldBePumping { get; set; }
	
	public bool tutorialHasFinished { get; set; }
	
	private void OnEnable(){
		inputManager = GameObject.Find("2. P3 Player").GetComponent<inputManager>();
		challengeController = GameObject.Find("2. P3 Player").GetComponent<challengeController>();	
		bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
		uiController = GameObject.Find("UI Root").GetComponent<UIController>();
		releaseColliderController = GameObject.Find("ReleaseCollider").GetComponent<releaseColliderController>();
		tutorialHasFinished = false;
	}
	
	
	/// <summary>
	/// Clears the counters and flags, but sets allReleaseMessagesShown to true, so the release
	/// sequence counts as done until a pump message clears it.
	/// </summary>
	private void Reset(){
		if(this.enabled){
			shouldBePumping = false;
			bothInAirMessagesShown = false;
			inAirMessagesShown = 0;
			releaseMessagesShown = 0;
			tutorialHasFinished = false;
			
			GameManager.Instance.tutorialDisplayInProgress = false;
			
			dismissButton.okayButtonShouldRestart = false;
			dismissButton.okayButtonShouldRestartAndSave = false;
			dismissButton.okayButtonShouldSpeedUpTime = false;
			
			allReleaseMessagesShown = true;
		}
	}
	
	
	public void DisplayTutorialMessage(TutorialMessage messageType){
		if(bikeState.hasFinishedLevel == true){
			return;
		}
		
		ChangeTutorialText(messageType);
		
		// A pump message only clears the done flag; releaseMessagesShown keeps its value.
		if(messageType == TutorialMessage.pump){
			allReleaseMessagesShown = false;
		}
		
		if(messageType == TutorialMessage.completeTutorialOne){
			uiController.TutorialTweenInWithTick(messageType, true);	
		}else{
			uiController.TutorialTweenIn(messageType);
		}
		
		// Intro sets tutorialDisplayInProgress and pump clears it; other message types leave it
		// unchanged.
		if(messageType == TutorialMessage.intro){
			uiController.tutorialPanelIsVisible = true;
			GameManager.Instance.tutorialDisplayInProgress = true;
		}else if(messageType == TutorialMessage.pump){			
			GameManager.Instance.tutorialDisplayInProgress = false;
		}
		
		if(messageType == TutorialMessage.diveReminder){
			dismissButton.okayButtonShouldRestart = true;
		}
		
		// Completion marks the level done and arms restart-and-save; scene tutorial_1 yields the
		// key "Tutorial 1", and a scene name shorter than the prefix makes Substring throw.
		if(messageType == TutorialMessage.completeTutorialOne){
			challengeController.SetLevelCompleted(true);
			dismissButton.okayButtonShouldRestartAndSave = true;
			// The tutorials menu ticks the button named after the tutorial, "Tutorial <n>".
			Prime31.P31Prefs.setInt("Tutorial " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Substring("tutorial_".Length), 1);
		}
	}
	
	
	public void DisplayInAirMessage(){
		if(bikeState.hasFinishedLevel == true){
			return;
		}
		
		//First in-air message
		if(inAirMessagesShown == 0){
			// The first call shows tiltInAir, sets tutorialDisplayInProgress and moves the counter
			// to 1.
			ChangeTutorialText(TutorialMessage.tiltInAir);
			uiController.TutorialTweenIn(TutorialMessage.tiltInAir);
			uiController.tutorialPanelIsVisible = true;
			inAirMessagesShown = 1;
			
			GameManager.Instance.tutorialDisplayInProgress = true;
		}
		//Second in-air message
		else if(inAirMessagesShown == 1){
			// The counter stays at 1, so this and every later call show the pumpToDive panel with
			// the tiltInAir tween and clear tutorialDisplayInProgress.
			ChangeTutorialText(TutorialMessage.pumpToDive);
			uiController.TutorialTweenIn(TutorialMessage.tiltInAir);
			uiController.tutorialPanelIsVisible = true;
			bothInAirMessagesShown = true;
			
			GameManager.Instance.tutorialDisplayInProgress = false;
		}
	}
	
	
	public void DisplayReleaseMessages(){
		if(bikeState.hasFinishedLevel == true){
			return;
		}
		
		//First release message
		if(releaseMessagesShown == 0){
			// The first two steps set releaseColliderController.shouldDisplay and set
			// tutorialDisplayInProgress; the third step does neither and clears it instead.
			ChangeTutorialText(TutorialMessage.releasePump);
			uiController.TutorialTweenIn(TutorialMessage.releasePump);
			uiController.tutorialPanelIsVisible = true;
			releaseMessagesShown = 1;
			
			GameManager.Instance.tutorialDisplayInProgress = true;
			releaseColliderController.shouldDisplay = true;
		}
		//Second message
		else if(releaseMessagesShown == 1){
			ChangeTutorialText(TutorialMessage.tiltInAir);
			uiController.TutorialTweenIn(TutorialMessage.tiltInAir);
			uiController.tutorialPanelIsVisible = true;
			releaseMessagesShown = 2;
			
			GameManager.Instance.tutorialDisplayInProgress = true;
			releaseColliderController.shouldDisplay = true;
		}
		//Third and last message
		else if(releaseMessagesShown == 2){
			// The counter is left at 2, so any later call repeats this last message.
			ChangeTutorialText(TutorialMessage.pumpToDive);
			uiController.TutorialTweenIn(TutorialMessage.pumpToDive);
			uiController.tutorialPanelIsVisible = true;
			allReleaseMessagesShown = true;
			
			GameManager.Instance.tutorialDisplayInProgress = false;
		}
	}
	
	
	private void ChangeTutorialText(TutorialMessage tutorialType){
		// Maps each listed message type to one named panel; a type not listed switches no panel.
		if(tutorialType == TutorialMessage.intro){
			uiController.EnableCorrectTutorialPanel("tut_1_0");
		}
		if(tutorialType == TutorialMessage.pump){
			uiController.EnableCorrectTutorialPanel("tut_1_1");
		}else if(tutorialType == TutorialMessage.releasePump){
			uiController.EnableCorrectTutorialPanel("tut_1_2");
		}else if(tutorialType == TutorialMessage.tiltInAir){
			uiController.EnableCorrectTutorialPanel("tut_1_3");
		}else if(tutorialType == TutorialMessage.pumpToDive){
			uiController.EnableCorrectTutorialPanel("tut_1_4");
		}
		else if(tutorialType == TutorialMessage.completeTutorialOne){
			uiController.EnableCorrectTutorialPanel("tut_1_5");
		}
		else if(tutorialType == TutorialMessage.pumpReminder){
			uiController.EnableCorrectTutorialPanel("tut_1_6");
		}
		else if(tutorialType == TutorialMessage.releaseReminder){
			uiController.EnableCorrectTutorialPanel("tut_1_7");
		}
		else if(tutorialType == TutorialMessage.diveReminder){
			uiController.EnableCorrectTutorialPanel("tut_1_8");
		}
		else if(tutorialType == TutorialMessage.holdPumpReminder){
			uiController.EnableCorrectTutorialPanel("tut_1_9");
		}
		else if(tutorialType == TutorialMessage.outro){
			uiController.EnableCorrectTutorialPanel("tut_1_10");
		}
	}	

	
	/// <summary>
	/// Checked every frame, so while the conditions hold the reminder is shown again and the
	/// restart flag set again each frame.
	/// </summary>
	void Update(){
		if(bikeState.isPedalling == false && bikeState.isActive == true && bikeState.hasCrashed == false && shouldBePumping == true && inputManager.pumpCtrl == false && uiController.overlayActive == false){
			ChangeTutorialText(TutorialMessage.holdPumpReminder);
			DisplayTutorialMessage(TutorialMessage.holdPumpReminder);
			dismissButton.okayButtonShouldRestart = true;
		}
	}
}
