// Stand-in for the DOTween tweening library: the tweens the game starts really move their target
// over the engine's simulated (scaled) clock, with their ease, loops and completion callback.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InExpo, OutExpo, InOutExpo, InOutElastic }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	public class Tween
	{
		internal object target;
		internal float duration, elapsed;
		internal int loops = 1, loopsDone;
		internal Ease ease = Ease.OutQuad;
		internal Action<float> apply;
		internal TweenCallback onComplete;
		internal bool killed;

		// Progress through the ease, 0 to 1.
		internal static float Eased(Ease e, float t) {
			switch (e) {
				case Ease.Linear: return t;
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 2) / 2f;
				case Ease.InExpo: return t == 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
				case Ease.OutExpo: return t == 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
				case Ease.InOutExpo: return t == 0f || t == 1f ? t : t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
				case Ease.InOutElastic: {
					if (t == 0f || t == 1f) return t;
					double c = 2 * Math.PI / 4.5;
					return t < 0.5f ? (float)(-(Math.Pow(2, 20 * t - 10) * Math.Sin((20 * t - 11.125) * c)) / 2)
						: (float)(Math.Pow(2, -20 * t + 10) * Math.Sin((20 * t - 11.125) * c) / 2 + 1);
				}
				default: return 1f - (1f - t) * (1f - t);
			}
		}
		internal void Tick(float dt) {
			elapsed += dt;
			float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
			apply(Eased(ease, t));
			if (t < 1f) return;
			loopsDone++;
			if (loops < 0 || loopsDone < loops) { elapsed = 0f; return; }
			killed = true;
			if (onComplete != null) onComplete();
		}
	}
	public class Tweener : Tween { }

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenDriver driver;
		internal static Tweener Start(object target, float duration, Action<float> apply) {
			if (!driver) {
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<DOTweenDriver>();
			}
			Tweener t = new Tweener { target = target, duration = duration, apply = apply };
			tweens.Add(t);
			return t;
		}
		internal static void Update(float dt) {
			foreach (Tween t in tweens.ToArray()) {
				if (t.killed) continue;
				UnityEngine.Object o = t.target as UnityEngine.Object;
				if (!ReferenceEquals(o, null) && !o) { t.killed = true; continue; }
				t.Tick(dt);
			}
			tweens.RemoveAll(x => x.killed);
		}
		/// <summary>
		/// The complete argument is ignored: matching tweens are only marked killed, so none jumps
		/// to its end or fires its OnComplete, unlike DOTween, which completes them first when it
		/// is true.
		/// </summary>
		public static int Kill(object target, bool complete = false) {
			int n = 0;
			foreach (Tween t in tweens) if (!t.killed && Equals(t.target, target)) { t.killed = true; n++; }
			return n;
		}
		/// <summary>
		/// complete is ignored here too, unlike DOTween.
		/// </summary>
		public static int KillAll(bool complete = false) {
			int n = tweens.Count;
			foreach (Tween t in tweens) t.killed = true;
			tweens.Clear();
			return n;
		}
	}

	/// <summary>Ticks the tweens each frame; lives on a kept object, as DOTween's own does.</summary>
	public class DOTweenDriver : MonoBehaviour
	{
		void Update() { DOTween.Update(Time.deltaTime); }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		static Quaternion To(Quaternion from, Vector3 end, float f) { return Quaternion.Lerp(from, Quaternion.Euler(end), f); }
		/// <summary>
		/// The RotateMode is ignored and the rotation always lerps the short way between
		/// quaternions, unlike DOTween, where FastBeyond360 and the axis-add modes can turn past
		/// 360 degrees.
		/// </summary>
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
			Quaternion from = t.rotation;
			return DOTween.Start(t, duration, f => t.rotation = To(from, endValue, f));
		}
		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
			Quaternion from = t.localRotation;
			return DOTween.Start(t, duration, f => t.localRotation = To(from, endValue, f));
		}
		/// <summary>
		/// snapping is ignored, unlike DOTween, which rounds the position to whole values when it
		/// is true.
		/// </summary>
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) {
			Vector3 from = t.position;
			return DOTween.Start(t, duration, f => t.position = from + (endValue - from) * f);
		}
		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) {
			Vector3 from = t.localPosition;
			return DOTween.Start(t, duration, f => t.localPosition = from + (endValue - from) * f);
		}
		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) {
			float from = t.localPosition.x;
			return DOTween.Start(t, duration, f => { Vector3 p = t.localPosition; p.x = from + (endValue - from) * f; t.localPosition = p; });
		}
		public static Tweener DOFloat(this Material m, float endValue, string property, float duration) {
			float from = m.GetFloat(property);
			return DOTween.Start(m, duration, f => m.SetFloat(property, from + (endValue - from) * f));
		}
		public static int DOKill(this Component c, bool complete = false) { return DOTween.Kill(c, complete); }
		public static int DOKill(this Material m, bool complete = false) { return DOTween.Kill(m, complete); }
	}
}
