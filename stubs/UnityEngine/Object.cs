// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): components, hierarchy, activation and the script messages, as the
// frame loop in EngineLoop.cs drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string objName = "";
		internal bool destroyed;
		public virtual string name { get { return objName; } set { objName = value; } }
		internal Object Copy() { return (Object)MemberwiseClone(); }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) {
			if (IsNull(obj)) return;
			EngineLoop.destroyQueue.Add(obj);
		}
		public static void DestroyImmediate(Object obj) { DestroyNow(obj); }
		internal static void DestroyNow(Object obj) {
			if (IsNull(obj)) return;
			GameObject go = obj as GameObject;
			if (go != null) { go.DestroyHierarchy(); return; }
			Component c = obj as Component;
			if (c != null) {
				c.Detach();
				return;
			}
			obj.destroyed = true;
		}
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static Object Instantiate(Object original) {
			GameObject go = original as GameObject;
			if (go != null) return go.Clone(null);
			Component c = original as Component;
			if (c != null) return c.gameObject.Clone(null).GetComponent(c.GetType());
			Object copy = original.Copy();
			copy.name = original.name + "(Clone)";
			return copy;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in EngineLoop.SceneObjects())
				if (go.activeInHierarchy) {
					Component c = go.GetComponent(type);
					if (c != null) return c;
				}
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool selfActive = true;
		internal bool keepOnLoad, isAsset;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene) {
			this.name = name;
			isAsset = !inScene;
			transform = new Transform();
			transform.AttachTo(this);
			components.Add(transform);
			if (inScene) EngineLoop.allObjects.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy {
			get { return selfActive && !destroyed && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (selfActive == value) return;
			bool was = activeInHierarchy;
			selfActive = value;
			bool now = activeInHierarchy;
			if (was != now) ActivationChanged(now);
		}
		void ActivationChanged(bool now) {
			if (!now) EngineLoop.StopCoroutinesOf(this);
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (now) mb.Activate();
				else if (mb.enabled && mb.awoken) mb.Call("OnDisable");
			}
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.selfActive) child.gameObject.ActivationChanged(now);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.AttachTo(this);
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy) {
				// While loading, Awake and OnEnable wait in pendingAwake. Unity's AddComponent
				// runs Awake on the new script at once, before it returns.
				if (EngineLoop.loading) EngineLoop.pendingAwake.Add(mb);
				else mb.Activate();
			}
			return c;
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) {
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}
		void CollectInChildren<T>(List<T> list, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in transform.children) child.gameObject.CollectInChildren(list, includeInactive);
		}
		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public static GameObject Find(string name) {
			// Leading slashes are trimmed off, so "/A/B" matches a B under any A here. In Unity, a
			// leading slash requires A to be a root object.
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in EngineLoop.SceneObjects()) {
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				bool fits = true;
				for (int i = path.Length - 2; i >= 0 && fits; i--) {
					t = t.parent;
					fits = t != null && t.name == path[i];
				}
				if (fits) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined just gives an empty array here, and FindWithTag gives null.
		/// Unity throws a UnityException for a tag missing from the tag manager.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return EngineLoop.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options) {
			if (!Deliver(method, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		public void SendMessageUpwards(string method) { SendMessageUpwards(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string method, SendMessageOptions options) { SendMessageUpwards(method, null, options); }
		public void SendMessageUpwards(string method, object value, SendMessageOptions options) {
			bool any = false;
			for (Transform t = transform; t != null; t = t.parent) any |= t.gameObject.Deliver(method, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		internal bool Deliver(string method, object value) {
			if (!activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && mb.Call(method, value)) any = true;
			}
			return any;
		}

		internal void DestroyHierarchy() {
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyHierarchy();
			if (activeInHierarchy) EngineLoop.StopCoroutinesOf(this);
			foreach (Component c in components.ToArray()) c.Detach();
			transform.SetParent(null);
			destroyed = true;
			EngineLoop.allObjects.Remove(this);
		}

		internal GameObject Clone(Transform parent) {
			// A cloned scene object keeps its own name here. Unity's Instantiate appends "(Clone)"
			// to the root of every copy, whether the original is a scene object or an asset.
			GameObject copy = new GameObject(isAsset && parent == null ? name + "(Clone)" : name, true);
			copy.tag = tag; copy.layer = layer; copy.selfActive = selfActive;
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
			foreach (Component c in components) {
				if (c is Transform) continue;
				// MemberwiseClone makes a shallow copy, so lists, arrays and other reference
				// fields stay shared with the original. Fields that point at objects inside the
				// copied hierarchy still point at the originals. Unity's Instantiate gives
				// serialized lists and arrays their own copies and remaps such references to the
				// clones.
				Component cc = (Component)c.Copy();
				cc.ResetFor(copy);
				copy.components.Add(cc);
				if (cc is MonoBehaviour && copy.activeInHierarchy) ((MonoBehaviour)cc).Activate();
			}
			return copy;
		}
	}

	public class Component : Object
	{
		GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		internal void AttachTo(GameObject go) { owner = go; }
		internal virtual void ResetFor(GameObject go) { owner = go; destroyed = false; }
		internal virtual void Detach() {
			if (destroyed) return;
			MonoBehaviour mb = this as MonoBehaviour;
			if (mb != null) {
				EngineLoop.StopCoroutinesOf(mb);
				if (mb.awoken && mb.enabled && owner.activeInHierarchy) mb.Call("OnDisable");
				if (mb.awoken) mb.Call("OnDestroy");
			}
			destroyed = true;
			owner.components.Remove(this);
		}
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
		public void SendMessage(string method) { owner.SendMessage(method); }
		public void SendMessage(string method, object value) { owner.SendMessage(method, value); }
		public void SendMessage(string method, SendMessageOptions options) { owner.SendMessage(method, options); }
		public void SendMessage(string method, object value, SendMessageOptions options) { owner.SendMessage(method, value, options); }
		public void SendMessageUpwards(string method) { owner.SendMessageUpwards(method); }
		public void SendMessageUpwards(string method, SendMessageOptions options) { owner.SendMessageUpwards(method, options); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && gameObject.activeInHierarchy) mb.Call(value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override void ResetFor(GameObject go) { base.ResetFor(go); awoken = false; started = false; }

		internal void Activate() {
			if (!awoken) { awoken = true; Call("Awake"); }
			if (enabled && !destroyed && gameObject.activeInHierarchy) Call("OnEnable");
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static MethodInfo Find(Type type, string method) {
			string key = type.FullName + ":" + method;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == method && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methods[key] = m;
			return m;
		}
		// Runs a script message if this script has it; exceptions are logged, as Unity does.
		internal bool Call(string method, object arg = null) {
			MethodInfo m = Find(GetType(), method);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			try {
				object result = m.Invoke(this, ps.Length == 0 ? null : new object[] { Convert(arg, ps[0].ParameterType) });
				IEnumerator routine = result as IEnumerator;
				if (routine != null) EngineLoop.Start(this, routine, method);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}
		static object Convert(object arg, Type type) {
			if (arg == null || type.IsInstanceOfType(arg)) return arg;
			if (arg is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) return System.Convert.ChangeType(arg, type);
			return arg;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = Find(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { Convert(value, m.GetParameters()[0].ParameterType) };
			return EngineLoop.Start(this, (IEnumerator)m.Invoke(this, args), methodName);
		}
		public void StopCoroutine(string methodName) { EngineLoop.Stop(this, methodName); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(IEnumerator routine) { EngineLoop.Stop(this, routine); }
		public void StopAllCoroutines() { EngineLoop.StopCoroutinesOf(this); }

		public void Invoke(string methodName, float time) { EngineLoop.invokes.Add(new EngineLoop.Invocation { target = this, method = methodName, at = Time.time + time }); }
		public void CancelInvoke() { EngineLoop.invokes.RemoveAll(i => i.target == this); }
		public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	[AttributeUsage(AttributeTargets.All)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.All)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.All)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tip) { } }
	[AttributeUsage(AttributeTargets.All)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.All)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.All)] public class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// These attributes do nothing here. AddComponent never reads RequireComponent, so the required
	/// component is not added alongside, as Unity would add it.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.All)] public class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.All)] public class AddComponentMenu : Attribute { public AddComponentMenu(string name) { } }
}
