/*
 * Runs the main-menu scene. Start looks up scene objects by name, and menuState records which
 * screen is open: main menu, rider selection, bike customisation or settings. Each Enable method
 * acts only from the main state and switches screens by playing NGUI tweens, toggling panels and
 * moving the main camera; its Disable method returns to main, and MenuButtonPressed and the Escape
 * key pick which Disable method to call. Rider selection keeps a 1-based slot in the PlayerPrefs
 * key "characterNumber", maps it through GameManager's character order to an entry in characters,
 * and loads that entry's mesh, material, animation, name and logo. Many screen changes finish in
 * delayed coroutines, so the StopCoroutine and StopAllCoroutines calls decide which pending
 * switch-offs still run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine.SceneManagement;

public class mmController : MonoBehaviour {

	/// <summary>
	/// Same object as targetCamera, since both are found by the name "Main Camera" in Start.
	/// </summary>
	private GameObject mainCamera;
	/// <summary>
	/// One tween on the main camera, reused by every CameraTween call; moveCameraAfterOneFrame
	/// disables it so it can set the camera pose directly.
	/// </summary>
	private TweenTransform cameraTweenTransform; 
	private GameObject targetCamera;
	public GameObject targetCharacter;
	ScrollCameraScript cameraPanning;
	/// <summary>
	/// Scene objects used only as camera poses; CameraTweenWithMeshBounds moves
	/// tempCameraTweenPosition at runtime before the camera tweens to it.
	/// </summary>
	private GameObject cameraStartPosition, cameraBikeCustomiseTarget, cameraBikeCustomiseTargetiPad, cameraPlayerCustomiseTarget, tempCameraTweenPosition;
	
	public GameObject playerModel, playerModelCenter;
	public Transform playerHeadEnd;
	
	private TweenTransform settingsButtonTween, bottomBarTween, bottomBarLogoBGTween, menuButtonTweenTransform, playButtonTweenTransform;
	private TweenAlpha titleTweenAlpha;

	private TweenTransform patternBGTween;
	/// <summary>
	/// Sprite on the pattern background object; it is enabled and recoloured when a sub-screen
	/// opens, and switched off after the background tweens out.
	/// </summary>
	private UISprite solidBackground;
	/// <summary>
	/// Separate camera that draws the rider; bike customisation removes the Rider layer from its
	/// culling mask while that screen is open.
	/// </summary>
	private Camera riderCustomisationCamera;

	private GameObject playerCustomisationPanel;
	private TweenScale playerNameTweenScale;
	public TweenTransform playerArrowLeftIn, playerArrowRightIn, playerColliderTween;
	public BoxCollider playerCollider;
	public TweenTransform playerArrowLeftBounce, playerArrowRightBounce;
	
	/// <summary>
	/// Receives the colour for the chosen bike part from BikeColorSelected.
	/// </summary>
	public BikeColorController bikeCustomiser;
	
	public SkinnedMeshRenderer playerMesh;
	Animation playerAnimation;
	Transform playerPivot;
	UILabel riderNameLabel;
	UISprite riderSponsorLogo;
	/// <summary>
	/// The second highlight always gets the first one's colour divided by 1.3.
	/// </summary>
	UISprite logoHighlight1, logoHighlight2;
	
	/// <summary>
	/// 1-based slot that wraps between 1 and characters.Length; every UpdateCharacterModel call
	/// reloads it from PlayerPrefs "characterNumber".
	/// </summary>
	int currentlySelectedCharacter = 1;
	
	/// <summary>
	/// The Enable methods act only when this is main; Escape and MenuButtonPressed use it to choose
	/// the way back.
	/// </summary>
	public menuState menuState;
	
	public BikeCustomiseRotate bikeCustomiseRotate;
	
	/// <summary>
	/// Indexed with CharacterArrayPosition() - 1, so GameManager's character order must hold
	/// 1-based positions within this array.
	/// </summary>
	public character[] characters;
	public int[] characterOrder;
	
	GameObject hoverPanel;
	
	GameObject settingsUI;
	private TweenTransform settingsTweenUI;
	UIPanel settingsDraggablePanel;
	Vector3 settingsInitialPos;

	GameObject bikeCustomiseUI;
	private TweenTransform bikeCustomiseTweenTransform;

		UIButton bikeCompletesTabButton, bikeCustomsTabButton;
		UISprite bikeCustomsTab;
		UILabel bikeCustomsTabLabel;
		UILabel bikeCustomsListButton;
		/// <summary>
		/// True while the customs part list is showing; ToggleBikeCustomisationList flips the list
		/// based on it.
		/// </summary>
		bool bikeCustomsListButtonEnabled;
		/// <summary>
		/// Name of the last bike-part button picked; it is passed to the bike colour controller as
		/// the part key.
		/// </summary>
		string currentSelectedBikePart;
		/// <summary>
		/// BikeCustomiseTabPressed ignores a press on the tab that is already active.
		/// </summary>
		bool completesTabActive = true;

		GameObject completesScrollBar;
		UISprite completesScrollBarSpriteOne, completesScrollBarSpriteTwo;
		GameObject completesScrollList;

		GameObject customsScrollBar;
		UISprite customsScrollBarSpriteOne, customsScrollBarSpriteTwo;
		GameObject customsScrollButton, customsScrollList;

		GameObject customColors;
		UIButton bikeColor1, bikeColor2, bikeColor3, bikeColor4, bikeColor5, bikeColor6, bikeColor7, bikeColor8, bikeColor9, bikeColor10, bikeColor11, bikeColor12;

	//World Select Page
	GameObject worldPanel, world1Panel, world2Panel, world3Panel, world4Panel, world5Panel, world6Panel, targetPanel;	

	//Fade screen on game load
	GameObject fadeOutPanel;

	/// <summary>
	/// The light colour is used for bike customisation; rider selection and settings use the normal
	/// one.
	/// </summary>
	public Color normalBackgroundColor, lightBackgroundColor;

	/// <summary>
	/// GameObject.Find returns only active objects, so every name looked up here must exist and be
	/// active when the scene starts. DisablePanelsAtStart switches the panels off afterwards.
	/// </summary>
	void Start () {
		//Set up all references
		//Big camera related
		mainCamera = GameObject.Find("Main Camera");
		// FadeThenLoad fades this panel to full alpha before it opens the loading scene.
		fadeOutPanel = GameObject.Find("FadePanel");
		cameraTweenTransform = GameObject.Find("Main Camera").GetComponent<TweenTransform>();
		targetCamera = GameObject.Find("Main Camera");
		cameraPanning = targetCamera.GetComponent<ScrollCameraScript>();
		cameraStartPosition = GameObject.Find("Camera Start Position");
		cameraBikeCustomiseTarget = GameObject.Find("Bike Customise Camera Position");
		cameraBikeCustomiseTargetiPad = GameObject.Find ("Bike Customise Camera Position iPad");
		cameraPlayerCustomiseTarget = GameObject.Find("Player Customise Camera Position");
		tempCameraTweenPosition = GameObject.Find("TempCameraPosition");

		//Tween references
		settingsButtonTween = GameObject.Find("Settings Button").GetComponent<TweenTransform>();
		settingsUI = GameObject.Find("Settings Panel");
		settingsDraggablePanel = GameObject.Find("Container").GetComponent<UIPanel>();
		// Saved so ResetSettingsScrollAfterDelay can put the settings scroll container back where
		// it started.
		settingsInitialPos = settingsDraggablePanel.transform.localPosition;
		settingsTweenUI = GameObject.Find("Settings Panel Tween").GetComponent<TweenTransform>();
		
		bottomBarTween = GameObject.Find("Player Customisation BG").GetComponent<TweenTransform>();
		bottomBarLogoBGTween = GameObject.Find("Bottom Bar Logo BG").GetComponent<TweenTransform>();
		patternBGTween = GameObject.Find("Pattern Background").GetComponent<TweenTransform>();
		solidBackground = GameObject.Find("Pattern Background").GetComponent<UISprite>();
		riderCustomisationCamera = GameObject.Find("Rider Camera").GetComponent<Camera>();
		
		menuButtonTweenTransform = GameObject.Find("Menu Button").GetComponent<TweenTransform>();
		playButtonTweenTransform = GameObject.Find("Play Button").GetComponent<TweenTransform>();
		titleTweenAlpha = GameObject.Find("Game Title").GetComponent<TweenAlpha>();
		
		//Rider customisation references
		playerCustomisationPanel = GameObject.Find("Player Customisation Panel");
		playerNameTweenScale = GameObject.Find("Player Name").GetComponent<TweenScale>();
		
		playerAnimation = GameObject.Find("mainMenuIdle").GetComponent<Animation>();
		playerPivot = GameObject.Find("PlayerPivot").transform;
		
		riderNameLabel = GameObject.Find("Player Name").GetComponent<UILabel>();
		riderSponsorLogo = GameObject.Find("Player Logo").GetComponent<UISprite>();
		logoHighlight1 = GameObject.Find ("Bottom Bar Logo Highlight").GetComponent<UISprite>();
		logoHighlight2 = GameObject.Find ("Bottom Bar Logo Highlight 2").GetComponent<UISprite>();
		
		//Hover panel
		hoverPanel = GameObject.Find("Main Menu Hover Panel");
		
		//Bike customisation references
		bikeCustomiseUI = GameObject.Find("Bike Customisation Panel");

			bikeCustomiseTweenTransform = GameObject.Find ("bike_position").GetComponent<TweenTransform>();
			bikeCustomsTab = GameObject.Find("Customs Tab Button").GetComponent<UISprite>();
			bikeCustomsTabLabel = GameObject.Find("Customs Tab Label").GetComponent<UILabel>();
			bikeCustomsListButton = GameObject.Find ("Customs Scroll Button").GetComponent<UILabel>();

			completesScrollBar = GameObject.Find("Completes Scroll Bar");
			completesScrollBarSpriteOne = GameObject.Find("Completes Scroll Bar Sprite 1").GetComponent<UISprite>();
			completesScrollBarSpriteTwo = GameObject.Find("Completes Scroll Bar Sprite 2").GetComponent<UISprite>();
			completesScrollList = GameObject.Find("Completes Scroll View"); 

			customsScrollBar = GameObject.Find("Customs Scroll Bar");
			customsScrollBarSpriteOne = GameObject.Find("Customs Scroll Bar Sprite 1").GetComponent<UISprite>();
			customsScrollBarSpriteTwo = GameObject.Find("Customs Scroll Bar Sprite 2").GetComponent<UISprite>();
			customsScrollList = GameObject.Find("Customs Scroll View"); 
			customColors = GameObject.Find("Custom Color Controls");
			customsScrollButton = GameObject.Find("Customs Scroll Button");

			// The bike screen starts on the completes tab: its scroll bar and list are on, and
			// every customs control is off.
			NGUITools.SetActive(completesScrollBar, true);
			NGUITools.SetActive(completesScrollList, true);
			NGUITools.SetActive(customsScrollButton, false);
			NGUITools.SetActive(customsScrollBar, false);
			NGUITools.SetActive(customsScrollList, false);
			NGUITools.SetActive(customColors, false);
			bikeCompletesTabButton = GameObject.Find("Completes Tab Button").GetComponent<UIButton>();
			bikeCustomsTabButton = GameObject.Find("Customs Tab Button").GetComponent<UIButton>();			


		//World Select
		worldPanel = GameObject.Find("Worlds Panel");
		world1Panel = GameObject.Find("World 1 Panel");
		world2Panel = GameObject.Find("World 2 Panel");
		world3Panel = GameObject.Find("World 3 Panel");
		world4Panel = GameObject.Find("World 4 Panel");
		world5Panel = GameObject.Find("World 5 Panel");
		world6Panel = GameObject.Find("World 6 Panel");
		
		//Get initial setup of values and stuff
		UpdateCharacterModel(false);
		// DisablePanel with a zero delay still waits on WaitForSeconds(0), so these panels go off
		// on a later frame, after every lookup above has run.
		DisablePanelsAtStart();
		ScaleMenusForIpad();
		// Must run before any CameraTween to the bike target, because on the iPad branch it
		// overwrites that target's pose.
		AdjustCameraPositionsAndScales();
		menuState = menuState.main;
		
		//First time load data
		if(PlayerPrefs.GetInt("First_load", 0) != 1){
			// Only marks the first launch; nothing else in this method reads the flag.
			PlayerPrefs.SetInt("First_load", 1);
		}

		//Post-cs gates
		if(Prime31.P31Prefs.getInt("bikecustomisation", 0) == 0){
			// While bike customisation is locked in the Prime31 prefs, the customs tab is
			// disabled, relabelled and hidden, and the completes tab is moved and widened to 794
			// in its place.
			bikeCustomsTabButton.enabled = false;
			bikeCustomsTabLabel.text = ScriptLocalization.Get("Main Menu/disabledButton");
			NGUITools.SetActive(bikeCustomsTab.gameObject, false);
			bikeCompletesTabButton.gameObject.transform.localPosition = new Vector3(-443, -87, 0);
			bikeCompletesTabButton.gameObject.GetComponent<UISprite>().width = 794;
		}
		
		//Activate GPGS plugin
		GPGSHelper.Initialize();

		//kick off a new Flurry session
		Prime31.FlurryAnalytics.startSession( "YOUR_FLURRY_API_KEY", false );


	}
	
	/// <summary>
	/// Copies cameraBikeCustomiseTargetiPad's pose onto the normal bike target, so later
	/// CameraTween calls reach that pose without any extra branch.
	/// </summary>
	void AdjustCameraPositionsAndScales(){
		//Adjust anything for iPad
		if(GameManager.Instance.isIpad){
			cameraBikeCustomiseTarget.transform.position = cameraBikeCustomiseTargetiPad.transform.position;
			cameraBikeCustomiseTarget.transform.rotation = cameraBikeCustomiseTargetiPad.transform.rotation;
		}
	}
	
	/// <summary>
	/// Each panel is switched off through the coroutine path with no delay.
	/// </summary>
	void DisablePanelsAtStart(){
		//Disable all panels
		DisablePanel(bikeCustomiseUI, 0f);
		DisablePanel(playerCustomisationPanel, 0f);
		DisablePanel(settingsUI, 0f);
	}
	
	/// <summary>
	/// Resizes the two bike scroll panels and their scroll-bar sprites by how far this object's x
	/// scale is below a reference scale. For example, an x scale of 0.0015 gives (0.001609011 -
	/// 0.0015) * 1000000 = 109.011, cast to 109. Each clip region then grows 109 taller and its
	/// centre moves down 54 (integer halving). The completes bar sprites grow by 229 and the first
	/// one moves down 104; the customs bar sprites grow by 109 and the first one moves down 54.
	/// </summary>
	void ScaleMenusForIpad(){
		float baseScale = .001609011f;
		float currentScaleDifference = baseScale - transform.localScale.x;
		// A scale above the reference makes diff negative and shrinks the regions; the cast
		// truncates toward zero.
		int diff = (int)(currentScaleDifference * 1000000);
		
		UIPanel customsScrollPanel = customsScrollList.GetComponent<UIPanel>();
		Vector4 customsBaseRegion = customsScrollPanel.baseClipRegion;
		customsScrollPanel.SetRect(customsBaseRegion.x, customsBaseRegion.y - (diff/2), customsBaseRegion.z, customsBaseRegion.w + diff);
		
		UIPanel completesScrollPanel = completesScrollList.GetComponent<UIPanel>();
		Vector4 completesBaseRegion = completesScrollPanel.baseClipRegion;
		completesScrollPanel.SetRect(completesBaseRegion.x, completesBaseRegion.y - (diff/2), completesBaseRegion.z, completesBaseRegion.w + diff);
		
		// Even when diff is 0, the completes bar sprites still grow by 120 and the first one moves
		// down 50.
		completesScrollBarSpriteOne.height = completesScrollBarSpriteOne.height + diff + 120;
		completesScrollBarSpriteTwo.height = completesScrollBarSpriteTwo.height + diff + 120;
		completesScrollBarSpriteOne.transform.localPosition = new Vector3(completesScrollBarSpriteOne.transform.localPosition.x, completesScrollBarSpriteOne.transform.localPosition.y - ((diff + 100)/2), completesScrollBarSpriteOne.transform.localPosition.z);

		customsScrollBarSpriteOne.height = customsScrollBarSpriteOne.height + diff;
		customsScrollBarSpriteTwo.height = customsScrollBarSpriteTwo.height + diff;
		customsScrollBarSpriteOne.transform.localPosition = new Vector3(customsScrollBarSpriteOne.transform.localPosition.x, customsScrollBarSpriteOne.transform.localPosition.y - (diff/2), customsScrollBarSpriteOne.transform.localPosition.z);
	}
	
	/// <summary>
	/// The arrow keys change the character in any state; only the arrow bounce tweens require the
	/// rider screen.
	/// </summary>
	void Update(){

		if(Input.GetKeyUp(KeyCode.LeftArrow)){
			LeftPlayerButtonPressed();
		}
		else if(Input.GetKeyUp(KeyCode.RightArrow)){
			RightPlayerButtonPressed();
		}

		// Escape goes back from any sub-screen and quits the application from the main menu.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(menuState == menuState.bike || menuState == menuState.rider || menuState == menuState.settings){
				MenuButtonPressed();
			}
			else{
				Application.Quit();
			}
		}
		
	}

	#region General functions
	void EnablePanel(GameObject panel){
		NGUITools.SetActive(panel, true);
	}
	
	/// <summary>
	/// Switching off always goes through a coroutine, so even a zero delay lands on a later frame,
	/// and StopAllCoroutines in EnablePlayerCustomisation cancels any switch-off still waiting.
	/// </summary>
	void DisablePanel(GameObject panel, float delay){
		StartCoroutine(DisablePanelCoRoutine(panel, delay));
	}
	
	IEnumerator DisablePanelCoRoutine(GameObject panel, float delay){
		yield return new WaitForSeconds(delay);
		NGUITools.SetActive(panel, false);
	}

	/// <summary>
	/// ResetToBeginning comes before enabling so the tween plays again from its start instead of
	/// staying at the end of its previous run.
	/// </summary>
	void CameraTween(GameObject target){
		cameraTweenTransform.from = targetCamera.transform;
		cameraTweenTransform.to = target.transform;
		cameraTweenTransform.ResetToBeginning();
		cameraTweenTransform.enabled = true;
	}

	/// <summary>
	/// Copies the player-customise camera pose onto the temporary object, then moves it by -(head
	/// end y + 68) * 4.5 on world z. For example, a head end at y = -48 gives 20 * 4.5 = 90, so the
	/// object moves 90 units toward negative z; the camera then tweens there.
	/// </summary>
	void CameraTweenWithMeshBounds(){
		tempCameraTweenPosition.transform.localRotation = cameraPlayerCustomiseTarget.transform.localRotation;
		tempCameraTweenPosition.transform.position = cameraPlayerCustomiseTarget.transform.position;
		tempCameraTweenPosition.transform.Translate(0, 0, -(playerHeadEnd.transform.position.y + 68) * 4.5f, Space.World);
		
		CameraTween(tempCameraTweenPosition);
	}

	#endregion

	#region World Select Functions

	/// <summary>
	/// Fades the whole world panel to alpha 1 or 0 over 0.1 seconds, after the given delay.
	/// </summary>
	void WorldSelectPanelTweenIn(bool tweenIn, float delay){
		if(tweenIn){
			TweenAlpha tween = TweenAlpha.Begin(worldPanel, 0.1f, 1f);
			tween.delay = delay;
		}
		else if(!tweenIn){
			TweenAlpha tween = TweenAlpha.Begin(worldPanel, 0.1f, 0f);
			tween.delay = delay;
		}
	}

	/// <summary>
	/// Picks the panel for worlds 1 to 6; any other number leaves targetPanel at whatever it last
	/// held, which is null until a valid world has been shown.
	/// </summary>
	void LevelSelectPanelTweenIn(bool tweenIn, int worldNumber, float delay){
		if(worldNumber == 1){
			targetPanel = world1Panel;
		}
		else if(worldNumber == 2){
			targetPanel = world2Panel;
		}
		else if(worldNumber == 3){
			targetPanel = world3Panel;
		}
		else if(worldNumber == 4){
			targetPanel = world4Panel;
		}
		else if(worldNumber == 5){
			targetPanel = world5Panel;
		}
		else if(worldNumber == 6){
			targetPanel = world6Panel;
		}
		
		float alpha = 0;
		if(tweenIn){
			alpha = 1;
		}
		// Both directions use the same 0.1 second fade; only the target alpha differs.
		TweenAlpha tween = TweenAlpha.Begin(targetPanel, 0.1f, alpha);
		tween.delay = delay;
	}

	#endregion

	#region Main Menu Functions
	/// <summary>
	/// Sends the back action to the Disable method of the current screen; in the main state it does
	/// nothing.
	/// </summary>
	public void MenuButtonPressed(){
		//Figure out what menu we're coming from and do the correct transition back.
		
		//From bike
		if(menuState == menuState.bike){
			DisableBikeCustomisation();
			// Turns the bike rotation collider off and rotates the bike back to its start pose
			// while the camera returns.
			bikeCustomiseRotate.DisableColliderAndRotateBackToStart();
		}
		//From rider
		else if(menuState == menuState.rider){

			//HACK FOR IF YOU GO BACK FROM CHOOSING A LOCKED UNLOCKABLE CHARACTER
			if(CharacterArrayPosition() == 16 && Prime31.P31Prefs.getInt("specialCharacterUnlocked") != 1){
				// Going back is blocked while the locked entry at order position 16 is on screen,
				// so the player stays in rider selection until another rider is picked.
				return;
			}

			//Reset arrows to initial position
			playerArrowLeftBounce.ResetToBeginning();
			// The bounce tweens are rewound and stopped so they start from rest the next time
			// rider selection opens.
			playerArrowLeftBounce.enabled = false;
			playerArrowRightBounce.ResetToBeginning();
			playerArrowRightBounce.enabled = false;

			//Disable animation and function looping for stopping and moving the logo highlight bar
			bottomBarLogoBGTween.enabled = false;
			// Stopping by name works only because UpdateCharacterModel starts this coroutine by
			// its string name.
			StopCoroutine("UpdatePlayerNameAndLogo");


			DisablePlayerCustomisation();
		}
		//From settings
		else if(menuState == menuState.settings){
			DisableSettings();
		}
	}
	
	/// <summary>
	/// The title fades in over 2 seconds after 0.3 seconds; TweenTitleOut reverses it in 0.1
	/// seconds with no delay.
	/// </summary>
	void TweenTitleIn(){
		titleTweenAlpha.duration = 2f;
		titleTweenAlpha.delay = 0.3f;
		titleTweenAlpha.PlayForward();
	}
	
	void TweenTitleOut(){
		titleTweenAlpha.duration = 0.1f;
		titleTweenAlpha.delay = 0;
		titleTweenAlpha.PlayReverse();
	}
	#endregion
	
	#region Start Run Function
	
	//Only function called directly by Main Menu stuff
	public void LoadWorldSelect(){
		// Stores the target scene name on GameManager before switching to the loading scene.
		GameManager.Instance.levelToLoad = "World Select";
		StartCoroutine("FadeThenLoad");
	}
	
	/// <summary>
	/// Fades the full-screen panel to opaque over 0.1 seconds, waits the same 0.1 seconds, then
	/// loads "Loading Scene".
	/// </summary>
	IEnumerator FadeThenLoad(){

		//Fade out now
		TweenAlpha.Begin(fadeOutPanel, 0.1f, 1f);
		//Wait on tween of menu buttons':
		yield return new WaitForSeconds(0.1f);
		
		//Then start scene with delay that matches menu transition timing
		SceneManager.LoadScene("Loading Scene");
	}
	
	#endregion
	
	#region Tween control functions
	/// <summary>
	/// Staggers the two arrows and enables the player collider before its tween plays;
	/// TweenOutCharacterArrows disables the collider at once rather than after its tween.
	/// </summary>
	void TweenInCharacterArrows(){
		playerArrowLeftIn.delay = 0.15f;
		playerArrowLeftIn.PlayForward();
		playerArrowRightIn.delay = 0.2f;
		playerArrowRightIn.PlayForward();
		playerCollider.enabled = true;
		playerColliderTween.delay = 0.1f;
		playerColliderTween.PlayForward();
	}
	
	void TweenOutCharacterArrows(){
		playerArrowLeftIn.delay = 0;
		playerArrowLeftIn.PlayReverse();
		playerArrowRightIn.delay = 0.08f;
		playerArrowRightIn.PlayReverse();
		playerColliderTween.delay = 0;
		playerCollider.enabled = false;
		playerColliderTween.PlayReverse();
	}
	
	/// <summary>
	/// Rider selection and settings pass false.
	/// </summary>
	void TweenInPatternBackground(bool shouldBeLight){
		// A screen opened before the last one's delayed switch-off fires keeps its background and
		// rider camera.
		StopCoroutine("DisableCustomisationBackgroundAndCamera");
		solidBackground.enabled = true;
		if(shouldBeLight){
			solidBackground.color = lightBackgroundColor;
		}
		else{
			solidBackground.color = normalBackgroundColor;
		}
		patternBGTween.PlayForward();
	}
	
	/// <summary>
	/// The switch-off waits for the tween's delay plus duration plus 0.1 seconds. For example, a
	/// delay of 0 and a duration of 0.3 gives 0.4 seconds, so the background hides only after it
	/// has moved out.
	/// </summary>
	void TweenOutPatternBackground(){
		patternBGTween.PlayReverse();
		StartCoroutine("DisableCustomisationBackgroundAndCamera", (patternBGTween.delay + patternBGTween.duration + 0.1f));
	}
	
	/// <summary>
	/// Also turns off the rider camera, which the rider and bike screens turned on.
	/// </summary>
	IEnumerator DisableCustomisationBackgroundAndCamera(float time){
		yield return new WaitForSeconds(time);
		solidBackground.enabled = false;
		riderCustomisationCamera.enabled = false;
	}
	
	/// <summary>
	/// Each tween helper rewrites delay, duration and curve before playing, because the same tween
	/// component plays forward and backward with different timings.
	/// </summary>
	void TweenOutPlayButtons(){
		playButtonTweenTransform.delay = 0f;
		playButtonTweenTransform.duration = 0.2f;
		playButtonTweenTransform.animationCurve = GameManager.Instance.outCurve;
		playButtonTweenTransform.PlayReverse();
	}
	
	void TweenInPlayButtons(){
		playButtonTweenTransform.delay = 0.2f;
		playButtonTweenTransform.duration = 0.5f;
		playButtonTweenTransform.animationCurve = GameManager.Instance.inCurve;
		playButtonTweenTransform.PlayForward();
	}

	/// <summary>
	/// Used when rider selection opens; TweenInLogoFast is the no-delay version used after a
	/// character change.
	/// </summary>
	void TweenInLogo(){
		bottomBarLogoBGTween.delay = 0.2f;
		bottomBarLogoBGTween.duration = 0.4f;
		bottomBarLogoBGTween.animationCurve = GameManager.Instance.inCurve;
		bottomBarLogoBGTween.PlayForward();
	}

	void TweenInLogoFast(){
		bottomBarLogoBGTween.delay = 0f;
		bottomBarLogoBGTween.duration = 0.5f;
		bottomBarLogoBGTween.animationCurve = GameManager.Instance.inCurve;
		bottomBarLogoBGTween.PlayForward();
	}

	void TweenOutLogo(){
		bottomBarLogoBGTween.delay = 0;
		bottomBarLogoBGTween.duration = 0.3f;
		bottomBarLogoBGTween.animationCurve = GameManager.Instance.outCurve;
		bottomBarLogoBGTween.PlayReverse();
	}
	
	void TweenInMenuButton(){
		menuButtonTweenTransform.animationCurve = GameManager.Instance.inCurve;
		menuButtonTweenTransform.PlayForward();
	}
	
	void TweenOutMenuButton(){
		menuButtonTweenTransform.animationCurve = GameManager.Instance.outCurve;
		menuButtonTweenTransform.PlayReverse();
	}

	void TweenInPlayerNameBG(){
		bottomBarTween.delay = 0.2f;
		bottomBarTween.duration = 0.3f;
		bottomBarTween.animationCurve = GameManager.Instance.inCurve;
		bottomBarTween.PlayForward();
	}
	
	void TweenOutPlayerNameBG(){
		bottomBarTween.delay = 0.1f;
		bottomBarTween.duration = 0.3f;
		bottomBarTween.animationCurve = GameManager.Instance.outCurve;
		bottomBarTween.PlayReverse();
	}
	
	void TweenInPlayerName(){
		playerNameTweenScale.duration = 0.2f;
		playerNameTweenScale.delay = 0f;
		playerNameTweenScale.animationCurve = GameManager.Instance.inCurve;
		playerNameTweenScale.PlayForward();
	}

	void TweenOutPlayerName(){
		playerNameTweenScale.duration = 0.2f;
		playerNameTweenScale.delay = 0f;
		playerNameTweenScale.animationCurve = GameManager.Instance.outCurve;
		playerNameTweenScale.PlayReverse();
	}
	
	/// <summary>
	/// The GPGS buttons move with the settings button; both directions pass the in curve to
	/// GPGSHelper.
	/// </summary>
	void TweenInSettingsButton(){
		
		GPGSHelper.TweenInGPGS(GameManager.Instance.inCurve);
		
		settingsButtonTween.delay = 0.3f;
		settingsButtonTween.duration = 0.3f;
		settingsButtonTween.animationCurve = GameManager.Instance.inCurve;
		settingsButtonTween.PlayForward();
	}

	void TweenOutSettingsButton(){
		
		GPGSHelper.TweenOutGPGS(GameManager.Instance.inCurve);
		
		settingsButtonTween.delay = 0f;
		settingsButtonTween.duration = 0.3f;
		settingsButtonTween.animationCurve = GameManager.Instance.outCurve;
		settingsButtonTween.PlayReverse();
	}
	
	#endregion
	
	#region Rider Customisation functions
	
	/// <summary>
	/// Acts only from the main menu. StopAllCoroutines cancels every pending switch-off and delayed
	/// restart on this component, including panel switch-offs queued by an earlier exit, so the
	/// panels enabled below stay on. The camera then tweens to the pose stored on the current
	/// character's entry.
	/// </summary>
	public void EnablePlayerCustomisation(){
		
		if(menuState == menuState.main){
			
			StopAllCoroutines();
			
			//Do tweens and stuff
			CameraTween(characters[CharacterArrayPosition() - 1].characterCamera.gameObject);


			menuState = menuState.rider;
			// A sub-screen uses a lower mouse speed on the panning script; going back restores
			// 0.01.
			cameraPanning.mouseSpeed = 0.001f;
			TweenInMenuButton();
			TweenOutPlayButtons();
			TweenTitleOut();
			TweenInLogo();
			TweenInCharacterArrows();
			TweenInPatternBackground(false);
			TweenInPlayerNameBG();
			TweenOutSettingsButton();
			TweenInPlayerName();
			EnablePanel(playerCustomisationPanel);
			// The hover panel fades out over 0.2 seconds and is switched off after 0.3 seconds,
			// once the fade is done.
			DisablePanel(hoverPanel, 0.3f);
			TweenAlpha.Begin(hoverPanel, .2f, 0f).delay = 0;
			// Turned off again by DisableCustomisationBackgroundAndCamera after this screen is
			// left.
			riderCustomisationCamera.enabled = true;
		}
	}
	
	/// <summary>
	/// Reverses EnablePlayerCustomisation. The customisation panel stays active for 1 second so its
	/// tweens can finish, and the hover panel is enabled before it fades back in after 0.4 seconds.
	/// </summary>
	void DisablePlayerCustomisation(){
		menuState = menuState.main;
		
		CameraTween(cameraStartPosition);
		cameraPanning.mouseSpeed = .01f;
		TweenInPlayButtons();
		TweenInSettingsButton();
		TweenTitleIn();
		TweenOutPlayerNameBG();
		TweenOutLogo();
		TweenOutMenuButton();
		TweenOutPlayerName();
		TweenOutCharacterArrows();
		DisablePanel(playerCustomisationPanel, 1f);
		EnablePanel(hoverPanel);
		TweenAlpha.Begin(hoverPanel, .1f, 1f).delay = .4f;

		TweenOutPatternBackground();
	}
	
	//Change character that is on-screen		
	public void LeftPlayerButtonPressed(){
		
		//Change currently selected character
		if(currentlySelectedCharacter > 1){
			// Wraps below slot 1 to the last slot; for example, with 20 characters, pressing left
			// on slot 1 selects slot 20.
			currentlySelectedCharacter--;
		}
		else{
			currentlySelectedCharacter = characters.Length;
		}
		
		// The bounce starts only when it is not already running and rider selection is open.
		if(!playerArrowLeftBounce.isActiveAndEnabled && menuState == menuState.rider){
			playerArrowLeftBounce.ResetToBeginning();
			playerArrowLeftBounce.PlayForward();
			playerArrowRightBounce.ResetToBeginning();
			playerArrowRightBounce.PlayForward();
		}
		// The left path tweens the logo and name out here as well as in UpdatePlayerNameAndLogo;
		// the right path relies on that coroutine alone.
		TweenOutLogo();
		TweenOutPlayerName();
		// Must be written before UpdateCharacterModel, which reloads the slot from this pref.
		PlayerPrefs.SetInt("characterNumber", currentlySelectedCharacter);
		UpdateCharacterModel(true);
		// The camera jump waits one frame; see moveCameraAfterOneFrame.
		StartCoroutine("moveCameraAfterOneFrame");
	}
	
	//Change character that is on-screen		
	public void RightPlayerButtonPressed(){
		
		//Change currently selected character
		if(currentlySelectedCharacter < characters.Length){
			// Wraps past the last slot back to 1.
			currentlySelectedCharacter++;
		}
		else{
			currentlySelectedCharacter = 1;
		}

		if(!playerArrowRightBounce.isActiveAndEnabled && menuState == menuState.rider){
			playerArrowLeftBounce.ResetToBeginning();
			playerArrowLeftBounce.PlayForward();
			playerArrowRightBounce.ResetToBeginning();
			playerArrowRightBounce.PlayForward();
		}
		
		PlayerPrefs.SetInt("characterNumber", currentlySelectedCharacter);
		UpdateCharacterModel(true);
		StartCoroutine("moveCameraAfterOneFrame");
	}

	/// <summary>
	/// Maps the 1-based slot through GameManager's order. For example, slot 3 with an order
	/// beginning {5, 2, 7} returns 7, which callers use as characters[6]. The slot must stay
	/// between 1 and the order's length.
	/// </summary>
	int CharacterArrayPosition()
	{ 
		return GameManager.Instance.characterOrder[currentlySelectedCharacter - 1];
	}

	/// <summary>
	/// Applies the saved character again, with no animation and no delayed label update.
	/// </summary>
	public void ResetCharacter(){
		UpdateCharacterModel(false);
	}
	
	/// <summary>
	/// The pref, not the field, decides which character is shown, so a slot saved earlier is picked
	/// up here.
	/// </summary>
	void UpdateCharacterModel(bool withAnim){
		currentlySelectedCharacter = PlayerPrefs.GetInt("characterNumber", 1);
		// The animated path swaps the model on a later frame and refreshes the name and logo after
		// 0.4 seconds; the other path does both at once.
		if(withAnim){
			StartCoroutine(UpdateModelWithAnim());
			StartCoroutine("UpdatePlayerNameAndLogo");
		}
		else{
			SwapCharacterModelMeshAndSkin();
			// The locked entry at order position 16 shows "????" and the "unknown" sprite until
			// the special-character pref is 1.
			if(CharacterArrayPosition() == 16 && Prime31.P31Prefs.getInt("specialCharacterUnlocked") != 1){
				riderNameLabel.text = "????";
				riderSponsorLogo.spriteName = "unknown";
			}
			else{
				riderNameLabel.text = characters[CharacterArrayPosition() - 1].characterName.ToUpper();
				riderSponsorLogo.spriteName = characters[CharacterArrayPosition() - 1].sponsorLogoName;
			}
			logoHighlight1.color = characters[CharacterArrayPosition() - 1].logoHighlightColor;
			// Each colour channel is divided by 1.3 and alpha is 1; for example, red 0.65 becomes
			// 0.5.
			logoHighlight2.color = new Color(logoHighlight1.color.r/1.3f, logoHighlight1.color.g/1.3f, logoHighlight1.color.b/1.3f);
		}

		//Change back after unlock if it's selected
		if(CharacterArrayPosition() == 16 && Prime31.P31Prefs.getInt("specialCharacterUnlocked") != 1){
			// The locked entry stays on screen, but slot 15 is saved, so the next load from the
			// pref does not land on it; the field keeps the locked slot.
			PlayerPrefs.SetInt("characterNumber", 15);
		}
	}
	
	/// <summary>
	/// Jumps instead of tweening when the rider changes: the camera tween is disabled first so it
	/// does not keep moving the camera away from the pose set here.
	/// </summary>
	IEnumerator moveCameraAfterOneFrame(){
		yield return null;
		cameraTweenTransform.enabled = false;
		mainCamera.transform.position = characters[CharacterArrayPosition() - 1].characterCamera.position;

		mainCamera.transform.rotation = characters[CharacterArrayPosition() - 1].characterCamera.rotation;
	}
	
	void SwapCharacterModelMeshAndSkin(){
		// The mesh and material are loaded from Resources by the names stored on the entry; the
		// locked entry gets a fixed locked material.
		playerMesh.sharedMesh = Resources.Load<Mesh>("Characters/" + characters[CharacterArrayPosition() - 1].characterMeshName);

		if(CharacterArrayPosition() == 16 && Prime31.P31Prefs.getInt("specialCharacterUnlocked") != 1){
			playerMesh.material = Resources.Load("Characters/_Mats/aitken_mat_locked") as Material;
		}
		else{
			playerMesh.material = Resources.Load("Characters/_Mats/" + characters[CharacterArrayPosition() - 1].characterMaterialName) as Material;
		}
		// For two specific mesh names, a localised key decides the texture: when it reads "NO",
		// the material's main texture is replaced with another one from Resources.
		if(characters[CharacterArrayPosition() - 1].characterMeshName == "bohan_mesh"){
			if(ScriptLocalization.Get("Main Menu/bohan_should_be_redbull") == "NO"){
				playerMesh.material.mainTexture = Resources.Load("Characters/bohan_tex") as Texture;
			}
		}
		if(characters[CharacterArrayPosition() - 1].characterMeshName == "hucker_mesh"){
			if(ScriptLocalization.Get("Main Menu/hucker_should_be_redbull") == "NO"){
				playerMesh.material.mainTexture = Resources.Load("Characters/hucker_tex") as Texture;
			}
		}

		//Play a 0 frame animation to stop the model glitching on the new Unity Editor for locked characters
		if(CharacterArrayPosition() == 16 && Prime31.P31Prefs.getInt("specialCharacterUnlocked") != 1){
			// Play, Sample and Stop put the locked model into the first pose of its clip and hold
			// it still.
			playerAnimation.Play(characters[CharacterArrayPosition() - 1].characterAnimationName);
			playerAnimation.Sample();
			playerAnimation.Stop();
		}
		else{
			playerAnimation.Play(characters[CharacterArrayPosition() - 1].characterAnimationName);
		}

		// Only the y rotation is set, from the entry's characterRotation.
		Vector3 currentModelRot = new Vector3(0, characters[CharacterArrayPosition() - 1].characterRotation, 0);
		playerPivot.eulerAngles = currentModelRot;
	}
	
	/// <summary>
	/// WaitForSeconds(0) only defers the swap to a later frame.
	/// </summary>
	IEnumerator UpdateModelWithAnim(){
		yield return new WaitForSeconds(0f);
		SwapCharacterModelMeshAndSkin();
	}
	
	/// <summary>
	/// Tweens the logo and name out and waits 0.4 seconds for them to leave. If rider selection has
	/// closed by then, it stops; otherwise it sets the text, sprite and highlight colours and
	/// tweens them back in.
	/// </summary>
	IEnumerator UpdatePlayerNameAndLogo(){
		TweenOutLogo();
		TweenOutPlayerName();
		yield return new WaitForSeconds(0.4f);
		if(menuState != menuState.rider){
			yield break;
		}
		if(CharacterArrayPosition() == 16 && Prime31.P31Prefs.getInt("specialCharacterUnlocked") != 1){
			riderNameLabel.text = "????";
			riderSponsorLogo.spriteName = "unknown";
		}
		else{
			riderNameLabel.text = characters[CharacterArrayPosition() - 1].characterName.ToUpper();
			riderSponsorLogo.spriteName = characters[CharacterArrayPosition() - 1].sponsorLogoName;
		}
		logoHighlight1.color = characters[CharacterArrayPosition() - 1].logoHighlightColor;
		logoHighlight2.color = new Color(logoHighlight1.color.r/1.3f, logoHighlight1.color.g/1.3f, logoHighlight1.color.b/1.3f);

		TweenInLogoFast();
		TweenInPlayerName();

	}
	
	#endregion
	
	#region Settings functions
	
	/// <summary>
	/// Acts only from the main menu. Settings keeps the main camera pose and plays the settings
	/// button out with no delay.
	/// </summary>
	public void EnableSettings(){
		if(menuState == menuState.main){
			
			//Do tweens and stuff
			menuState = menuState.settings;
			
			TweenInMenuButton();
			TweenOutPlayButtons();
			TweenTitleOut();
			TweenInPatternBackground(false);

			// DisableSettings hides these buttons again.
			GPGSHelper.EnableGPGSButtons();
			
			settingsButtonTween.delay = 0;
			settingsButtonTween.PlayReverse();
			
			// Moving the panel to the tween's from position before PlayForward makes it slide in
			// from the start every time.
			settingsTweenUI.transform.position = settingsTweenUI.from.position;
			EnablePanel(settingsUI);
			settingsTweenUI.PlayForward();
		}
	}
	
	/// <summary>
	/// Has no state check. It sets main, reverses each settings tween and switches the panel off
	/// after 0.4 seconds, the same wait the scroll reset uses.
	/// </summary>
	public void DisableSettings(){
		menuState = menuState.main;
		
		TweenOutPatternBackground();
		TweenOutMenuButton();
		TweenInPlayButtons();
		GPGSHelper.DisableGPGSButtons();
		settingsButtonTween.delay = 0.3f;
		settingsButtonTween.PlayForward();
		TweenTitleIn();
		settingsTweenUI.PlayReverse();
		StartCoroutine("ResetSettingsScrollAfterDelay");
		DisablePanel(settingsUI, 0.4f);

	}
	
	/// <summary>
	/// The SpringPanel is disabled first so it does not pull the container away from the position
	/// saved in Start.
	/// </summary>
	IEnumerator ResetSettingsScrollAfterDelay(){
		yield return new WaitForSeconds(0.4f);
		settingsDraggablePanel.gameObject.GetComponent<SpringPanel>().enabled = false;
		settingsDraggablePanel.transform.localPosition = settingsInitialPos;
		Vector2 newOffset;
		newOffset = new Vector2(settingsDraggablePanel.clipOffset.x, settingsDraggablePanel.clipOffset.y);
		settingsDraggablePanel.clipOffset = newOffset;
	}
	
	#endregion
	
	#region Bike Customisation	
	
	/// <summary>
	/// Acts only from the main menu. The tab state is reset to completes and both scroll views are
	/// rewound, so the screen always opens on the completes list.
	/// </summary>
	public void EnableBikeCustomisation(){
		if(menuState == menuState.main){
			//Do tweens and stuff
			menuState = menuState.bike;
			// Turns on the collider used to rotate the bike.
			bikeCustomiseRotate.EnableCollider();
			CameraTween(cameraBikeCustomiseTarget);
			cameraPanning.mouseSpeed = 0.001f;
			TweenInMenuButton();
			TweenOutPlayButtons();
			TweenOutSettingsButton();
			TweenTitleOut();
			TweenInPatternBackground(true);
			EnablePanel(bikeCustomiseUI);
			bikeCustomiseTweenTransform.PlayForward();
			//Re-disable custom tab and set main tab to active by default
			completesTabActive = true;
			bikeCustomsTabButton.defaultColor = GameManager.Instance.uiColors.darkBlue;
			bikeCompletesTabButton.defaultColor = GameManager.Instance.uiColors.red;
			CompletesScrollListEnabled(true);
			CustomsScrollListEnabled(false);
			CustomColorsEnabled(false);
			ResetBikeCustomiseScrollLists();
			//deal with the character screen
			DisablePanel(hoverPanel, 0.3f);
			TweenAlpha.Begin(hoverPanel, .2f, 0f).delay = 0;
			// The rider animation is paused while the bike is shown; StartAnimationWithDelay
			// restarts it 0.3 seconds after leaving.
			playerAnimation.enabled = false;
			bikeCustomiseRotate.SetInitialRot();
			// Removes the Rider layer from the rider camera after 0.2 seconds;
			// CullRiderOffWithDelay adds it back on exit.
			StartCoroutine("CullRiderOnWithDelay", 0.2f);
			riderCustomisationCamera.enabled = true;
		}
	}

		/// <summary>
		/// Reverses EnableBikeCustomisation with no state check. The panel is switched off after
		/// 0.3 seconds so its tween can finish, and the hover panel fades back in after 0.4
		/// seconds.
		/// </summary>
		void DisableBikeCustomisation(){
			menuState = menuState.main;
			cameraPanning.mouseSpeed = .01f;
			CameraTween(cameraStartPosition);
			TweenOutMenuButton();
			TweenInPlayButtons();
			TweenInSettingsButton();
			TweenTitleIn();
			TweenOutPatternBackground();
			bikeCustomiseTweenTransform.PlayReverse();
			DisablePanel(bikeCustomiseUI, 0.3f);
			EnablePanel(hoverPanel);
			TweenAlpha.Begin(hoverPanel, .1f, 1f).delay = .4f;
			StartCoroutine("StartAnimationWithDelay", 0.3f);
			StartCoroutine("CullRiderOffWithDelay", 0.2f);
		}
	
	IEnumerator StartAnimationWithDelay(float time){
		yield return new WaitForSeconds(time);
		playerAnimation.enabled = true;
	}
	
	/// <summary>
	/// Clears the Rider layer's bit. For example, if that layer is 8, the mask is ANDed with ~256.
	/// </summary>
	IEnumerator CullRiderOnWithDelay(float time){
		yield return new WaitForSeconds(time);
		//Turn OFF rider culling mask
	    riderCustomisationCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("Rider"));
	}
	
	/// <summary>
	/// ORs the Rider layer's bit back in; doing it twice changes nothing more.
	/// </summary>
	IEnumerator CullRiderOffWithDelay(float time){
		yield return new WaitForSeconds(time);
		//Turn ON rider culling mask
	    riderCustomisationCamera.cullingMask |= 1 << LayerMask.NameToLayer("Rider");
	}

	#endregion
	
	#region Bike Customisation TAB functions
	
	/// <summary>
	/// Tells the tabs apart by the pressed button's name, so the tab objects must keep the names
	/// "Completes Tab Button" and "Customs Tab Button". Switching to customs shows the colour
	/// controls and the part button but leaves the part list alone.
	/// </summary>
	public void BikeCustomiseTabPressed(){

		if (UIButton.current.name == "Completes Tab Button" && completesTabActive != true) {
			completesTabActive = true;

			// The active tab gets the red default colour and the other gets dark blue.
			bikeCustomsTabButton.defaultColor = GameManager.Instance.uiColors.darkBlue;
			bikeCompletesTabButton.defaultColor = GameManager.Instance.uiColors.red;

			ResetBikeCustomiseScrollLists ();
			CustomColorsEnabled(false);
			CompletesScrollListEnabled (true);
			CustomsScrollListEnabled(false);
		} else if (UIButton.current.name == "Customs Tab Button" && completesTabActive != false) {
			completesTabActive = false;

			bikeCompletesTabButton.defaultColor = GameManager.Instance.uiColors.darkBlue;
			bikeCustomsTabButton.defaultColor = GameManager.Instance.uiColors.red;

			ResetBikeCustomiseScrollLists ();
			CustomColorsEnabled(true);
			CompletesScrollListEnabled (false);
		}
	}
	/// <summary>
	/// Rewinds both scroll views, including the hidden one.
	/// </summary>
	void ResetBikeCustomiseScrollLists(){
		completesScrollList.GetComponent<UIScrollView>().ResetPosition();
		customsScrollList.GetComponent<UIScrollView>().ResetPosition();
	}
	void CustomColorsEnabled(bool isEnabled){
		NGUITools.SetActive(customsScrollButton, isEnabled);
		NGUITools.SetActive(customColors, isEnabled);
	}
	
	void CompletesScrollListEnabled(bool isEnabled){
		NGUITools.SetActive(completesScrollBar, isEnabled);
		NGUITools.SetActive(completesScrollList, isEnabled);
	}
	
	/// <summary>
	/// On the customs tab, the colour controls and the part list trade places: showing the list
	/// hides the colours, and hiding it brings them back. On the completes tab only the list and
	/// its bar change.
	/// </summary>
	void CustomsScrollListEnabled(bool isEnabled){
		bikeCustomsListButtonEnabled = isEnabled;
		NGUITools.SetActive(customsScrollBar, isEnabled);
		NGUITools.SetActive(customsScrollList, isEnabled);
		//This is hacky, but might be the most clean way.
		if (!completesTabActive) {
			NGUITools.SetActive(customColors, !isEnabled);
		}
	}
	
	#endregion

	#region Bike Color customisation functions
	/// <summary>
	/// The gold-pedals pref is 1 only for a gold colour on the part named "pedals"; any other
	/// choice, such as gold on another part, writes 0.
	/// </summary>
	public void BikeColorSelected(Color color, bool isGold)
	{
		if(isGold && currentSelectedBikePart == "pedals"){
			PlayerPrefs.SetInt("pedalsAreGold", 1);
		}
		else{
			PlayerPrefs.SetInt("pedalsAreGold", 0);
		}
		// Applies to the part last chosen in SelectBikeCustomisationItem; before any choice the
		// part name is null.
		bikeCustomiser.ChangeSingleColor(currentSelectedBikePart, color);
	}

	/// <summary>
	/// Opening the list also rewinds both scroll views; on the customs tab, closing it shows the
	/// colour controls again.
	/// </summary>
	public void ToggleBikeCustomisationList()
	{
		if(bikeCustomsListButtonEnabled){
			CustomsScrollListEnabled(false);
			bikeCustomsListButtonEnabled = false;
		}
		else{
			bikeCustomsListButtonEnabled = true;
			CustomsScrollListEnabled(true);
			ResetBikeCustomiseScrollLists();
		}
	}
	/// <summary>
	/// Uses the pressed button's name both as the part key and in the "Bike Parts/" localisation
	/// key for the button label, then closes the list.
	/// </summary>
	public void SelectBikeCustomisationItem()
	{
		bikeCustomsListButtonEnabled = false;
		bikeCustomsListButton.text = ScriptLocalization.Get("Bike Parts/" + UIButton.current.name);
		currentSelectedBikePart = UIButton.current.name;
		Debug.Log("Select bike part");
		CustomsScrollListEnabled(false);
	}
	#endregion
}
