// The console host: boots the game as the Unity player would, runs frames of the stand-in
// engine and carries out the typed commands (tap, press, stick, key, enter, wait, show, ...).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameHost
{
	readonly TextWriter output;
	string lastScene = "";
	int taps;
	float lastTap = -1f;
	public bool Finished { get; private set; }

	public GameHost(TextWriter output)
	{
		this.output = output;
	}

	/// <summary>Starts from nothing: a fresh engine, then the first scene and its first frames.</summary>
	public void Boot()
	{
		EngineLoop.Reset();
		Social.Reset();
		PlayerPrefs.Reload();
		UnityEngine.Debug.Logged -= Print;
		UnityEngine.Debug.Logged += Print;
		EngineLoop.SceneBuilder = Scenes.Build;
		Scenes.NameLayers();
		Resources.folderTypes["Music"] = Resources.folderTypes["Ambience"] = typeof(AudioClip);
		lastTap = -1f;
		EngineLoop.LoadScene(Scenes.First);
		ReportScene();
		RunFrames(2);
	}

	void Print(LogType type, string text)
	{
		output.WriteLine(text);
	}

	void ReportScene()
	{
		string now = SceneManager.GetActiveScene().name;
		if (now != lastScene) output.WriteLine("Scene: " + now);
		lastScene = now;
	}

	public void RunFrames(int count)
	{
		for (int i = 0; i < count && !Finished; i++) {
			EngineLoop.Frame();
			ReportScene();
			if (EngineLoop.QuitRequested) { output.WriteLine("Quit"); Finished = true; }
		}
	}

	public void Wait(float seconds)
	{
		RunFrames(Math.Max(1, (int)Math.Ceiling(seconds / EngineLoop.FrameTime - 1e-3)));
	}

	static GameObject Named(string name)
	{
		return EngineLoop.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	static Collider ColliderOf(string name)
	{
		GameObject go = EngineLoop.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<Collider>() != null);
		return go == null ? null : go.GetComponent<Collider>();
	}

	/// <summary>Carries out one typed command; unknown or failed ones say why.</summary>
	public void Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0]) {
			case "quit": Finished = true; return;
			case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); return;
			case "show": Show(); return;
			case "prefs":
				foreach (var p in PlayerPrefs.All().OrderBy(p => p.Key, StringComparer.Ordinal)) output.WriteLine(p.Key + " = " + p.Value);
				return;
			case "scores":
				output.WriteLine("Signed in: " + (Social.localUser.authenticated ? "yes" : "no"));
				foreach (string r in Social.Reports) output.WriteLine(r);
				return;
			case "key":
				Input.Press(rest); RunFrames(1); Input.Release(rest); RunFrames(1);
				return;
			case "hold": Input.Press(rest); RunFrames(1); return;
			case "let": Input.Release(rest); RunFrames(1); return;
			case "stick": Stick(rest); return;
			case "tilt":
				// The phone tilted sideways: the accelerometer's x, -1 to 1 (0 is level).
				Input.acceleration = new Vector3(float.Parse(rest, CultureInfo.InvariantCulture), -1f, 0f);
				RunFrames(1);
				return;
			case "enter": case "exit": case "hit": Contact(words[0], rest); return;
			case "tap": case "press": case "release": Touch(words[0], rest); return;
			case "drag": Drag(rest); return;
			default: output.WriteLine("Unknown command: " + words[0]); return;
		}
	}

	void Touch(string verb, string name)
	{
		GameObject go = Named(name);
		if (go == null) { output.WriteLine("Nothing named '" + name + "' is showing."); return; }
		VCAnalogJoystickBase stick = go.GetComponent<VCAnalogJoystickBase>();
		if (verb == "tap" && stick != null) {
			// As a touch's tap count: a tap soon after the last one counts on from it.
			taps = Time.realtimeSinceStartup - lastTap < 0.3f ? taps + 1 : 1;
			lastTap = Time.realtimeSinceStartup;
			stick.TapCount = taps; RunFrames(1); stick.TapCount = 0; RunFrames(1);
			return;
		}
		// NGUI finds what is under a finger by its collider: without an enabled one, nothing is touched.
		Collider collider = go.GetComponent<Collider>();
		if (collider == null || !collider.enabled) {
			output.WriteLine("'" + name + "' does not respond.");
			RunFrames(1);
			return;
		}
		if (verb == "tap") {
			UICamera.Tap(go);
			Finger(go, 0f, 0);
			return;
		}
		if (verb == "press") UICamera.Press(go);
		else UICamera.Release(go, false);
		RunFrames(1);
	}

	// A finger on the screen at the object: down, moved sideways by dx over some frames, then up.
	void Finger(GameObject go, float dx, int moves)
	{
		Camera cam = Camera.main;
		Vector2 at = cam == null ? Vector2.zero : (Vector2)cam.WorldToScreenPoint(go.transform.position);
		Input.touchList.Add(new UnityEngine.Touch { fingerId = 9, position = at, phase = TouchPhase.Began });
		RunFrames(1);
		for (int i = 0; i < moves; i++) {
			Input.touchList[0] = new UnityEngine.Touch { fingerId = 9, position = at, deltaPosition = new Vector2(dx / moves, 0), phase = TouchPhase.Moved };
			RunFrames(1);
		}
		Input.touchList[0] = new UnityEngine.Touch { fingerId = 9, position = at, phase = TouchPhase.Ended };
		RunFrames(1);
	}

	void Drag(string args)
	{
		int split = args.LastIndexOf(' ');
		GameObject go = split < 0 ? null : Named(args.Substring(0, split));
		if (go == null) { output.WriteLine("Usage: drag NAME DX, on something showing."); return; }
		float dx = float.Parse(args.Substring(split + 1), CultureInfo.InvariantCulture);
		if (NGUITools.FindInParents<UIPanel>(go) == null) { Finger(go, dx, 10); return; }
		// A widget's drag goes through NGUI's events: pressed, moved in ten steps, lifted with no click.
		UICamera.Press(go);
		RunFrames(1);
		for (int i = 0; i < 10; i++) { UICamera.Drag(go, new Vector2(dx / 10, 0)); RunFrames(1); }
		UICamera.Release(go, false);
		RunFrames(1);
	}

	void Stick(string args)
	{
		VCAnalogJoystickBase stick = UnityEngine.Object.FindObjectOfType<VCAnalogJoystickBase>();
		if (stick == null) { output.WriteLine("No joystick is showing."); return; }
		string[] a = args.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0] == "off") { stick.MagnitudeSqr = 0f; RunFrames(1); return; }
		stick.AngleDegrees = float.Parse(a[0], CultureInfo.InvariantCulture);
		float magnitude = a.Length > 1 ? float.Parse(a[1], CultureInfo.InvariantCulture) : 1f;
		stick.MagnitudeSqr = magnitude * magnitude;
		RunFrames(1);
	}

	void Contact(string verb, string args)
	{
		// Names may hold spaces: take the split at which both sides name a collider that shows.
		Collider first = null, second = null;
		for (int i = args.IndexOf(' '); i > 0 && second == null; i = args.IndexOf(' ', i + 1)) {
			first = ColliderOf(args.Substring(0, i));
			second = first == null ? null : ColliderOf(args.Substring(i + 1));
		}
		if (second == null) { output.WriteLine("Both objects need a collider that is showing."); return; }
		UnityEngine.Physics.Contact(verb == "enter" ? "OnTriggerEnter" : verb == "exit" ? "OnTriggerExit" : "OnCollisionEnter", first, second);
		RunFrames(1);
	}

	// Drawn on screen: enabled, not faded out or scaled to nothing, under no faded-out panel, and
	// not slid out of the screen's rectangle around its interface root (one unit a pixel).
	static bool Visible(UILabel label)
	{
		if (!label.enabled || label.alpha <= 0.01f) return false;
		Transform root = label.transform;
		for (Transform t = label.transform; t != null; t = t.parent) {
			if (Mathf.Abs(t.localScale.x) < 0.01f || Mathf.Abs(t.localScale.y) < 0.01f) return false;
			foreach (UIPanel panel in t.gameObject.GetComponents<UIPanel>()) if (panel.alpha <= 0.01f) return false;
			root = t;
		}
		Vector3 offset = label.transform.position - root.position;
		return Mathf.Abs(offset.x) <= Screen.width / 2f && Mathf.Abs(offset.y) <= Screen.height / 2f;
	}

	// The text as drawn: NGUI's colour codes ([rrggbb] ... [-]) take no room, line breaks show as " / ".
	static string Plain(string text)
	{
		return System.Text.RegularExpressions.Regex.Replace(text, @"\[([0-9a-fA-F]{6}|-)\]", "").Replace("\n", " / ");
	}

	void Show()
	{
		output.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
		foreach (GameObject go in EngineLoop.Objects.Where(g => g.activeInHierarchy))
			foreach (UILabel label in go.GetComponents<UILabel>())
				if (Visible(label) && label.text.Length > 0) output.WriteLine("  " + go.name + ": " + Plain(label.text));
		Camera cam = Camera.main;
		if (cam != null) output.WriteLine("Camera: at " + cam.transform.position + ", zoom " + cam.fieldOfView.ToString("0.#", CultureInfo.InvariantCulture));
		foreach (GameObject go in EngineLoop.Objects.Where(g => g.activeInHierarchy))
			foreach (AudioSource sound in go.GetComponents<AudioSource>())
				if (sound.enabled && sound.isPlaying && sound.clip != null)
					output.WriteLine("Sound: " + sound.clip.name + " on " + go.name + ", volume " + sound.volume.ToString("0.##", CultureInfo.InvariantCulture));
	}
}
