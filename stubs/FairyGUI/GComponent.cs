// Stand-in for FairyGUI (UI library): GComponent (children, controllers, transitions, build from a package item), Controller, ScrollPane.
using System;
using System.Collections.Generic;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
	public struct Margin
	{
		public float left, right, top, bottom;
	}

	public class GComponent : GObject
	{
		internal readonly List<GObject> _children = new List<GObject>();
		internal readonly List<Controller> _controllers = new List<Controller>();
		internal readonly List<Transition> _transitions = new List<Transition>();
		Container _container;
		Margin _margin;
		internal bool opaque = true;

		public ScrollPane scrollPane { get; internal set; }
		public Container container => _container ?? (_container = new Container { gOwner = this });
		internal override DisplayObject CreateDisplayObject() { return new Container { gOwner = this }; }
		public Margin margin { get { return _margin; } set { _margin = value; } }
		internal Vector2 scrollOffset => scrollPane != null ? new Vector2(scrollPane.posX, scrollPane.posY) : Vector2.zero;

		public int numChildren => _children.Count;
		internal List<Controller> controllers => _controllers;

		public GObject AddChild(GObject child) { return AddChildAt(child, _children.Count); }
		public GObject AddChildAt(GObject child, int index)
		{
			if (child == null) throw new ArgumentNullException(nameof(child));
			if (child._parent == this)
			{
				SetChildIndex(child, index);
				return child;
			}
			child.RemoveFromParent();
			if (index < 0 || index > _children.Count) throw new ArgumentOutOfRangeException("Invalid child index: " + index);
			_children.Insert(index, child);
			child._parent = this;
			OnChildAdded(child);
			child.UpdateStage();
			OnChildBoundsChanged(child);
			return child;
		}

		public GObject RemoveChild(GObject child) { return RemoveChild(child, false); }
		public GObject RemoveChild(GObject child, bool dispose)
		{
			int i = _children.IndexOf(child);
			if (i != -1) RemoveChildAt(i, dispose);
			return child;
		}
		internal GObject RemoveChildAt(int index, bool dispose = false)
		{
			if (index < 0 || index >= _children.Count) throw new ArgumentOutOfRangeException("Invalid child index: " + index);
			GObject child = _children[index];
			_children.RemoveAt(index);
			child._parent = null;
			OnChildRemoved(child);
			child.UpdateStage();
			OnChildBoundsChanged(null);
			if (dispose) child.Dispose();
			return child;
		}

		public GObject GetChildAt(int index)
		{
			if (index < 0 || index >= _children.Count) throw new ArgumentOutOfRangeException("Invalid child index: " + index);
			return _children[index];
		}
		public GObject GetChild(string name)
		{
			foreach (GObject c in _children) if (c.name == name) return c;
			return null;
		}
		public GObject[] GetChildren() { return _children.ToArray(); }
		public int GetChildIndex(GObject child) { return _children.IndexOf(child); }
		public void SetChildIndex(GObject child, int index)
		{
			int old = _children.IndexOf(child);
			if (old == -1) throw new ArgumentException("Not a child of this container");
			_children.RemoveAt(old);
			index = Math.Max(0, Math.Min(index, _children.Count));
			_children.Insert(index, child);
			OnChildBoundsChanged(child);
		}

		public Controller GetController(string name)
		{
			foreach (Controller c in _controllers) if (c.name == name) return c;
			return null;
		}
		internal void AddController(Controller controller)
		{
			controller.parent = this;
			_controllers.Add(controller);
		}
		public Transition GetTransition(string name)
		{
			foreach (Transition t in _transitions) if (t.name == name) return t;
			return null;
		}

		internal virtual void OnChildAdded(GObject child) { }
		internal virtual void OnChildRemoved(GObject child) { }
		internal virtual void OnChildBoundsChanged(GObject child) { scrollPane?.Clamp(); }
		internal override void HandleSizeChanged() { scrollPane?.Clamp(); }

		/// <summary>
		/// Does nothing here, whereas FairyGUI's GComponent updates its bounds when they have
		/// changed. The ScrollPane below instead measures the children each time content size is
		/// read.
		/// </summary>
		public void EnsureBoundsCorrect() { }
		public void InvalidateBatchingState(bool childrenChanged) { }

		public bool IsChildInView(GObject child)
		{
			return scrollPane == null || scrollPane.IsChildInView(child);
		}

		public virtual void ConstructFromXML(XML xml) { }

		// builds children, controllers and transitions from packageItem, then ConstructFromXML(null)
		public virtual void ConstructFromResource()
		{
			if (packageItem != null) packageItem.owner.BuildComponent(this, packageItem);
			ConstructExtension();
			ConstructFromXML(null);
		}
		internal virtual void ConstructExtension() { }

		protected virtual void OnUpdate() { }
		internal void UpdateTree()
		{
			OnUpdate();
			for (int i = 0; i < _children.Count; i++)
				if (_children[i]._visible && _children[i] is GComponent com) com.UpdateTree();
		}

		internal override GObject HitTest(Vector2 global)
		{
			if (!_visible || !_touchable) return null;
			for (int i = _children.Count - 1; i >= 0; i--)
			{
				GObject hit = _children[i].HitTest(global);
				if (hit != null) return hit;
			}
			return opaque ? base.HitTest(global) : null;
		}

		public override void Dispose()
		{
			if (_disposed) return;
			foreach (Transition t in _transitions) t.Stop(false, false);
			base.Dispose();
			for (int i = _children.Count - 1; i >= 0; i--)
			{
				GObject c = _children[i];
				_children.RemoveAt(i);
				c._parent = null;
				c.Dispose();
			}
		}
	}

	public class Controller : EventDispatcher
	{
		public string name;
		public GComponent parent;
		internal int _pageCount;
		int _selectedIndex;
		int _previousIndex = -1;
		EventListener _onChanged;
		internal List<Action> _gears;	// children shown on some pages only (gearDisplay)

		internal Controller(string name, int pageCount)
		{
			this.name = name;
			_pageCount = pageCount;
			_selectedIndex = pageCount > 0 ? 0 : -1;
		}

		public EventListener onChanged => GetListener(ref _onChanged, "onChanged");
		public int pageCount => _pageCount;
		public int previsousIndex => _previousIndex;

		public int selectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				if (_selectedIndex == value) return;
				Select(value);
				DispatchEvent("onChanged", null);
			}
		}
		public void SetSelectedIndex(int value)
		{
			if (_selectedIndex != value) Select(value);
		}
		void Select(int value)
		{
			if (value > _pageCount - 1) throw new IndexOutOfRangeException("" + value);
			_previousIndex = _selectedIndex;
			_selectedIndex = value;
			if (_gears != null) foreach (Action gear in _gears) gear();
		}
	}

	public class ScrollPane : EventDispatcher
	{
		readonly GComponent _owner;
		float _posX, _posY;
		bool _scrolled;
		EventListener _onScroll, _onScrollEnd;

		public bool touchEffect = true;
		public bool bouncebackEffect = true;
		public bool inertiaDisabled;
		public bool snapToItem;

		internal ScrollPane(GComponent owner) { _owner = owner; }

		internal GComponent owner => _owner;
		public EventListener onScroll => GetListener(ref _onScroll, "onScroll");
		public EventListener onScrollEnd => GetListener(ref _onScrollEnd, "onScrollEnd");

		internal float viewWidth => Math.Max(0, _owner.width - _owner.margin.left - _owner.margin.right);
		public float viewHeight => Math.Max(0, _owner.height - _owner.margin.top - _owner.margin.bottom);
		internal float contentWidth
		{
			get
			{
				float w = 0;
				foreach (GObject c in _owner._children) if (c._visible) w = Math.Max(w, c.x + c.actualWidth);
				return w;
			}
		}
		public float contentHeight
		{
			get
			{
				float h = 0;
				foreach (GObject c in _owner._children) if (c._visible) h = Math.Max(h, c.y + c.actualHeight);
				return h;
			}
		}
		float maxX => Math.Max(0, contentWidth - viewWidth);
		float maxY => Math.Max(0, contentHeight - viewHeight);

		public float posX { get { return _posX; } set { SetPos(value, _posY, false); } }
		public float posY { get { return _posY; } set { SetPos(_posX, value, false); } }

		internal void SetPos(float px, float py, bool ani)
		{
			px = Mathf.Clamp(px, 0, maxX);
			py = Mathf.Clamp(py, 0, maxY);
			if (px == _posX && py == _posY) return;
			_posX = px; _posY = py;
			DispatchEvent("onScroll", null);
			// With ani, the position jumps at once and onScrollEnd follows on a later CallLater,
			// whereas FairyGUI's ScrollPane tweens to the position first.
			if (ani) Stage.CallLater(() => DispatchEvent("onScrollEnd", null));
			else _scrolled = true;
		}
		internal void Clamp()
		{
			float px = Mathf.Clamp(_posX, 0, maxX), py = Mathf.Clamp(_posY, 0, maxY);
			if (px != _posX || py != _posY) { _posX = px; _posY = py; DispatchEvent("onScroll", null); }
		}
		// a touch scroll ended
		internal void EndDrag()
		{
			if (!_scrolled) return;
			_scrolled = false;
			DispatchEvent("onScrollEnd", null);
		}

		internal void ScrollToView(GObject obj, bool ani, bool setFirst)
		{
			float px = _posX, py = _posY;
			if (setFirst) { px = maxX > 0 ? obj.x : 0; py = maxY > 0 ? obj.y : 0; }
			else
			{
				if (obj.y < py) py = obj.y;
				else if (obj.y + obj.actualHeight > py + viewHeight) py = obj.y + obj.actualHeight - viewHeight;
				if (obj.x < px) px = obj.x;
				else if (obj.x + obj.actualWidth > px + viewWidth) px = obj.x + obj.actualWidth - viewWidth;
			}
			_scrolled = false;
			SetPos(px, py, ani);
			if (!ani) _scrolled = false;
		}

		internal bool IsChildInView(GObject obj)
		{
			return obj.x + obj.actualWidth > _posX && obj.x < _posX + viewWidth
				&& obj.y + obj.actualHeight > _posY && obj.y < _posY + viewHeight;
		}
	}
}
