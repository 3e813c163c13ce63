// Stand-in for FairyGUI (UI library): event dispatchers, listeners, contexts and bubbling.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
	public delegate void EventCallback0();
	public delegate void EventCallback1(EventContext context);

	public class InputEvent
	{
		public Vector2 position;
	}

	public class EventContext
	{
		public EventDispatcher sender { get; internal set; }
		public object initiator { get; internal set; }
		public InputEvent inputEvent { get; internal set; }
		public string type;
		public object data;
		internal bool _stopsPropagation;

		public void StopPropagation() { _stopsPropagation = true; }
	}

	public class EventListener
	{
		readonly EventDispatcher _owner;
		readonly string _type;
		readonly List<Delegate> _callbacks = new List<Delegate>();

		public EventListener(EventDispatcher owner, string type)
		{
			_owner = owner;
			_type = type;
			owner?.RegisterListener(this);
		}

		public string type => _type;

		public void Add(EventCallback1 callback) { if (callback != null && !_callbacks.Contains(callback)) _callbacks.Add(callback); }
		public void Add(EventCallback0 callback) { if (callback != null && !_callbacks.Contains(callback)) _callbacks.Add(callback); }
		public void Remove(EventCallback1 callback) { _callbacks.Remove(callback); }
		public void Remove(EventCallback0 callback) { _callbacks.Remove(callback); }
		public void Clear() { _callbacks.Clear(); }

		public void Call() { Call(null); }
		public void Call(object data)
		{
			Invoke(new EventContext { type = _type, data = data, initiator = _owner });
		}

		internal void Invoke(EventContext context)
		{
			if (_callbacks.Count == 0) return;
			context.sender = _owner;
			foreach (Delegate d in _callbacks.ToArray())
			{
				// A callback removed during this dispatch is skipped here; in FairyGUI, the
				// dispatch already under way still calls it.
				if (!_callbacks.Contains(d)) continue;
				// Callbacks run in the order they were added, whatever their kind; FairyGUI calls
				// every one-argument callback before the no-argument ones.
				if (d is EventCallback1 c1) c1(context);
				else ((EventCallback0)d)();
			}
		}
	}

	public class EventDispatcher
	{
		Dictionary<string, EventListener> _listeners;

		internal void RegisterListener(EventListener listener)
		{
			if (_listeners == null) _listeners = new Dictionary<string, EventListener>();
			_listeners[listener.type] = listener;
		}

		internal EventListener GetListener(ref EventListener field, string type)
		{
			return field ?? (field = new EventListener(this, type));
		}

		EventListener FindListener(string type)
		{
			EventListener l = null;
			_listeners?.TryGetValue(type, out l);
			return l;
		}

		// hook run before the listeners of an event dispatched on this object
		internal virtual void OnEventInternal(string type, EventContext context) { }

		public void DispatchEvent(string type, object data) { DispatchEvent(type, data, null); }

		internal void DispatchEvent(string type, object data, InputEvent evt)
		{
			var context = new EventContext { type = type, data = data, initiator = this, inputEvent = evt, sender = this };
			OnEventInternal(type, context);
			FindListener(type)?.Invoke(context);
		}

		internal virtual EventDispatcher bubbleParent => null;

		// the event goes to this object, then to each parent until one stops it
		internal void BubbleEvent(string type, object data, InputEvent evt)
		{
			var context = new EventContext { type = type, data = data, initiator = this, inputEvent = evt };
			for (EventDispatcher d = this; d != null; d = d.bubbleParent)
			{
				context.sender = d;
				d.OnEventInternal(type, context);
				d.FindListener(type)?.Invoke(context);
				if (context._stopsPropagation) break;
			}
		}
	}
}
