// The level scenes ("w_n" for every level, and the tutorial scenes): the rider and bike
// "2. P3 Player" with the project's components, its ragdolls, the camera, the HUD and menus of
// "UI Root", and the ground, jumps, pads, rails and trigger zones of the line, on the layers the
// code tests. Geometry is plain boxes; contacts come from the host's commands.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using I2.Loc;

public static partial class Scenes
{
	// The layers the code tests: riding ground, jumps and manual pads, rails, and the rider's own.
	public const int GroundLayer = 13, JumpLayer = 18, PadLayer = 12, RailLayer = 9, RailCrashLayer = 14, RiderLayer = 15, BikeLayer = 16, RearLayer = 19;

	/// <summary>The project's layer names (its tag manager), given to the engine at boot.</summary>
	public static void NameLayers()
	{
		// Each layer constant indexes this name table, and the same numbers are passed to the Box
		// and Obj calls below, so an object's layer and its name here always match.
		string[] names = LayerMask.layerNames;
		names[GroundLayer] = "Ground"; names[JumpLayer] = "Jump"; names[PadLayer] = "Manual Pad"; names[RailLayer] = "Rail";
		names[RailCrashLayer] = "Rail Crash"; names[RiderLayer] = "Rider"; names[BikeLayer] = "Bike"; names[RearLayer] = "Rear Wheel";
	}

	/// <summary>
	/// The same eleven names serve twice: as the rider's bones in BuildPlayer, and with a trailing
	/// underscore as the ragdoll's bodies in BuildRagdolls. Later lookups such as "Head" and
	/// "HipControl_" depend on these exact entries.
	/// </summary>
	static readonly string[] bones = { "HipControl", "Left_Hip", "Right_Hip", "Left_Knee", "Right_Knee", "SpineB", "Left_Shoulder", "Right_Shoulder", "Left_Elbow", "Right_Elbow", "Head" };

	/// <summary>
	/// Sets the world position only after the object is created under its parent. The collider's
	/// size is in the object's local axes. With trigger true the box only reports overlaps; with
	/// false it is solid.
	/// </summary>
	static GameObject Box(string name, Transform parent, int layer, Vector3 position, Vector3 size, bool trigger)
	{
		GameObject go = Obj(name, parent, layer);
		go.transform.position = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// Builds in dependency order. BuildRagdolls finds "2. P3 Player", which BuildPlayer made, and
	/// StartingContacts later finds "Ground" and the wheel triggers. AutoWire comes after every
	/// builder, so it fills only the references they left null.
	/// </summary>
	static void BuildLevel()
	{
		BuildPlayer();
		BuildRagdolls();
		BuildLevelCameras();
		BuildHud();
		BuildCourse();
		GameObject music = Obj("Level Music");
		LevelMusicController levelMusic = music.AddComponent<LevelMusicController>();
		// The music and ambience sources are assigned before LevelMusicInit is added to the same
		// object.
		levelMusic.music = Add<AudioSource>("Music", music.transform);
		levelMusic.music.volume = 0.5f;
		levelMusic.ambience = Add<AudioSource>("Ambience", music.transform);
		levelMusic.ambience.volume = 0.6f;
		music.AddComponent<LevelMusicInit>();
		Obj("Tutorials");
		BuildTutorialPanels();
		// AutoWire walks the objects that exist at this point. "Starting Contacts" is created
		// after it, so that object is never wired.
		AutoWire();
		Obj("Starting Contacts").AddComponent<StartingContacts>();
	}

	static void BuildPlayer()
	{
		// The ground's top face is at y 0, since the box is centred at -0.5 and is 1 high.
		// Starting at y 0.5 puts the bike just above it.
		GameObject player = Obj("2. P3 Player", null, BikeLayer);
		player.transform.position = new Vector3(0, 0.5f, 0);
		Rigidbody rb = player.AddComponent<Rigidbody>();
		// A kinematic body is not moved by physics; only script changes to the transform move the
		// bike.
		rb.isKinematic = true;
		Transform transfer = Obj("transferWrapper", player.transform).transform;
		Transform wrapper = Obj("playerWrapper", transfer).transform;
		// The model faces along its own z; the code turns it 90 degrees so that the bike rides along x.
		GameObject rider = Obj("player", wrapper);
		rider.transform.localEulerAngles = new Vector3(0, 90, 0);
		// The trick clips play on a layer over the lean and pump poses.
		rider.AddComponent<Animation>().layerOfClip = clip => clip.EndsWith("_start") || clip.EndsWith("_middle") || clip.EndsWith("_end") ? 1 : 0;
		Add<SkinnedMeshRenderer>("Rider Mesh", rider.transform);
		// Every bone starts at the player's position plus one up, (0, 1.5, 0), on the rider layer.
		// BuildRagdolls places the ragdoll's bodies at the same height.
		foreach (string bone in bones) Obj(bone, rider.transform, RiderLayer).transform.position = player.transform.position + Vector3.up;
		// GameObject.Find matches the exact name, so this reaches the rider's bone and not the
		// ragdoll's "Head_". That object is built later in any case.
		GameObject.Find("Head").AddComponent<ExtraCrashParticlesController>();
		GameObject.Find("SpineB").AddComponent<ExtraCrashParticlesController>();
		// A single capsule trigger carries both crash_collision and rail_collider, so rider
		// contacts with crash surfaces and with rails arrive on the same collider.
		GameObject riderCollider = Obj("rider_collider", rider.transform, RiderLayer);
		riderCollider.transform.position = player.transform.position + Vector3.up;
		riderCollider.AddComponent<CapsuleCollider>().isTrigger = true;
		riderCollider.AddComponent<crash_collision>();
		riderCollider.AddComponent<rail_collider>();
		// The crash triggers of the rider's body and the bike; the wheels ride rails without crashing.
		foreach (string part in new[] { "head_collider", "Left_Foot", "Right_Foot", "handlebar_collider", "frame_collider_trigger", "front_wheel_crash_trigger", "rear_wheel_crash_trigger" })
			Box(part, rider.transform, RiderLayer, player.transform.position + Vector3.up, new Vector3(0.2f, 0.2f, 0.2f), true).AddComponent<crash_collision>().ignoreRails = part.EndsWith("wheel_crash_trigger");
		Transform bike = Obj("bike_mdl_p2_Bike", rider.transform).transform;
		Obj("bike_mdl_p2_Base", bike);
		Obj("bike_mdl_p2_HandelBars", bike);
		// The rider is turned 90 degrees about y, so local z becomes world x. A local offset of
		// (0, -0.2, 0.55) therefore lands at world (+0.55, -0.2, 0) from the rider, the same
		// offsets used for the wheel colliders below.
		Obj("bike_mdl_p2_FrontWheelControl", bike).transform.localPosition = new Vector3(0, -0.2f, 0.55f);
		Obj("bike_mdl_p2_RearWheelControl", bike).transform.localPosition = new Vector3(0, -0.2f, -0.55f);
		Obj("bike_mdl_p2_frontTire", bike).transform.localPosition = new Vector3(0, -0.2f, 0.55f);
		Obj("bike_mdl_p2_RearTire", bike).transform.localPosition = new Vector3(0, -0.2f, -0.55f);
		// Front parts go on the bike layer and rear parts on the "Rear Wheel" layer, so a layer
		// test can tell which end of the bike touched.
		Box("front_wheel_collider", bike, BikeLayer, player.transform.position + new Vector3(0.55f, -0.2f, 0), new Vector3(0.6f, 0.6f, 0.1f), false);
		Box("rear_wheel_collider", bike, RearLayer, player.transform.position + new Vector3(-0.55f, -0.2f, 0), new Vector3(0.6f, 0.6f, 0.1f), false);
		// Worked height: 0.5 - 0.45 = 0.05, and the box is 0.2 high, so it spans -0.05 to 0.15.
		// That crosses the ground's top at 0, which is why StartingContacts reports these two
		// triggers on the ground at the start.
		Box("front_wheel_inAir_trigger", bike, BikeLayer, player.transform.position + new Vector3(0.55f, -0.45f, 0), new Vector3(0.3f, 0.2f, 0.1f), true).AddComponent<WheelCollision>();
		Box("back_wheel_inAir_trigger", bike, RearLayer, player.transform.position + new Vector3(-0.55f, -0.45f, 0), new Vector3(0.3f, 0.2f, 0.1f), true).AddComponent<WheelCollision>();
		// The peg triggers sit at 0.5 - 0.3 = 0.2 and span 0.15 to 0.25, so they stay clear of
		// flat ground and only meet raised surfaces.
		Box("front_peg_inAir_trigger", bike, BikeLayer, player.transform.position + new Vector3(0.55f, -0.3f, 0), new Vector3(0.15f, 0.1f, 0.3f), true).AddComponent<PegCollision>();
		Box("back_peg_inAir_trigger", bike, RearLayer, player.transform.position + new Vector3(-0.55f, -0.3f, 0), new Vector3(0.15f, 0.1f, 0.3f), true).AddComponent<PegCollision>();
		Add<PigeonCoopToolkit.Effects.Trails.SmokeTrail>("Air Pump Trail", player.transform);
		Add<PigeonCoopToolkit.Effects.Trails.SmokeTrail>("Ground Pump Trail", player.transform);
		Add<ParticleSystem>("CFXM4 Drill Ground Hit (NO COLLISION)", player.transform);
		Add<ParticleSystem>("CFXM4 Sparks Explosion", player.transform);
		Add<ParticleSystem>("LandingBackTireParticle", bike);
		Add<ParticleSystem>("LandingFrontTireParticle", bike);
		// The landing triggers span -0.05 to 0.05 around the ground's top, lower than the in-air
		// triggers, so they only touch when the wheels are right at ground level.
		Box("back_wheel_landing_trigger", bike, RearLayer, player.transform.position + new Vector3(-0.55f, -0.5f, 0), new Vector3(0.3f, 0.1f, 0.1f), true).AddComponent<LandingParticleController>();
		Box("front_wheel_landing_trigger", bike, BikeLayer, player.transform.position + new Vector3(0.55f, -0.5f, 0), new Vector3(0.3f, 0.1f, 0.1f), true).AddComponent<LandingParticleController>();

		// These scripts all share the player object. Any public references they still lack are
		// filled by AutoWire once the whole level is built.
		player.AddComponent<bikeState>();
		player.AddComponent<inputManager>();
		player.AddComponent<trickController>();
		player.AddComponent<ScoreController>();
		player.AddComponent<AudioController>();
		player.AddComponent<AnimationController>();
		player.AddComponent<particleManager>();
		player.AddComponent<EndOfLevelController>();
		player.AddComponent<challengeController>();
		// The ragdoll controller is given the rotated "player" model object itself, not the outer
		// player object the scripts sit on.
		player.AddComponent<P3RagdollController>().playerRoot = rider;
		player.AddComponent<bikeController>();

		ModelController model = player.AddComponent<ModelController>();
		model.rider = GameObject.Find("Rider Mesh");
		// Mesh and material names come from each rider's name in lower case plus a suffix. A rider
		// "Ace" would give "ace_mesh" and "ace_mat".
		model.characters = Riders.Select(r => new modelMeshAndMaterial { modelName = r, meshName = r.ToLowerInvariant() + "_mesh", materialName = r.ToLowerInvariant() + "_mat" }).ToArray();
		BigHeadModeController bigHead = player.AddComponent<BigHeadModeController>();
		bigHead.head = GameObject.Find("Head").transform;
		bigHead.headSize = 1.85f;
	}

	static void BuildRagdolls()
	{
		// The ragdoll body mirrors the rider's bones one to one; each part is a kinematic body on
		// the rider layer.
		GameObject ragdollPlayer = Obj("2. Ragdoll Player");
		GameObject body = Obj("Ragdoll Player Body", ragdollPlayer.transform);
		foreach (string bone in bones) {
			GameObject part = Obj(bone + "_", body.transform, RiderLayer);
			part.transform.position = new Vector3(0, 1.5f, 0);
			part.AddComponent<Rigidbody>().isKinematic = true;
		}
		PlayerRagdollController playerRagdoll = ragdollPlayer.AddComponent<PlayerRagdollController>();
		playerRagdoll.targetRagdollParent = body;
		// Relies on "HipControl" being an entry in bones, so that "HipControl_" exists by now.
		playerRagdoll.targetRigidbodyRoot = GameObject.Find("HipControl_").GetComponent<Rigidbody>();
		playerRagdoll.head = GameObject.Find("Head_").transform;

		GameObject ragdollBike = Obj("2. Ragdoll Bike");
		GameObject bikeBody = Obj("Ragdoll Bike Body", ragdollBike.transform, BikeLayer);
		Rigidbody bikeRoot = bikeBody.AddComponent<Rigidbody>();
		bikeRoot.isKinematic = true;
		// The bike ragdoll uses a single box, 1.6 long, 0.8 high and 0.2 deep, as the collider for
		// the whole bike.
		bikeBody.AddComponent<BoxCollider>().size = new Vector3(1.6f, 0.8f, 0.2f);
		bikeBody.AddComponent<BikeHitAudioController>();
		BikeRagdollController bikeRagdoll = ragdollBike.AddComponent<BikeRagdollController>();
		bikeRagdoll.targetRagdollParent = bikeBody;
		bikeRagdoll.targetRigidbodyRoot = bikeRoot;
		// Finds the live bike by name, so BuildPlayer must already have run.
		bikeRagdoll.sourceBike = GameObject.Find("2. P3 Player").transform;
	}

	static void BuildLevelCameras()
	{
		GameObject cam = Obj("3. In Game Camera");
		// MainCamera is the tag Camera.main looks for. The host's finger positions and its "show"
		// report read the camera through Camera.main.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<Rigidbody>().isKinematic = true;
		cam.AddComponent<CameraFollowP3>();
		Add<Camera>("Background Camera").gameObject.AddComponent<cameraTiltController>();
		Camera shot = Add<Camera>("Screenshot Camera");
		// A 512 by 512 render target with a 24-bit depth buffer, so the screenshot camera draws
		// into a texture rather than onto the screen.
		shot.targetTexture = new RenderTexture(512, 512, 24);
		Add<MeshRenderer>("Transparency in Rendertex Hack");
		Add<MeshRenderer>("Camera Flash");
	}

	/// <summary>A button of the HUD or a menu, with its label as its first child.</summary>
	static UIButton MenuButton(string name, Transform parent, MonoBehaviour target, string method, string text)
	{
		UIButton button = Button(name, parent, target, method);
		button.gameObject.AddComponent<UISprite>();
		// BuildHud reaches this label with GetChild(0) on the restart and next-level buttons, so
		// nothing may be added under a button before it.
		Label(name + " Label", button.transform, text);
		return button;
	}

	static void BuildHud()
	{
		GameObject root = UIRoot("UI Root").gameObject;
		Transform ui = root.transform;
		// The UI root carries its own audio source, with a clip named "Cheer".
		root.AddComponent<AudioSource>().clip = new AudioClip { name = "Cheer" };
		UIController uiController = root.AddComponent<UIController>();
		ButtonsController buttons = root.AddComponent<ButtonsController>();
		Camera uiCamera = Add<Camera>("UI Camera", ui);
		// The UICamera component goes on the UI camera's object, and the same camera is handed to
		// UIController.
		uiCamera.gameObject.AddComponent<UICamera>();
		uiController.UICamera = uiCamera;

		// Top text, scores and the trick line
		GameObject topText = Add<UIPanel>("Top Text Panel", ui).gameObject;
		// NGUI tweeners animate while enabled, so each tween here is created disabled and left for
		// the game's code to start.
		topText.AddComponent<TweenTransform>().enabled = false;
		uiController.topTextLabel = Label("Top Text", topText.transform);
		uiController.topTextBG = Add<UISprite>("Top Text BG", topText.transform);
		// These are empty marker objects. Only their names and transforms are provided.
		foreach (string n in new[] { "topText_Start", "topText_End", "topText_End_Tutorials", "topText_End_Crashed", "trickList_end", "Pause Buttons Start Position", "Pause Buttons End Position", "topButtonsStart", "topButtonsEnd" })
			Obj(n, ui);
		// The score label starts out reading "0".
		Label("levelScore", ui, "0");
		Label("scoreText", ui);
		Label("trickList1", ui).gameObject.AddComponent<TweenAlpha>().enabled = false;
		uiController.trickTimeLabel = Label("Trick Time", ui);
		Slide(Obj("bg_tiled", ui));
		Add<UISprite>("fadeOutSprite", ui);

		// Controls
		GameObject inGame = Add<UIPanel>("In Game UI Panel", ui).gameObject;
		inGame.AddComponent<TweenAlpha>().enabled = false;
		GameObject joystickPanel = Add<UIPanel>("Joystick Panel", inGame.transform).gameObject;
		joystickPanel.AddComponent<TweenAlpha>().enabled = false;
		Add<VCAnalogJoystickBase>("Joystick", joystickPanel.transform);
		Button("Sprite (joystick_outer)", joystickPanel.transform).AddComponent<UISprite>();
		Add<UISprite>("Sprite (joystick_inner)", joystickPanel.transform);
		// All four control buttons get a sprite, a UIButton and a ButtonController. Only the three
		// trick buttons also get a label and a disabled scale tween; the pump button has neither.
		foreach (string n in new[] { "New Pump Button", "New Spin Button", "New T2 Button", "New T3 Button" }) {
			GameObject b = Button(n, inGame.transform);
			b.AddComponent<UISprite>();
			b.AddComponent<UIButton>();
			b.AddComponent<ButtonController>();
			if (n != "New Pump Button") {
				b.AddComponent<UILabel>();
				b.AddComponent<TweenScale>().enabled = false;
			}
		}

		// Top buttons
		GameObject topLeft = Add<UIPanel>("Top Buttons Panel", ui).gameObject;
		uiController.topLeftButtonsPanel = topLeft;
		// The restart button is both a menu button and given a Slide.
		Slide(MenuButton("RestartButton", topLeft.transform, buttons, "RestartButtonPressed", "RESTART").gameObject);
		uiController.pause_button = MenuButton("PauseButton", topLeft.transform, buttons, "PauseButtonClicked", "PAUSE").gameObject;
		uiController.help_button_in_game = MenuButton("HelpButton", topLeft.transform, buttons, "HelpButtonClicked", "HELP").gameObject;

		// Level details (before the run, pause and results)
		// Its content scales in (levelDetailsTweenScale) and slides off the screen (levelDetailsTweenTransform).
		GameObject details = Add<UIPanel>("Level Details Panel", ui).gameObject;
		// The details slide runs between two marker objects made here. The "from" marker stays
		// where it was made.
		TweenTransform detailsSlide = Add<TweenTransform>("Level Details Slide", details.transform);
		detailsSlide.enabled = false;
		detailsSlide.from = Obj("Level Details On Screen", details.transform).transform;
		detailsSlide.to = Obj("Level Details Off Screen", details.transform).transform;
		// Sliding off means moving down one full screen height. On a screen 768 pixels high the
		// "to" marker sits at local y -768.
		detailsSlide.to.localPosition = new Vector3(0, -Screen.height, 0);
		uiController.levelDetailsTweenTransform = detailsSlide;
		// The scale tween sits under the slide, so the details content both slides and scales.
		// Starting from zero scale makes it grow in from nothing.
		uiController.levelDetailsTweenScale = Add<TweenScale>("Level Details Scale", detailsSlide.transform);
		uiController.levelDetailsTweenScale.from = Vector3.zero;
		uiController.levelDetailsTweenScale.enabled = false;
		// Built under the scale tween's transform, so everything inside the level details moves
		// and scales with that tween.
		BuildLevelDetails(uiController.levelDetailsTweenScale.transform);
		Label("Level Score", uiController.levelDetailsTweenScale.transform);
		uiController.levelDetailsPanel = details;
		uiController.detailsController = details.AddComponent<detailsController>();
		// The dismiss button sits beside the details content, not under the scale tween, so it
		// slides on its own tween.
		uiController.dismissButtonTweenTransform = Slide(MenuButton("Dismiss Details Button", details.transform, buttons, "DismissLevelDetailsButtonPressed", "TAP TO RIDE").gameObject);

		// Pause, crash and results menu
		GameObject pausePanel = Add<UIPanel>("Pause Buttons Panel", ui).gameObject;
		uiController.pauseButtonsPanel = pausePanel;
		// ButtonsController and UIController share the same pause panel, one holding its object
		// and the other its UIPanel.
		buttons.pauseButtonsPanel = pausePanel.GetComponent<UIPanel>();
		GameObject pauseObj = Add<UIPanel>("Pause Buttons", pausePanel.transform).gameObject;
		uiController.pauseButtonsObj = pauseObj;
		uiController.resume_button = MenuButton("1. Resume Button", pauseObj.transform, buttons, "ResumeButtonPressed", "RESUME").gameObject;
		uiController.resume_button.AddComponent<InGameMenuButtons>();
		uiController.restart_button_large = MenuButton("Restart Button Large", pauseObj.transform, buttons, "BottomRestartButtonPressed", "RESTART").gameObject;
		buttons.restartButtonBottom = uiController.restart_button_large.GetComponent<UIButton>();
		// The restart label gets a Localize with no term, while the next-level label gets
		// "Buttons/next_level".
		buttons.restartButtonLabel = uiController.restart_button_large.transform.GetChild(0).gameObject.AddComponent<Localize>();
		buttons.restartTween = uiController.restart_button_large.AddComponent<TweenScale>();
		buttons.restartTween.enabled = false;
		// In NGUI a PingPong tween runs forward and back repeatedly. Restart, next level and level
		// select each get one, left disabled.
		buttons.restartTween.style = UITweener.Style.PingPong;
		UIButton next = MenuButton("nextLevelButton", pauseObj.transform, buttons, "NextLevelButtonPressed", "NEXT LEVEL");
		next.gameObject.AddComponent<pauseButtonsController>();
		uiController.next_level_button = next.gameObject;
		buttons.nextLevelButtonBottom = next;
		buttons.nextLevelButtonLabel = next.transform.GetChild(0).GetComponent<UILabel>();
		next.transform.GetChild(0).gameObject.AddComponent<Localize>().Term = "Buttons/next_level";
		buttons.nextLevelTween = next.gameObject.AddComponent<TweenScale>();
		buttons.nextLevelTween.enabled = false;
		buttons.nextLevelTween.style = UITweener.Style.PingPong;
		UIButton levelSelect = MenuButton("Level Select Button", pauseObj.transform, buttons, "LevelSelectButtonPressed", "LEVEL SELECT");
		uiController.level_select_button = levelSelect.gameObject;
		buttons.levelSelectButtonBottom = levelSelect;
		buttons.levelSelectTween = levelSelect.gameObject.AddComponent<TweenScale>();
		buttons.levelSelectTween.enabled = false;
		buttons.levelSelectTween.style = UITweener.Style.PingPong;
		MenuButton("Main Menu Button", pauseObj.transform, buttons, "MainMenuButtonPressed", "MAIN MENU");
		buttons.normalTextColor = Color.white;
		buttons.DisabledTextColor = Color.grey;
		buttons.normalColor = Color.white;
		// The highlight colour is a light red, about 0.87, 0.36, 0.3.
		buttons.highlightColor = new Color(0.87f, 0.36f, 0.3f);

		// The trick list (help)
		GameObject howTo = Add<UIPanel>("Trick List Panel", ui).gameObject;
		HowToController howToController = howTo.AddComponent<HowToController>();
		uiController.trickHowToPanel = howTo;
		// The joystick was made earlier in this method, under the still-active in-game panel.
		howToController.joystick = GameObject.Find("Joystick").GetComponent<VCAnalogJoystickBase>();
		howToController.normalLabel = Color.white;
		howToController.highlightedLabel = new Color(1f, 0.67f, 0f);
		howToController.enabledColor = Color.white;
		howToController.disabledColor = Color.grey;
		// There are eight label slots, and each tab below lists exactly eight trick terms. Each
		// list fills the labels one for one.
		howToController.labels = new UILabel[8];
		for (int i = 0; i < 8; i++) howToController.labels[i] = Label("Trick List Entry " + (i + 1), howTo.transform);
		howToController.t1background = MenuButton("T1 Tab", howTo.transform, howToController, "EnableT1", "T1");
		howToController.t2background = MenuButton("T2 Tab", howTo.transform, howToController, "EnableT2", "T2");
		howToController.t3background = MenuButton("T3 Tab", howTo.transform, howToController, "EnableT3", "T3");
		howToController.t1tweentransform = Slide(howToController.t1background.gameObject);
		howToController.t2tweentransform = Slide(howToController.t2background.gameObject);
		howToController.t3tweentransform = Slide(howToController.t3background.gameObject);
		howToController.t1tricks = new[] { "Trick Names/turndown", "Trick Names/onefootcan", "Trick Names/table", "Trick Names/oldschool", "Trick Names/barspin", "Trick Names/tailwhip", "Trick Names/decade", "Trick Names/nacnac" };
		howToController.t2tricks = new[] { "Trick Names/motowhip", "Trick Names/nofootcan", "Trick Names/onehandtable", "Trick Names/suicide", "Trick Names/bikeflip", "Trick Names/supermanseat", "Trick Names/cliffhanger", "Trick Names/toboggan" };
		// "Trick Names/nacnac" appears in both the first and the third list.
		howToController.t3tricks = new[] { "Trick Names/nacnac", "Trick Names/pendulum", "Trick Names/darkside", "Trick Names/deadhanger", "Trick Names/superwhip", "Trick Names/specialflip", "Trick Names/bodyvarial", "Trick Names/bikevarial" };
		Slide(MenuButton("BackButtonSolo", ui, buttons, "DismissTrickListButtonClicked", "BACK").gameObject, false);

		// Screenshot, unlock message, tutorial panel
		GameObject screenshot = Add<UIPanel>("Screenshot Panel", ui).gameObject;
		Slide(screenshot);
		uiController.screenshotPanel = screenshot;
		uiController.screenshotImage = Add<UITexture>("Screenshot Image", screenshot.transform);
		Label("Polaroid Text", screenshot.transform).gameObject.AddComponent<PolaroidTextController>();
		MenuButton("Share Button", screenshot.transform, uiController, "SaveScreenShot", "SHARE");
		// The photo button is built among the pause buttons but starts inactive.
		uiController.screenshotButton = MenuButton("Photo Button", pauseObj.transform, buttons, "SharePhotoButtonpressed", "PHOTO").gameObject;
		uiController.screenshotButton.SetActive(false);
		GameObject unlock = Add<UIPanel>("Unlock Message", ui).gameObject;
		uiController.challengeNotificationObjTween = unlock.AddComponent<TweenPosition>();
		uiController.challengeUnlockHeadline = Label("Unlock Headline", unlock.transform);
		uiController.challengeUnlockDetails = Label("Unlock Details", unlock.transform);
		MenuButton("Unlock OK Button", unlock.transform, null, null, "OK").gameObject.AddComponent<okayButtonController>();
		uiController.challengePanel = unlock;
		// The four panels are built active and only then deactivated. The host only finds active
		// objects, so their buttons cannot be tapped until the game shows the panel.
		foreach (GameObject hidden in new[] { pausePanel, howTo, screenshot, unlock }) hidden.SetActive(false);
		GameObject tutorial = Add<UIPanel>("Tutorial Panel", ui).gameObject;
		uiController.tutorialPanel = tutorial;
		uiController.tutorialObject = Obj("Tutorial Object", ui);
		uiController.tutorialTweenScale = uiController.tutorialObject.AddComponent<TweenScale>();
		uiController.tutPanelController = uiController.tutorialObject.AddComponent<TutorialPanelController>();
		uiController.tutorialOkayButton = MenuButton("Tutorial OK Button", uiController.tutorialObject.transform, null, null, "OK").gameObject;
		uiController.tutorialOkayButton.AddComponent<tutorialDismissButton>();
		// The warning is a label whose object is held by UIController.
		uiController.megaWarning = Label("Mega Warning", ui, "MEGA MODE ON: SCORES ARE NOT SAVED").gameObject;
	}

	static void BuildCourse()
	{
		Transform course = Obj("Course").transform;
		// The ground spans x -200 to 200 and has its top at y 0. The finish at x 200 stands at its
		// far end.
		Box("Ground", course, GroundLayer, new Vector3(0, -0.5f, 0), new Vector3(400, 1, 10), false);
		// The jump is a ramp tilted up along the line, so speed along it leaves it rising.
		Box("Jump", course, JumpLayer, new Vector3(30, 0.5f, 0), new Vector3(8, 2, 10), false).transform.eulerAngles = new Vector3(0, 0, 25);
		// The landing box is level and starts 16 units after the jump's centre, at x 46 to 54.
		Box("Landing", course, JumpLayer, new Vector3(50, 0.5f, 0), new Vector3(8, 2, 10), false);
		Box("Manual Pad", course, PadLayer, new Vector3(70, 0.25f, 0), new Vector3(6, 0.5f, 10), false);
		// The rail's top spans y 0.55 to 0.65. Its crash side, a trigger on the crash layer, fills
		// 0.1 to 0.5 just beneath it.
		GameObject rail = Box("Rail", course, RailLayer, new Vector3(90, 0.6f, 0), new Vector3(10, 0.1f, 0.2f), false);
		Box("Rail Crash Side", rail.transform, RailCrashLayer, new Vector3(90, 0.3f, 0), new Vector3(10, 0.4f, 0.2f), true);
		// The manual area trigger covers x 66 to 74, a little wider than the pad, which spans 67
		// to 73.
		Box("Manual Area", course, 0, new Vector3(70, 1, 0), new Vector3(8, 4, 10), true).AddComponent<ManualAreaTriggerController>();
		Box("Rollers", course, 0, new Vector3(110, 1, 0), new Vector3(10, 4, 10), true).AddComponent<rollerTriggerScript>();
		// The zoom boost zone covers x 30 to 50 around the jump. The gap trigger below covers 32
		// to 48, so it lies inside the zoom boost zone.
		Box("Zoom Boost Zone", course, 0, new Vector3(40, 3, 0), new Vector3(20, 10, 10), true).AddComponent<ZoomBoostController>().zoomBoostAmount = 2;
		Box("Direction Zone", course, 0, new Vector3(130, 1, 0), new Vector3(4, 4, 10), true).AddComponent<directionTrigger>().angleChange = 10f;
		// The hip trigger's end point is ten units further on and turned 30 degrees about y.
		GameObject hip = Box("Hip Transfer", course, 0, new Vector3(150, 1, 0), new Vector3(4, 4, 10), true);
		Transform hipEnd = Obj("Hip End Point", course).transform;
		hipEnd.position = new Vector3(160, 1, 0);
		hipEnd.eulerAngles = new Vector3(0, 30, 0);
		hip.AddComponent<hipTrigger>().endPoint = hipEnd;
		// The pipe's three markers are empty transforms made here. The end trigger is linked back
		// to the same fullPipeTrigger.
		GameObject pipe = Box("fPipe Start", course, 0, new Vector3(170, 1, 0), new Vector3(6, 6, 10), true);
		fullPipeTrigger pipeTrigger = pipe.AddComponent<fullPipeTrigger>();
		pipeTrigger.startOfTransition = Obj("Pipe Transition Start", course).transform;
		pipeTrigger.endOfTransition = Obj("Pipe Transition End", course).transform;
		pipeTrigger.endOfFullPipeArea = Obj("Pipe Area End", course).transform;
		Box("Full Pipe End", course, 0, new Vector3(178, 1, 0), new Vector3(2, 6, 10), true).AddComponent<fullPipeEndTrigger>().pipeTrigger = pipeTrigger;
		GameObject bell = Obj("Cowbell", course);
		bell.transform.position = new Vector3(60, 4, 0);
		// The cowbell gets a kinematic body; its trigger child carries the sound and the
		// cowBellTrigger.
		bell.AddComponent<Rigidbody>().isKinematic = true;
		GameObject bellTrigger = Box("Cowbell_trigger", bell.transform, 0, new Vector3(60, 4, 0), new Vector3(1, 1, 1), true);
		bellTrigger.AddComponent<AudioSource>().clip = new AudioClip { name = "Cowbell" };
		bellTrigger.AddComponent<cowBellTrigger>();
		Box("Gap", course, 0, new Vector3(40, 3, 0), new Vector3(16, 8, 10), true).AddComponent<ClearTheGapController>().gapID = 1;
		// The photographer zone covers x 70 to 80. Its audio source carries a clip named "Camera
		// Shutter".
		GameObject photographer = Box("Photographer Zone", course, 0, new Vector3(75, 2, 0), new Vector3(10, 6, 10), true);
		photographer.AddComponent<AudioSource>().clip = new AudioClip { name = "Camera Shutter" };
		photographer.AddComponent<ScreenshotTrigger>();
		Box("Finish", course, 0, new Vector3(200, 2, 0), new Vector3(2, 8, 10), true).AddComponent<endOfLevelCollider>();
	}

	/// <summary>
	/// The inspector references that the steps above leave unset get plain objects of the right
	/// type under their script, named after the field, as the scene's own would be.
	/// </summary>
	static void AutoWire()
	{
		// The game's own scripts are told apart by being in the same assembly as GameManager.
		Assembly game = typeof(GameManager).Assembly;
		// Iterates over a snapshot list, so the holder objects created inside the loop are not
		// visited themselves and do not disturb the enumeration.
		foreach (GameObject go in EngineLoop.Objects.ToList())
			foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>().Where(s => s.GetType().Assembly == game))
				foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
					Type type = field.FieldType;
					// A field is skipped if it is already set, if it holds one of the game's own
					// types, or if its type is not an engine object. So only fields the builders
					// left null are filled.
					if (field.GetValue(script) != null || type.Assembly == game || !typeof(UnityEngine.Object).IsAssignableFrom(type)) continue;
					// Abstract base types cannot be added as components, so a Collider field gets
					// a BoxCollider and a Renderer field gets a MeshRenderer.
					if (type == typeof(Collider)) type = typeof(BoxCollider);
					if (type == typeof(Renderer)) type = typeof(MeshRenderer);
					if (type == typeof(MonoBehaviour) || type.IsAbstract) continue;
					if (type == typeof(Material)) { field.SetValue(script, Mat(field.Name)); continue; }
					if (typeof(Texture).IsAssignableFrom(type) || type == typeof(AudioClip) || type == typeof(Mesh) || type == typeof(PhysicMaterial)) {
						// Render textures are made 256 by 256 with a 24-bit depth buffer,
						// Texture2D is made 1 by 1, and the other asset types use their
						// parameterless constructor.
						UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type, type == typeof(RenderTexture) ? new object[] { 256, 256, 24 } : type == typeof(Texture2D) ? new object[] { 1, 1 } : new object[0]);
						asset.name = field.Name;
						field.SetValue(script, asset);
						continue;
					}
					// The holder is a child named after the field. For example, a null AudioSource
					// field "crashSound" becomes a child "crashSound" with an AudioSource playing
					// a new clip also named "crashSound".
					GameObject holder = Obj(field.Name, go.transform);
					if (type == typeof(GameObject)) field.SetValue(script, holder);
					else if (type == typeof(Transform)) field.SetValue(script, holder.transform);
					else if (type == typeof(TweenTransform)) field.SetValue(script, Slide(holder));
					else {
						Component added = holder.AddComponent(type);
						if (added is AudioSource) ((AudioSource)added).clip = new AudioClip { name = field.Name };
						field.SetValue(script, added);
					}
				}
	}
}

/// <summary>
/// Host-side: at the start of a level, and whenever a restart puts the bike back at its start,
/// the wheels stand on the ground, as the engine's physics would report at its next step.
/// </summary>
public class StartingContacts : MonoBehaviour
{
	/// <summary>Trigger zones the bike starts in, where they are showing.</summary>
	public string[] zones = new string[0];
	/// <summary>
	/// The player's transform and its starting world position are captured in Start.
	/// </summary>
	Transform bike;
	Vector3 start;
	/// <summary>
	/// Starts true, so the first FixedUpdate at the start does not report again right after Start
	/// already has.
	/// </summary>
	bool atStart = true;

	void Start()
	{
		// Finds objects by name, so the level must already hold the player, "Ground" and the wheel
		// triggers when this runs.
		bike = GameObject.Find("2. P3 Player").transform;
		start = bike.position;
		Report();
	}

	void FixedUpdate()
	{
		// A squared distance below 1e-6 means within 0.001 units. A report fires only on the step
		// from away to back at the start, once per restart, and not on every step it stays there.
		bool now = (bike.position - start).sqrMagnitude < 1e-6f;
		if (now && !atStart) Report();
		atStart = now;
	}

	void Report()
	{
		// Both in-air triggers report entering the ground. With zones left empty, as by default,
		// that is the whole report.
		Collider ground = GameObject.Find("Ground").GetComponent<Collider>();
		foreach (string wheel in new[] { "front_wheel_inAir_trigger", "back_wheel_inAir_trigger" })
			UnityEngine.Physics.Contact("OnTriggerEnter", GameObject.Find(wheel).GetComponent<Collider>(), ground);
		foreach (string zone in zones) {
			// A zone that cannot be found is skipped. Otherwise the zone's collider is passed
			// first and the front wheel's collider second.
			GameObject found = GameObject.Find(zone);
			if (found != null)
				UnityEngine.Physics.Contact("OnTriggerEnter", found.GetComponent<Collider>(), GameObject.Find("front_wheel_collider").GetComponent<Collider>());
		}
	}
}
