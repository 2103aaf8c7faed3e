// The "Main Menu" scene: the scenery, the rider and bike showcase, and the NGUI menus of
// "6. UI Root (2D)" with mmController, as the scene holds them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using I2.Loc;

public static partial class Scenes
{
	/// <summary>The riders, in character order; the 16th is the special rider, locked at first.</summary>
	public static readonly string[] Riders = {
		"Hucker", "Bohan", "Priest", "Buitrago", "Lima", "Rich", "Hawk", "Doyle",
		"Mirra", "Dugan", "Roey", "Enarson", "Young", "Ellis", "Crandall", "Shepherd"
	};

	/// <summary>
	/// Seventeen part names. Each one becomes a button in the Customs Scroll View. Its child label
	/// shows the term "Bike Parts/&lt;name&gt;" and is renamed "&lt;name&gt; Label", so "frame"
	/// gives a button "frame" with a label "frame Label".
	/// </summary>
	public static readonly string[] BikeParts = {
		"chainring", "cranks", "forks", "frame", "grips", "handlebars", "hardware", "hubs", "pedals",
		"pegs", "rims", "seat", "seatpost", "spokes", "stem", "tire_walls", "tires"
	};

	/// <summary>The complete colourways of the bike screen: frame, forks and bars in one plain colour.</summary>
	static readonly KeyValuePair<string, Color32>[] CompleteColourways = {
		new KeyValuePair<string, Color32>("Red", new Color32(200, 30, 30, 255)),
		new KeyValuePair<string, Color32>("Blue", new Color32(30, 60, 200, 255)),
		new KeyValuePair<string, Color32>("Green", new Color32(30, 160, 60, 255)),
		new KeyValuePair<string, Color32>("White", new Color32(240, 240, 240, 255)),
	};

	/// <summary>
	/// Builds the scene from top to bottom, and the order matters. The Completes and Customs scroll
	/// views must exist before GameObject.Find looks them up further down. The colourway buttons
	/// must exist before the showcase bike's colours are taken from them. The character order is
	/// read from GameManager.Instance, so that instance has to be set before this runs.
	/// </summary>
	static void BuildMainMenu()
	{
		// Scenery and cameras
		GameObject cam = Obj("Main Camera");
		// The MainCamera tag is what Unity's Camera.main looks for.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		// Added switched off, so the camera tween stays still until a script enables it.
		cam.AddComponent<TweenTransform>().enabled = false;
		cam.AddComponent<ScrollCameraScript>().mainCamera = cam.GetComponent<Camera>();
		cam.transform.position = new Vector3(0, 2, -10);
		// Every named anchor starts at the camera's own position, (0, 2, -10).
		foreach (string n in new[] { "Camera Start Position", "Bike Customise Camera Position", "Bike Customise Camera Position iPad", "Player Customise Camera Position", "TempCameraPosition" })
			Obj(n).transform.position = cam.transform.position;
		// The rider camera exists but is disabled at start.
		Add<Camera>("Rider Camera").enabled = false;
		Obj("Menu Background").AddComponent<menu_background_controller>();
		BuildMenuEnvironment();
		Obj("Menu Music").AddComponent<menuMusicInit>();

		// The showcase rider and bike
		GameObject playerModel = Obj("Player Model");
		// The pivot is a child of Player Model, and mmController is given both the model and the
		// pivot as its centre.
		Transform pivot = Obj("PlayerPivot", playerModel.transform).transform;
		// The idle Animation and the rider's SkinnedMeshRenderer share the "mainMenuIdle" object
		// under the pivot.
		Animation idle = Add<Animation>("mainMenuIdle", pivot);
		SkinnedMeshRenderer riderMesh = idle.gameObject.AddComponent<SkinnedMeshRenderer>();
		Transform headEnd = Obj("Head End", pivot).transform;
		// The head marker sits 1.8 units above the pivot.
		headEnd.localPosition = new Vector3(0, 1.8f, 0);
		GameObject bikePosition = Obj("bike_position");
		bikePosition.AddComponent<TweenTransform>().enabled = false;
		GameObject rotationPivot = Obj("rotationPivot", bikePosition.transform);
		// Gives the rotating pivot a 2 by 1.2 by 0.5 box collider.
		rotationPivot.AddComponent<BoxCollider>().size = new Vector3(2, 1.2f, 0.5f);
		SkinnedMeshRenderer bikeMesh = Add<SkinnedMeshRenderer>("P3_Bike:Bike_geo", rotationPivot.transform);
		// The unpainted mesh: its vertex colours are left at their default values. The painted
		// copy is built only for the Boot scene's reference bike.
		bikeMesh.sharedMesh = PlaceholderBikeMesh(false);
		BikeColorController colors = rotationPivot.AddComponent<BikeColorController>();
		// The colour controller sits on the pivot but paints the mesh object below it.
		colors.targetGameObject = bikeMesh.gameObject;
		BikeCustomiseRotate rotate = rotationPivot.AddComponent<BikeCustomiseRotate>();
		// Rotating the pivot turns both the collider and the bike mesh, since both hang under it.
		rotate.objToRotate = rotationPivot;

		// The menus
		Transform ui = UIRoot("6. UI Root (2D)");
		// mmController lives on the UI root and gets its references as fields here, not by
		// searching the scene.
		mmController mm = ui.gameObject.AddComponent<mmController>();
		mm.playerModel = playerModel;
		mm.playerModelCenter = pivot.gameObject;
		mm.playerHeadEnd = headEnd;
		mm.playerMesh = riderMesh;
		mm.bikeCustomiser = colors;
		mm.bikeCustomiseRotate = rotate;
		mm.normalBackgroundColor = new Color(0.1f, 0.15f, 0.3f);
		mm.lightBackgroundColor = new Color(0.9f, 0.9f, 0.9f);
		// Clone gives mmController its own copy of the order array, so reordering it there leaves
		// GameManager's array untouched.
		mm.characterOrder = (int[])GameManager.Instance.characterOrder.Clone();
		// One character entry per rider, sixteen in all, in the order of Riders.
		mm.characters = new character[Riders.Length];
		for (int i = 0; i < Riders.Length; i++) {
			// Asset names come from the lower-cased rider name: "Hucker" gives "hucker_logo",
			// "hucker_mesh", "hucker_mat" and "hucker_idle".
			string id = Riders[i].ToLowerInvariant();
			// Each rider gets a top-level camera object at (0, 1.5, -4), named for example "Hucker
			// Camera".
			Transform riderCamera = Obj(Riders[i] + " Camera").transform;
			riderCamera.position = new Vector3(0, 1.5f, -4);
			mm.characters[i] = new character {
				characterName = Riders[i], sponsorLogoName = id + "_logo", characterScale = 1f, characterMeshName = id + "_mesh",
				characterMaterialName = id + "_mat", characterAnimationName = id + "_idle", characterCamera = riderCamera,
				characterRotation = 160f, logoHighlightColor = new Color(0.65f, 0.2f, 0.2f)
			};
		}
		ChangeCharacterAndBikeRandomly showcase = Obj("Showcase Rider").AddComponent<ChangeCharacterAndBikeRandomly>();
		// The showcase rider's mesh renderer is on its own object, and its bike is a child of it.
		showcase.targetMesh = showcase.gameObject.AddComponent<SkinnedMeshRenderer>();
		SkinnedMeshRenderer showcaseBike = Add<SkinnedMeshRenderer>("Showcase Bike", showcase.transform);
		showcaseBike.sharedMesh = PlaceholderBikeMesh(false);
		// The showcase bike gets its own colour controller aimed at itself, separate from the
		// customisable bike's.
		showcase.colorwayController = showcaseBike.gameObject.AddComponent<BikeColorController>();
		showcase.colorwayController.targetGameObject = showcaseBike.gameObject;

		// Alpha 0 leaves the fade panel fully transparent at start.
		Add<UIPanel>("FadePanel", ui).alpha = 0f;
		UIButton play = Button("Play Button", ui, mm, "LoadWorldSelect");
		Label("Play Label", play.transform, "PLAY");
		// Slide with the default startsIn leaves the play button at its normal scale. Its tween is
		// added switched off.
		Slide(play.gameObject);
		Slide(Button("Settings Button", ui, mm, "EnableSettings").gameObject);
		// The menu button starts out: its scale is zero until its tween brings it in.
		Slide(Button("Menu Button", ui, mm, "MenuButtonPressed").gameObject, false);
		Slide(Obj("Player Customisation BG", ui));
		Slide(Obj("Bottom Bar Logo BG", ui));
		// Slide returns the tween, whose gameObject is the pattern background itself; its sprite
		// starts disabled.
		Slide(Obj("Pattern Background", ui)).gameObject.AddComponent<UISprite>().enabled = false;
		// The title's alpha tween is attached switched off.
		Label("Game Title", ui, "BMX").gameObject.AddComponent<TweenAlpha>().enabled = false;
		Button("Rider Button", ui, mm, "EnablePlayerCustomisation");
		Button("Bike Button", ui, mm, "EnableBikeCustomisation");
		GameObject hover = Add<UIPanel>("Main Menu Hover Panel", ui).gameObject;
		GameObject tapToPlay = Add<UIPanel>("Tap To Play", hover.transform).gameObject;
		Label("Tap To Play Label", tapToPlay.transform, "TAP TO PLAY");
		tapToPlay.AddComponent<TapToPlayController>();
		// The GPGS buttons share a parent that carries a scale tween, switched off at start.
		GameObject gpgs = Obj("GPGS Buttons", ui);
		gpgs.AddComponent<TweenScale>().enabled = false;
		// A null target makes Button skip the onClick entry, so these two buttons have colliders
		// but no click handler set here.
		Button("Leaderboards Button", gpgs.transform, null, null);
		Button("Achievements Button", gpgs.transform, null, null);

		// Rider screen
		GameObject riderPanel = Add<UIPanel>("Player Customisation Panel", ui).gameObject;
		// The rider's name label carries a scale tween, switched off at start.
		Label("Player Name", riderPanel.transform).gameObject.AddComponent<TweenScale>().enabled = false;
		Add<UISprite>("Player Logo", riderPanel.transform);
		Add<UISprite>("Bottom Bar Logo Highlight", riderPanel.transform);
		Add<UISprite>("Bottom Bar Logo Highlight 2", riderPanel.transform);
		UIButton left = Button("Left Arrow", riderPanel.transform, mm, "LeftPlayerButtonPressed");
		UIButton right = Button("Right Arrow", riderPanel.transform, mm, "RightPlayerButtonPressed");
		// The returned TweenTransforms go to mmController, which holds the arrows' slide-in tweens
		// and their bounce tweens separately.
		mm.playerArrowLeftIn = Slide(left.gameObject);
		mm.playerArrowRightIn = Slide(right.gameObject);
		mm.playerArrowLeftBounce = Slide(Obj("Left Arrow Bounce", left.transform));
		mm.playerArrowRightBounce = Slide(Obj("Right Arrow Bounce", right.transform));
		// Tapping the rider runs MenuButtonPressed, the same handler as the Menu Button.
		GameObject riderTap = Button("Rider Collider", riderPanel.transform, mm, "MenuButtonPressed").gameObject;
		// Button(name, parent) always adds a BoxCollider, so GetComponent finds it here.
		mm.playerCollider = riderTap.GetComponent<BoxCollider>();
		mm.playerColliderTween = Slide(riderTap);
		mm.targetCharacter = playerModel;

		// Bike screen
		GameObject bikePanel = Add<UIPanel>("Bike Customisation Panel", ui).gameObject;
		// Both tabs send the same handler; nothing else on them tells the two apart in the shown
		// code.
		UIButton completesTab = Button("Completes Tab Button", bikePanel.transform, mm, "BikeCustomiseTabPressed");
		completesTab.gameObject.AddComponent<UISprite>();
		UIButton customsTab = Button("Customs Tab Button", bikePanel.transform, mm, "BikeCustomiseTabPressed");
		customsTab.gameObject.AddComponent<UISprite>();
		// Only the Customs tab gets a localised label here.
		Term("Customs Tab Label", customsTab.transform, "Main Menu/customs");
		// A plain label is turned into a button by hand: a collider so taps land on it, and a
		// UIButton that toggles the parts list.
		UILabel partButton = Label("Customs Scroll Button", bikePanel.transform, "CHOOSE A PART");
		partButton.gameObject.AddComponent<BoxCollider>();
		partButton.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(mm, "ToggleBikeCustomisationList"));
		// Names are built from the list name, for example "Customs Scroll View". The lookups below
		// depend on that exact spelling.
		foreach (string list in new[] { "Completes", "Customs" }) {
			GameObject bar = Obj(list + " Scroll Bar", bikePanel.transform);
			Add<UISprite>(list + " Scroll Bar Sprite 1", bar.transform);
			Add<UISprite>(list + " Scroll Bar Sprite 2", bar.transform);
			GameObject view = Add<UIPanel>(list + " Scroll View", bikePanel.transform).gameObject;
			view.AddComponent<UIScrollView>();
		}
		// The complete colourways: a click applies the button's own colourway to the bike and saves it;
		// the showcase bike wears them too, one a rider.
		Transform completes = GameObject.Find("Completes Scroll View").transform;
		// One button per colourway, four in all.
		bikeColorwayButton[] colourways = new bikeColorwayButton[CompleteColourways.Length];
		for (int i = 0; i < colourways.Length; i++) {
			GameObject button = Button(CompleteColourways[i].Key + " Complete", completes);
			// Buttons sit 120 units apart along x: 0, 120, 240 and 360.
			button.transform.localPosition = new Vector3(i * 120, 0, 0);
			colourways[i] = button.AddComponent<bikeColorwayButton>();
			// Frame, forks and bars all get the one colour. The other fields keep BikeColorway's
			// defaults.
			colourways[i].colorway = new BikeColorway { FrameColor = CompleteColourways[i].Value, ForksColor = CompleteColourways[i].Value, BarsColor = CompleteColourways[i].Value };
			EventDelegate click = new EventDelegate(colors, "ApplyColorAndSave");
			// The NGUI parameter points at the button's own colorway field, so each click passes
			// that button's colourway to ApplyColorAndSave on the customisable bike.
			click.parameters = new[] { new EventDelegate.Parameter { obj = colourways[i], field = "colorway" } };
			button.AddComponent<UIButton>().onClick.Add(click);
		}
		// Rider i wears colourway i mod 4. Riders 0, 4, 8 and 12 get Red, and rider 15 gets White
		// (15 mod 4 = 3). That makes one entry per rider, sixteen in all.
		showcase.bikeColors = Riders.Select((r, i) => colourways[i % colourways.Length]).ToArray();
		Transform parts = GameObject.Find("Customs Scroll View").transform;
		// Term creates the label under the part's button, named after the part, and it is then
		// renamed. "frame" gives button "frame" and label "frame Label" with term "Bike
		// Parts/frame".
		foreach (string part in BikeParts) Term(part, Button(part, parts, mm, "SelectBikeCustomisationItem").transform, "Bike Parts/" + part).name = part + " Label";
		GameObject customColors = Obj("Custom Color Controls", bikePanel.transform);
		// The colour picker is a tappable UITexture. Its swatch controller gets a new material
		// named "Color Picker Material".
		UITexture picker = Button("Color Picker", customColors.transform).AddComponent<UITexture>();
		ColorSwatchController swatches = picker.gameObject.AddComponent<ColorSwatchController>();
		swatches.origMaterial = Mat("Color Picker Material");
		Add<UISprite>("Color Highlight", customColors.transform);
		// Swatch1 to Swatch8 each call the handler of the same name on the swatch controller. They
		// sit 60 units apart, from x = 60 to x = 480.
		for (int i = 1; i <= 8; i++) Button("Swatch" + i, customColors.transform, swatches, "Swatch" + i).transform.localPosition = new Vector3(i * 60, 0, 0);

		// Settings screen
		GameObject settings = Obj("Settings Panel", ui);
		// The panel slides by a tween on an inner object, and the container hangs under that tween
		// object so it moves with it.
		TweenTransform settingsTween = Slide(Obj("Settings Panel Tween", settings.transform));
		GameObject container = Add<UIPanel>("Container", settingsTween.transform).gameObject;
		container.AddComponent<SpringPanel>();
		SettingsButtonsController settingsButtons = container.AddComponent<SettingsButtonsController>();
		settingsButtons.colorController = colors;
		settingsButtons.resetButton = Button("Reset Button", container.transform, settingsButtons, "ResetProgressPressed").gameObject;
		Label("Reset Label", settingsButtons.resetButton.transform, "RESET PROGRESS");
		settingsButtons.resetYesButton = Button("Reset Yes Button", container.transform, settingsButtons, "YesButtonPressed").gameObject;
		Label("Reset Yes Label", settingsButtons.resetYesButton.transform, "YES");
		settingsButtons.resetNoButton = Button("Reset No Button", container.transform, settingsButtons, "NoButtonPressed").gameObject;
		Label("Reset No Label", settingsButtons.resetNoButton.transform, "NO");
		settingsButtons.areYouSureLabel = Label("Are You Sure Label", container.transform, "ARE YOU SURE?").gameObject;
		// Only the reset button shows at first. The yes and no buttons and the question start
		// inactive.
		foreach (GameObject go in new[] { settingsButtons.resetYesButton, settingsButtons.resetNoButton, settingsButtons.areYouSureLabel }) go.SetActive(false);
		GameObject sound = Button("Sound Button", container.transform);
		SFXOptionsController sfx = sound.AddComponent<SFXOptionsController>();
		sfx.label = Label("Sound Label", sound.transform);
		// The sound and language controllers are also handed to the settings controller, next to
		// their own labels.
		settingsButtons.sfxOptionsController = sfx;
		GameObject language = Button("Language Button", container.transform);
		LanguageToggleController languageToggle = language.AddComponent<LanguageToggleController>();
		languageToggle.localise = Label("Language Label", language.transform).gameObject.AddComponent<Localize>();
		settingsButtons.languageToggle = languageToggle;
		// Each toggle takes two preference names: one that unlocks it, and the one it flips. For
		// example, Big Head uses "bigHeadModeUnlocked" and "bigHeadModeEnabled".
		settingsButtons.oneeightyToggle = Toggle(container.transform, "180s", "_180sUnlocked", "_180sEnabled");
		settingsButtons.bigHeadToggle = Toggle(container.transform, "Big Head", "bigHeadModeUnlocked", "bigHeadModeEnabled");
		settingsButtons.slowMoToggle = Toggle(container.transform, "Slow Mo", "slowMoUnlocked", "slowMoEnabled");
		settingsButtons.megaSpinToggle = Toggle(container.transform, "Mega Spin", "megaSpinUnlocked", "megaSpinEnabled");
		settingsButtons.megaFlipToggle = Toggle(container.transform, "Mega Flip", "megaFlipUnlocked", "megaFlipEnabled");
		settingsButtons.megaBoostToggle = Toggle(container.transform, "Mega Boost", "megaBoostUnlocked", "megaBoostEnabled");
		settingsButtons.recordingToggle = Toggle(container.transform, "Record Replays", "", "shouldRecordReplays");
		// The recording toggle also carries RecordingAvailableController on the same object.
		settingsButtons.recordingToggle.gameObject.AddComponent<RecordingAvailableController>();
		// These two toggles are built in the scene but not handed to the settings controller.
		Toggle(container.transform, "Advanced Grinds", "advancedGrindsUnlocked", "advancedGrindsEnabled");
		Toggle(container.transform, "Glitch Mode", "glitchModeUnlocked", "glitchModeEnabled");

		// The world panels of the menu's world page
		GameObject worlds = Add<UIPanel>("Worlds Panel", ui).gameObject;
		// Six empty world panels, "World 1 Panel" to "World 6 Panel", under one Worlds Panel.
		for (int w = 1; w <= 6; w++) Add<UIPanel>("World " + w + " Panel", worlds.transform);
	}

	/// <summary>An option toggle: its label shows ON, OFF or LOCKED; a tap flips it.</summary>
	static ToggleController Toggle(Transform parent, string name, string unlock, string pref)
	{
		// Button gives the toggle a collider, so taps reach the UIToggle and UIButton added below.
		GameObject go = Button(name + " Toggle", parent);
		ToggleController toggle = go.AddComponent<ToggleController>();
		toggle.unlockRequired = unlock;
		toggle.playerPrefToToggle = pref;
		// Every change of the NGUI toggle calls the controller's Toggle handler.
		go.AddComponent<UIToggle>().onChange.Add(new EventDelegate(toggle, "Toggle"));
		go.AddComponent<UIButton>();
		// The texts come from the upper-cased name: "Big Head" gives "BIG HEAD: ON", "BIG HEAD:
		// OFF" and "BIG HEAD: LOCKED".
		toggle.onLabel = Label(name + " On", go.transform, name.ToUpperInvariant() + ": ON");
		toggle.offLabel = Label(name + " Off", go.transform, name.ToUpperInvariant() + ": OFF");
		toggle.disabledLabel = Label(name + " Locked", go.transform, name.ToUpperInvariant() + ": LOCKED");
		// Only the OFF label is enabled at start.
		toggle.onLabel.enabled = false;
		toggle.disabledLabel.enabled = false;
		return toggle;
	}

	static void BuildMenuEnvironment()
	{
		// The menu environment holds two jump renderers and, by world, the scenery, light, sky and
		// jump materials.
		MainMenuEnvController env = Obj("Menu Environment").AddComponent<MainMenuEnvController>();
		env.jump1 = Obj("Jump 1", env.transform).AddComponent<MeshRenderer>();
		env.jump2 = Obj("Jump 2", env.transform).AddComponent<MeshRenderer>();
		string[] worlds = { "Woodland", "Canyon", "Ranch", "Mountain", "Coast", "City" };
		// World w uses worlds[w - 1], so w = 1 is Woodland and w = 6 is City.
		for (int w = 1; w <= 6; w++) {
			string n = worlds[w - 1];
			// The fields are set by name through reflection. For w = 2, "w2PrefabName" gets
			// "Canyon Menu Scenery". GetField finds only public fields, and a missing name returns
			// null, so SetValue would then throw.
			typeof(MainMenuEnvController).GetField("w" + w + "PrefabName").SetValue(env, n + " Menu Scenery");
			// The light is loaded from Resources by name and cast to GameObject. The sky and jump
			// materials are new, empty materials carrying the asked-for names.
			typeof(MainMenuEnvController).GetField("w" + w + "Light").SetValue(env, Asset(n + " Light"));
			typeof(MainMenuEnvController).GetField("w" + w + "Skybox").SetValue(env, Mat(n + " Sky"));
			typeof(MainMenuEnvController).GetField("w" + w + "JumpTop").SetValue(env, Mat(n + " Jump Top"));
			typeof(MainMenuEnvController).GetField("w" + w + "JumpSide").SetValue(env, Mat(n + " Jump Side"));
		}
	}

	/// <summary>The part marker colours painted on the bike model's vertices, part by part.</summary>
	static readonly Color32[] bikeMarkers = {
		new Color32(255, 0, 0, 255), new Color32(255, 48, 0, 255), new Color32(255, 183, 0, 255), new Color32(69, 69, 0, 255),
		new Color32(0, 255, 0, 255), new Color32(226, 15, 0, 255), new Color32(96, 0, 0, 255), new Color32(0, 0, 255, 255),
		new Color32(226, 76, 0, 255), new Color32(69, 255, 0, 255), new Color32(0, 255, 255, 255), new Color32(0, 61, 255, 255),
		new Color32(82, 0, 255, 255), new Color32(255, 0, 255, 255), new Color32(54, 7, 7, 255), new Color32(0, 63, 0, 255),
		new Color32(0, 15, 90, 255), new Color32(128, 128, 128, 255)
	};

	/// <summary>
	/// The bike model is missing art: a placeholder mesh of two vertices per part. The reference
	/// copy carries the part marker colours, which bikeCustomiserVertexTool sorts into the part
	/// lists; the bike that is shown starts unpainted.
	/// </summary>
	public static Mesh PlaceholderBikeMesh(bool painted)
	{
		// The mesh has vertices and colours only, with no triangles.
		Mesh mesh = new Mesh { name = "Bike_geo" };
		// Two vertices per marker colour: 18 markers give 36 vertices, all at the origin.
		mesh.vertices = new Vector3[bikeMarkers.Length * 2];
		// Without painting, every colour keeps Color32's default value.
		Color32[] colors = new Color32[mesh.vertices.Length];
		// The painted test sits inside the loop condition, so an unpainted mesh skips the loop.
		// Vertex i takes marker i / 2: vertices 0 and 1 get the first marker, and 34 and 35 get
		// the eighteenth.
		for (int i = 0; painted && i < colors.Length; i++) colors[i] = bikeMarkers[i / 2];
		// Colours are assigned after the vertices, so the array length matches the vertex count.
		mesh.colors32 = colors;
		return mesh;
	}
}
