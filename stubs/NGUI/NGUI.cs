// Stand-in for the NGUI widget library: widgets keep their text, alpha, colour and size; buttons
// and toggles run their onClick/onChange delegates when UICamera reports a tap; tweens move their
// targets over the engine's simulated clock and fire onFinished. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	/// <summary>An argument of the method, as the scene binds it: a field of an object.</summary>
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;
		public object value { get { return obj.GetType().GetField(this.field).GetValue(obj); } }
	}

	public delegate void Callback();
	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;
	public Parameter[] parameters = new Parameter[0];
	Callback callback;

	public EventDelegate(Callback call) { callback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public bool Execute() {
		if (callback != null) { callback(); return true; }
		if (target && target.gameObject.activeInHierarchy) {
			System.Reflection.MethodInfo m = Array.Find(target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic),
				x => x.Name == methodName && x.GetParameters().Length == parameters.Length);
			if (m != null) {
				try { m.Invoke(target, Array.ConvertAll(parameters, p => p.value)); } catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
				return true;
			}
		}
		return false;
	}
	bool Same(Callback call) { return callback != null && callback.Equals(call); }
	public static void Execute(List<EventDelegate> list) {
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) {
			if (d.oneShot) list.Remove(d);
			d.Execute();
		}
	}
	public static EventDelegate Add(List<EventDelegate> list, Callback call) { return Add(list, call, false); }
	public static EventDelegate Add(List<EventDelegate> list, Callback call, bool oneShot) {
		foreach (EventDelegate d in list) if (d.Same(call)) return d;
		EventDelegate nd = new EventDelegate(call) { oneShot = oneShot };
		list.Add(nd);
		return nd;
	}
	public static bool Remove(List<EventDelegate> list, Callback call) { return list.RemoveAll(d => d.Same(call)) > 0; }
}

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
	/// <summary>
	/// Does nothing here, unlike NGUI, where it repositions the rectangle against its anchor
	/// targets.
	/// </summary>
	public void UpdateAnchors() { }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100, height = 100;
	public override float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	string labelText = "";
	public string text { get { return labelText; } set { labelText = value ?? ""; } }
	/// <summary>What the label shows: its text, unwrapped.</summary>
	public string processedText { get { return labelText; } }
	/// <summary>
	/// ProcessText and Invalidate do nothing here, unlike NGUI, where processing wraps and fits the
	/// text to the label's size.
	/// </summary>
	public void ProcessText() { }
	public void Invalidate(bool includeChildren) { }
}

public class UISprite : UIWidget { public string spriteName = ""; }
public class UIDrawCall { public Material dynamicMaterial = new Material(); }
public class UITexture : UIWidget { public Texture mainTexture; public UIDrawCall drawCall = new UIDrawCall(); }

public class UIPanel : UIRect
{
	float panelAlpha = 1f;
	public override float alpha { get { return panelAlpha; } set { panelAlpha = value; } }
	public bool widgetsAreStatic;
	public Vector4 baseClipRegion = new Vector4(0, 0, 300, 200);
	public Vector2 clipOffset;
	public void SetRect(float x, float y, float width, float height) { baseClipRegion = new Vector4(x, y, width, height); }
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }
	public Color defaultColor = Color.white, pressed = Color.white, disabledColor = Color.grey;
	public virtual State state { get; set; }
	/// <summary>
	/// The instant argument and the Hover state are ignored and the colour is set at once, unlike
	/// NGUI, which tweens to the state's colour unless instant is true.
	/// </summary>
	public void UpdateColor(bool instant) {
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = state == State.Disabled ? disabledColor : state == State.Pressed ? pressed : defaultColor;
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite = "";
	bool buttonEnabled = true;
	/// <summary>
	/// Only a stored flag is kept, unlike NGUI, whose getter also needs an enabled collider and
	/// whose setter switches that collider on or off.
	/// </summary>
	public bool isEnabled {
		get { return enabled && buttonEnabled; }
		set { buttonEnabled = value; state = value ? State.Normal : State.Disabled; UpdateColor(true); }
	}
	void OnClick() {
		if (!isEnabled) return;
		UIButton previous = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = previous;
	}
}

public class UIButtonScale : MonoBehaviour { public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f); }

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool state;
	public bool value {
		get { return state; }
		set {
			if (state == value) return;
			state = value;
			UIToggle previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}
	void OnClick() { if (enabled) value = !value; }
}

/// <summary>
/// value is a plain field, so setting it fires no onChange, unlike NGUI's slider.
/// </summary>
public class UISlider : MonoBehaviour { public float value; }

public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// Puts the view at local zero and leaves the panel's clip offset as it is, unlike NGUI, which
	/// moves the view to the start of its content through its drag amount.
	/// </summary>
	public void ResetPosition() { transform.localPosition = Vector3.zero; }
	/// <summary>Moves the content by a local amount: the panel's position one way, its clip offset the other.</summary>
	public void MoveRelative(Vector3 relative) {
		transform.localPosition += relative;
		UIPanel panel = GetComponent<UIPanel>();
		panel.clipOffset -= new Vector2(relative.x, relative.y);
	}
}
/// <summary>On a scroll view's item: a drag on the item scrolls the view sideways.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
	/// <summary>
	/// Only the sideways part of the drag moves the view, with no momentum, unlike NGUI, which
	/// hands the drag to the scroll view to move along its own movement setting.
	/// </summary>
	void OnDrag(Vector2 delta) { if (scrollView != null) scrollView.MoveRelative(new Vector3(delta.x, 0f, 0f)); }
}
public class SpringPanel : MonoBehaviour { }

/// <summary>Routes the host's taps to the tapped object as NGUI's event system does.</summary>
public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
	public static Vector2 lastEventPosition;
	/// <summary>The finger of the current event: each new press is a new finger.</summary>
	public static int currentTouchID;
	static int fingers;
	public bool allowMultiTouch = true;

	static Vector2 ScreenPoint(GameObject target) {
		Camera cam = Camera.main;
		return cam == null ? new Vector2(Screen.width / 2, Screen.height / 2) : (Vector2)cam.WorldToScreenPoint(target.transform.position);
	}
	/// <summary>A finger goes down on the object: OnPress(true) reaches its scripts.</summary>
	public static void Press(GameObject target) {
		hoveredObject = target; lastEventPosition = ScreenPoint(target);
		currentTouchID = fingers++;
		dragging = false;
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
	}
	static bool dragging;
	/// <summary>The pressed finger moves by delta: OnDragStart as it starts to move, then OnDrag with each move.</summary>
	public static void Drag(GameObject target, Vector2 delta) {
		lastEventPosition += delta;
		if (!dragging) target.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
		dragging = true;
		target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>The finger lifts: OnPress(false); over the same object that is a click.</summary>
	public static void Release(GameObject target, bool click) {
		hoveredObject = target; lastEventPosition = ScreenPoint(target);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (click) target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
	public static void Tap(GameObject target) { Press(target); Release(target, true); }
}

public class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }
	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	public bool ignoreTimeScale = true;
	public float delay, duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor, direction = 1f, startAt;
	bool begun;

	public float amountPerDelta { get { return duration > 0f ? 1f / duration : 1000f; } }

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	public void Play(bool forward) {
		direction = forward ? 1f : -1f;
		begun = false;
		enabled = true;
	}
	public void ResetToBeginning() {
		begun = false;
		factor = direction < 0f ? 1f : 0f;
		Sample(factor, false);
	}

	// What NGUI's Begin does after setting the ends: play forward from the start, at once if the
	// duration is zero.
	internal void Restart(float duration) {
		direction = 1f; ResetToBeginning(); enabled = true;
		if (duration <= 0f) { Sample(1f, true); enabled = false; }
	}

	void Update() {
		float now = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!begun) { begun = true; startAt = now + delay; }
		if (now < startAt) return;
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		factor += amountPerDelta * delta * direction;
		if (style == Style.Once && (factor >= 1f || factor <= 0f)) {
			factor = Mathf.Clamp01(factor);
			Sample(factor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		} else {
			if (style == Style.Loop && factor > 1f) factor -= 1f;
			if (style == Style.PingPong && (factor > 1f || factor < 0f)) { direction = -direction; factor = Mathf.Clamp01(factor); }
			Sample(factor, false);
		}
	}

	void Sample(float f, bool finished) {
		// The eases here are quadratic and BounceIn and BounceOut come out linear, unlike NGUI,
		// which uses sine-shaped curves and a bounce function.
		float t = method == Method.EaseIn ? f * f : method == Method.EaseOut ? 1f - (1f - f) * (1f - f) :
			method == Method.EaseInOut ? (f < 0.5f ? 2f * f * f : 1f - 2f * (1f - f) * (1f - f)) : f;
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(t) : t, finished);
	}
	protected virtual void OnUpdate(float factor, bool isFinished) { }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha t = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		UIRect r = go.GetComponent<UIRect>();
		t.from = r != null ? r.alpha : 1f; t.to = alpha; t.duration = duration;
		t.Restart(duration);
		return t;
	}
	protected override void OnUpdate(float f, bool done) {
		UIRect r = GetComponent<UIRect>();
		if (r != null) r.alpha = from + (to - from) * f;
	}
}
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f, bool done) { transform.localScale = from + (to - from) * f; }
}
public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f, bool done) { transform.localPosition = from + (to - from) * f; }
}
public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f, bool done) { transform.localRotation = Quaternion.Euler(from + (to - from) * f); }
}
public class TweenTransform : UITweener
{
	public Transform from, to;
	public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to) {
		TweenTransform t = go.GetComponent<TweenTransform>() ?? go.AddComponent<TweenTransform>();
		t.from = from; t.to = to; t.duration = duration;
		t.Restart(duration);
		return t;
	}
	protected override void OnUpdate(float f, bool done) {
		if (to == null) return;
		Transform a = from != null ? from : to;
		transform.position = a.position + (to.position - a.position) * f;
		transform.rotation = Quaternion.Lerp(a.rotation, to.rotation, f);
		transform.localScale = a.localScale + (to.localScale - a.localScale) * f;
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { if (go) go.SetActive(state); }
	public static T FindInParents<T>(GameObject go) where T : Component { return go == null ? null : go.GetComponentInParent<T>(); }
	public static void DestroyImmediate(UnityEngine.Object obj) { UnityEngine.Object.DestroyImmediate(obj); }
}

public static class NGUIText
{
	public static int fontSize = 20;
	/// <summary>Single-line size: a glyph is half the font size wide, a line the font size high.</summary>
	public static Vector2 CalculatePrintedSize(string text) {
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string l in lines) longest = Math.Max(longest, l.Length);
		return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize);
	}
}
