// Stand-in for FairyGUI (UI library): Timers and GTween on the stage loop, EaseType, UIConfig and UIContentScaler.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
	/// <summary>
	/// The stage loop steps timers and tweens with each frame's delta time. A timer fires once its
	/// interval is reached and counts its repeats down, with zero meaning forever, and a tweener
	/// eases value.x and raises its callbacks.
	/// </summary>
	public delegate void TimerCallback(object param);

	public class Timers
	{
		class Item
		{
			public float interval, elapsed;
			public int repeat;
			public TimerCallback callback;
			public object param;
			public bool deleted;
		}

		static Timers _inst;
		readonly List<Item> _items = new List<Item>();

		public static Timers inst
		{
			get
			{
				Stage.Ensure();
				return _inst ?? (_inst = new Timers());
			}
		}
		internal static void Reset() { _inst?._items.Clear(); }

		public void Add(float interval, int repeat, TimerCallback callback) { Add(interval, repeat, callback, null); }
		public void Add(float interval, int repeat, TimerCallback callback, object callbackParam)
		{
			if (callback == null) return;
			Item t = Find(callback) ?? new Item();
			if (t.callback == null) _items.Add(t);
			t.interval = interval;
			t.repeat = repeat;
			t.callback = callback;
			t.param = callbackParam;
			t.elapsed = 0;
		}

		Item Find(TimerCallback callback)
		{
			foreach (Item t in _items) if (!t.deleted && t.callback == callback) return t;
			return null;
		}
		public bool Exists(TimerCallback callback) { return Find(callback) != null; }
		public void Remove(TimerCallback callback)
		{
			Item t = Find(callback);
			if (t == null) return;
			t.deleted = true;
			_items.Remove(t);
		}

		internal void Update(float dt)
		{
			foreach (Item t in _items.ToArray())
			{
				if (t.deleted) continue;
				t.elapsed += dt;
				if (t.elapsed < t.interval - 0.0001f) continue;
				t.elapsed = 0;
				if (t.repeat > 0 && --t.repeat == 0) { t.deleted = true; _items.Remove(t); }
				Stage.Guard(() => t.callback(t.param));
			}
		}
	}

	/// <summary>
	/// The library's EaseType also has elastic, back, bounce and custom eases, and no tweener here
	/// takes an ease.
	/// </summary>
	public enum EaseType
	{
		Linear, SineIn, SineOut, SineInOut, QuadIn, QuadOut, QuadInOut, CubicIn, CubicOut, CubicInOut,
		QuartIn, QuartOut, QuartInOut, QuintIn, QuintOut, QuintInOut, ExpoIn, ExpoOut, ExpoInOut,
		CircIn, CircOut, CircInOut
	}

	public class TweenValue
	{
		public float x;
	}

	public delegate void GTweenCallback();
	public delegate void GTweenCallback1(GTweener tweener);

	// a float from start to end over the duration, eased QuadOut (FairyGUI's default ease)
	public class GTweener
	{
		readonly float _start, _end, _duration;
		float _elapsed;
		internal bool _killed;
		object _target;
		GTweenCallback _onUpdate, _onComplete;
		GTweenCallback1 _onUpdate1, _onComplete1;

		public readonly TweenValue value = new TweenValue();
		internal object target => _target;

		internal GTweener(float start, float end, float duration)
		{
			_start = start; _end = end; _duration = duration;
			value.x = start;
		}

		public GTweener SetTarget(object v) { _target = v; return this; }
		public GTweener OnUpdate(GTweenCallback cb) { _onUpdate = cb; return this; }
		public GTweener OnUpdate(GTweenCallback1 cb) { _onUpdate1 = cb; return this; }
		public GTweener OnComplete(GTweenCallback cb) { _onComplete = cb; return this; }
		public GTweener OnComplete(GTweenCallback1 cb) { _onComplete1 = cb; return this; }

		public void Kill() { Kill(false); }
		public void Kill(bool complete)
		{
			if (_killed) return;
			_killed = true;
			if (complete)
			{
				_elapsed = _duration;
				Apply();
				Finish();
			}
		}

		void Apply()
		{
			float t = _duration <= 0 ? 1 : Mathf.Clamp01(_elapsed / _duration);
			value.x = _start + (_end - _start) * (1 - (1 - t) * (1 - t));
			_onUpdate?.Invoke();
			_onUpdate1?.Invoke(this);
		}
		void Finish()
		{
			_onComplete?.Invoke();
			_onComplete1?.Invoke(this);
		}

		// true when finished
		internal bool Step(float dt)
		{
			if (_killed) return true;
			_elapsed += dt;
			Apply();
			if (_killed) return true;
			if (_elapsed < _duration) return false;
			_killed = true;
			Finish();
			return true;
		}
	}

	public static class GTween
	{
		static readonly List<GTweener> _tweens = new List<GTweener>();

		public static GTweener To(float startValue, float endValue, float duration)
		{
			Stage.Ensure();
			var t = new GTweener(startValue, endValue, duration);
			_tweens.Add(t);
			return t;
		}

		internal static void Kill(object target)
		{
			foreach (GTweener t in _tweens.ToArray()) if (t.target == target) t.Kill(false);
		}

		internal static void Reset() { _tweens.Clear(); }
		internal static void Update(float dt)
		{
			foreach (GTweener t in _tweens.ToArray())
			{
				bool done = true;
				Stage.Guard(() => done = t.Step(dt));
				if (done) _tweens.Remove(t);
			}
		}
	}

	public static class UIConfig
	{
		public static int touchDragSensitivity = 10;
		public static int touchScrollSensitivity = 20;
	}

	/// <summary>
	/// This is a fixed 1 unless assigned; the library's scaler component works it out from the
	/// screen and design resolution.
	/// </summary>
	public static class UIContentScaler
	{
		public static float scaleFactor = 1;
	}
}
