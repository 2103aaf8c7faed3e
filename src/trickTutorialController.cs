/*
 * Runs a trick challenge tutorial as a stage counter in nextTutorialImage. The start collider
 * calls DisplayTutorialChallenge, which shows panel 1 and then panel 2 and arms challengeSet. The
 * end collider calls EndOfJump, which asks challengeController whether this challengeNumber is
 * done and shows panel 3 on success or panel 4 on failure. Each result sets one flag on the shared
 * dismissButton so its next click restarts, restarts and saves, or finishes the level.
 */
using UnityEngine;

public class trickTutorialController : MonoBehaviour {

	bikeState bikeState;
	UIController uiController;
	
	public string tutorial_name;
	public int challengeNumber;
	public string panel1Name;
	public string panel2Name;
	public string panel3Name;
	public string panel4Name;
		
	public int nextTutorialImage { get; set; }
	public bool challengeSet { get; set; }
	public bool challengeCompleted { get; set; }
	
	public tutorialDismissButton dismissButton;
		
	challengeController challengeController;
	
	public Vector3 tutorialSignPosition;
	public Vector3 tutorialSignRotation;

	
	private void OnEnable(){
		bikeState = GameObject.Find("2. P3 Player").GetComponent<bikeState>();
		uiController = GameObject.Find("UI Root").GetComponent<UIController>();
		challengeController = GameObject.Find("2. P3 Player").GetComponent<challengeController>();
		
		challengeSet = false;
		nextTutorialImage = 1;
		
		// The sign is optional; when it exists it is moved to this tutorial's configured position
		// and rotation.
		if(GameObject.Find("tutorialSign") != null) {
			GameObject.Find("tutorialSign").transform.position = tutorialSignPosition;
			GameObject.Find("tutorialSign").transform.eulerAngles = tutorialSignRotation;
		}
	}
	
	
	/// <summary>
	/// Only challenge numbers 1 to 4 are mapped; any other number leaves challengeCompleted false.
	/// </summary>
	private void CheckIfChallengeCompleted(){
		if(challengeNumber == 1 && challengeController.skillChallenge1Completed == true){
			challengeCompleted = true;
		}else if(challengeNumber == 2 && challengeController.skillChallenge2Completed == true){
			challengeCompleted = true;
		}else if(challengeNumber == 3 && challengeController.skillChallenge3Completed == true){
			challengeCompleted = true;
		}else if(challengeNumber == 4 && challengeController.skillChallenge4Completed == true){
			challengeCompleted = true;
		}else{
			challengeCompleted = false;
		}
	}
	
	
	public void EndOfJump(bool ignoreFail){		
		if(bikeState.hasFinishedLevel == true){
			return;
		}
		
		CheckIfChallengeCompleted();
		
		if(bikeState.hasCrashed == false && challengeCompleted){
			// The success panel needs stage 3, reached after two DisplayTutorialChallenge calls
			// raise the counter from 1 to 3; challenge 4 finishes the level, earlier ones restart
			// and save.
			if(nextTutorialImage == 3){
				if(challengeNumber != 4){
					dismissButton.okayButtonShouldRestartAndSave = true;
				}else{
					dismissButton.okayButtonShouldFinishLevel = true;
				}
				DisplayEndOfChallenge(3, true);
			}
		}else if(nextTutorialImage == 3 && ignoreFail == false){
			nextTutorialImage = 4;
			dismissButton.okayButtonShouldRestart = true;
			DisplayEndOfChallenge(4, false);
		}
	}
	
	
	/// <summary>
	/// Only while enabled, returns to stage 1 and clears all three dismiss-button flags this class
	/// sets.
	/// </summary>
	private void Reset(){
		if(this.enabled){
			nextTutorialImage = 1;
		
			challengeSet = false;
			challengeCompleted = false;
			
			GameManager.Instance.tutorialDisplayInProgress = false;
			
			uiController.tutorialPanelIsVisible = false;
			dismissButton.okayButtonShouldRestartAndSave = false;
			dismissButton.okayButtonShouldRestart = false;
			dismissButton.okayButtonShouldFinishLevel = false;
		}
	}

	
	public void DisplayTutorialChallenge(){
		if(bikeState.hasFinishedLevel == true){
			return;
		}
		
		GameManager.Instance.tutorialDisplayInProgress = true;				
		
		if(nextTutorialImage == 1){
			uiController.EnableCorrectTutorialPanel(panel1Name);
		}else if(nextTutorialImage == 2){
			uiController.EnableCorrectTutorialPanel(panel2Name);
			uiController.shouldDisplayTutorialTopText =true;
			challengeSet = true;
			GameManager.Instance.tutorialDisplayInProgress = false;
		}
		
		// At stages other than 1 and 2 no panel is switched, but the counter still increments and
		// the tween still runs.
		nextTutorialImage++;
		uiController.tutorialPanelIsVisible = true;
		
		uiController.TutorialTweenIn(TutorialMessage.startTrickTutorial);
	}
	
	
	public void DisplayEndOfChallenge(int imageNum, bool success){
		if(imageNum == 3){
			uiController.EnableCorrectTutorialPanel(panel3Name);
			uiController.TutorialTweenInWithTick(TutorialMessage.midTrickTutorial, success);
			challengeSet = false;
			challengeCompleted = false;
			nextTutorialImage++;
		}else if(imageNum == 4){
			uiController.EnableCorrectTutorialPanel(panel4Name);
			uiController.TutorialTweenInWithTick(TutorialMessage.midTrickTutorial, success);
			challengeSet = false;
			challengeCompleted = false;
			nextTutorialImage++;
		}
	}
}
