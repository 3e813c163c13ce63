// Stand-in for FairyGUI (UI library): swipe and pinch gestures fed by the touches on their host.
using UnityEngine;

namespace FairyGUI
{
	/// <summary>
	/// Swipe tracking hooks the host's touch events and turns each move into a delta from the last
	/// position and a per-second velocity; the pinch class hooks nothing.
	/// </summary>
	public class SwipeGesture : EventDispatcher
	{
		readonly GObject host;
		public Vector2 delta;
		public Vector2 velocity;
		Vector2 _position;
		EventListener _onBegin, _onMove, _onEnd;
		float _lastMoveTime;

		public EventListener onBegin => GetListener(ref _onBegin, "onSwipeBegin");
		public EventListener onMove => GetListener(ref _onMove, "onSwipeMove");
		public EventListener onEnd => GetListener(ref _onEnd, "onSwipeEnd");

		public SwipeGesture(GObject host)
		{
			this.host = host;
			host.onTouchBegin.Add(TouchBegin);
			host.onTouchMove.Add(TouchMove);
			host.onTouchEnd.Add(TouchEnd);
		}

		public void Dispose()
		{
			host.onTouchBegin.Remove(TouchBegin);
			host.onTouchMove.Remove(TouchMove);
			host.onTouchEnd.Remove(TouchEnd);
		}

		bool _active;

		void TouchBegin(EventContext context)
		{
			_active = true;
			_position = context.inputEvent.position;
			delta = velocity = Vector2.zero;
			_lastMoveTime = Time.time;
			DispatchEvent("onSwipeBegin", null, context.inputEvent);
		}

		void TouchMove(EventContext context)
		{
			if (!_active) return;
			delta = context.inputEvent.position - _position;
			_position = context.inputEvent.position;
			float dt = Time.time - _lastMoveTime;
			_lastMoveTime = Time.time;
			velocity = delta / (dt > 0 ? dt : 1 / 60f);
			DispatchEvent("onSwipeMove", null, context.inputEvent);
		}

		void TouchEnd(EventContext context)
		{
			if (!_active) return;
			_active = false;
			delta = context.inputEvent.position - _position;
			DispatchEvent("onSwipeEnd", null, context.inputEvent);
		}
	}

	// two-finger pinch: with the single touch of the host it never starts
	public class PinchGesture : EventDispatcher
	{
		public float delta;
		EventListener _onBegin, _onAction, _onEnd;

		public EventListener onBegin => GetListener(ref _onBegin, "onPinchBegin");
		public EventListener onAction => GetListener(ref _onAction, "onPinch");
		public EventListener onEnd => GetListener(ref _onEnd, "onPinchEnd");

		public PinchGesture(GObject host) { }
		public void Dispose() { }
	}
}
