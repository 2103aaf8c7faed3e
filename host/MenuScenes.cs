// The menu scenes between the main menu and a level: "Loading Scene", "World Select" (with the
// tutorials menu) and "Level Select" with its level details panel.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The loading scene holds just a tagged camera object, a LOADING label and the object that
	/// carries levelLoader.
	/// </summary>
	static void BuildLoadingScene()
	{
		Obj("Main Camera").tag = "MainCamera";
		Label("Loading Label", UIRoot("UI Root"), "LOADING...");
		Obj("Level Loader").AddComponent<levelLoader>();
	}

	/// <summary>The panel that fades the screen out, and the back button of a menu.</summary>
	static Transform MenuRoot()
	{
		// Shared by World Select and Level Select: both get a camera, the fade panel, a back
		// button and menu music from here.
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		Transform ui = UIRoot("UI Root");
		// Alpha 0 keeps the fade panel see-through until something fades it in.
		Add<UIPanel>("FadePanel", ui).alpha = 0f;
		GameObject back = Button("Back Button", ui);
		// The back button's behaviour comes from menuButtonDriver, not from an onClick handler.
		back.AddComponent<menuButtonDriver>();
		Label("Back Label", back.transform, "BACK");
		Obj("Menu Music").AddComponent<menuMusicInit>();
		return ui;
	}

	/// <summary>
	/// Builds six world buttons, each with stars, a progress bar and a percentage, plus a menu of
	/// five tutorial buttons.
	/// </summary>
	static void BuildWorldSelect()
	{
		Transform ui = MenuRoot();
		DifficultySelectBackgroundController background = Add<UITexture>("World Select Background", ui).gameObject.AddComponent<DifficultySelectBackgroundController>();
		// The background controller's fields w1 to w4 are filled by name through reflection. Each
		// gets an empty texture named, for example, "World 3 Background".
		for (int w = 1; w <= 4; w++) typeof(DifficultySelectBackgroundController).GetField("w" + w).SetValue(background, new Texture2D { name = "World " + w + " Background" });
		GameObject panel = Obj("Worlds Panel", ui);
		// Slide returns the panel's tween, so diffPanelTweenIn goes onto the Worlds Panel itself.
		Slide(panel).gameObject.AddComponent<diffPanelTweenIn>();
		for (int w = 1; w <= 6; w++) {
			GameObject world = Button("World " + w, panel.transform);
			Term("World Name", world.transform, "World Select/world_" + w);
			Transform stars = Obj("Stars", world.transform).transform;
			// Each world starts with five empty stars.
			for (int s = 1; s <= 5; s++) Add<UISprite>("Star " + s, stars).spriteName = "newStar_empty";
			Add<UISlider>("Progress Bar", world.transform);
			Label("Percent Complete Text", world.transform, "0% COMPLETE");
			// The difficulty is the world number, from 1 to 6.
			world.AddComponent<levelDifficultyController>().difficulty = w;
		}
		GameObject tutorials = Obj("Tutorials Menu", ui);
		for (int t = 1; t <= 5; t++) {
			GameObject button = Button("Tutorial " + t, tutorials.transform);
			Label("Tutorial Label", button.transform, "TUTORIAL " + t);
			UISprite tick = Add<UISprite>("Tick", button.transform);
			tick.spriteName = "tick";
			// The tick is hidden until a tutorial counts as done.
			tick.enabled = false;
			button.AddComponent<tutorialButtonDriver>();
		}
	}

	/// <summary>
	/// Builds the tap-to-play reminder, the level details panel and a scrolling row of ten level
	/// tiles.
	/// </summary>
	static void BuildLevelSelect()
	{
		Transform ui = MenuRoot();
		Add<UITexture>("Level Select Background", ui);

		GameObject reminder = Obj("tap_to_play_wrapper", ui);
		TapToPlayReminderController tapToPlay = reminder.AddComponent<TapToPlayReminderController>();
		// The arrow's first tween brings it in, and the bounce tween sits on a child, so the two
		// motions can run without overwriting each other.
		tapToPlay.initialTween = Add<TweenPosition>("tap_to_play_arrow", reminder.transform);
		tapToPlay.bounceTween = Add<TweenPosition>("tap_to_play_bounce", tapToPlay.initialTween.transform);
		Label("Tap To Play Label", tapToPlay.bounceTween.transform, "TAP TO PLAY");

		GameObject details = Obj("Level Details Panel", ui);
		// The widgets are created first and the controller is added afterwards, so the named
		// children already exist when detailsController is attached.
		BuildLevelDetails(details.transform);
		details.AddComponent<detailsController>();

		GameObject scroll = Add<UIPanel>("Scroll View", ui).gameObject;
		UIScrollView scrollView = scroll.AddComponent<UIScrollView>();
		scroll.AddComponent<HighlightController>();
		for (int n = 1; n <= 10; n++) {
			GameObject tile = Button("Level " + n, scroll.transform);
			// Tiles sit 540 units apart: level 1 at x = 0, level 10 at x = 4860.
			tile.transform.localPosition = new Vector3(540 * (n - 1), 0, 0);
			tile.AddComponent<UISprite>();
			tile.AddComponent<UIButton>();
			tile.AddComponent<UIButtonScale>();
			// Dragging a tile scrolls the shared scroll view.
			tile.AddComponent<UIDragScrollView>().scrollView = scrollView;
			UISprite highlight = Add<UISprite>("Highlight", tile.transform);
			// Each tile's highlight is tagged "Highlight" and starts disabled.
			highlight.gameObject.tag = "Highlight";
			highlight.enabled = false;
			Label("Bottom Level Name", tile.transform);
			Label("Level Progress", tile.transform);
			Add<UISprite>("Level Progress BG", tile.transform);
			// The lock sprite starts hidden.
			Add<UISprite>("Lock", tile.transform).enabled = false;
			// Tiles are numbered from 1 to 10 within the world.
			tile.AddComponent<LevelSelectButton>().levelNum = n;
		}
	}

	/// <summary>
	/// The level details panel's widgets, by the names detailsController finds them by; the same
	/// panel shows before a level and with its results.
	/// </summary>
	static void BuildLevelDetails(Transform panel)
	{
		Label("Level Name", panel);
		Label("High Score", panel);
		GameObject leaderboard = Button("High Score Leaderboard Button", panel);
		leaderboard.AddComponent<UIButton>();
		leaderboard.AddComponent<TweenScale>().enabled = false;
		// Four of each tick, named for example "Level Score Tick1_on" and "Trick Score Tick1_on".
		// Their tweens start switched off.
		for (int i = 1; i <= 4; i++) {
			Add<TweenScale>("Level Score Tick" + i + "_on", panel).enabled = false;
			Add<TweenScale>("Trick Score Tick" + i + "_on", panel).enabled = false;
		}
		string[] numbers = { "One", "Two", "Three", "Four" };
		// The names follow the words One to Four, such as "Skill Two Tick" and "3. Skill Two
		// Text".
		foreach (string n in numbers) {
			Add<UISprite>("Skill " + n + " Tick", panel);
			Label("3. Skill " + n + " Text", panel);
		}
		UILabel levelScore = Label("4. Level Score", panel);
		// The collider lets the level score label take taps for its tap controller, and the trick
		// score label gets the same below.
		levelScore.gameObject.AddComponent<BoxCollider>();
		levelScore.gameObject.AddComponent<LevelScoreTapController>();
		UILabel trickScore = Label("5. Trick Score", panel);
		trickScore.gameObject.AddComponent<BoxCollider>();
		trickScore.gameObject.AddComponent<TrickScoreTapController>();
	}
}
