// Stand-in for the rest of the Unity engine that the game calls: camera projection, screen,
// input (set by the host), application, assets (blank placeholders of missing art), rendering
// values, animation and audio state, and the seedable random source. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;
		public TransparencySortMode transparencySortMode;
		public int cullingMask = -1;
		public static Camera main { get { GameObject go = GameObject.FindWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (Math.Abs(l.z) < 1e-6f) l.z = 1e-6f;
			return new Vector3(0.5f + l.x / (l.z * h * aspect) * 0.5f, 0.5f + l.y / (l.z * h) * 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Ray ViewportPointToRay(Vector3 v) {
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 d = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, 1f);
			return new Ray(transform.position, transform.rotation * d);
		}
		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(new Vector3(s.x / Screen.width, s.y / Screen.height, 0f)); }
		/// <summary>
		/// Renders nothing here, whereas Unity's Render draws the camera's view into its target.
		/// </summary>
		public void Render() { }
	}

	public enum TransparencySortMode { Default, Perspective, Orthographic }
	/// <summary>
	/// Combine does nothing here, whereas Unity merges the given objects' meshes for static
	/// batching.
	/// </summary>
	public static class StaticBatchingUtility { public static void Combine(GameObject[] objects, GameObject root) { } }

	public static class Screen
	{
		/// <summary>
		/// These are plain fields with a fixed 1334 by 750 size that the host may change; Unity's
		/// Screen.width and height are read-only and give the real window's size.
		/// </summary>
		public static int width = 1334, height = 750;
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum SystemLanguage { English, French, German, Italian, Russian, Spanish, Arabic, Unknown }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.IPhonePlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		/// <summary>
		/// Always false in this stub; Unity gives true when the game runs inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath { get { string p = Path.Combine(Path.GetDirectoryName(PlayerPrefs.FilePath), "data"); Directory.CreateDirectory(p); return p; } }
		/// <summary>
		/// Only sets the flag that the frame loop exposes to its host; Unity's Quit ends the
		/// player.
		/// </summary>
		public static void Quit() { EngineLoop.QuitRequested = true; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public float pressure;
	}

	public enum KeyCode { None, Backspace, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, LeftControl, LeftShift, Space, Return, Q, T, A, B, C, D, M, N, S, V, W, Alpha1, Alpha2, Slash }

	/// <summary>Input as the host sets it: keys, touches, mouse, axes, acceleration; idle otherwise.</summary>
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static readonly HashSet<string> pressNext = new HashSet<string>(), releaseNext = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly List<Touch> touchList = new List<Touch>();
		public static Vector3 acceleration = new Vector3(0, -1, 0);
		public static bool touchPressureSupported;
		/// <summary>
		/// Nothing here ever sets these buttons (Reset only clears them), so GetMouseButton always
		/// answers false, where Unity reports the real mouse.
		/// </summary>
		static readonly bool[] mouse = new bool[3];

		static string Name(KeyCode k) {
			switch (k) {
				case KeyCode.Alpha1: return "1";
				case KeyCode.Alpha2: return "2";
				case KeyCode.Slash: return "/";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftShift: return "left shift";
				case KeyCode.LeftControl: return "left ctrl";
				default: return k.ToString().ToLowerInvariant();
			}
		}
		public static string KeyName(string s) {
			KeyCode k;
			return Enum.TryParse(s, true, out k) ? Name(k) : s.ToLowerInvariant();
		}
		/// <summary>The key goes down at the next frame's input (and stays down until Release).</summary>
		public static void Press(string key) { pressNext.Add(KeyName(key)); }
		public static void Release(string key) { releaseNext.Add(KeyName(key)); }
		internal static void BeginFrame() {
			foreach (string k in pressNext) if (held.Add(k)) down.Add(k);
			foreach (string k in releaseNext) if (held.Remove(k)) up.Add(k);
			pressNext.Clear(); releaseNext.Clear();
		}
		internal static void EndFrame() {
			down.Clear(); up.Clear();
			for (int i = 0; i < touchList.Count; i++) {
				Touch t = touchList[i];
				if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved) { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; touchList[i] = t; }
			}
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
		}
		internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); pressNext.Clear(); releaseNext.Clear(); axes.Clear(); touchList.Clear(); Array.Clear(mouse, 0, 3); acceleration = new Vector3(0, -1, 0); }

		public static bool GetKey(string name) { return held.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyDown(string name) { return down.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyUp(string name) { return up.Contains(name.ToLowerInvariant()); }
		public static bool GetKey(KeyCode k) { return held.Contains(Name(k)); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(Name(k)); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(Name(k)); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static bool GetButton(string name) { return held.Contains(name.ToLowerInvariant()); }
		public static bool GetButtonDown(string name) { return down.Contains(name.ToLowerInvariant()); }
		public static bool GetMouseButton(int b) { return mouse[b]; }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int i) { return touchList[i]; }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with a fixed 1, so every run draws the same numbers; Unity seeds its generator
		/// differently each run.
		/// </summary>
		static System.Random source = new System.Random(1);
		/// <summary>
		/// NextDouble never reaches 1, so max itself is never returned, whereas Unity's float Range
		/// can return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }
	}

	public static class Resources
	{
		/// <summary>The asset type of each resources folder whose files are not prefabs, as the project's files would give it; the host fills it.</summary>
		public static readonly Dictionary<string, Type> folderTypes = new Dictionary<string, Type>();
		/// <summary>The art is missing: every path gives a blank placeholder of its folder's type (a prefab by default) named after it.</summary>
		public static Object Load(string path) {
			Type type;
			int slash = path.LastIndexOf('/');
			// No path fails here, unlike Unity, which gives null for a path with no asset behind
			// it.
			return slash > 0 && folderTypes.TryGetValue(path.Substring(0, slash), out type) ? Load(path, type) : new GameObject(path, false);
		}
		public static Object Load(string path, Type type) {
			if (type == typeof(GameObject) || type == typeof(Object)) return Load(path);
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = path;
			return asset;
		}
		public static T Load<T>(string path) where T : Object {
			return (T)Load(path, typeof(T));
		}
		/// <summary>
		/// Does nothing here, since no real asset is ever loaded; Unity frees assets nothing refers
		/// to.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public class Texture : Object { public int width = 1, height = 1; }
	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		/// <summary>
		/// The format and mipmap arguments are ignored; pixels are always kept as Color.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public Texture2D() : this(1, 1) { }
		/// <summary>
		/// Coordinates outside the texture are clamped to the edge pixel whatever the wrap mode,
		/// whereas Unity clamps or repeats them by the texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		/// <summary>Nothing is rendered here, so the pixels read are those of a blank frame.</summary>
		public void ReadPixels(Rect source, int destX, int destY) {
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}
		/// <summary>
		/// Does nothing here, as no pixels go to a GPU; Unity's Apply uploads the changed pixels.
		/// </summary>
		public void Apply() { }
		/// <summary>A real PNG of the pixels (8-bit RGBA, unfiltered, zlib-compressed).</summary>
		public byte[] EncodeToPNG() {
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--) {
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) { Color32 c = GetPixel(x, y); raw.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4); }
			}
			MemoryStream z = new MemoryStream();
			using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)width); BigEndian(ihdr, 4, (uint)height); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data) {
			byte[] head = new byte[8]; BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8); s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in head.Skip(4).Concat(data)) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
			byte[] tail = new byte[4]; BigEndian(tail, 0, ~crc); s.Write(tail, 0, 4);
		}
	}
	public enum TextureFormat { RGB24, RGBA32, ARGB32 }
	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth, antiAliasing = 1;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public void Release() { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		/// <summary>
		/// Copies only the colour, main texture, render queue and name: values set through SetFloat
		/// and SetColor are not carried over, whereas Unity's copy keeps every property.
		/// </summary>
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; renderQueue = source.renderQueue; name = source.name; }
		public Material() { }
		public void SetFloat(string n, float v) { floats[n] = v; }
		/// <summary>
		/// A name never set gives 0 here rather than the shader's default value.
		/// </summary>
		public float GetFloat(string n) { float v; return floats.TryGetValue(n, out v) ? v : 0f; }
		public void SetColor(string n, Color c) { colors[n] = c; if (n == "_Color") color = c; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color[] colors = new Color[0];
		public Color32[] colors32 { get { return colors.Select(c => (Color32)c).ToArray(); } set { colors = value.Select(c => (Color)c).ToArray(); } }
	}

	public class Renderer : Component
	{
		bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		Material[] mats;
		public Material material { get { return materials[0]; } set { materials = new[] { value }; } }
		/// <summary>
		/// The shared and the per-renderer material are one and the same object here; Unity's
		/// material getter makes a copy for this renderer and leaves sharedMaterial untouched.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return mats ?? (mats = new[] { new Material() }); } set { mats = (Material[])value.Clone(); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh = new Mesh(); }
	public class LightmapData { public Texture2D lightmapFar; }
	public static class LightmapSettings { public static LightmapData[] lightmaps = new LightmapData[0]; }
	public static class RenderSettings { public static Material skybox; }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play only sets a flag: no particles are emitted, and Clear has nothing to remove.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
	}
	/// <summary>Evaluates by straight lines between keys (Unity's curves are smooth; the shape is near enough).</summary>
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }
		public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) { return Linear(t0, v0, t1, v1); }
		public float Evaluate(float t) {
			if (keys == null || keys.Length == 0) return 0f;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}

	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }
	public enum PlayMode { StopSameLayer, StopAll }
	public enum QueueMode { CompleteOthers, PlayNow }
	public class AnimationClip : Object { public float length = AnimationState.PlaceholderLength; }
	public class AnimationState
	{
		/// <summary>Every clip is a blank placeholder of this length in seconds.</summary>
		public const float PlaceholderLength = 1f;
		public string name;
		public float length = PlaceholderLength, speed = 1f, normalizedTime, weight, time;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationClip clip = new AnimationClip();
	}
	/// <summary>
	/// Keeps which clip plays on each layer; the clips themselves are placeholders. Play and
	/// CrossFade stop the other clips of the same layer, as Unity's StopSameLayer does.
	/// </summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly SortedDictionary<int, string> playingOnLayer = new SortedDictionary<int, string>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		/// <summary>The scene's layer for each clip, by name (layer 0 unless it says otherwise).</summary>
		public Func<string, int> layerOfClip;
		public readonly List<string> queued = new List<string>();
		public AnimationState this[string n] {
			get {
				AnimationState s;
				if (!states.TryGetValue(n, out s)) states[n] = s = new AnimationState { name = n, layer = layerOfClip == null ? 0 : layerOfClip(n) };
				return s;
			}
		}
		/// <summary>The clip on the highest layer that plays, or null.</summary>
		public string playing { get { return playingOnLayer.Count == 0 ? null : playingOnLayer.Last().Value; } }
		public bool isPlaying { get { return playingOnLayer.Count > 0; } }
		public bool IsPlaying(string n) { return playingOnLayer.ContainsValue(n); }
		public bool Play() { return isPlaying || clip == null ? isPlaying : Play(clip.name); }
		public bool Play(string n) { return Play(n, PlayMode.StopSameLayer); }
		/// <summary>
		/// Any name plays and true is always returned, since a state is made on demand; Unity's
		/// Play returns false for a clip the object does not have.
		/// </summary>
		public bool Play(string n, PlayMode mode) {
			AnimationState s = this[n];
			s.normalizedTime = 0f; s.time = 0f; s.enabled = true;
			if (mode == PlayMode.StopAll) playingOnLayer.Clear();
			playingOnLayer[s.layer] = n;
			queued.Remove(n);
			return true;
		}
		public void CrossFade(string n) { CrossFade(n, 0.3f); }
		public void CrossFade(string n, float fade) { CrossFade(n, fade, PlayMode.StopSameLayer); }
		/// <summary>
		/// No fade happens: the clip starts at once unless it already plays on its layer, and the
		/// fade length is ignored.
		/// </summary>
		public void CrossFade(string n, float fade, PlayMode mode) {
			string current;
			if (playingOnLayer.TryGetValue(this[n].layer, out current) && current == n) return;
			Play(n, mode);
		}
		public AnimationState CrossFadeQueued(string n) { return CrossFadeQueued(n, 0.3f, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string n, float fade) { return CrossFadeQueued(n, fade, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string n, float fade, QueueMode mode) {
			if (mode == QueueMode.PlayNow || !playingOnLayer.ContainsKey(this[n].layer)) Play(n); else queued.Add(n);
			return this[n];
		}
		public void Blend(string n) { Blend(n, 1f, 0.3f); }
		public void Blend(string n, float target) { Blend(n, target, 0.3f); }
		/// <summary>
		/// The weight jumps to target at once and the fade time is ignored; the clip is not added
		/// to those that Tick advances.
		/// </summary>
		public void Blend(string n, float target, float fade) { this[n].weight = target; this[n].enabled = true; }
		public void Stop() { playingOnLayer.Clear(); queued.Clear(); }
		public void Stop(string n) { foreach (int layer in playingOnLayer.Where(p => p.Value == n).Select(p => p.Key).ToList()) playingOnLayer.Remove(layer); }
		public void Sample() { }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
		// Advances the clips that play, each frame; a finished one gives way to the next queued of its layer.
		internal void Tick() {
			foreach (var pair in playingOnLayer.ToList()) {
				AnimationState s = this[pair.Value];
				s.time += Time.deltaTime * s.speed;
				s.normalizedTime = s.length <= 0 ? 1f : s.time / s.length;
				if (s.normalizedTime < 1f || s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.ClampForever || wrapMode == WrapMode.Loop) continue;
				playingOnLayer.Remove(pair.Key);
				string next = queued.FirstOrDefault(q => this[q].layer == pair.Key);
				if (next != null) Play(next);
			}
		}
	}

	public class AudioClip : Object { public float length = 1f; }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// The time is reset but never advanced, so a started source stays isPlaying until Stop or
		/// Pause, whereas in Unity a clip that does not loop stops by itself at its end.
		/// </summary>
		public void Play() { isPlaying = true; time = 0f; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}
	public class AudioListener : Behaviour { public static float volume = 1f; }

}
