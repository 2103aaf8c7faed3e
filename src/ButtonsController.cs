/*
 * Routes the level HUD's button callbacks (restart, pause, help, next level, level select, main
 * menu, photo, resume) into calls on the UI controller, the game manager and components on the
 * player object. The controller also keeps the next-level button's lock state, label and highlight
 * in step with tutorial progress. Each handler sets its own "pressed this frame" flag and checks
 * the others' flags, so two handlers in one frame cannot both act; LateUpdate clears every flag.
 * The top buttons are switched on and off through their colliders, by coroutines started by name,
 * with a one-frame or half-second delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonsController : MonoBehaviour
{   
    private inputManager 	inputManager;
    private UIController 	uiController;
	private bikeController  bikeController;
	private bikeState		bikeState;
	private challengeController challengeController;
	private EndOfLevelController levelController;
	private GameObject 		restartButton;
	private GameObject 		pauseButton;
	private GameObject 		helpButton;
	private BoxCollider 	restartButtonCollider;
	private BoxCollider 	pauseButtonCollider;
	private BoxCollider 	helpButtonCollider;
	private Transform		topButtonsFrom;
	private Transform		topButtonsTo;

	public UIPanel 			pauseButtonsPanel;
	public Localize			restartButtonLabel;
	public UIButton 		restartButtonBottom;
	public UIButton 		nextLevelButtonBottom;
	public UIButton			levelSelectButtonBottom;
	public TweenScale 		restartTween;
	public TweenScale 		nextLevelTween;
	public TweenScale 		levelSelectTween;

	public UILabel 			nextLevelButtonLabel;
	public Color 			normalTextColor;
	public Color 			DisabledTextColor;

	public Color 			normalColor;
	public Color 			highlightColor;


	private bool nextLevelIsSkipTutorial;
	private bool restartButtonActivated;
	private bool restartButtonPressedThisFrame;
	private bool pauseButtonPressedThisFrame;
	private bool helpButtonPressedThisFrame;
	private bool levelSelectButtonPressedThisFrame;
	private bool mainMenuButtonPressedThisFrame;
	private bool nextLevelButtonpressedThisFrame;
	private bool photoButtonPressedThisFrame;
	private bool resumeButtonPressedThisFrame;

	/// <summary>
	/// Every lookup is by scene object name, so renaming "2. P3 Player", "UI Root" or any button or
	/// anchor object makes the matching field null and fails here or on first use.
	/// </summary>
	void Awake() 
	{
		bikeState 			= GameObject.Find("2. P3 Player").GetComponent<bikeState>();
		inputManager      = GameObject.Find("2. P3 Player").GetComponent<inputManager>();
		bikeController		= GameObject.Find("2. P3 Player").GetComponent<bikeController>();
		uiController 		= GameObject.Find("UI Root").GetComponent<UIController>();
		restartButton 		= GameObject.Find("RestartButton");
		pauseButton 		= GameObject.Find("PauseButton");
		helpButton 			= GameObject.Find("HelpButton");
		challengeController = GameObject.Find("2. P3 Player").GetComponent<challengeController>();
		levelController 	= GameObject.Find("2. P3 Player").GetComponent<EndOfLevelController>();
		restartButtonCollider = restartButton.GetComponent<BoxCollider>();
		pauseButtonCollider = pauseButton.GetComponent<BoxCollider>();
		helpButtonCollider 	= helpButton.GetComponent<BoxCollider>();
		topButtonsFrom 		= GameObject.Find("topButtonsStart").transform;
		topButtonsTo		= GameObject.Find("topButtonsEnd").transform;
	}

	/// <summary>
	/// Locks the next-level button on the last level of the current list, and in worlds 1 to 4
	/// while that world's tutorial pref is not 1. In the tutorial case the label shows the skip
	/// countdown starting from zero retries.
	/// </summary>
	void Start() 
	{
		//check for lock status of next level button
		List<string> currentList = GameManager.Instance.ReturnCurrentLevelList();

    	int worldNum = GameManager.Instance.currentWorldNumber;

		if(currentList[currentList.Count - 1] == GameManager.Instance.levelIdentifier)
		{
			DisableNextLevelButton();
		}
		else if(worldNum == 1 || worldNum == 2 || worldNum == 3 || worldNum == 4)
		{
			if(P31Prefs.getInt("tutorial_" + worldNum) != 1)
			{
				DisableNextLevelButton();
				UpdateNextLevelButtonState(0);
			}
		}
	}

	/// <summary>
	/// The restart collider follows bikeState.isActive: it goes off once when the bike becomes
	/// inactive, and restartButtonActivated makes sure it is turned back on only once per
	/// activation rather than every frame.
	/// </summary>
	void Update () 
	{
	    // The Q key goes through RestartButtonPressed, so it is held back by the same guards as
	    // the on-screen button.
	    if(Input.GetKeyUp(KeyCode.Q))
	    {
	    	RestartButtonPressed();
	    }

	    if(!bikeState.isActive && restartButtonCollider.enabled == true)
	    {
	    	restartButtonCollider.enabled = false;
	    	restartButtonActivated = false;
	    }
	    else if(bikeState.isActive && restartButtonActivated == false)
	    {
	    	EnableRestartButtonWithDelay();
	    	restartButtonActivated = true;
	    }
	}


	/// <summary>
	/// Clearing the flags here, after every Update, means a flag set by one handler blocks the
	/// others only for the rest of that frame.
	/// </summary>
	void LateUpdate()
	{
		if(restartButtonPressedThisFrame)
		{
			restartButtonPressedThisFrame = false;
		}
		if(pauseButtonPressedThisFrame)
		{
			pauseButtonPressedThisFrame = false;
		}
		if(helpButtonPressedThisFrame)
		{
			helpButtonPressedThisFrame = false;
		}
		if(levelSelectButtonPressedThisFrame)
		{
			levelSelectButtonPressedThisFrame = false;
		}
		if(mainMenuButtonPressedThisFrame)
		{
			mainMenuButtonPressedThisFrame = false;
		}
		if(nextLevelButtonpressedThisFrame)
		{
			nextLevelButtonpressedThisFrame = false;
		}
		if(photoButtonPressedThisFrame)
		{
			photoButtonPressedThisFrame = false;
		}
		if(resumeButtonPressedThisFrame)
		{
			resumeButtonPressedThisFrame = false;
		}

		// Escape is checked after the flags are cleared, so it never sees flags set earlier in the
		// same frame.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			PauseButtonClicked();
		} 
	}

	/// <summary>
	/// The next-level button gets the highlight only while it is enabled; otherwise level select
	/// gets it.
	/// </summary>
	public void ChallengesCompleteButtonHighlight()
	{
		if(nextLevelButtonBottom.isEnabled)
		{
			HighlightNextLevelButton();	
		}
		else
		{
			HighlightLevelSelectButton();
		}
	}
    
	void DisableNextLevelButton() 
	{
		nextLevelButtonBottom.isEnabled = false;
		nextLevelButtonLabel.color 		= DisabledTextColor;
	}

	void EnableNextLevelButton() 
	{
		nextLevelButtonBottom.isEnabled = true;
		nextLevelButtonLabel.color = normalTextColor;
	}

	/// <summary>
	/// Chooses the next-level label from tutorial state and retry count. Example: on an unfinished
	/// tutorial with numRetries 3, the label becomes the skip_tutorial text plus " [2]" and the
	/// button stays as it was. At 5 or more retries the button is enabled and pressing it skips the
	/// tutorial. In a level that is not a tutorial, only the label is reset.
	/// </summary>
	public void UpdateNextLevelButtonState(int numRetries) 
	{
		// The label's Localize component is switched off so it does not manage this label while
		// its text is set by hand here.
		nextLevelButtonLabel.gameObject.GetComponent<Localize>().enabled = false;
		// The panel is marked non-static so it redraws the changed label text.
		pauseButtonsPanel.widgetsAreStatic = false;


		if(GameManager.Instance.isTutorialLevel && P31Prefs.getInt("tutorial_" + GameManager.Instance.currentWorldNumber) == 1)
		{
			//tutorial has been completed
			nextLevelButtonLabel.text = ScriptLocalization.Get("Buttons/next_level");
			EnableNextLevelButton();
			nextLevelIsSkipTutorial = false;
		}
		else if(GameManager.Instance.isTutorialLevel && numRetries >= 5)
		{
			EnableNextLevelButton();
			nextLevelIsSkipTutorial = true;

			nextLevelButtonLabel.text = ScriptLocalization.Get("Buttons/skip_tutorial");
		}
		else if(GameManager.Instance.isTutorialLevel)
		{
			nextLevelButtonLabel.text = ScriptLocalization.Get("Buttons/skip_tutorial") + " [" + (5 - numRetries) + "]";
		}

		else
		{
			nextLevelButtonLabel.text 	= ScriptLocalization.Get("Buttons/next_level");
			nextLevelIsSkipTutorial 	= false;
		}

	}

	/// <summary>
	/// Waits one frame so the panel can pick up widget changes before it is marked static again.
	/// </summary>
	IEnumerator SetPauseToStaticNextFrame() 
	{
		yield return null;
		pauseButtonsPanel.widgetsAreStatic = true;
	}


	/// <summary>
	/// The three highlight methods share one pattern: the chosen button gets highlightColor and the
	/// others normalColor. Every tween is played forward and rewound so it starts from its first
	/// frame, and only the chosen button's tween stays enabled.
	/// </summary>
	public void HighlightLevelSelectButton() 
	{
		restartButtonBottom.defaultColor 	= normalColor;
		restartButtonBottom.UpdateColor(true);

		nextLevelButtonBottom.defaultColor 	= normalColor;
		nextLevelButtonBottom.UpdateColor(true);

		levelSelectButtonBottom.defaultColor = highlightColor;
		levelSelectButtonBottom.UpdateColor(true);

		restartTween.PlayForward();
		restartTween.ResetToBeginning();
		restartTween.enabled = false;

		nextLevelTween.PlayForward();
		nextLevelTween.ResetToBeginning();
		nextLevelTween.enabled = false;

		levelSelectTween.PlayForward();
		levelSelectTween.ResetToBeginning();
		levelSelectTween.enabled = true;
	}

	public void HighlightNextLevelButton() 
	{
		restartButtonBottom.defaultColor 	= normalColor;
		restartButtonBottom.UpdateColor(true);

		nextLevelButtonBottom.defaultColor 	= highlightColor;
		nextLevelButtonBottom.UpdateColor(true);

		levelSelectButtonBottom.defaultColor	= normalColor;
		levelSelectButtonBottom.UpdateColor(true);

		restartTween.PlayForward();
		restartTween.ResetToBeginning();
		restartTween.enabled = false;

		nextLevelTween.PlayForward();
		nextLevelTween.ResetToBeginning();
		nextLevelTween.enabled = true;

		levelSelectTween.PlayForward();
		levelSelectTween.ResetToBeginning();
		levelSelectTween.enabled = false;
	}

	/// <summary>
	/// Same as the other highlights, except that withTween decides whether the restart button also
	/// pulses or is only recoloured.
	/// </summary>
	public void HighlightRestartButton(bool withTween) 
	{
		restartButtonBottom.defaultColor 	= highlightColor;
		restartButtonBottom.UpdateColor(true);

		nextLevelButtonBottom.defaultColor 	= normalColor;
		nextLevelButtonBottom.UpdateColor(true);

		levelSelectButtonBottom.defaultColor	= normalColor;
		levelSelectButtonBottom.UpdateColor(true);

		restartTween.PlayForward();
		restartTween.ResetToBeginning();
		if(withTween) 
		{
			restartTween.enabled = true;
		}
		else 
		{
			restartTween.enabled = false;
		}

		nextLevelTween.PlayForward();
		nextLevelTween.ResetToBeginning();
		nextLevelTween.enabled = false;

		levelSelectTween.PlayForward();
		levelSelectTween.ResetToBeginning();
		levelSelectTween.enabled = false;
	}

	/// <summary>
	/// Scales the restart button together with both top-button anchor transforms, so the buttons
	/// tween between anchors that carry the same scale.
	/// </summary>
	public void ScaleTopButtons(float scale)
	{
		Vector3 scaleVec = new Vector3(scale, scale, scale);
		restartButton.transform.localScale 	= scaleVec;
		topButtonsTo.localScale 			= scaleVec;
		topButtonsFrom.localScale 			= scaleVec;
	}

	public void DisableRestartButton()
	{
		restartButtonCollider.enabled = false;
	}


	public void DisableTopButtons() 
	{
		// StartCoroutine with a string finds the method by name, so renaming
		// DisableTopButtonsNextFrame (or either Enable coroutine below) makes the call find no
		// coroutine to run.
		StartCoroutine("DisableTopButtonsNextFrame");
	}

	/// <summary>
	/// The colliders turn off one frame later, so a click being handled in the current frame is not
	/// cut off by the change.
	/// </summary>
	IEnumerator DisableTopButtonsNextFrame() 
	{
		yield return null;

		restartButtonCollider.enabled 	= false;
		pauseButtonCollider.enabled 	= false;
		helpButtonCollider.enabled 		= false;
	}

	void EnableTopButtons() 
	{
		StartCoroutine("EnableTopButtonsAfterDelay");
	}

	/// <summary>
	/// The half-second wait keeps the buttons unclickable while they tween back in.
	/// </summary>
	IEnumerator EnableTopButtonsAfterDelay() 
	{
		yield return new WaitForSeconds(0.5f);

		restartButtonCollider.enabled 	= true;
		pauseButtonCollider.enabled 	= true;
		helpButtonCollider.enabled 		= true;
	}

	void EnableTopButtonsExceptRestart() 
	{
		StartCoroutine("EnableTwoTopButtonsAfterDelay");
	}

	IEnumerator EnableTwoTopButtonsAfterDelay() 
	{
		yield return new WaitForSeconds(0.5f);

		pauseButtonCollider.enabled = true;
		helpButtonCollider.enabled 	= true;
	}

	/// <summary>
	/// Restarts only while the bike is active, the level is not finished, no overlay or back-button
	/// state is open, and neither help nor pause fired this frame. This path also forces a garbage
	/// collection, unloads unused assets and resets achievement tracking, which the bottom restart
	/// does not. The restart collider is left off here; Update turns it back on.
	/// </summary>
	public void RestartButtonPressed() 
	{
		if(bikeState.isActive && !bikeState.hasFinishedLevel && !uiController.overlayActive && !helpButtonPressedThisFrame && !pauseButtonPressedThisFrame && uiController.backButtonState == BackButtonState.none)
		{
			restartButtonPressedThisFrame = true;
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
			AchievementManager.Instance.Reset();
			Time.timeScale 				= 1f;
			GameManager.Instance.isPaused 	= false;
			bikeController.ResetState();
			inputManager.ResetInputs();
			uiController.Reset();
			uiController.LogRetry();
			EnableTopButtonsExceptRestart();

		}
	}

	public void BottomRestartButtonPressed() 
	{
		// The flag is set before the guard, so the press blocks a photo press in the same frame
		// even when the restart itself is refused.
		restartButtonPressedThisFrame = true;
		if(!photoButtonPressedThisFrame && !resumeButtonPressedThisFrame && !levelSelectButtonPressedThisFrame && uiController.backButtonState == BackButtonState.none)
		{
			Time.timeScale 				= 1f;
			GameManager.Instance.isPaused 	= false;
			bikeController.ResetState();
			inputManager.ResetInputs();
			uiController.Reset();
			uiController.LogRetry();
			EnableTopButtonsExceptRestart();
		}
	}

	public void EnableRestartButtonWithDelay() 
	{
		restartButtonCollider.enabled = true;
	}
	
	/// <summary>
	/// Pausing is refused after a crash or level end, while an overlay is up, when already paused,
	/// or when help or restart fired this frame.
	/// </summary>
	public void PauseButtonClicked() 
	{
		if(!bikeState.hasCrashed && !bikeState.hasFinishedLevel && !uiController.overlayActive && !helpButtonPressedThisFrame && !restartButtonPressedThisFrame && !uiController.overlayActive && !GameManager.Instance.isPaused && !bikeState.hasFinishedLevel) 
		{
			pauseButtonPressedThisFrame = true;
			DisableTopButtons();
			uiController.TweenOutTopButtons();
			uiController.PauseTweenIn();
			uiController.StopTime();
			GameManager.Instance.isPaused = true;
		}
	}

	public void HelpButtonClicked() 
	{
		if(!bikeState.hasCrashed && !uiController.overlayActive && !GameManager.Instance.isPaused && !bikeState.hasFinishedLevel && !restartButtonPressedThisFrame && !pauseButtonPressedThisFrame) 
		{
			helpButtonPressedThisFrame = true;
			DisableTopButtons();
			uiController.TweenOutTopButtons();
			uiController.ClearMessageQueue();
			uiController.TopTextTweenOutNow();
			uiController.TrickHowToTweenIn();
			uiController.StopTime();
			GameManager.Instance.isPaused = true;
		}
	}

	/// <summary>
	/// Restart is offered again only if the bike is still active.
	/// </summary>
	public void DismissTrickListButtonClicked() 
	{
		if(bikeState.isActive)
		{
			EnableTopButtons();
		}
		else 
		{
			EnableTopButtonsExceptRestart();	
		}
		uiController.SoloBackButtonPressed();
	}

	public void LevelSelectButtonPressed() 
	{
		levelSelectButtonPressedThisFrame = true;

		if(!photoButtonPressedThisFrame && uiController.backButtonState == BackButtonState.none) {
			GameManager.Instance.levelToLoad 	= "Level Select";
			uiController.FadeOutThenLoad();
			MusicManager.Instance.StopMusicAndAmbience();
		}
	}

	public void MainMenuButtonPressed() 
	{
		mainMenuButtonPressedThisFrame = true;
		if(!photoButtonPressedThisFrame && uiController.backButtonState == BackButtonState.none) 
		{
			GameManager.Instance.levelToLoad 	= "Main Menu";
			uiController.FadeOutThenLoad();
			// The level identifier is cleared so that no level stays selected after going back to
			// the menu.
			GameManager.Instance.levelIdentifier = null;
			MusicManager.Instance.StopMusicAndAmbience();
		}
	}

	public void NextLevelButtonPressed() 
	{
		nextLevelButtonpressedThisFrame = true;
		if(!photoButtonPressedThisFrame && uiController.backButtonState == BackButtonState.none) 
		{
			// In skip mode the button finishes the tutorial in place: every skill challenge is
			// marked complete and the level end is forced after 0.5 seconds, with no scene load
			// here. The menu tweened out depends on whether the bike crashed.
			if(nextLevelIsSkipTutorial) 
			{
				nextLevelButtonLabel.text = ScriptLocalization.Get("Buttons/next_level");
				if(!bikeState.hasCrashed)
				{
					uiController.TweenOutMenu(true, false);
				}
				else 
				{
					uiController.TweenOutPauseButtons();
				}
				challengeController.SetAllSkillChallengesComplete();
				levelController.ForceEndOfLevel(0.5f);		
				nextLevelIsSkipTutorial = false;
			}
			else 
			{
				// Picks the entry after the current one in the level list. On the last level
				// newLevelIdentifier stays string.Empty, a case Start covers by locking the
				// button; if the current level is not in the list, IndexOf gives -1 and the first
				// entry is chosen.
				string newLevelIdentifier 	= string.Empty;
				List<string> currentList 	= GameManager.Instance.ReturnCurrentLevelList();
				int index 					= currentList.IndexOf(GameManager.Instance.levelIdentifier);

				if(index < currentList.Count - 1) 
				{
					newLevelIdentifier = currentList[index + 1];
				}
				GameManager.Instance.lastPlayedLevel 	= GameManager.Instance.levelIdentifier;
				GameManager.Instance.levelIdentifier 		= newLevelIdentifier;
				GameManager.Instance.shouldDisplayInfoAtStart = true;
				// The scene to load comes from the challenge data of the new level, and its
				// challenges are set before the fade starts.
				GameManager.Instance.levelToLoad 			= GameManager.Instance.ReturnChallengesForLevel(newLevelIdentifier).levelFileName;
				GameManager.Instance.SetCurrentChallenges(newLevelIdentifier);
				uiController.FadeOutThenLoad();
			}
		}
	}

	public void SharePhotoButtonpressed () 
	{
		photoButtonPressedThisFrame = true;
		// The photo is refused if any navigation or resume button fired this frame, and it always
		// sets its own flag first so those handlers are blocked in return.
		if(uiController.backButtonState == BackButtonState.none && !restartButtonPressedThisFrame && !mainMenuButtonPressedThisFrame && !levelSelectButtonPressedThisFrame && !nextLevelButtonpressedThisFrame && !resumeButtonPressedThisFrame)
		{
			uiController.ShowScreenShot();
		}
	}

	public void DismissLevelDetailsButtonPressed() 
	{
		uiController.DismissLevelDetails();
	}

	/// <summary>
	/// Undoes the pause: time scale back to 1, menu out, top buttons back (restart only if the bike
	/// is active), and the current tutorial text shown again.
	/// </summary>
	public void ResumeButtonPressed() 
	{
		resumeButtonPressedThisFrame = true;
		if(!photoButtonPressedThisFrame && uiController.backButtonState == BackButtonState.none) 
		{
			Time.timeScale 				= 1f;
			uiController.TweenOutMenu(false, true);
			GameManager.Instance.isPaused 	= false;

			if(bikeState.isActive)
			{
				EnableTopButtons();
			}
			else 
			{
				EnableTopButtonsExceptRestart();
			}

			uiController.TweenInTopButtons();
			uiController.TweenInCurrentTutorialText();		
		}
	}

	public void NextTutorialButtonPressed() 
	{
		GameManager.Instance.tutorialDisplayInProgress = false;
		// Tutorials chain by scene name, tutorial_1 to tutorial_5. In any other scene levelToLoad
		// is left as it was, but the fade and load still run.
		if(SceneManager.GetActiveScene().name == "tutorial_1")
		{
			GameManager.Instance.levelToLoad = "tutorial_2";
		}
		else if(SceneManager.GetActiveScene().name == "tutorial_2")
		{
			GameManager.Instance.levelToLoad = "tutorial_3";
		}
		else if(SceneManager.GetActiveScene().name == "tutorial_3")
		{
			GameManager.Instance.levelToLoad = "tutorial_4";
		}
		else if(SceneManager.GetActiveScene().name == "tutorial_4")
		{
			GameManager.Instance.levelToLoad = "tutorial_5";
		}

		uiController.FadeOutThenLoad();
	}
}
