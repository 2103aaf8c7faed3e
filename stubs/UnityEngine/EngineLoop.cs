// Stand-in for the Unity player's frame loop: Start, FixedUpdate at fixed steps, Update,
// coroutines, Invoke, LateUpdate, end-of-frame destruction and scene loading, over a simulated
// clock (1/60 s a frame times Time.timeScale). The console host drives it a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object waitingOn;
		internal float resumeAt;
	}

	public static class EngineLoop
	{
		public const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> allObjects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static bool loading;
		static float fixedClock;
		internal class Invocation { public MonoBehaviour target; public string method; public float at; }

		/// <summary>The host's scenes: answers whether it knows the name, and with build true
		/// makes that scene's objects.</summary>
		public static Func<string, bool, bool> SceneBuilder;
		public static string PendingScene { get; internal set; }
		public static bool QuitRequested { get; internal set; }

		internal static IEnumerable<GameObject> SceneObjects() { return allObjects.ToArray().Where(g => !g.destroyed); }
		public static IEnumerable<GameObject> Objects { get { return SceneObjects(); } }

		/// <summary>Objects made between BeginLoad and EndLoad get Awake/OnEnable only at EndLoad,
		/// once the builder has set their fields, as Unity does after deserialising a scene.</summary>
		public static void BeginLoad() { loading = true; }
		public static void EndLoad() {
			loading = false;
			MonoBehaviour[] list = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour mb in list)
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) mb.Activate();
		}

		/// <summary>Loads a scene now: destroys all but the kept objects and builds the new one.</summary>
		public static void LoadScene(string name) {
			if (SceneBuilder == null || !SceneBuilder(name, false)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) Object.DestroyNow(go);
			SceneManagement.SceneManager.active = new SceneManagement.Scene(name);
			Time.levelLoadTime = Time.time;
			BeginLoad();
			SceneBuilder(name, true);
			EndLoad();
		}

		public static void Reset() {
			foreach (GameObject go in allObjects.ToList()) Object.DestroyNow(go);
			allObjects.Clear(); destroyQueue.Clear(); pendingAwake.Clear(); coroutines.Clear(); invokes.Clear();
			Time.Reset(); fixedClock = 0f; PendingScene = null; QuitRequested = false; loading = false;
			Input.Reset();
			Physics.Reset();
			SceneManagement.SceneManager.active = new SceneManagement.Scene("");
		}

		static IEnumerable<MonoBehaviour> Live() {
			foreach (GameObject go in SceneObjects().ToList())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) {
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && !mb.destroyed && mb.enabled && mb.awoken && go.activeInHierarchy) yield return mb;
					}
		}

		static void RunStarts() {
			foreach (MonoBehaviour mb in Live().ToList())
				if (!mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) { mb.started = true; mb.Call("Start"); }
		}

		/// <summary>One frame of the player.</summary>
		public static void Frame() {
			// The host's input came in the frame before, as a player's would in its Update: that frame's end comes first.
			Resume(typeof(WaitForEndOfFrame));
			RunStarts();
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.unscaledDeltaTime = FrameTime;
			Time.time += Time.deltaTime;
			// Real time is simulated too: it grows by 1/60 s a frame, unscaled, whatever the wall
			// clock does, unlike Unity's.
			Time.realtimeSinceStartup += FrameTime;
			Time.inFixedStep = true;
			while (fixedClock + Time.fixedDeltaTime <= Time.time) {
				fixedClock += Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in Live().ToList()) if (mb.started && !mb.destroyed) mb.Call("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Resume(typeof(WaitForFixedUpdate));
			}
			Time.inFixedStep = false;
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Live().ToList()) if (mb.started && !mb.destroyed && mb.enabled) mb.Call("Update");
			RunInvokes();
			Resume(null);
			foreach (GameObject go in SceneObjects().Where(g => g.activeInHierarchy).ToList())
				foreach (Animation a in go.GetComponents<Animation>()) if (a.enabled) a.Tick();
			foreach (MonoBehaviour mb in Live().ToList()) if (mb.started && !mb.destroyed && mb.enabled) mb.Call("LateUpdate");
			Resume(typeof(WaitForEndOfFrame));
			Input.EndFrame();
			foreach (Object o in destroyQueue.ToList()) Object.DestroyNow(o);
			destroyQueue.Clear();
			if (PendingScene != null) {
				string name = PendingScene;
				PendingScene = null;
				LoadScene(name);
			}
		}

		static void RunInvokes() {
			foreach (Invocation i in invokes.Where(x => x.at <= Time.time).ToList()) {
				invokes.Remove(i);
				if (i.target && i.target.gameObject.activeInHierarchy) i.target.Call(i.method);
			}
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		// Resumes the coroutines whose wait is of the given kind (null: next frame or seconds).
		static void Resume(Type kind) {
			foreach (Coroutine co in coroutines.ToList()) {
				if (co.done) continue;
				object w = co.waitingOn;
				bool ready;
				if (kind == null) {
					Coroutine inner = w as Coroutine;
					ready = w == null || (w is WaitForSeconds && Time.time >= co.resumeAt) || (inner != null && inner.done);
				} else ready = w != null && w.GetType() == kind;
				if (ready) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void Step(Coroutine co) {
			while (!co.done) {
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (!more) {
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; return; }
					continue;
				}
				object cur = top.Current;
				IEnumerator nested = cur as IEnumerator;
				if (nested != null) { co.stack.Push(nested); continue; }
				co.waitingOn = cur is YieldInstruction ? cur : null;
				WaitForSeconds ws = cur as WaitForSeconds;
				if (ws != null) co.resumeAt = Time.time + ws.seconds;
				return;
			}
		}

		internal static void Stop(MonoBehaviour owner, string methodName) {
			foreach (Coroutine co in coroutines) if (co.owner == owner && co.methodName == methodName) co.done = true;
		}
		internal static void Stop(MonoBehaviour owner, IEnumerator routine) {
			foreach (Coroutine co in coroutines) if (co.owner == owner && co.stack.Contains(routine)) co.done = true;
		}
		internal static void StopCoroutinesOf(MonoBehaviour owner) {
			foreach (Coroutine co in coroutines) if (co.owner == owner) co.done = true;
		}
		internal static void StopCoroutinesOf(GameObject go) {
			foreach (Coroutine co in coroutines) if (co.owner && co.owner.transform.IsChildOf(go.transform)) co.done = true;
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		internal static float scaledDelta, unscaled, levelLoadTime;
		internal static bool inFixedStep;
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } internal set { scaledDelta = value; } }
		public static float unscaledDeltaTime { get { return unscaled; } internal set { unscaled = value; } }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		internal static void Reset() {
			timeScale = 1f; fixedDeltaTime = 0.02f; scaledDelta = 0f; unscaled = 0f; levelLoadTime = 0f;
			time = 0f; realtimeSinceStartup = 0f; inFixedStep = false;
		}
	}

	public enum LogType { Log, Warning, Error, Exception }

	public static class Debug
	{
		public static event Action<LogType, string> Logged;
		static void Write(LogType type, string text) {
			if (Logged != null) Logged(type, text);
		}
		public static void Log(object message) { Write(LogType.Log, message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Adds an "Error: " prefix that Unity does not add; like every Debug message here, it
		/// reaches only Logged's subscribers, so with none it is never shown.
		/// </summary>
		public static void LogError(object message) { Write(LogType.Error, "Error: " + message); }
		public static void LogException(Exception e) { Write(LogType.Exception, "Exception: " + e); }
		/// <summary>
		/// The Draw calls do nothing here; Unity draws these lines in the scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
		public static void DrawRay(Vector3 a, Vector3 b) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color c, float d) { }
	}
}
