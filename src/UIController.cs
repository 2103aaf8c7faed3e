/*
 * Runs the in-game NGUI interface of a level: the top message banner and its queue, the trick-name
 * readout and score labels, the tutorial, challenge-unlock, recording, screenshot and
 * level-details overlays, and the pause, crash and end-of-level button panel. Awake caches scene
 * objects by name and works out the tutorial step from saved challenge flags, and Start wires up
 * the rest and decides whether the level opens on the details panel or on the top buttons. Update
 * shows one queued GameManager message at a time, and only while no banner, tutorial or challenge
 * panel is up. Overlay methods change Time.timeScale, GameManager.Instance.isPaused and
 * overlayActive together, and they hide panels through delayed coroutines so that reverse tweens
 * can finish first. Reset waits for the end of the frame and then restores all of this for a
 * restart.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Prime31;
using System.Collections.Generic;
using System.IO;

public class UIController : MonoBehaviour {

	public Camera UICamera;
	
	[Header("Panels")]
	public GameObject tutorialPanel;
	public GameObject challengePanel;
	public GameObject trickHowToPanel;
	public GameObject screenshotPanel;
	public GameObject videoPanel;

	public GameObject levelDetailsPanel;

	public GameObject pauseButtonsPanel;
	public GameObject recordingCompletePanel;

	public GameObject topLeftButtonsPanel;

	[Header("Tutorials")]
	private bool tutorialFirstDisplay = true;
	public TweenScale tutorialTweenScale;
	public GameObject tutorialObject;
	public GameObject tutorialOkayButton;
	private Vector3 initialTutorialPosition;
	public TutorialPanelController tutPanelController;
	public string currentTutorialSectionName;

	public TutorialType tutorialType;

	public bool tutorialPanelIsVisible { get; set; }

	/// <summary>
	/// Set by TutorialTweenIn and TutorialTweenInWithTick and cleared by TutorialTweenOut. While it
	/// is true, Update leaves the message queue alone.
	/// </summary>
	private bool tutorialVisible;
	public UISprite tickSprite;
	public TweenAlpha tickAlphaTween;
	public TweenScale tickScaleTween;

	[Header("In Game UI")]
	public UILabel topTextLabel;
	public UISprite topTextBG;
	public GameObject pause_button;
	public GameObject help_button_in_game;

	private UILabel trickList;

	private UILabel scoreText;
	private UILabel levelScore;

	private GameObject topText;

	private UIPanel topTextPanel;

	/// <summary>
	/// Goes true as soon as a banner is started and goes false only after the tween-out coroutine
	/// has waited. While it is true, TopTextTweenIn queues new text instead of showing it.
	/// </summary>
	public bool topTextVisible { get; set; }
	/// <summary>
	/// Raised by each method that opens an overlay (pause, crash, details, tutorial tick,
	/// recording, how-to) and lowered when that overlay closes.
	/// </summary>
	public bool overlayActive { get; set; }

	public GameObject megaWarning;

	private TweenTransform topTextTween;

	private GameObject levelScoreObject;

	private GameObject trickListObject;
	private GameObject trickListObject2;
	/// <summary>
	/// While true, TopTextTweenIn and BoostRacerTweenIn return without showing anything, and
	/// TutorialTweenOut brings back the challenge text through TutorialTopTextTweenIn.
	/// </summary>
	public bool shouldDisplayTutorialTopText { get; set; }
	private GameObject scoreTextObject;



	private UILabel altTrickOneLabel;
	private UILabel altTrickTwoLabel;
	private UIButton altTrickOneButton;
	private UIButton altTrickTwoButton;
	private TweenScale altTrickOneTween;
	private TweenScale altTrickTwoTween;

	private GameObject joystickOuter;
	private GameObject joystickInner;
	private GameObject pump_button;
	private GameObject spin_button;
	private GameObject t2ButtonGO;
	private GameObject trickAltSprite3;

	private UILabel spinButtonLabel;
	private TweenScale spinButtonScale;
	private UIButton spinButtonUIButton;

	[Header("Screenshots")]
	private TweenTransform screenshotPanelTween;
	private GameObject screenshotCamera;
	private RenderTexture screenshotTexture;
	public GameObject screenshotButton;
	private Vector3 screenshotInitialPos;
	public TweenScale screenshotTweenScale;
	public UITexture screenshotImage;

	[Header("Level Details")]
	public TweenScale levelDetailsTweenScale;
	public TweenTransform levelDetailsTweenTransform;
	public TweenTransform topBarTween;
	public detailsController detailsController;
	public GameObject levelDetailsPosition;
	public TweenTransform dismissButtonTweenTransform;

	[Header("Challenge Unlocks")]
	public TweenPosition challengeNotificationObjTween;
	public UILabel challengeUnlockHeadline;
	public UILabel challengeUnlockDetails;

	[Header("Recording")]
	private TweenTransform videoPanelTween;
	public UIPanel recordingPanel;
	public TweenScale recordingTweenScale;
	public BoxCollider replayButtonCollider;
	public GameObject replayButton;
	public UISprite replayButtonSprite;
	public TweenRotation replayButtonTween;
	public UILabel saveVideoLabel;
	public UIButton saveVideoButton;
	/// <summary>
	/// Read by EndOfLevelTweenIn. When it is false, the screenshot button takes the replay button's
	/// position.
	/// </summary>
	private bool recordingButtonVisible;

	[Header("Pause Menu")]
	public GameObject pauseButtonsObj;
	public GameObject restart_button_large;
	public GameObject skip_tutorial_button;
	public GameObject tutorial_select_button;
	public GameObject resume_button;
	public GameObject next_level_button;
	public GameObject level_select_button;
	/// <summary>
	/// Two position markers found by name. The pause button panel slides from start to end to come
	/// on screen and from end to start to leave it.
	/// </summary>
	private GameObject pauseButtonsPanel_start;
	private GameObject pauseButtonsPanel_end;

	[Header("Misc Bollocks")]
	public UILabel trickTimeLabel;
	public Color highlightColorOne;
	public Color t2t3Normal;
	public Color whiteColor;
	public Color highlightColorOneTrans;
	public Color t2t3Highlight;
	public Color whiteColorTrans;

	private bikeState bikeState;

	private GameObject topText_start;
	private GameObject topText_end;
	private GameObject topText_end_tutorials;
	private GameObject topText_end_noButtons;

	private HowToController howToController;

	/// <summary>
	/// Back button shared by the how-to and screenshot views. backButtonState records which of the
	/// two opened it, so SoloBackButtonPressed knows what to close.
	/// </summary>
	private TweenTransform backButtonSolo;					
	public BackButtonState backButtonState;

	private List<string> positiveMessages;
	private List<string> negativeMessages;

	private GameObject trickList_end;

	private TweenTransform tiledBackgroundTweenTransform;

	/// <summary>
	/// True while the large restart button stands in for the resume button.
	/// DisableEndOfLevelButtons only swaps them back while it is set.
	/// </summary>
	private bool endOfLevelButtonConfigActive;
	private GameObject playerObject;
	private inputManager inputManager;

	private ButtonsController buttonsController;

	private TweenAlpha alphaTween;

	private TweenTransform topButtonsTween;
	/// <summary>
	/// Guards the top-button tweens, so each in or out tween runs only when the state actually
	/// changes.
	/// </summary>
	private bool topButtonsVisible;

	private trickController trickController;
	private Trick previousAirTrick;

	private AudioSource cheerNoise;

	private GameObject fadeOutSprite;
	
	// Scale
	private float uiScale;
	
	// Tricks
	private int numSpins;
	/// <summary>
	/// Working counters for CreateCurrentTrickText. They are overwritten for every segment, so they
	/// carry no state between calls.
	/// </summary>
	private int numOppoSpins;
	private int numBackflips;
	private int numFrontflips;
	private int num180s;
	private int numOppo180s;
	
	// messages
	private bool pauseMessageVisible;
	
	// Localisation
	private string localisedOppo;
	
	// Trick Modifier Frame toggle optimisation
	private bool isOddFrame = false;

	/// <summary>
	/// Passed to buttonsController.UpdateNextLevelButtonState. It goes up in LogRetry and down in
	/// RemoveRetry.
	/// </summary>
	private int numRetries;
	
	// List Text
	private string finalText = string.Empty;
	/// <summary>
	/// Working strings for CreateCurrentTrickText, cleared at the start of each segment.
	/// </summary>
	private string currentTrickText = string.Empty;
	private string spinText = string.Empty;
	private string backflipText = string.Empty;
	private string frontflipText = string.Empty;
	private string segmentContinuation = string.Empty;
	
	/// <summary>
	/// A value of exactly 1 makes SetTrickScore show the bare score with no "X" suffix.
	/// </summary>
	private float trickMultiplier = 1;
	/// <summary>
	/// Texture states: 1 means normal colour and 2 means highlighted. The toggles compare them with
	/// the input state so that colours are written only on a change.
	/// </summary>
	private int currentTrickModifierOneTexture = 1;
	private int currentTrickModifierTwoTexture = 1;
	private int currentSpinTexture = 1;

	/// <summary>
	/// GetUIButtons must run first because Start reads topText and levelScoreObject.
	/// SetIsTutorialLevelBool must also run before Start, since Start branches on tutorialType.
	/// </summary>
	void Awake(){
		buttonsController = GetComponent<ButtonsController>();
		GetUIButtons();
		SetIsTutorialLevelBool();
		ScaleUI();
	}
	void Start () {
		
		
		// Empties the shared GameManager queue so that nothing queued before this UI started gets
		// shown.
		ClearMessageQueue();
		
		GameManager.Instance.topTextShouldBeHighlighted = false;
		screenshotPanelTween = screenshotPanel.GetComponent<TweenTransform>();
		howToController = trickHowToPanel.GetComponent<HowToController>();
		backButtonSolo = GameObject.Find("BackButtonSolo").GetComponent<TweenTransform>();
		
		tutorialPanelIsVisible = false;
		initialTutorialPosition = tutorialObject.transform.position;
		cheerNoise = transform.GetComponent<AudioSource>();
		
		// With no level identifier, the details panel keeps whatever it already shows.
		if(GameManager.Instance.levelIdentifier != null){
			detailsController.UpdateDisplayedLevel(GameManager.Instance.levelIdentifier, true);

		}
		else{
			// doesn't matter
		}
		// The details panel is deactivated right away unless this load is meant to open on it.
		if(!GameManager.Instance.shouldDisplayInfoAtStart){
			DisablePanel(levelDetailsPanel, 0);
		}
		tiledBackgroundTweenTransform = GameObject.Find("bg_tiled").GetComponent<TweenTransform>();
		topTextPanel = topText.GetComponent<UIPanel>();
	
		topTextTween = topText.GetComponent<TweenTransform>();
		topButtonsTween = GameObject.Find("RestartButton").GetComponent<TweenTransform>();

		pauseButtonsPanel_start = GameObject.Find("Pause Buttons Start Position");
		pauseButtonsPanel_end = GameObject.Find("Pause Buttons End Position");
		//Handle bollocks from here https://github.com/Prime31/StarterKit/issues/98
		UICamera.GetComponent<UICamera>().allowMultiTouch = true;
		
		
		
		trickListObject = GameObject.Find("trickList1");
		scoreTextObject = GameObject.Find("scoreText");
		
		trickList = trickListObject.GetComponent<UILabel>();
		
		
		trickList_end = GameObject.Find("trickList_end");
				
		scoreText = scoreTextObject.GetComponent<UILabel>();
		levelScore = levelScoreObject.GetComponent<UILabel>();
	
		playerObject = GameObject.Find("2. P3 Player");
		inputManager = playerObject.GetComponent<inputManager>();
		
		// Joystick scale factor is 2208 divided by the screen width. For example, a
		// 1104-pixel-wide screen gives 2.0, which is passed to the input manager.
		float neededHeight = 2208f;
		float width = Screen.width;
		float scale = neededHeight / width;
		inputManager.UpdateJoystickForScaling(scale);

		bikeState = playerObject.GetComponent<bikeState>();
		
		// The trick list fades between 0 and 0.8 alpha, matching the alpha that TrickTweenIn sets.
		alphaTween = trickList.GetComponent<TweenAlpha>();
		alphaTween.from = 0f;
		alphaTween.to = 0.8f;
		fadeOutSprite = GameObject.Find("fadeOutSprite");
		fadeOutSprite.GetComponent<UISprite>().alpha = 0;
		
		screenshotInitialPos = screenshotButton.transform.localPosition;

		screenshotCamera = GameObject.Find("Screenshot Camera");
		// The screenshot camera is optional. Without it, screenshotTexture stays unset and the
		// screenshot image gets no texture.
		if(screenshotCamera != null){
			screenshotTexture = GameObject.Find("Screenshot Camera").GetComponent<Camera>().targetTexture;
			screenshotImage.mainTexture = screenshotTexture;
		}	
		
		
		SetupPositiveMessages();
		SetupNegativeMessages();
		HideRecordingButton();
		CheckIfMegaEnabled();
		
		// The flag is cleared right away, so only this load opens on the details panel, and the
		// game stays paused until DismissLevelDetails runs. Otherwise, the top buttons come in
		// only on non-tutorial levels.
		if(GameManager.Instance.shouldDisplayInfoAtStart){
			GameManager.Instance.shouldDisplayInfoAtStart = false;
			StartOfLevelDetailsImmediate();
			GameManager.Instance.isPaused = true;
		}
		else if(tutorialType == TutorialType.none){
			TweenInTopButtons();
		}
		
		topButtonsTween.ignoreTimeScale = true;
		
		// Order matters: ProgressSpecificComponentChanges enables T2 on scene 2_1, and
		// TutorialSpecificComponentChanges can then disable it again for tutorial steps tut_1_1
		// and tut_1_2.
		ProgressSpecificComponentChanges();
		TutorialSpecificComponentChanges();
		
		// Tutorial levels start with the controls hidden. Other levels destroy the tutorial panel
		// and release the assets it no longer holds.
		if(tutorialType != TutorialType.none){
			FadeOutButtonsImmediate();	
		}
		if(tutorialType == TutorialType.none){
			NGUITools.DestroyImmediate(tutorialPanel);
			Resources.UnloadUnusedAssets();
		}
		
		// Localised once here and used as the prefix for opposite-direction spins in the trick
		// text.
		localisedOppo = I2.Loc.ScriptLocalization.Get("In Game/oppo");

	}
	
	/// <summary>
	/// The warning shows if any of the three prefs equals 1. Keys that were never saved read as 0,
	/// which leaves it hidden.
	/// </summary>
	private void CheckIfMegaEnabled(){
		if(PlayerPrefs.GetInt("megaBoostEnabled") == 1 || PlayerPrefs.GetInt("megaSpinEnabled") == 1 || PlayerPrefs.GetInt("megaFlipEnabled") == 1){
			megaWarning.SetActive(true);
		}
		else{
			megaWarning.SetActive(false);
		}
	}
	
	/// <summary>
	/// Pauses only when focus is lost in the middle of a run: not finished, not crashed, not
	/// already paused, and with the bike active. The spin-button correction is started on every
	/// focus change, whether gained or lost.
	/// </summary>
	void OnApplicationFocus(bool focus){
		if(!focus && !bikeState.hasFinishedLevel && !bikeState.hasCrashed && !GameManager.Instance.isPaused && bikeState.isActive){
			PauseTweenIn();
			TweenOutTopButtons();
			StopTime();
			GameManager.Instance.isPaused = true;
			overlayActive = true;
		}

		StartCoroutine(FixSpinButtonHidden(0.5f));
	}

	/// <summary>
	/// WaitForSeconds runs on scaled time, so after focus loss has stopped time, this wait lasts
	/// until time resumes.
	/// </summary>
	IEnumerator FixSpinButtonHidden(float time){
		yield return new WaitForSeconds(time);

		// The two-argument Vector3 sets z to 0, so the button keeps its x and gets world y of -0.4
		// and z of 0.
		spin_button.transform.position = new Vector3(spin_button.transform.position.x, -0.4f);
		spinButtonLabel.Invalidate(true);
	}
	
	/// <summary>
	/// Scenes 1_1, 2_1, 3_1 and 4_1 are tutorial levels. On those, the step is the first skill
	/// challenge not yet saved as done under "lvl_&lt;scene&gt;_skillChallengeN". For example,
	/// scene 2_1 with challenge 1 saved as 1 and challenge 2 unsaved gives tut_1_2. With all four
	/// done, or on any other scene, the step is none.
	/// </summary>
	private void SetIsTutorialLevelBool(){
		string levelIdentifier = "lvl_" + SceneManager.GetActiveScene().name;
		if(SceneManager.GetActiveScene().name == "1_1" || SceneManager.GetActiveScene().name == "2_1" || SceneManager.GetActiveScene().name == "3_1" || SceneManager.GetActiveScene().name == "4_1"){
			GameManager.Instance.isTutorialLevel = true;
		}
		else{
			GameManager.Instance.isTutorialLevel = false;
			tutorialType = TutorialType.none;
		}

		if(GameManager.Instance.isTutorialLevel){
			if(P31Prefs.getInt(levelIdentifier + "_skillChallenge1", 0) == 0){
				tutorialType = TutorialType.tut_1_1;
			}
			else if(P31Prefs.getInt(levelIdentifier + "_skillChallenge2", 0) == 0){
				tutorialType = TutorialType.tut_1_2;
			}
			else if(P31Prefs.getInt(levelIdentifier + "_skillChallenge3", 0) == 0){
				tutorialType = TutorialType.tut_1_3;
			}
			else if(P31Prefs.getInt(levelIdentifier + "_skillChallenge4", 0) == 0){
				tutorialType = TutorialType.tut_1_4;
			}
			else{
				
				tutorialType = TutorialType.none;
			}	
		}
		else{
			tutorialType = TutorialType.none;
		}
		
	}
	
	void Update () {
		trickModifierToggle();
		
		SpinModifierToggle();
		
		// Shows at most one queued message per frame. TopTextTweenIn sets topTextVisible, so the
		// next entry waits until that banner has gone. The pair's Key is the text and its Value is
		// the delay.
		if(!topTextVisible && !tutorialVisible && !challengePanel.activeSelf && GameManager.Instance.messageQueue.Count > 0){
			TopTextTweenIn(GameManager.Instance.messageQueue[0].Key, GameManager.Instance.messageQueue[0].Value);
			GameManager.Instance.messageQueue.RemoveAt(0);
		}
		
		

		if(isOddFrame){
			isOddFrame = false;
		}
		else{
			isOddFrame = true;
		}
		
	}
	
	/// <summary>
	/// StopAllCoroutines cancels every pending coroutine on this component, such as delayed panel
	/// hides and banner timers, before the fade starts.
	/// </summary>
	public void FadeOutThenLoad(){
		StopAllCoroutines();
		StartCoroutine("FadeOutNumerator");
	}
	
	IEnumerator FadeOutNumerator(){
		AchievementManager.Instance.Reset();
		fadeOutSprite.GetComponent<UISprite>().enabled = true;
		TweenAlpha.Begin(fadeOutSprite, 0.1f, 1);
		ClearMessageQueue();
		// Time scale is restored before the wait, so a load started from a paused state runs at
		// normal speed.
		Time.timeScale = 1;
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.1f)); // delay otherwise we unload the scene before the pause can be unpused
		GameManager.Instance.isPaused = false;
		SceneManager.LoadScene("Loading Scene");
	}
	
	private void SetupPositiveMessages(){
		positiveMessages = new List<string>{
			"Hell yeah!",
			"Nice work!",
			"Killed it!",
			"Nailed it!",
			"Super awesome!",
			"The dopest!",
			"Terrific!",
			"Excellent!",
			"Owned it!",
			"Insane!",
			"Shut it down!",
			"Smashed it!",
			"Shut. it. down.",
			"Outstanding!",
			"Dope!",
			"Trails BOSS!",
			"Killer!",
			"Sick!",
			"Aced it!",
			"Stoked!",
			"Psyched!"

		};
	}
	
	private void SetupNegativeMessages(){
		negativeMessages = new List<string>{
			"Not cool!",
			"Oh man. Ouch!",
			"Unbelievable!",
			"Grand slam!",
			"Wipe out!",
			"Smack down!",
			"Punished!",
			"Slamm-o!",
			"Insta-slam!",
			"Super bad!",
			"Megastack!",
			"#schoolboy",
			"Yikes!",
			"#notpumped",
			"Real life doesn't have restarts!",
			"Chills not skills!",
			"One more go?",
			"Go big or go home!",
			"You crashed. LOL!",
			"Stop! You're gunna get hurt!",
			"It's all about the nosedive!",
			"Needs more swagger!",
			"Get to the chopper!",
			"Keep it tight!",
			"Fire it out!",
			"Strictly for the hardcore!",
			"Man overboard!",
			"Antipsyched!",
			"Stacked it!"
		};
	}
	
	/// <summary>
	/// Integer Random.Range excludes the upper bound, so the index always falls inside the list.
	/// The 29 negative entries give indices 0 to 28.
	/// </summary>
	private string RandomNegativeMessage(){
		int rand = Random.Range(0, negativeMessages.Count);
		return negativeMessages[rand];
	}
	
	/// <summary>
	/// Same selection over the 21 positive entries, giving indices 0 to 20.
	/// </summary>
	private string RandomPositiveMessage(){
		int rand = Random.Range(0, positiveMessages.Count);
		return positiveMessages[rand];
	}

	public void UpdateTrickTimeLabel (float time){
		// Two decimal places, so 1.234 shows as "1.23". The decimal separator follows the current
		// culture.
		trickTimeLabel.text = time.ToString("F2");
	}

	public void UpdateNumTricksInLineLabel (int num){
		// The localised template carries a "{num}" placeholder, and the count replaces it.
		trickTimeLabel.text = I2.Loc.ScriptLocalization.Get("In Game/tricks_in_line").Replace("{num}", num.ToString());
	}
	
	public void SetHasBoostRacered(int numTimes){
		// Shows the localised racer label followed by the count out of 2. For example, numTimes 1
		// gives "<racer> 1/2".
		trickTimeLabel.text = string.Format("{0} {1}/2", I2.Loc.ScriptLocalization.Get("Trick Names/racer"), numTimes);
	}

	public void ClearTrickTimeLabel (){
		trickTimeLabel.text = string.Empty;
	}
	// button changes
	private void DisableJoystick(){
		inputManager.DisableJoystick();
		joystickOuter.GetComponent<UISprite>().alpha = 0;
		joystickInner.GetComponent<UISprite>().alpha = 0;
	}
	
	private void EnableT2Button(){
		inputManager.EnableAltTrick1Toggle();
		altTrickOneLabel.alpha = 1;
	}
	
	private void DisableT2Button(){
		inputManager.DisableAltTrick1Toggle();
		altTrickOneLabel.alpha = 0;
	}
	
	private void EnableT3Button(){
		inputManager.EnableAltTrick2Toggle();
		altTrickTwoLabel.alpha = 1;
	}
	
	private void DisableT3Button(){
		inputManager.DisableAltTrick2Toggle();
		altTrickTwoLabel.alpha = 0;
	}
	
	private void EnableSpinButton(){
		inputManager.EnableSpinButton();
		spinButtonLabel.alpha = 0.6f;
	}
	
	private void EnableJoystick(){
		inputManager.EnableJoystick();
		joystickOuter.GetComponent<UISprite>().alpha = 0.6f;
		joystickInner.GetComponent<UISprite>().alpha = 1;
	}	
	
	private void DisableSpinButton(){
		inputManager.DisableSpinButton();
		spinButtonLabel.alpha = 0;
	}
	
	/// <summary>
	/// Hiding the help button also moves the banner's target to the tutorial end position, and
	/// showing it moves the target back to topText_end.
	/// </summary>
	private void DisableHelpButton(){
		NGUITools.SetActive(help_button_in_game, false);
		topTextTween.to = topText_end_tutorials.transform;
	}
	
	private void EnableHelpButton(){
		NGUITools.SetActive(help_button_in_game, true);
		topTextTween.to = topText_end.transform;
	}
	
	/// <summary>
	/// On scenes 1_1 and 2_1 with the world's saved "tutorial_&lt;world&gt;" flag equal to 1, the
	/// full controls for that scene are shown. Otherwise the tutorial step decides. On 1_1, steps 1
	/// and 2 hide the joystick, spin and help, step 3 adds the spin button, and step 4 shows
	/// everything. On 1_1 with step none, no branch inside runs and the controls stay as they were.
	/// </summary>
	private void TutorialSpecificComponentChanges(){
		if(SceneManager.GetActiveScene().name == "1_1" && P31Prefs.getInt("tutorial_" + GameManager.Instance.currentWorldNumber, 0) == 1){
			EnableHelpButton();
			EnableJoystick();
			EnableSpinButton();
		}
		else if(SceneManager.GetActiveScene().name == "2_1" && P31Prefs.getInt("tutorial_" + GameManager.Instance.currentWorldNumber, 0) == 1){
			EnableT2Button();

		}
		else if(SceneManager.GetActiveScene().name == "1_1"){
			
			if(tutorialType == TutorialType.tut_1_1 || tutorialType == TutorialType.tut_1_2){
				DisableHelpButton();
				DisableJoystick();
				DisableSpinButton();
				topTextTween.to = topText_end_tutorials.transform;
			
			}
			else if(tutorialType == TutorialType.tut_1_3){
				DisableHelpButton();
				DisableJoystick();
				EnableSpinButton();
				topTextTween.to = topText_end_tutorials.transform;
				
			}	
			else if(tutorialType == TutorialType.tut_1_4){
				EnableSpinButton();
				EnableJoystick();
				EnableHelpButton();
				topTextTween.to = topText_end.transform;
				
			}	
		}
		else if(SceneManager.GetActiveScene().name == "2_1"){
			topTextTween.to = topText_end.transform;

			// Scene 2_1 hides T2 only during its first two tutorial steps.
			if(tutorialType == TutorialType.tut_1_1 || tutorialType == TutorialType.tut_1_2){
				DisableT2Button();
				
			}	
			else{
				EnableT2Button();
			}
		}
		else{
			topTextTween.to = topText_end.transform;
		}
	}
	
	/// <summary>
	/// T2 stays hidden unless "tutorial_2" is saved, t2t3 tricks are unlocked, or the scene is 2_1.
	/// T3 follows the same rule with "tutorial_4" and scene 4_1. The how-to toggles are updated to
	/// match.
	/// </summary>
	private void ProgressSpecificComponentChanges(){
		if( (P31Prefs.getInt("tutorial_2", 0) == 0 && !GameManager.Instance.t2t3tricksUnlocked) && SceneManager.GetActiveScene().name != "2_1"){
			DisableT2Button();
			howToController.DisableToggles();
		}
		else{
			EnableT2Button();
			howToController.EnableT2Toggle();
		}
		
		if( (P31Prefs.getInt("tutorial_4", 0) == 0 && !GameManager.Instance.t2t3tricksUnlocked) && SceneManager.GetActiveScene().name != "4_1"){
			DisableT3Button();
			howToController.DisableT3Toggle();
		}
		else{
			EnableT3Button();
			howToController.EnableToggles();
		}
	}
	
	public void FadeOutButtons(){
		inputManager.DisableButtonsWithAlphaTween();
	}
	
	public void HideButtonsImmediate(){
		FadeOutButtonsImmediate();
	}
	
	private void FadeOutButtonsImmediate(){
		inputManager.DisableButtonsAndAlphaImmediate();
	} 
	
	/// <summary>
	/// Opens the trick how-to over the tiled background and hides the controls. The solo back
	/// button is put into trick mode, so SoloBackButtonPressed closes this view.
	/// </summary>
	public void TrickHowToTweenIn(){
		TweenInTiledBackground();
		EnablePanel(trickHowToPanel);
		howToController.TweenInPanel();
		FadeOutButtons();
		overlayActive = true;
		backButtonSolo.enabled = true;
		backButtonSolo.PlayForward();
		backButtonState = BackButtonState.trickDisplay;
	}

	/// <summary>
	/// Restores normal time and unpauses. Buttons come back through an input-manager coroutine
	/// after 0.15 s, and the panel is deactivated after 0.4 s so that its reverse tween can play.
	/// </summary>
	public void TrickHowToTweenOut(){
		TweenOutTiledBackground();
		howToController.TweenOutPanel();
		backButtonSolo.PlayReverse();
		backButtonState = BackButtonState.none;
		Time.timeScale = 1;
		GameManager.Instance.isPaused = false;
		inputManager.StartCoroutine("EnableButtonsWithDelay", 0.15f);
		DisablePanel(trickHowToPanel, 0.4f);
		overlayActive = false;
	}
	
	/// <summary>
	/// Slides the pause buttons off (end to start) and tweens the level details out, so the
	/// screenshot view has the screen. SoloBackButtonPressed reverses each of these steps in photo
	/// mode.
	/// </summary>
	public void ShowScreenShot(){
		EnablePanel(screenshotPanel);
		screenshotPanelTween.PlayForward();
		backButtonSolo.enabled = true;
		backButtonSolo.PlayForward();
		backButtonState = BackButtonState.photoDisplay;
		TweenTransform panelTween = TweenTransform.Begin(pauseButtonsObj, 0.3f, pauseButtonsPanel_end.transform, pauseButtonsPanel_start.transform);
		panelTween.method = UITweener.Method.EaseOut;
		TweenOutLevelDetails();
	}
	
	public void SaveScreenShot(){
		// ReadPixels copies from the active render texture, so the screenshot texture must be made
		// active before reading.
		RenderTexture.active = screenshotTexture;
        Texture2D pom = new Texture2D(screenshotTexture.width, screenshotTexture.height, TextureFormat.ARGB32, false);
        pom.ReadPixels(new Rect(0, 0, screenshotTexture.width, screenshotTexture.height), 0, 0);
        pom.Apply();
        byte[] bytes = pom.EncodeToPNG();

        // Each save overwrites the same screenshot.png under persistentDataPath.
        File.WriteAllBytes(Application.persistentDataPath + "/screenshot.png", bytes);
		
		// Frees the temporary Texture2D once its PNG bytes have been written.
		Destroy(pom);
		
		string[] filePaths = new string[] { Application.persistentDataPath + "/screenshot.png" };
		string[] excludedTypes = {  "com.apple.UIKit.activity.Print", "com.apple.UIKit.activity.CopyToPasteboard",
										"com.apple.UIKit.activity.AssignToContact", "com.apple.UIKit.activity.AddToReadingList",
										null};

	}
	
	/// <summary>
	/// Both tweens are disabled and the panel is set to scale 0 first, so that PlayForward followed
	/// by ResetToBeginning restarts the animation from nothing. Because it ignores time scale, the
	/// 0.4 s tween also plays while the game is stopped.
	/// </summary>
	private void TweenInLevelDetails(){
		SetPanelStatic(levelDetailsPanel, false, 0f);
		levelDetailsTweenTransform.enabled = false;
		levelDetailsTweenScale.enabled = false;
		levelDetailsPanel.transform.localPosition = Vector3.zero;
		levelDetailsTweenScale.transform.localScale = Vector3.zero;
		levelDetailsTweenTransform.transform.localPosition = Vector3.zero;

		levelDetailsTweenScale.ignoreTimeScale = true;
		levelDetailsTweenScale.delay = 0;
		levelDetailsTweenScale.duration = 0.4f;
		levelDetailsTweenScale.animationCurve = GameManager.Instance.inCurve;
		levelDetailsTweenScale.PlayForward();
		levelDetailsTweenScale.ResetToBeginning();
		
		topBarTween.transform.position = topBarTween.from.transform.position;
		
		topBarTween.ignoreTimeScale = true;
		topBarTween.delay = 0;
		topBarTween.duration = 0.4f;
		topBarTween.animationCurve = GameManager.Instance.inCurve;
		topBarTween.PlayForward();
		topBarTween.ResetToBeginning();
	}
	
	/// <summary>
	/// Same pop-in as TweenInLevelDetails but 0.3 s long and on scaled time. It also clears
	/// widgetsAreStatic at once instead of through the coroutine.
	/// </summary>
	private void TweenInLevelDetailsStart(){
		SetPanelStatic(levelDetailsPanel, false, 0f);
		levelDetailsPanel.GetComponent<UIPanel>().widgetsAreStatic = false;
		levelDetailsTweenTransform.enabled = false;
		levelDetailsTweenScale.enabled = false;
		levelDetailsPanel.transform.localPosition = Vector3.zero;
		levelDetailsTweenScale.transform.localScale = Vector3.zero;
		levelDetailsTweenTransform.transform.localPosition = Vector3.zero;
		
		topBarTween.transform.position = topBarTween.from.transform.position;
		
		levelDetailsTweenScale.ignoreTimeScale = false;
		levelDetailsTweenScale.delay = 0;
		levelDetailsTweenScale.duration = 0.3f;
		levelDetailsTweenScale.animationCurve = GameManager.Instance.inCurve;
		levelDetailsTweenScale.PlayForward();
		levelDetailsTweenScale.ResetToBeginning();
		
		topBarTween.ignoreTimeScale = false;
		topBarTween.delay = 0;
		topBarTween.duration = 0.3f;
		topBarTween.animationCurve = GameManager.Instance.inCurve;
		topBarTween.PlayForward();
		topBarTween.ResetToBeginning();
	}
	
	/// <summary>
	/// The panel is made static only after 0.5 s, once the 0.5 s slide-out has finished.
	/// </summary>
	private void TweenOutLevelDetails(){
		SetPanelStatic(levelDetailsPanel, true, 0.5f);
		levelDetailsTweenTransform.delay = 0;
		levelDetailsTweenTransform.duration = 0.5f;
		levelDetailsTweenTransform.animationCurve = GameManager.Instance.outCurve;
		levelDetailsTweenTransform.PlayForward();
		levelDetailsTweenTransform.ResetToBeginning();

		topBarTween.ignoreTimeScale = true;
		topBarTween.delay = 0;
		topBarTween.duration = 0.2f;
		topBarTween.animationCurve = GameManager.Instance.outCurve;
		topBarTween.PlayReverse();
		topBarTween.ResetToBeginning();
	}
	
	/// <summary>
	/// Used by TweenOutMenu when it is called with immediate set. It disables both tweens after
	/// resetting them and deactivates the panel after 0.2 s.
	/// </summary>
	private void TweenOutLevelDetailsImmediate(){
		SetPanelStatic(levelDetailsPanel, false, 0.5f);
		
		levelDetailsTweenTransform.PlayReverse();
		levelDetailsTweenTransform.ResetToBeginning();
		levelDetailsTweenTransform.enabled = false;

		topBarTween.ignoreTimeScale = true;
		topBarTween.PlayForward();
		topBarTween.ResetToBeginning();
		topBarTween.enabled = false;
		
		DisablePanel(levelDetailsPanel, 0.2f);
	}
	
	public void DisableDetailsPanel(){
		DisablePanel(levelDetailsPanel, 0);	
	}
	
	/// <summary>
	/// Calls with backButtonState none do nothing. Photo mode undoes ShowScreenShot: it hides the
	/// screenshot, slides the pause buttons back on and brings the level details back.
	/// </summary>
	public void SoloBackButtonPressed(){
		if(backButtonState == BackButtonState.trickDisplay){
			TweenInTopButtons();
			TrickHowToTweenOut();
		}
		else if(backButtonState == BackButtonState.photoDisplay){
			screenshotPanelTween.PlayReverse();
			DisablePanel(screenshotPanel, 0.4f);
			backButtonSolo.enabled = true;
			backButtonSolo.PlayReverse();
			backButtonState = BackButtonState.none;
			
			TweenTransform panelTween = TweenTransform.Begin(pauseButtonsObj, 0.3f, pauseButtonsPanel_start.transform, pauseButtonsPanel_end.transform);
			panelTween.method = UITweener.Method.EaseOut;
			EnablePanel(levelDetailsPanel);
			TweenInLevelDetails();
			
		}
		
	}
	
	

	/// <summary>
	/// Stores the section name that TutorialTweeninAtEndOfFrame later passes to the tutorial panel
	/// controller.
	/// </summary>
	public void EnableCorrectTutorialPanel(string name){

		currentTutorialSectionName = name;

	}

	IEnumerator TutorialTweeninAtEndOfFrame(TutorialMessage messageType){
		yield return new WaitForEndOfFrame();
		// The intro, pump, boost-confirmation and trick-tutorial messages leave the game running. All
		// others stop time and pause.
		if(messageType != TutorialMessage.intro && messageType != TutorialMessage.pump && messageType != TutorialMessage.startBoostConfirmation && messageType != TutorialMessage.startTrickTutorial){
			StopTime();
			GameManager.Instance.isPaused = true;
		}

		// The OK button and panel are activated before the controller chooses a section, so that
		// section is enabled inside an active hierarchy.
		NGUITools.SetActive(tutorialOkayButton, true);		
		EnablePanel(tutorialPanel);
		tutPanelController.EnablePanel(currentTutorialSectionName);
		TopTextTweenOutNow();
		if(tutorialFirstDisplay){
			tutorialTweenScale.animationCurve = GameManager.Instance.inCurve;
			tutorialTweenScale.duration = 0.2f;
			tutorialTweenScale.delay = 0.2f;
			tutorialFirstDisplay = false;
			tutorialTweenScale.PlayForward();
		}
		else{
			
			tutorialTweenScale.animationCurve = GameManager.Instance.inCurve;
			tutorialTweenScale.duration = 0.2f;
			tutorialTweenScale.delay = 0.1f;
			tutorialTweenScale.ignoreTimeScale = true;
			tutorialTweenScale.PlayForward();
		}

	}
	
	/// <summary>
	/// Hides the controls, top buttons and any banner right away, then defers the panel itself to
	/// the end of the frame.
	/// </summary>
	public void TutorialTweenIn(TutorialMessage messageType){

		tutorialVisible = true;

		FadeOutButtonsImmediate();
		MoveOutTopButtons();
		if(topTextVisible){
			TopTextTweenOutNow();
		}
		
		StartCoroutine(TutorialTweeninAtEndOfFrame(messageType));
	}
	
	/// <summary>
	/// Shows a tick on success or a cross on failure, and replays its alpha and scale tweens. The
	/// tutorial panel follows 0.5 s later, on scaled time.
	/// </summary>
	public void TutorialTweenInWithTick(TutorialMessage messageType, bool success){
		tutorialVisible = true;
		overlayActive = true;
		if(success){
			tickSprite.spriteName = "tick_button";
		}
		else{
			tickSprite.spriteName = "cross_button";
		}
		tickSprite.enabled = true;
		tickAlphaTween.PlayForward();
		tickAlphaTween.ResetToBeginning();
		tickScaleTween.PlayForward();
		tickScaleTween.ResetToBeginning();
		StartCoroutine(TutorialTweenInWithDelay(0.5f, messageType));
	}
	
	public void DisableTickAfterTween(){
		tickSprite.enabled = false;
	}
	
	private IEnumerator TutorialTweenInWithDelay(float time, TutorialMessage messageType){
		yield return new WaitForSeconds(0.5f);
		TutorialTweenIn(messageType);
		
	}
	
	/// <summary>
	/// FinishTransition is registered as a one-shot callback for the end of the reverse tween. Time
	/// only ramps back up and input only returns when no tutorial display is in progress, and the
	/// buttons return only if the level has not been finished.
	/// </summary>
	public void TutorialTweenOut(){
		tutorialVisible = false;
		tutorialTweenScale.delay = 0.01f;
		tutorialTweenScale.animationCurve = GameManager.Instance.outCurve;
		tutorialTweenScale.PlayReverse();
		EventDelegate.Add(tutorialTweenScale.onFinished, FinishTransition, true);
		tutorialTweenScale.ignoreTimeScale = true;

		if(topTextVisible){
			TopTextTweenOutNow();
		}

		if(!GameManager.Instance.tutorialDisplayInProgress){
		SpeedUpTime();
			GameManager.Instance.isPaused = false;
			if(!bikeState.hasFinishedLevel){
				inputManager.StartCoroutine("EnableButtonsWithDelay", 0.0f);
				TweenInTopButtons();
				
			}
		}

		if(shouldDisplayTutorialTopText){
			TutorialTopTextTweenIn();
		}				
	}
	
	/// <summary>
	/// Removes itself from the tween callbacks, so a later reverse does not call it twice. The
	/// panel stays active if another tutorial display is in progress.
	/// </summary>
	void FinishTransition()
	{
		EventDelegate.Remove(tutorialTweenScale.onFinished, FinishTransition);
		if(!GameManager.Instance.tutorialDisplayInProgress){
			DisablePanel(tutorialPanel, 0);
		}
		overlayActive = false;
		tutorialPanelIsVisible = false;
	}
	
	public void UnlockMessageTweenIn(string headline, string details){
		// The cheer is skipped when the SFX_settings pref equals 3.
		if(PlayerPrefs.GetInt("SFX_settings") != 3){
			cheerNoise.Play();
		}
		challengeUnlockHeadline.text = headline;
		challengeUnlockDetails.text = details;
		EnablePanel(challengePanel);
		TweenInTiledBackground();
		challengeNotificationObjTween.PlayForward();
		challengeNotificationObjTween.delay = 0;
		challengeNotificationObjTween.enabled = true;
	}
	
	/// <summary>
	/// Reverses the notification and hides it after 0.5 s. The end-of-level panel follows after 0.2
	/// s, without another background tween, since UnlockMessageTweenIn already brought the
	/// background in.
	/// </summary>
	public void DismissUnlockMessage(){
		challengeNotificationObjTween.delay = 0;
		challengeNotificationObjTween.PlayReverse();
		DisablePanel(challengePanel, 0.5f);
		EnablePanel(levelDetailsPanel);
		StartCoroutine(EndOfLevelTweenIn(0.2f, false));
	}

	private IEnumerator DetailsSequenceWithDelay(float delay){
		yield return new WaitForSeconds(delay);
		detailsController.EndOfLevelSequence();
	}
	
	public void DisableTiledBackground(){
	}
	
	private void TweenInTiledBackground(){
		tiledBackgroundTweenTransform.duration = 0.3f;
		tiledBackgroundTweenTransform.enabled = true;
		tiledBackgroundTweenTransform.PlayForward();
		tiledBackgroundTweenTransform.ResetToBeginning();
	}
	
	/// <summary>
	/// Unlike TweenInTiledBackground, this enables the background sprite rather than the tween
	/// component.
	/// </summary>
	private void TweenInTiledBackgroundImmediate(){
		tiledBackgroundTweenTransform.duration = 0.3f;
		tiledBackgroundTweenTransform.gameObject.GetComponent<UISprite>().enabled = true;
		tiledBackgroundTweenTransform.PlayForward();
		tiledBackgroundTweenTransform.ResetToBeginning();
	}
	
	private void TweenOutTiledBackground(){
		tiledBackgroundTweenTransform.duration = 0.3f;
		tiledBackgroundTweenTransform.PlayReverse();
		tiledBackgroundTweenTransform.ResetToBeginning();
	}
	
	/// <summary>
	/// A 0.01 s duration makes the reverse look instant.
	/// </summary>
	private void TweenOutTiledBackgroundImmediate(){
		tiledBackgroundTweenTransform.duration = 0.01f;
		tiledBackgroundTweenTransform.PlayReverse();
		tiledBackgroundTweenTransform.ResetToBeginning();
	}
	
	public void AllChallengesCompletedThisRun(){
		buttonsController.ChallengesCompleteButtonHighlight();
	}
	
	public void NotAllChallengesCompletedThisRun(){
		buttonsController.HighlightRestartButton(true);
		
	}
	
	/// <summary>
	/// Multi-touch is turned off while the menu is up. Both waits use scaled time. When the replay
	/// button is hidden, the screenshot button takes its place, and otherwise it returns to its
	/// original position. The pause buttons slide in 0.1 s after the panels are enabled, and the
	/// details sequence starts at the same time.
	/// </summary>
	public IEnumerator EndOfLevelTweenIn(float withDelay, bool tweenBackground){
		SetPanelStatic(pauseButtonsObj, false, 0f);
		UICamera.GetComponent<UICamera>().allowMultiTouch = false;
		yield return new WaitForSeconds(withDelay);
		EnablePanel(levelDetailsPanel);
		overlayActive = true;
		topTextTween.to = topText_end_noButtons.transform;
		EnablePanel(pauseButtonsPanel);
		EnableEndOfLevelButtons();
		buttonsController.UpdateNextLevelButtonState(numRetries);
		if(bikeState.hasBeenPhotographed){
			screenshotButton.SetActive(true);
			if(!recordingButtonVisible){
				screenshotButton.transform.localPosition = replayButton.transform.localPosition;
			}
			else{
				screenshotButton.transform.localPosition = screenshotInitialPos;
			}
			screenshotTweenScale.PlayForward();
		}
		yield return new WaitForSeconds(0.1f);
		TweenTransform panelTween = TweenTransform.Begin(pauseButtonsObj, 0.3f, pauseButtonsPanel_start.transform, pauseButtonsPanel_end.transform);
		panelTween.method = UITweener.Method.EaseOut;

		TweenInLevelDetails();
		detailsController.EndOfLevelSequence();
		
		if(tweenBackground){
			TweenInTiledBackground();
		}
	}
	
	/// <summary>
	/// Moves the screenshot button only if it is active, so nothing happens on runs without a
	/// photo.
	/// </summary>
	public void MoveScreenshotButton(){
		if(screenshotButton.activeSelf){
			screenshotButton.transform.position = replayButton.transform.position;
		}
	}

	public void EndOfTutorialTweenIn(){
		overlayActive = true;
		EnablePanel(pauseButtonsPanel);
		TweenTransform panelTween = TweenTransform.Begin(pauseButtonsObj, 0.3f, pauseButtonsPanel_start.transform, pauseButtonsPanel_end.transform);
		panelTween.method = UITweener.Method.EaseOut;
		
	}
	
	/// <summary>
	/// A banner that is already showing is taken out now. Otherwise its target changes to the
	/// crashed position, so the next banner avoids the menu. The pause panel slides in after 0.3 s,
	/// on scaled time.
	/// </summary>
	public void CrashTweenIn(){
		SetPanelStatic(pauseButtonsObj, false, 0f);
		overlayActive = true;
		inputManager.DisableButtonsWithAlphaTween();
		buttonsController.UpdateNextLevelButtonState(numRetries);
		EnableEndOfLevelButtons();
		EnablePanel(pauseButtonsPanel);
		UICamera.GetComponent<UICamera>().allowMultiTouch = false;
		
		if(topTextVisible){
			TopTextTweenOutNow();
		}
		else{
			topTextTween.to = topText_end_noButtons.transform;
		}
		TweenOutTopButtons();
		StartCoroutine("TweenInPauseWithDelay", 0.3f);		
	}
	
	private IEnumerator TweenInPauseWithDelay(float time){
		yield return new WaitForSeconds(time);
		TweenTransform panelTween = TweenTransform.Begin(pauseButtonsObj, 0.2f, pauseButtonsPanel_start.transform, pauseButtonsPanel_end.transform);
		panelTween.method = UITweener.Method.EaseOut;
	}
	
	public void CrashMessage(){
		// On tutorial levels a crash leaves the current banner in place.
		if(!GameManager.Instance.isTutorialLevel){
			TopTextTweenOutNow();
		}
	}
	
	/// <summary>
	/// Starts the panel at scale 0 so the tween pops it in. The start-of-level button disable keeps
	/// the rider's controls off while it is showing.
	/// </summary>
	private void ShowRecordingOverlay(){
		overlayActive = true;
		TweenOutTopButtons();
		inputManager.DisableButtonsStartOfLevel();
		recordingPanel.transform.localScale = Vector3.zero;
		EnablePanel(recordingPanel.gameObject);
		recordingTweenScale.animationCurve = GameManager.Instance.inCurve;
		recordingTweenScale.PlayForward();
		recordingTweenScale.delay = 0;
		recordingTweenScale.duration = 0.5f;
	}
	
	/// <summary>
	/// Undoes ShowRecordingOverlay and deactivates the panel after 0.4 s, once the 0.2 s shrink has
	/// finished.
	/// </summary>
	public void DismissRecordingOverlay(){
		recordingTweenScale.animationCurve = GameManager.Instance.outCurve;
		recordingTweenScale.delay = 0;
		recordingTweenScale.duration = 0.2f;
		recordingTweenScale.PlayReverse();
		DisablePanel(recordingPanel.gameObject, 0.4f);
		TweenInTopButtons();
		inputManager.EnableButtons();
		GameManager.Instance.isPaused = false;
		overlayActive = false;
	}
	
	
	public void HideRecordingButton(){
		NGUITools.SetActive(replayButton, false);
		recordingButtonVisible = false;
	}
	
	private void DisableRecordingButton(){
		replayButtonCollider.enabled = false;
	}
	
	/// <summary>
	/// The top buttons are reset with their tween disabled, so they are off screen without
	/// animating. The tiled background is placed straight at its "to" position rather than tweened.
	/// Start calls this when a load opens on the details panel.
	/// </summary>
	public void StartOfLevelDetailsImmediate(){
		topLeftButtonsPanel.GetComponent<UIPanel>().widgetsAreStatic = false;
		topButtonsTween.PlayForward();
		topButtonsTween.ResetToBeginning();
		topButtonsTween.enabled = false;
		SetPanelStatic(topLeftButtonsPanel, true, 0);
		topButtonsVisible = false;
		
		TweenInDismissButton();
		
		inputManager.DisableButtonsStartOfLevel();
		overlayActive = true;
		EnablePanel(levelDetailsPanel);
		TweenInLevelDetailsStart();
		tiledBackgroundTweenTransform.transform.position = tiledBackgroundTweenTransform.to.position;
		
	}
	
	/// <summary>
	/// Returns the banner to its start position and clears its flag, so the first in-game message
	/// starts cleanly. It also restores time and unpauses, and input returns after 0.15 s.
	/// </summary>
	public void DismissLevelDetails(){
		TweenInTopButtons();		
		topText.transform.position = topText_start.transform.position;
		topTextVisible = false;
		DisablePanel(levelDetailsPanel, 0.5f);
		TweenOutDismissButton();
		TweenOutLevelDetails();
		TweenOutTiledBackground();
		overlayActive = false;
		Time.timeScale = 1;
		GameManager.Instance.isPaused = false;
		inputManager.StartCoroutine("EnableButtonsWithDelay", 0.15f);
	}
	
	private void TweenInDismissButton(){
		dismissButtonTweenTransform.duration = 0.3f;
		dismissButtonTweenTransform.delay = 0;
		dismissButtonTweenTransform.animationCurve = GameManager.Instance.inCurve;
		dismissButtonTweenTransform.PlayForward();
	}
	
	private void TweenOutDismissButton(){
		dismissButtonTweenTransform.ignoreTimeScale = true;
		dismissButtonTweenTransform.duration = 0.2f;
		dismissButtonTweenTransform.delay = 0;
		dismissButtonTweenTransform.animationCurve = GameManager.Instance.outCurve;
		dismissButtonTweenTransform.PlayReverse();
	}
	
	/// <summary>
	/// Sets isPaused but leaves Time.timeScale alone. OnApplicationFocus calls StopTime right after
	/// this.
	/// </summary>
	public void PauseTweenIn(){	
		SetPanelStatic(pauseButtonsObj, false, 0f);

		inputManager.DisableButtonsWithAlphaTween();
		overlayActive = true;
		EnablePanel(levelDetailsPanel);
		EnablePanel(pauseButtonsPanel);
		UICamera.GetComponent<UICamera>().allowMultiTouch = false;
		ClearMessageQueue();
		TopTextTweenOutNow();
		GameManager.Instance.isPaused = true;
		TweenInLevelDetails();
		TweenInTiledBackground();
		TweenTransform panelTween = TweenTransform.Begin(pauseButtonsObj, 0.2f, pauseButtonsPanel_start.transform, pauseButtonsPanel_end.transform);
		panelTween.method = UITweener.Method.EaseOut;
	}
	
	public void StopTime(){
		Time.timeScale = 0;
	}
	
	
	private void SlowDownTime(){
		StartCoroutine("SlowDownTimeCoroutine");
	}
	
	/// <summary>
	/// Time.deltaTime is scaled, so each step shrinks as the scale falls. At 60 fps, t goes 0.5,
	/// 0.75, 0.875 and so on, halving the gap each frame, and it passes 0.999 after about ten
	/// frames. The scale is then set to exactly 0.
	/// </summary>
	IEnumerator SlowDownTimeCoroutine(){
		float t = 0;
		while(t < 0.999f){
			if(t > 1.0f)
				t = 1.0f;
			
			Time.timeScale = 1-t;
			yield return null;
			t += (Time.deltaTime* 30);
		}
		Time.timeScale = 0;
		StopCoroutine("SlowDownTimeCoroutine");
	}
	
	private void SpeedUpTime(){
		StartCoroutine("SpeedUpTimeCoroutine");
	}

	/// <summary>
	/// Adds a fixed 0.09 per frame regardless of frame time, so the scale climbs 0, 0.09, 0.18 and
	/// so on for about a dozen frames before being set to exactly 1.
	/// </summary>
	IEnumerator SpeedUpTimeCoroutine(){
		float t = 0;
		while(t < 0.999f){
			Time.timeScale = t;
			yield return null;
			t += (0.09f);
		}
		Time.timeScale = 1;
		StopCoroutine("SpeedUpTimeCoroutine");
	}
	
	/// <summary>
	/// Runs, resets and disables the tween in one call, so the buttons leave without the animation
	/// that TweenOutTopButtons plays.
	/// </summary>
	public void MoveOutTopButtons(){
		if(topButtonsVisible){
			topLeftButtonsPanel.GetComponent<UIPanel>().widgetsAreStatic = false;
			topButtonsTween.delay = 0;
			topButtonsTween.animationCurve = GameManager.Instance.outCurve;
			topButtonsTween.PlayForward();
			topButtonsTween.ResetToBeginning();
			topButtonsTween.enabled = false;
			topButtonsVisible = false;
			
			SetPanelStatic(topLeftButtonsPanel, true, 0f);
		}
	}
	
	public void TweenOutTopButtons(){
		if(topButtonsVisible){
			topLeftButtonsPanel.GetComponent<UIPanel>().widgetsAreStatic = false;
			topButtonsTween.delay = 0;
			topButtonsTween.animationCurve = GameManager.Instance.outCurve;
			topButtonsTween.PlayReverse();
			topButtonsTween.ResetToBeginning();
			topButtonsVisible = false;	
			SetPanelStatic(topLeftButtonsPanel, true, 0.5f);
		}
	}
	
	public void TweenInTopButtons(){
		if(!topButtonsVisible){
			topLeftButtonsPanel.GetComponent<UIPanel>().widgetsAreStatic = false;
			topButtonsTween.delay = 0.2f;
			topButtonsTween.animationCurve = GameManager.Instance.outCurve;
			topButtonsTween.PlayForward();
			topButtonsTween.ResetToBeginning();
			topButtonsVisible = true;
		}
	}
	
	public void TweenOutPauseButtons(){
		TweenTransform.Begin(pauseButtonsObj, 0.2f, pauseButtonsPanel_end.transform, pauseButtonsPanel_start.transform);
	}
	
	/// <summary>
	/// A zero duration makes the pause buttons jump instead of slide, and the immediate variants of
	/// the detail and background tweens are used. After a crash the pause panel stays active,
	/// because DisablePanelIfNotCrashed checks hasCrashed.
	/// </summary>
	public void TweenOutMenu(bool immediate, bool shouldTweenInButtons){
		TopTextTweenOutNow();
		
		float time = 0.2f;
		if(immediate){
			time = 0f;
		}
		TweenTransform panelTween = TweenTransform.Begin(pauseButtonsObj, time, pauseButtonsPanel_end.transform, pauseButtonsPanel_start.transform);
		UICamera.GetComponent<UICamera>().allowMultiTouch = true;
		if(!immediate){
		TweenOutLevelDetails();
			TweenOutTiledBackground();
		}
		else{
			TweenOutLevelDetailsImmediate();
			TweenOutTiledBackgroundImmediate();
		}
		
		Time.timeScale = 1;
		GameManager.Instance.isPaused = false;
		if(shouldTweenInButtons){
			inputManager.StartCoroutine("EnableButtonsWithDelay", 0.15f);	
		}
		DisablePanelIfNotCrashed(pauseButtonsPanel, 0.2f);
		SetPanelStatic(pauseButtonsObj, true, 0f);
		overlayActive = false;
	}
	
	/// <summary>
	/// Waits 0.3 s on scaled time before refreshing the displayed level. Passing false is the only
	/// difference from the refresh in Start.
	/// </summary>
	private IEnumerator UpdateLevelDetailsWithDelay(){
		yield return new WaitForSeconds(0.3f);
		if(GameManager.Instance.levelIdentifier != null){
			detailsController.UpdateDisplayedLevel(GameManager.Instance.levelIdentifier, false);
		}
	}
	
	public void LogRetry(){
		numRetries++;
		buttonsController.UpdateNextLevelButtonState(numRetries);
	}
	
	public void RemoveRetry(){
		numRetries--;
	}
	
	/// <summary>
	/// Runs at the end of the frame. SetIsTutorialLevelBool is called again before any tutorialType
	/// check, so a step completed during the run moves the tutorial on.
	/// </summary>
	private IEnumerator ResetAtEndOfFrame(){
		yield return new WaitForEndOfFrame();
		
		System.GC.Collect();
		
		UICamera.GetComponent<UICamera>().allowMultiTouch = true;
		StartCoroutine("UpdateLevelDetailsWithDelay");
		SetIsTutorialLevelBool();
		trickTimeLabel.text = string.Empty;
		topLeftButtonsPanel.GetComponent<UIPanel>().widgetsAreStatic = false;

		topButtonsTween.enabled = false;
		topButtonsTween.transform.position = topButtonsTween.from.position;
		topButtonsVisible = false;

		if(tutorialType == TutorialType.none){
			TweenInTopButtons();
		}
		GameManager.Instance.messageQueue.Clear();
		bikeState.hasFinishedLevel = false;
		// The banner coroutines are stopped by name and the banner is snapped to its start
		// position, so no pending tween-out touches the new run.
		StopCoroutine("TweenTopTextWithDelay");
		StopCoroutine("TopTextTweenOut");
		StopCoroutine("TopTextTweenOutImmediate");
		topTextTween.enabled = false;
		topText.transform.position = topText_start.transform.position;
		topTextVisible = false;
	
		// The two component passes run in opposite orders. On tutorial levels the tutorial pass
		// runs last and wins. Otherwise the progress pass runs last, and the banner target goes
		// back to topText_end.
		if(tutorialType != TutorialType.none){
			tutorialFirstDisplay = true;
			tutorialTweenScale.ignoreTimeScale = false;
			GameManager.Instance.tutorialDisplayInProgress = false;
			EventDelegate.Remove(tutorialTweenScale.onFinished, FinishTransition);
			tutorialPanelIsVisible = false;
			tutorialObject.transform.position = initialTutorialPosition;
			tutorialPanelIsVisible = false;
			ProgressSpecificComponentChanges();
			TutorialSpecificComponentChanges();
		}
		else{
			TutorialSpecificComponentChanges();
			ProgressSpecificComponentChanges();
			topTextTween.to = topText_end.transform;
		}
		GameManager.Instance.inGameButtonsEnabled = true;
		
		screenshotButton.SetActive(false);
		buttonsController.HighlightRestartButton(false);
		
		DisableNextLevelHighlight();
		DisableEndOfLevelButtons();
		trickList.text = string.Empty;
		// Forcing state 1 makes SpinModifierToggle redo the opposite-spin highlight if the bike
		// still has it enabled.
		currentSpinTexture = 1;
		SpinModifierToggle();
		// Both cases close the menu at once, but only non-tutorial runs get the buttons back
		// through TweenOutMenu.
		if(tutorialType == TutorialType.none){
			TweenOutMenu(true, true);
			overlayActive = false;
		}
		else if(tutorialType != TutorialType.none){
			TweenOutMenu(true, false);
			overlayActive = false;
		}
		shouldDisplayTutorialTopText = false;
		SetPanelStatic(pauseButtonsObj, true, 0f);
		SetPanelStatic(topLeftButtonsPanel, true, 0.5f);
		
	}
	
	public void Reset(){
		StartCoroutine("ResetAtEndOfFrame");
	}
	
	public void ClearMessageQueue(){
		GameManager.Instance.messageQueue.Clear();
	}
	
	
	
	/// <summary>
	/// GameObject.Find only returns active objects whose names match exactly. A missing name leaves
	/// a null field, which fails later, when Start or the toggles use it.
	/// </summary>
	private void GetUIButtons(){
		topText = GameObject.Find("Top Text Panel");
		topText_start = GameObject.Find("topText_Start");
		topText_end = GameObject.Find("topText_End");
		topText_end_tutorials = GameObject.Find("topText_End_Tutorials");
		topText_end_noButtons = GameObject.Find("topText_End_Crashed");
		
		levelScoreObject = GameObject.Find("levelScore");
		
		joystickOuter = GameObject.Find("Sprite (joystick_outer)");
		joystickInner = GameObject.Find("Sprite (joystick_inner)");
		pump_button = GameObject.Find("New Pump Button");
		spin_button = GameObject.Find("New Spin Button");
		t2ButtonGO = GameObject.Find("New T2 Button");
	
		altTrickOneLabel = GameObject.Find("New T2 Button").GetComponent<UILabel>();
		altTrickTwoLabel = GameObject.Find("New T3 Button").GetComponent<UILabel>();
		altTrickOneButton = GameObject.Find("New T2 Button").GetComponent<UIButton>();
		altTrickTwoButton = GameObject.Find("New T3 Button").GetComponent<UIButton>();

		altTrickOneTween = GameObject.Find("New T2 Button").GetComponent<TweenScale>();
		altTrickTwoTween = GameObject.Find("New T3 Button").GetComponent<TweenScale>();
		
		spinButtonLabel = GameObject.Find("New Spin Button").GetComponent<UILabel>();
		spinButtonScale = GameObject.Find("New Spin Button").GetComponent<TweenScale>();

		spinButtonUIButton = GameObject.Find("New Spin Button").GetComponent<UIButton>();
	}

	/// <summary>
	/// Without t2t3 tricks unlocked, the T2 button's collider is turned off and its label hidden,
	/// so it cannot be pressed.
	/// </summary>
	private void SetButtonsEnabled(){
		if(!GameManager.Instance.t2t3tricksUnlocked){
			t2ButtonGO.GetComponent<Collider>().enabled = false;
			altTrickOneLabel.alpha = 0;
		}
	}

	// end of level actions
	private void EnableEndOfLevelButtons(){
		endOfLevelButtonConfigActive = true;
		restart_button_large.GetComponent<BoxCollider>().enabled = true;
		restart_button_large.GetComponent<UISprite>().enabled = true;
		restart_button_large.GetComponent<UIButton>().enabled = true;
		restart_button_large.transform.GetChild(0).GetComponent<UILabel>().enabled = true;

		resume_button.GetComponent<BoxCollider>().enabled = false;
		resume_button.GetComponent<UISprite>().enabled = false;
		resume_button.GetComponent<UIButton>().enabled = false;
		resume_button.transform.GetChild(0).GetComponent<UILabel>().enabled = false;

	}
	
	public void DisableEndOfLevelButtons(){
		if(endOfLevelButtonConfigActive){
			StartCoroutine("changeButtonOverlayBack");
			
		}
	}
	
	/// <summary>
	/// Stops the highlight pulse on the next-level button if it is pressable, or otherwise on the
	/// level-select button.
	/// </summary>
	private void DisableNextLevelHighlight(){
		if(next_level_button.GetComponent<BoxCollider>().enabled){
			next_level_button.GetComponent<TweenScale>().enabled = false;
		}
		else if(level_select_button.GetComponent<BoxCollider>().enabled){
			level_select_button.GetComponent<TweenScale>().enabled = false;
		}
		
	}
	
	
	/// <summary>
	/// Reverses EnableEndOfLevelButtons after 0.3 s on scaled time.
	/// </summary>
	IEnumerator changeButtonOverlayBack(){
		yield return new WaitForSeconds(0.3f);
		
		restart_button_large.GetComponent<BoxCollider>().enabled = false;
		restart_button_large.GetComponent<UISprite>().enabled = false;
		restart_button_large.GetComponent<UIButton>().enabled = false;
		restart_button_large.transform.GetChild(0).GetComponent<UILabel>().enabled = false;
		
		resume_button.GetComponent<BoxCollider>().enabled = true;
		resume_button.GetComponent<UISprite>().enabled = true;
		resume_button.GetComponent<UIButton>().enabled = true;
		resume_button.transform.GetChild(0).GetComponent<UILabel>().enabled = true;

		endOfLevelButtonConfigActive = false;
	}
	
	private void ScaleUI(){
			
	}
	
	/// <summary>
	/// The spin press tween starts 10% larger than the new scale. For example, scale 2 tweens from
	/// 2.2 down to 2.
	/// </summary>
	private void ScaleButtons(float scale){
		Vector3 newScale = new Vector3(scale, scale, scale);
		
		joystickOuter.transform.localScale = newScale;
		pump_button.transform.localScale = newScale;
		spin_button.transform.localScale = newScale;
		
		spinButtonScale.from = new Vector3(newScale.x * 1.1f, newScale.x * 1.1f, newScale.x * 1.1f);
		spinButtonScale.to = newScale;
	}
	
	/// <summary>
	/// Highlighting either button returns the other's texture state to 1, so at most one is
	/// highlighted. The pulse tween of the highlighted button restarts each time.
	/// </summary>
	private void ToggleAltTrickColor(int button, int texture){
		if(button == 1){
		    switch (texture) {
		        case 1:
		            altTrickOneButton.defaultColor = t2t3Normal;
					altTrickTwoButton.defaultColor = t2t3Normal;
		            currentTrickModifierOneTexture = 1;
		        	break;
		        case 2:
		            altTrickOneButton.defaultColor = t2t3Highlight;
					altTrickTwoButton.defaultColor = t2t3Normal;
		            currentTrickModifierOneTexture = 2;
		            currentTrickModifierTwoTexture = 1;
		            altTrickOneTween.ResetToBeginning();
					altTrickOneTween.PlayForward();
		        	break;
		    }
		}
		else if(button == 2){
			switch (texture) {
		        case 1:
					altTrickOneButton.defaultColor = t2t3Normal;
					altTrickTwoButton.defaultColor = t2t3Normal;
		            currentTrickModifierTwoTexture = 1;
		        	break;
		        case 2:
					altTrickOneButton.defaultColor = t2t3Normal;
					altTrickTwoButton.defaultColor = t2t3Highlight;
		            currentTrickModifierTwoTexture = 2;
					currentTrickModifierOneTexture = 1;
					altTrickTwoTween.ResetToBeginning();
					altTrickTwoTween.PlayForward();
		        	break;
		    }
		}
	}
	
	
	/// <summary>
	/// Each call makes at most one change, in this order: highlight T2, highlight T3, clear T3,
	/// clear T2.
	/// </summary>
	private void trickModifierToggle(){
	    if (inputManager.trickModifier == true && currentTrickModifierOneTexture == 1){
	        ToggleAltTrickColor(1, 2);
	    }
	    else if (inputManager.trickModifier2 == true && currentTrickModifierTwoTexture == 1){
	        ToggleAltTrickColor(2, 2);
	    }
	    else if (inputManager.trickModifier2 == false && currentTrickModifierTwoTexture == 2){
	        ToggleAltTrickColor(2, 1);
	    }
	    else if (inputManager.trickModifier == false && currentTrickModifierOneTexture == 2){
	        ToggleAltTrickColor(1, 1);
	    }
	}

	/// <summary>
	/// Changes colour and localised label only when the bike's opposite-spin flag differs from the
	/// stored texture state, then resets the pulse tween.
	/// </summary>
	private void SpinModifierToggle(){
		if (bikeState.oppoSpinEnabled && currentSpinTexture == 1){
			spinButtonUIButton.defaultColor = highlightColorOne;
			spinButtonUIButton.pressed = highlightColorOneTrans;
			spinButtonUIButton.UpdateColor(true);
			spinButtonLabel.text = I2.Loc.ScriptLocalization.Get("Buttons/oppo_spin");
			
			currentSpinTexture = 2;
			spinButtonScale.ResetToBeginning();
		}
		else if(!bikeState.oppoSpinEnabled && currentSpinTexture == 2){
			spinButtonUIButton.defaultColor = whiteColor;
			spinButtonUIButton.pressed = whiteColorTrans;
			spinButtonUIButton.UpdateColor(true);
			spinButtonLabel.text = I2.Loc.ScriptLocalization.Get("Buttons/spin_button");
			
			currentSpinTexture = 1;
			spinButtonScale.ResetToBeginning();
		}
	}
	
	/// <summary>
	/// A score of 0 blanks the label. With a multiplier, score 120 and multiplier 1.5 show as "120
	/// X 1.5". The "#.#" format drops a leading zero, so 0.5 shows as ".5".
	/// </summary>
	public void SetTrickScore(int score, bool immediate){
		if(isOddFrame && !immediate){
			return;
		}
		if(score == 0){
			scoreText.text = string.Empty;
		}
		else if(trickMultiplier == 1){
			
			scoreText.text = score.ToString();
		}
		else{
			scoreText.text = string.Format("{0} X {1}", score.ToString(), trickMultiplier.ToString("#.#"));
		}
		}
	
	public void SetLevelScore(int score){
		if(score == 0){
			levelScore.text = "0";
		}
		else{
			
			levelScore.text = score.ToString();
		}

	}
	
	/// <summary>
	/// TopTextTweenOutNow clears topTextVisible only after 0.2 s. So if a banner was showing, this
	/// text goes into the message queue and Update shows it once the old banner has gone.
	/// </summary>
	public void BoostRacerTweenIn(string text){
			
			if(shouldDisplayTutorialTopText){
			return;
		}
		if(topTextVisible){
			TopTextTweenOutNow();
		}

		TopTextTweenIn(text, 0f);
		
	}

	/// <summary>
	/// Shows the text of the first challenge not yet saved as done, using the localisation key
	/// "Level Challenges/World &lt;w&gt;/Level_&lt;n&gt;_Challenge_&lt;k&gt;". With all four done,
	/// the text is empty. No tween-out is started, so the banner stays until something removes it.
	/// </summary>
	public void TutorialTopTextTweenIn(){
		
		topTextVisible = false;
		
		string challengeString = string.Empty;
		
		
		// check challenge
		if(P31Prefs.getInt(GameManager.Instance.levelIdentifier + "_skillChallenge1", 0) == 0){
			challengeString = I2.Loc.ScriptLocalization.Get("Level Challenges/World " + GameManager.Instance.currentLevelChallenges.levelWorld + "/Level_" + GameManager.Instance.currentLevelChallenges.levelNumber + "_Challenge_1", true);
		}
		else if(P31Prefs.getInt(GameManager.Instance.levelIdentifier + "_skillChallenge2", 0) == 0){
			challengeString = I2.Loc.ScriptLocalization.Get("Level Challenges/World " + GameManager.Instance.currentLevelChallenges.levelWorld + "/Level_" + GameManager.Instance.currentLevelChallenges.levelNumber + "_Challenge_2", true);
		}
		else if(P31Prefs.getInt(GameManager.Instance.levelIdentifier + "_skillChallenge3", 0) == 0){
			challengeString = I2.Loc.ScriptLocalization.Get("Level Challenges/World " + GameManager.Instance.currentLevelChallenges.levelWorld + "/Level_" + GameManager.Instance.currentLevelChallenges.levelNumber + "_Challenge_3", true);
		}
		else if(P31Prefs.getInt(GameManager.Instance.levelIdentifier + "_skillChallenge4", 0) == 0){
			challengeString = I2.Loc.ScriptLocalization.Get("Level Challenges/World " + GameManager.Instance.currentLevelChallenges.levelWorld + "/Level_" + GameManager.Instance.currentLevelChallenges.levelNumber + "_Challenge_4", true);
		}
		
		float time = 0.35f;
		object[] parms = new object[2]{challengeString, time};
		StartCoroutine("TweenTopTextWithDelay", parms);
		topTextVisible = true;
	}	
	
	/// <summary>
	/// Replays the banner tween with a 0.35 s delay and leaves the label text unchanged.
	/// </summary>
	public void TweenInCurrentTutorialText(){
		if(!shouldDisplayTutorialTopText){
			return;
		}
		if(tutorialType != TutorialType.none){
			topTextVisible = true;
			topTextTween.delay = 0.35f;
			topTextTween.PlayForward();
			topTextTween.ResetToBeginning();
			topTextTween.PlayForward();
		}
	}
	
	/// <summary>
	/// Schedules both halves at once: the tween-in after the delay, and the tween-out one second
	/// after that.
	/// </summary>
	public void TopTextTweenIn(string text, float delay){
		
		if(shouldDisplayTutorialTopText){
			return;
		}
		if(topTextVisible){
			GameManager.Instance.messageQueue.Add(new KeyValuePair<string, float>(text, delay));
			return;
		}
		
		topTextVisible = true;
		
		topText.transform.position = topText_start.transform.position;
		object[] parms = new object[2]{text, delay};
		
		StartCoroutine("TweenTopTextWithDelay", parms);
		StartCoroutine("TopTextTweenOut", delay);
	}
	
	/// <summary>
	/// Only one pause message at a time. pauseMessageVisible is cleared when the banner finishes
	/// tweening out.
	/// </summary>
	public void PauseMenuMessage(string message){
		if(!pauseMessageVisible){
			ClearMessageQueue();
			if(topTextVisible){
				StartCoroutine("TopTextTweenOutImmediate");
			}
			TopTextTweenIn(message, 0f);
			pauseMessageVisible = true;
		}
	}
	
	/// <summary>
	/// StartCoroutine by name passes a single argument, so the text and delay travel together in
	/// one object array of text then delay. The highlight colour applies to this banner only,
	/// because the flag is cleared straight away.
	/// </summary>
	IEnumerator TweenTopTextWithDelay(object[] parms){
		if(GameManager.Instance.topTextShouldBeHighlighted){
			topTextLabel.color = new Color(221f/255f, 91f/255f, 77f/255f);
		}
		else{
			topTextLabel.color = new Color(255f/255f, 255f/255f, 255f/255f);
		}
		GameManager.Instance.topTextShouldBeHighlighted = false;
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds((float)parms[1]));
		// The panel is made non-static while the text and background anchors update, then made
		// static again before the tween plays.
		topTextPanel.widgetsAreStatic = false;
		topTextLabel.text = ((string)parms[0]).ToUpper();
		topTextLabel.ProcessText();
		topTextBG.UpdateAnchors();
		topTextTween.delay = 0;
		topTextPanel.widgetsAreStatic = true;
		topTextTween.PlayForward();
		topTextTween.ResetToBeginning();
		topTextTween.PlayForward();
	}
	
	/// <summary>
	/// With delay 0.35 the banner tweens in at 0.35 s, starts leaving at 1.35 s, and its flags
	/// clear at 1.85 s. These are real seconds, so a pause does not stretch them.
	/// </summary>
	IEnumerator TopTextTweenOut(float delay){
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f + delay));
		topTextTween.PlayReverse();
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));
		topTextLabel.color = new Color(255f/255f, 255f/255f, 255f/255f);
		topTextVisible = false;
		pauseMessageVisible = false;
	}
	
	public void TopTextTweenOutNow(){
		if(topTextVisible){
			StopCoroutine("TweenTopTextWithDelay");
			StartCoroutine("TopTextTweenOutImmediate");
		}
	}
	
	/// <summary>
	/// Stops both the tween-in and the scheduled tween-out, then clears the flags after 0.2 real
	/// seconds.
	/// </summary>
	IEnumerator TopTextTweenOutImmediate(){
		
		
		
		StopCoroutine("TweenTopTextWithDelay");
		
		StopCoroutine("TopTextTweenOut");
		topTextTween.PlayReverse();
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.2f));
		topTextVisible = false;
		pauseMessageVisible = false;
	}
	
	public void ChallengeTextTweenIn(string text){
		TopTextTweenIn(text, 0f);
		
	}
	
	
	/// <summary>
	/// Fades the level music and then waits 1.2 real seconds before loading, so the wait still ends
	/// when time is stopped.
	/// </summary>
	public IEnumerator ChangeSceneWithFade(string sceneName){
		
		LevelMusicController levelMusicController = FindObjectOfType(typeof(LevelMusicController)) as LevelMusicController;
		levelMusicController.FadeOutMusic();

		float time = 1.2f;
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(time));
		SceneManager.LoadScene(sceneName);
		
	}

	/// <summary>
	/// Builds one line per trick segment from spins, flips and trick names. Earlier segments come
	/// from currentTrick, and the segment still in progress is appended last.
	/// </summary>
	public void CreateCurrentTrickText(TrickSegment currentSegment, List<TrickSegment> currentTrick){
		finalText = string.Empty;
		currentTrickText = string.Empty;
		spinText = string.Empty;
		backflipText = string.Empty;
		frontflipText = string.Empty;
		segmentContinuation = string.Empty;
		
		numSpins = 0;
		numOppoSpins = 0;
		numBackflips = 0;
		numFrontflips = 0;
		num180s = 0;
		numOppo180s = 0;
		
		for(int i = 0; i < currentTrick.Count; i++){
			
			currentTrickText = string.Empty;
			spinText = string.Empty;
			backflipText = string.Empty;
			frontflipText = string.Empty;
			segmentContinuation = string.Empty;
			
			numSpins = currentTrick[i].numSpins;
			numOppoSpins = currentTrick[i].numOppoSpins;
			numBackflips = currentTrick[i].numBackflips;
			numFrontflips = currentTrick[i].numFrontflips;
			num180s = currentTrick[i].num180s;
			numOppo180s = currentTrick[i].numOppo180s;
			
			// Angles add up, so numSpins 1 and num180s 1 give "540 ". The opposite-direction angle
			// is used only when the segment has no normal spin.
			if(numSpins > 0 || num180s > 0){
				spinText = (360*numSpins + 180*num180s).ToString() + " ";
			} 
			else if(numOppoSpins > 0 || numOppo180s > 0){
				spinText = localisedOppo + " " + (360*numOppoSpins + 180*numOppo180s).ToString() + " ";
			}
			
			if(numBackflips > 0){
				backflipText = BackflipText(numBackflips) + " ";
			}
			
			if(numFrontflips > 0){
				frontflipText = FrontflipText(numFrontflips) + " ";
			}
			
			if(i > 0){
				segmentContinuation = " > ";
			}
			
			// Trick names within a segment are joined with " > ", and the last name has no
			// trailing separator.
			for(int k = 0; k < currentTrick[i].tricks.Count; k++){
				if(k < currentTrick[i].tricks.Count - 1){
					currentTrickText = currentTrickText + currentTrick[i].tricks[k].trickName + " > ";
				}
				else{
					currentTrickText = currentTrickText + currentTrick[i].tricks[k].trickName;
				}
				
			}
			
			finalText = finalText + segmentContinuation + spinText + backflipText + frontflipText + currentTrickText;
			
		}
		
		currentTrickText = string.Empty;
		spinText = string.Empty;
		backflipText = string.Empty;
		frontflipText = string.Empty;
		// The current segment is preceded by " > " when there are earlier segments, and by a
		// single space otherwise.
		segmentContinuation = " ";
		
		numSpins = currentSegment.numSpins;
		numOppoSpins = currentSegment.numOppoSpins;
		num180s = currentSegment.num180s;
		numOppo180s = currentSegment.numOppo180s;
		numBackflips = currentSegment.numBackflips;
		numFrontflips = currentSegment.numFrontflips;
		
		if(numSpins > 0 || num180s > 0){
			spinText = (360*numSpins + 180*num180s).ToString() + " ";
		}
		else if(numOppoSpins > 0 || numOppo180s > 0){
			spinText = localisedOppo + " " + (360*numOppoSpins + 180*numOppo180s).ToString() + " ";
		}
		
		if(numBackflips > 0){
			backflipText = BackflipText(numBackflips) + " ";
		}
		
		if(numFrontflips > 0){
			frontflipText = FrontflipText(numFrontflips) + " ";
		}
		
		if(currentTrick.Count > 0){
			segmentContinuation = " > ";
		}
		
		for(int l = 0; l < currentSegment.tricks.Count; l++){
			if(l < currentSegment.tricks.Count - 1){
				currentTrickText = currentTrickText + currentSegment.tricks[l].trickName + " > ";
			}
			else{
				currentTrickText = currentTrickText + currentSegment.tricks[l].trickName;
			}
			
		}
		
		// Example: an earlier segment {numSpins 1, tricks [A]} followed by a current segment
		// {numBackflips 1, tricks [B, C]} gives "360 A" + " > " + "Backflip " + "B > C", that is
		// "360 A > Backflip B > C", which the last lines lowercase. The first segment has no
		// separator because segmentContinuation stays empty for i == 0.
		finalText = finalText + segmentContinuation + spinText + backflipText + frontflipText + currentTrickText;
		trickList.text = finalText;
		
		//Anything over two lines tanna be cut
		int numLines = trickList.processedText.Split('\n').Length;
			
		// Keeps only the last two wrapped lines. For example, lines "a", "b" and "c" become "... b
		// c".
		if(numLines > 2){
			
			string[] words = trickList.processedText.Split('\n');
			trickList.text = "... " + words[words.Length-2] + " " + words[words.Length-1];
			
		}	
		
		// Collapses the double spaces left where a segment's pieces end in a space and the next
		// begins with one.
		trickList.text = trickList.text.Replace("  ", " ");
		trickList.text = trickList.text.ToLower();
		
	}
	
	/// <summary>
	/// Any count of 5 or more gives the "Insane" name.
	/// </summary>
	private string BackflipText(int num){
		if(num == 0){
			return string.Empty;
		}
		else if(num == 1){
			return "Backflip";
		}
		else if(num == 2){
			return "Double Backflip";
		}
		else if(num == 3){
			return "Triple Backflip";
		}
		else if(num == 4){
			return "Quad Backflip";
		}
		else{
			return "Insane Backflip";
		}
		
	}
	
	private string FrontflipText(int num){
		if(num == 0){
			return string.Empty;
		}
		else if(num == 1){
			return "Frontflip";
		}
		else if(num == 2){
			return "Double Frontflip";
		}
		else if(num == 3){
			return "Triple Frontflip";
		}
		else if(num == 4){
			return "Quad Frontflip";
		}
		else{
			return "Insane Frontflip";
		}
	}
	
	/// <summary>
	/// Returns a prefix ending in a space. Counts other than 1 to 4, including 0, fall through to
	/// "Insane ".
	/// </summary>
	private string RepeatingTrickText(int num){
		if(num == 1){
			return string.Empty;
		}
		else if(num == 2){
			return "Double ";
		}
		else if(num == 3){
			return "Triple ";
		}
		else if(num == 4){
			return "Quad ";
		}
		return "Insane ";
		
	}
	
	public void AddTrickText(string text){
		trickList.text = text;
	}
	
	/// <summary>
	/// Cancels a pending fade, so the list stays visible at 0.8 alpha.
	/// </summary>
	public void TrickTweenIn(){
		StopCoroutine("TrickTweenOutWithDelay");
		trickList.alpha = 0.8f;
		
		
	}
	
	/// <summary>
	/// Waits 1 s on scaled time before hiding the list.
	/// </summary>
	IEnumerator TrickTweenOutWithDelay(){
		yield return new WaitForSeconds(1f);
		trickList.alpha = 0f;
	}
	
	private void MoveTrickTextOut(){
		trickListObject.transform.position = trickList_end.transform.position;
	}
	
	public void TrickTweenOut(){
		StartCoroutine("TrickTweenOutWithDelay");		
	}
	
	public void setTrickMultiplier(float multiplier){
		trickMultiplier = multiplier;
	}
	
	/// <summary>
	/// NGUI treats widgets on a static panel as not moving. The flag is set after the delay, so a
	/// tween started at the same time can finish first.
	/// </summary>
	private void SetPanelStatic(GameObject panelGO, bool isStatic, float time){
		StartCoroutine(SetStaticCoroutine(panelGO, isStatic, time));
	}

	private IEnumerator SetStaticCoroutine(GameObject go, bool isStatic, float time){
		yield return new WaitForSeconds(time);
		go.GetComponent<UIPanel>().widgetsAreStatic = isStatic;
	}
		
	private void EnablePanel(GameObject panel){
		NGUITools.SetActive(panel, true);
		
	}
	
	/// <summary>
	/// Goes through a coroutine even when the delay is 0, so the panel is deactivated after this
	/// call returns rather than inside it. The wait uses scaled time, so with time stopped the
	/// panel stays until time resumes.
	/// </summary>
	private void DisablePanel(GameObject panel, float delay){	
		StartCoroutine(DisablePanelCoRoutine(panel, delay));	
	}
	
	private IEnumerator DisablePanelCoRoutine(GameObject panel, float delay){
		yield return new WaitForSeconds(delay);	
		NGUITools.SetActive(panel, false);
	}
	
	private void DisablePanelIfNotCrashed(GameObject panel, float delay){
		StartCoroutine(DisablePanelIfNotCrashedCoRoutine(panel, delay));
	}
	
	/// <summary>
	/// After a crash the panel stays active, so the restart button remains on screen.
	/// </summary>
	private IEnumerator DisablePanelIfNotCrashedCoRoutine(GameObject panel, float delay){
		yield return new WaitForSeconds(delay);
		if(!bikeState.hasCrashed){
			NGUITools.SetActive(panel, false);
		}
	}
	
	
	
}
