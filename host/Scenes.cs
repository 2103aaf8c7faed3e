// The scenes, built in code: the engine's scene files are not part of this project, so for each
// scene name the game loads, the host makes the named objects that its scripts find or are given,
// with the project's own components on them, and sets their inspector values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using I2.Loc;

public static partial class Scenes
{
	/// <summary>The first scene of the build: the GameManager and the loader of the main menu.</summary>
	public const string First = "Boot";

	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> {
		{ First, BuildBoot },
		{ "Main Menu", BuildMainMenu },
		{ "Loading Scene", BuildLoadingScene },
		{ "World Select", BuildWorldSelect },
		{ "Level Select", BuildLevelSelect },
	};

	static Scenes()
	{
		for (int w = 1; w <= 6; w++)
			for (int n = 1; n <= 10; n++) builders[w + "_" + n] = BuildLevel;
		for (int w = 1; w <= 4; w++) {
			int world = w;
			builders[w + "_1"] = () => { BuildLevel(); BuildTrickTutorials(world); };
		}
		for (int t = 1; t <= 5; t++) builders["tutorial_" + t] = BuildTutorialScene;
	}

	public static bool Build(string name, bool build)
	{
		Action builder;
		if (!builders.TryGetValue(name, out builder)) return false;
		if (build) builder();
		return true;
	}

	// ---- helpers ----

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>A button whose click runs a handler of a script, as an NGUI onClick set in the scene.</summary>
	public static UIButton Button(string name, Transform parent, MonoBehaviour target, string method)
	{
		UIButton button = Button(name, parent).AddComponent<UIButton>();
		if (target != null) button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	/// <summary>
	/// A TweenTransform between two anchor objects, as NGUI menus slide things in and out: out is
	/// off the screen, which here is a scale of nothing.
	/// </summary>
	public static TweenTransform Slide(GameObject go, bool startsIn = true)
	{
		TweenTransform tween = go.AddComponent<TweenTransform>();
		tween.from = Obj(go.name + " From", go.transform.parent).transform;
		tween.from.localScale = Vector3.zero;
		tween.to = Obj(go.name + " To", go.transform.parent).transform;
		tween.enabled = false;
		if (!startsIn) go.transform.localScale = Vector3.zero;
		return tween;
	}

	public static GameObject Obj(string name, Transform parent = null, int layer = 0)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// An NGUI root: the interface lives in its own space, away from the world's colliders, so a
	/// raycast into the world does not meet its buttons.
	/// </summary>
	public static Transform UIRoot(string name)
	{
		Transform root = Obj(name).transform;
		root.position = new Vector3(0, -5000, 0);
		return root;
	}

	/// <summary>A label that shows a term of the term table, as an I2 Localize component does.</summary>
	public static UILabel Term(string name, Transform parent, string term)
	{
		UILabel label = Label(name, parent);
		label.gameObject.AddComponent<Localize>().Term = term;
		return label;
	}

	/// <summary>A tappable object: NGUI needs a collider for the touch to land on it.</summary>
	public static GameObject Button(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<BoxCollider>();
		return go;
	}

	static GameObject Asset(string name)
	{
		return (GameObject)Resources.Load(name);
	}

	static Material Mat(string name)
	{
		return new Material { name = name };
	}

	// ---- Boot ----

	static void BuildBoot()
	{
		GameObject go = Obj("GameManager");
		GameManager gm = go.AddComponent<GameManager>();
		gm.uiColors = new UIColors {
			red = new Color(0.9f, 0.25f, 0.2f), offWhite = new Color(0.96f, 0.95f, 0.92f), darkBlue = new Color(0.1f, 0.15f, 0.3f),
			grey = new Color(0.5f, 0.5f, 0.5f), orange = new Color(1f, 0.6f, 0.1f), yellow = new Color(1f, 0.9f, 0.2f),
			green = new Color(0.3f, 0.8f, 0.3f), lightBlue = new Color(0.4f, 0.75f, 1f)
		};
		gm.bikeVerts = new BikeVerts();
		gm.inCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		gm.outCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		gm.characterOrder = new int[16];
		for (int i = 0; i < gm.characterOrder.Length; i++) gm.characterOrder[i] = i + 1;
		gm.defaultBikeColor = new BikeColorway();
		gm.targetTestWorld = 1;
		foreach (LevelChallenge level in LoadLevels())
			typeof(GameManager).GetField("lvl_" + level.levelWorld + "_" + level.levelNumber).SetValue(gm, level);
		SkinnedMeshRenderer referenceBike = Add<SkinnedMeshRenderer>("Reference Bike");
		referenceBike.sharedMesh = PlaceholderBikeMesh(true);
		referenceBike.gameObject.AddComponent<bikeCustomiserVertexTool>();
		Obj("AchievementManager").AddComponent<AchievementManager>();
		GameObject music = Obj("MusicManager");
		AudioSource menuMusic = music.AddComponent<AudioSource>();
		menuMusic.clip = new AudioClip { name = "Menu Music" };
		menuMusic.volume = 0.6f;
		music.AddComponent<MusicManager>().menuMusic = menuMusic;
		Obj("Load Main Menu").AddComponent<loadMainMenu>();
	}

	/// <summary>The level data, as Unity's serializer would fill GameManager's lvl fields.</summary>
	public static List<LevelChallenge> LoadLevels()
	{
		JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		options.Converters.Add(new JsonStringEnumConverter());
		return JsonSerializer.Deserialize<List<LevelChallenge>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Levels.json")), options);
	}
}
