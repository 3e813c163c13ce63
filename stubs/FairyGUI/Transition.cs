// Stand-in for FairyGUI (UI library): Transition (no tweening: a play completes on a later frame, sets its end values and calls back; labels checked).
using System;
using System.Collections.Generic;

namespace FairyGUI
{
	public delegate void PlayCompleteCallback();
	public delegate void TransitionHook();

	public class Transition
	{
		public string name;
		readonly GComponent _owner;
		readonly HashSet<string> _labels;
		readonly Dictionary<string, TransitionHook> _hooks = new Dictionary<string, TransitionHook>();
		bool _playing;
		int _times, _startFrame;
		float _delay, _elapsed;
		PlayCompleteCallback _onComplete;
		// end values of the last keyframes: child name, "x" or "y", value
		internal readonly List<(string target, string prop, float value)> ends = new List<(string, string, float)>();

		internal Transition(GComponent owner, string name, string[] labels)
		{
			_owner = owner;
			this.name = name;
			_labels = new HashSet<string>(labels);
		}

		public bool playing => _playing;

		public void Play() { Play(1, 0, null); }
		public void Play(PlayCompleteCallback onComplete) { Play(1, 0, onComplete); }
		public void Play(int times, float delay, PlayCompleteCallback onComplete)
		{
			Stop(true, true);
			Stage.Ensure();
			_playing = true;
			_times = times == 0 ? 1 : times;
			_delay = delay;
			_elapsed = 0;
			_startFrame = Stage.frame;
			_onComplete = onComplete;
			Stage.playing.Add(this);
		}

		public void Stop() { Stop(true, false); }
		public void Stop(bool setToComplete, bool processCallback)
		{
			if (!_playing) return;
			_playing = false;
			Stage.playing.Remove(this);
			if (setToComplete) SetEnds();
			PlayCompleteCallback cb = _onComplete;
			_onComplete = null;
			if (processCallback) cb?.Invoke();
		}

		void CheckLabel(string label)
		{
			if (!_labels.Contains(label)) throw new Exception("label not exists");
		}
		// no keyframes to change: the label must exist, as in FairyGUI
		public void SetValue(string label, params object[] aParams) { CheckLabel(label); }
		public void SetHook(string label, TransitionHook callback)
		{
			CheckLabel(label);
			_hooks[label] = callback;
		}

		void SetEnds()
		{
			foreach (var (target, prop, value) in ends)
			{
				GObject obj = _owner.GetChild(target);
				if (obj == null) continue;
				if (prop == "x") obj.x = value; else obj.y = value;
			}
		}

		internal void Update(float dt)
		{
			if (_owner.isDisposed) { Stop(false, false); return; }
			_elapsed += dt;
			if (_times < 0 || Stage.frame <= _startFrame || _elapsed < _delay - 0.0001f) return;
			_playing = false;
			Stage.playing.Remove(this);
			SetEnds();
			// Each hook runs here, all at once when the play ends, whatever the time of its label;
			// FairyGUI calls a hook when the play reaches the keyframe that carries its label.
			foreach (TransitionHook h in new List<TransitionHook>(_hooks.Values)) Stage.Guard(() => h());
			PlayCompleteCallback cb = _onComplete;
			_onComplete = null;
			if (cb != null) Stage.Guard(() => cb());
		}
	}
}
