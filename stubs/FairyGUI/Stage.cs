// Stand-in for FairyGUI (UI library): the stage loop on a hidden MonoBehaviour (timers, tweens, transitions, OnUpdate) and touch dispatch.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
	/// <summary>
	/// A hidden MonoBehaviour drives the stage each frame: it resizes the root to the scaled
	/// screen, reads touch input, then steps timers, tweens, transitions and deferred calls, each
	/// guarded so an exception is only logged. Touches are hit-tested against GRoot and turned into
	/// bubbling begin, move, end and click events, along with roll-over and roll-out, dragging or
	/// scrolling.
	/// </summary>
	public class StageEngine : MonoBehaviour
	{
		void Update() { Stage.Update(this); }
		void OnDestroy() { Stage.EngineDestroyed(this); }
	}

	// the camera that shows the stage: world (x, -y) of GRoot space to screen pixels; left disabled so Camera.main never picks it
	public static class StageCamera
	{
		static Camera _cam;
		public static Camera main
		{
			get
			{
				if (_cam == null)
				{
					var go = new GameObject("[FairyGUI.StageCamera]");
					UnityEngine.Object.DontDestroyOnLoad(go);
					_cam = go.AddComponent<Camera>();
					_cam.enabled = false;
					_cam.orthographic = true;
				}
				float w = Screen.width / UIContentScaler.scaleFactor, h = Screen.height / UIContentScaler.scaleFactor;
				_cam.orthographicSize = h / 2;
				_cam.transform.position = new Vector3(w / 2, -h / 2, -10);
				return _cam;
			}
		}
	}

	public class Stage
	{
		static StageEngine _engine;
		internal static int frame;
		static List<Action> _later = new List<Action>();
		internal static readonly List<Transition> playing = new List<Transition>();

		internal static void Ensure()
		{
			if ((object)_engine != null && _engine == null) EngineDestroyed(_engine);
			if ((object)_engine != null) return;
			var go = new GameObject("[FairyGUI.Stage]");
			UnityEngine.Object.DontDestroyOnLoad(go);
			_engine = go.AddComponent<StageEngine>();
		}

		// the engine was reset: drop the UI of the last run
		internal static void EngineDestroyed(StageEngine engine)
		{
			if (!ReferenceEquals(engine, _engine)) return;
			_engine = null;
			GRoot.Reset();
			Timers.Reset();
			GTween.Reset();
			playing.Clear();
			_later.Clear();
			_touching = _fromInput = false;
			_rollChain.Clear();
		}

		internal static void CallLater(Action a) { Ensure(); _later.Add(a); }

		internal static void Update(StageEngine engine)
		{
			if (!ReferenceEquals(engine, _engine)) return;
			frame++;
			float dt = Time.deltaTime;
			GRoot root = GRoot.current;
			if (root != null)
			{
				float f = UIContentScaler.scaleFactor;
				if (root.width != Screen.width / f || root.height != Screen.height / f) root.ApplyScreenSize();
				Guard(ReadInput);
			}
			Timers.inst.Update(dt);
			GTween.Update(dt);
			foreach (Transition t in playing.ToArray()) t.Update(dt);
			if (_later.Count > 0)
			{
				var calls = _later;
				_later = new List<Action>();
				foreach (Action a in calls) Guard(a);
			}
			if (root != null) Guard(root.UpdateTree);
		}

		internal static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogError(e.ToString()); }
		}

		// ---- touch ----
		static bool _touching, _fromInput;
		static GObject _target;
		static Vector2 _beginPos, _lastPos;
		static GObject _dragObj;
		static Vector2 _dragStart;
		static ScrollPane _scroll;
		static readonly List<GObject> _rollChain = new List<GObject>();

		static void ReadInput()
		{
			if (Input.touchCount > 0)
			{
				Touch t = Input.GetTouch(0);
				float f = UIContentScaler.scaleFactor;
				var pos = new Vector2(t.position.x / f, (Screen.height - t.position.y) / f);
				// Only the first touch is read and mouse input is ignored, whereas the library's
				// stage also takes the mouse and multiple touches.
				if (t.phase == TouchPhase.Began) { _fromInput = true; TouchBegin(HitTest(pos) ?? GRoot.current, pos); }
				else if (!_fromInput) return;
				else if (t.phase == TouchPhase.Moved) TouchMove(pos);
				else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { _fromInput = false; TouchEnd(pos, null); }
			}
			else if (_fromInput)
			{
				_fromInput = false;
				TouchEnd(_lastPos, null);
			}
		}

		internal static GObject HitTest(Vector2 pos)
		{
			GRoot root = GRoot.current;
			return root?.HitTest(pos);
		}

		static List<GObject> Chain(GObject obj)
		{
			var l = new List<GObject>();
			for (; obj != null; obj = obj.parent) l.Add(obj);
			return l;
		}

		static void RollTo(GObject obj, Vector2 pos)
		{
			List<GObject> now = Chain(obj);
			var evt = new InputEvent { position = pos };
			foreach (GObject o in _rollChain.ToArray())
				if (!now.Contains(o) && !o.isDisposed) o.DispatchEvent("onRollOut", null, evt);
			for (int i = now.Count - 1; i >= 0; i--)
				if (!_rollChain.Contains(now[i])) now[i].DispatchEvent("onRollOver", null, evt);
			_rollChain.Clear();
			_rollChain.AddRange(now);
		}

		internal static void TouchBegin(GObject target, Vector2 pos)
		{
			if (_touching) TouchEnd(_lastPos, null);
			_touching = true;
			_target = target;
			_beginPos = _lastPos = pos;
			_dragObj = null;
			_scroll = null;
			for (GObject o = target; o != null; o = o.parent)
			{
				if (_dragObj == null && o.draggable) { _dragObj = o; _dragStart = o.LocalToGlobal(Vector2.zero); }
				if (_scroll == null && o is GComponent c && c.scrollPane != null) _scroll = c.scrollPane;
			}
			RollTo(target, pos);
			target.BubbleEvent("onTouchBegin", null, new InputEvent { position = pos });
		}

		internal static void TouchMove(Vector2 pos)
		{
			if (!_touching) return;
			Vector2 delta = pos - _lastPos;
			_lastPos = pos;
			RollTo(HitTest(pos) ?? GRoot.current, pos);
			var evt = new InputEvent { position = pos };
			if (!_target.isDisposed) _target.BubbleEvent("onTouchMove", null, evt);
			// Dragging follows the finger from the first move here; the library starts a drag only
			// after UIConfig.touchDragSensitivity pixels.
			if (_dragObj != null && !_dragObj.isDisposed && _dragObj.parent != null)
			{
				Vector2 g = _dragStart + (pos - _beginPos);
				if (_dragObj.dragBounds != null)
				{
					Rect b = _dragObj.dragBounds.Value;
					g.x = Mathf.Max(b.xMin, Mathf.Min(g.x, b.xMax - _dragObj.actualWidth));
					g.y = Mathf.Max(b.yMin, Mathf.Min(g.y, b.yMax - _dragObj.actualHeight));
				}
				Vector2 cur = _dragObj.LocalToGlobal(Vector2.zero);
				GComponent p = _dragObj.parent;
				_dragObj.xy += p.GlobalToLocal(g) - p.GlobalToLocal(cur);
			}
			else if (_scroll != null && _scroll.touchEffect && !_scroll.owner.isDisposed)
				_scroll.SetPos(_scroll.posX - delta.x, _scroll.posY - delta.y, false);
		}

		// hit: the object under the finger at the end (null: found by geometry)
		internal static void TouchEnd(Vector2 pos, GObject hit)
		{
			if (!_touching) return;
			_touching = false;
			GObject target = _target;
			_target = null;
			if (hit == null) hit = HitTest(pos) ?? GRoot.current;
			var evt = new InputEvent { position = pos };
			List<GObject> reached = Chain(hit);
			hit.BubbleEvent("onTouchEnd", null, evt);
			foreach (GObject o in Chain(target))
				if (!reached.Contains(o) && !o.isDisposed) o.DispatchEvent("onTouchEnd", null, evt);
			_scroll?.EndDrag();
			if ((pos - _beginPos).magnitude < 20 && reached.Contains(target) && !target.isDisposed)
				target.BubbleEvent("onClick", null, evt);
			RollTo(null, pos);
		}
	}
}
