// Stand-in for DOTween (DG.Tweening): DOTween.To, the Transform shortcuts and the settings/kill extensions used.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public class DOTween
	{
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			float start = 0f;
			return TweenLoop.Add(new Tweener(null, duration, () => start = getter(), t => setter(start + (endValue - start) * t)));
		}

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			int start = 0;
			return TweenLoop.Add(new Tweener(null, duration, () => start = getter(), t => setter((int)Math.Round(start + (endValue - start) * t))));
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			return TweenLoop.Add(new Tweener(target, duration, () => start = target.localPosition,
				t => target.localPosition = new Vector3(start.x + (endValue.x - start.x) * t, start.y + (endValue.y - start.y) * t, start.z + (endValue.z - start.z) * t)));
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			float start = 0f;
			return TweenLoop.Add(new Tweener(target, duration, () => start = target.localPosition.x, t =>
			{
				Vector3 p = target.localPosition;
				p.x = start + (endValue - start) * t;
				if (snapping) p.x = (float)Math.Round(p.x);
				target.localPosition = p;
			}));
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			float start = 0f;
			return TweenLoop.Add(new Tweener(target, duration, () => start = target.position.x, t =>
			{
				Vector3 p = target.position;
				p.x = start + (endValue - start) * t;
				target.position = p;
			}));
		}

		// Shortest way round on each axis, as the default rotate mode does.
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.zero, change = Vector3.zero;
			return TweenLoop.Add(new Tweener(target, duration, () =>
			{
				start = target.localEulerAngles;
				change = new Vector3(Shortest(endValue.x - start.x), Shortest(endValue.y - start.y), Shortest(endValue.z - start.z));
			}, t => target.localEulerAngles = new Vector3(start.x + change.x * t, start.y + change.y * t, start.z + change.z * t)));
		}

		static float Shortest(float d)
		{
			d %= 360f;
			if (d > 180f) d -= 360f;
			else if (d <= -180f) d += 360f;
			return d;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t.killed) return;
			if (complete) t.Complete();
			t.killed = true;
		}
	}

	// The hidden object DOTween keeps alive across scenes; it moves every tween on each frame.
	internal class TweenLoop : MonoBehaviour
	{
		static TweenLoop _inst;
		static readonly List<Tween> _tweens = new List<Tween>();
		float _lastTime;

		internal static Tweener Add(Tweener t)
		{
			if (_inst == null)
			{
				_tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_inst = go.AddComponent<TweenLoop>();
				_inst._lastTime = Time.time;
			}
			_tweens.Add(t);
			return t;
		}

		void Update()
		{
			float dt = Time.time - _lastTime;
			_lastTime = Time.time;
			foreach (Tween t in _tweens.ToArray())
			{
				if (t.killed) continue;
				if (t.target is UnityEngine.Object o && o == null) { t.killed = true; continue; }
				try { t.Step(dt); }
				catch (Exception e) { t.killed = true; Debug.LogWarning("DOTween: a tween callback threw and the tween was killed: " + e); }
			}
			_tweens.RemoveAll(t => t.killed);
		}

		void OnDestroy()
		{
			if (_inst == this) { _inst = null; _tweens.Clear(); }
		}
	}
}
