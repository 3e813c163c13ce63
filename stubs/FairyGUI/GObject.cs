// Stand-in for FairyGUI (UI library): GObject (geometry as plain numbers, stage membership, relations) and display objects.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
	/// <summary>
	/// Objects keep position, size, scale and pivot as plain numbers; setting position or size
	/// raises change events, tells the parent, and moves or resizes each dependent through its
	/// relations. Coordinates pass up the parent chain to GRoot space, subtracting each parent's
	/// scroll offset, and stage membership spreads down to children. Display objects make a Unity
	/// GameObject only when first asked, and they draw nothing.
	/// </summary>
	public enum RelationType
	{
		Left_Left, Left_Center, Left_Right, Center_Center, Right_Left, Right_Center, Right_Right,
		Top_Top, Top_Middle, Top_Bottom, Middle_Middle, Bottom_Top, Bottom_Middle, Bottom_Bottom,
		Width, Height, Size
	}

	public class GObject : EventDispatcher
	{
		public string name = string.Empty;
		public object data;
		internal PackageItem packageItem;
		public int sortingOrder;
		public Rect? dragBounds;

		internal GComponent _parent;
		internal float _x, _y, _width, _height, _scaleX = 1, _scaleY = 1, _pivotX, _pivotY, _rotation, _alpha = 1;
		internal bool _visible = true, _touchable = true, _grayed, _draggable, _disposed, _onStage;
		DisplayObject _displayObject;
		List<KeyValuePair<GObject, RelationType>> _relations;
		List<GObject> _dependents;

		EventListener _onClick, _onTouchBegin, _onTouchMove, _onTouchEnd, _onRollOver, _onRollOut,
			_onAddedToStage, _onRemovedFromStage, _onClickLink, _onPositionChanged, _onSizeChanged;

		public EventListener onClick => GetListener(ref _onClick, "onClick");
		public EventListener onTouchBegin => GetListener(ref _onTouchBegin, "onTouchBegin");
		public EventListener onTouchMove => GetListener(ref _onTouchMove, "onTouchMove");
		public EventListener onTouchEnd => GetListener(ref _onTouchEnd, "onTouchEnd");
		public EventListener onRollOver => GetListener(ref _onRollOver, "onRollOver");
		public EventListener onRollOut => GetListener(ref _onRollOut, "onRollOut");
		public EventListener onAddedToStage => GetListener(ref _onAddedToStage, "onAddedToStage");
		public EventListener onRemovedFromStage => GetListener(ref _onRemovedFromStage, "onRemovedFromStage");
		public EventListener onClickLink => GetListener(ref _onClickLink, "onClickLink");
		public EventListener onPositionChanged => GetListener(ref _onPositionChanged, "onPositionChanged");
		public EventListener onSizeChanged => GetListener(ref _onSizeChanged, "onSizeChanged");

		internal override EventDispatcher bubbleParent => _parent;

		public GComponent parent => _parent;
		public GRoot root
		{
			get
			{
				GObject p = this;
				while (p._parent != null) p = p._parent;
				return p as GRoot ?? GRoot.inst;
			}
		}
		public bool onStage => _onStage;
		public bool isDisposed => _disposed;

		public DisplayObject displayObject => _displayObject ?? (_displayObject = CreateDisplayObject());
		internal virtual DisplayObject CreateDisplayObject() { return new DisplayObject { gOwner = this }; }

		// ---- geometry ----
		public float x { get { return _x; } set { SetXY(value, _y); } }
		public float y { get { return _y; } set { SetXY(_x, value); } }
		public Vector2 xy { get { return new Vector2(_x, _y); } set { SetXY(value.x, value.y); } }
		public void SetXY(float xv, float yv)
		{
			if (_x == xv && _y == yv) return;
			float dx = xv - _x, dy = yv - _y;
			_x = xv; _y = yv;
			DispatchEvent("onPositionChanged", null);
			if (_dependents != null)
				foreach (GObject d in _dependents.ToArray()) d.ApplyRelations(this, dx, dy, 0, 0);
		}

		public float width { get { return _width; } set { SetSize(value, _height); } }
		public float height { get { return _height; } set { SetSize(_width, value); } }
		public Vector2 size { get { return new Vector2(_width, _height); } set { SetSize(value.x, value.y); } }
		public float actualWidth => _width * Math.Abs(_scaleX);
		public float actualHeight => _height * Math.Abs(_scaleY);
		public void SetSize(float wv, float hv)
		{
			if (wv < 0) wv = 0;
			if (hv < 0) hv = 0;
			if (_width == wv && _height == hv) return;
			float dw = wv - _width, dh = hv - _height;
			_width = wv; _height = hv;
			HandleSizeChanged();
			DispatchEvent("onSizeChanged", null);
			if (_dependents != null)
				foreach (GObject d in _dependents.ToArray()) d.ApplyRelations(this, 0, 0, dw, dh);
			_parent?.OnChildBoundsChanged(this);
		}
		internal virtual void HandleSizeChanged() { }

		/// <summary>
		/// Scale and pivot only enter the geometry sums here, and rotation and alpha are just
		/// stored; the library also applies all four to the display object.
		/// </summary>
		public float scaleX { get { return _scaleX; } set { _scaleX = value; } }
		public float scaleY { get { return _scaleY; } set { _scaleY = value; } }
		public Vector2 scale { get { return new Vector2(_scaleX, _scaleY); } set { SetScale(value.x, value.y); } }
		public void SetScale(float sx, float sy) { _scaleX = sx; _scaleY = sy; }
		public Vector2 pivot { get { return new Vector2(_pivotX, _pivotY); } set { SetPivot(value.x, value.y); } }
		public void SetPivot(float px, float py) { _pivotX = px; _pivotY = py; }
		public float rotation { get { return _rotation; } set { _rotation = value; } }
		public float alpha { get { return _alpha; } set { _alpha = value; } }

		public bool visible
		{
			get { return _visible; }
			set
			{
				if (_visible == value) return;
				_visible = value;
				_displayObject?.SyncActive();
				_parent?.OnChildBoundsChanged(this);
			}
		}
		public bool touchable { get { return _touchable; } set { _touchable = value; } }
		public bool grayed { get { return _grayed; } set { _grayed = value; } }
		public bool enabled { get { return !_grayed && _touchable; } set { _grayed = !value; _touchable = value; } }
		public bool draggable { get { return _draggable; } set { _draggable = value; } }

		public virtual string text { get { return null; } set { } }
		public virtual string icon { get { return null; } set { } }

		// ---- coordinates (global = GRoot space, y down) ----
		internal Vector2 ToParent(Vector2 p)
		{
			float ox = _pivotX * _width, oy = _pivotY * _height;
			var r = new Vector2(_x + ox + (p.x - ox) * _scaleX, _y + oy + (p.y - oy) * _scaleY);
			if (_parent != null) r -= _parent.scrollOffset;
			return r;
		}
		internal Vector2 FromParent(Vector2 p)
		{
			if (_parent != null) p += _parent.scrollOffset;
			float ox = _pivotX * _width, oy = _pivotY * _height;
			return new Vector2((p.x - _x - ox) / (_scaleX == 0 ? 1 : _scaleX) + ox, (p.y - _y - oy) / (_scaleY == 0 ? 1 : _scaleY) + oy);
		}
		public Vector2 LocalToGlobal(Vector2 pt)
		{
			for (GObject o = this; o != null && !(o is GRoot); o = o._parent) pt = o.ToParent(pt);
			return pt;
		}
		public Vector2 GlobalToLocal(Vector2 pt)
		{
			if (this is GRoot) return pt;
			if (_parent != null) pt = _parent.GlobalToLocal(pt);
			return FromParent(pt);
		}
		public Rect TransformRect(Rect rect, GObject targetSpace)
		{
			Vector2 a = LocalToGlobal(rect.min), b = LocalToGlobal(rect.max);
			if (targetSpace != null) { a = targetSpace.GlobalToLocal(a); b = targetSpace.GlobalToLocal(b); }
			return Rect.MinMaxRect(a.x, a.y, b.x, b.y);
		}

		public void Center()
		{
			GComponent r = _parent ?? GRoot.inst;
			SetXY((int)((r.width - _width) / 2), (int)((r.height - _height) / 2));
		}
		public void MakeFullScreen() { SetSize(GRoot.inst.width, GRoot.inst.height); }

		// ---- relations: the owner follows the target's size (and a sibling target's position) ----
		public void AddRelation(GObject target, RelationType relationType)
		{
			if (target == null || target == this) return;
			if (_relations == null) _relations = new List<KeyValuePair<GObject, RelationType>>();
			var item = new KeyValuePair<GObject, RelationType>(target, relationType);
			if (_relations.Contains(item)) return;
			_relations.Add(item);
			if (target._dependents == null) target._dependents = new List<GObject>();
			if (!target._dependents.Contains(this)) target._dependents.Add(this);
		}
		/// <summary>
		/// Only size deltas and, for a sibling target, position deltas move the owner here; the
		/// library's Ext relation types and the percent option of its AddRelation overload have no
		/// counterpart.
		/// </summary>
		internal void ApplyRelations(GObject target, float dx, float dy, float dw, float dh)
		{
			if (_relations == null || _disposed) return;
			bool sibling = target != _parent;
			float nx = _x, ny = _y, nw = _width, nh = _height;
			foreach (var r in _relations)
			{
				if (r.Key != target) continue;
				switch (r.Value)
				{
					case RelationType.Width: nw += dw; break;
					case RelationType.Height: nh += dh; break;
					case RelationType.Size: nw += dw; nh += dh; break;
					case RelationType.Left_Left: case RelationType.Left_Center: case RelationType.Left_Right:
					case RelationType.Center_Center: case RelationType.Right_Left: case RelationType.Right_Center: case RelationType.Right_Right:
						float fx = r.Value == RelationType.Left_Left || r.Value == RelationType.Right_Left ? 0
							: (r.Value == RelationType.Left_Right || r.Value == RelationType.Right_Right ? 1 : 0.5f);
						nx += dw * fx + (sibling ? dx : 0); break;
					default:
						float fy = r.Value == RelationType.Top_Top || r.Value == RelationType.Bottom_Top ? 0
							: (r.Value == RelationType.Top_Bottom || r.Value == RelationType.Bottom_Bottom ? 1 : 0.5f);
						ny += dh * fy + (sibling ? dy : 0); break;
				}
			}
			SetXY(nx, ny);
			SetSize(nw, nh);
		}

		// ---- stage membership ----
		internal void UpdateStage()
		{
			bool now = this is GRoot || (_parent != null && _parent._onStage && !_disposed);
			if (now == _onStage) return;
			_onStage = now;
			DispatchEvent(now ? "onAddedToStage" : "onRemovedFromStage", null);
			if (this is GComponent com)
				foreach (GObject c in com._children.ToArray()) c.UpdateStage();
		}

		public void RemoveFromParent()
		{
			_parent?.RemoveChild(this);
		}

		// ---- tweens ----
		public GTweener TweenMove(Vector2 endValue, float duration)
		{
			Vector2 start = xy;
			return GTween.To(0, 1, duration).SetTarget(this).OnUpdate(t => { if (!_disposed) xy = start + (endValue - start) * t.value.x; });
		}
		public GTweener TweenResize(Vector2 endValue, float duration)
		{
			Vector2 start = size;
			return GTween.To(0, 1, duration).SetTarget(this).OnUpdate(t => { if (!_disposed) size = start + (endValue - start) * t.value.x; });
		}
		public GTweener TweenFade(float endValue, float duration)
		{
			return GTween.To(_alpha, endValue, duration).SetTarget(this).OnUpdate(t => alpha = t.value.x);
		}

		public virtual void Dispose()
		{
			if (_disposed) return;
			RemoveFromParent();
			_disposed = true;
			if (_relations != null)
				foreach (var r in _relations) r.Key._dependents?.Remove(this);
			_relations = null;
			_displayObject?.Dispose();
			GTween.Kill(this);
		}

		// the object under a global point (visible, touchable, inside its rect)
		internal virtual GObject HitTest(Vector2 global)
		{
			if (!_visible || !_touchable || _width <= 0 || _height <= 0) return null;
			Vector2 p = GlobalToLocal(global);
			return p.x >= 0 && p.y >= 0 && p.x < _width && p.y < _height ? this : null;
		}

		public override string ToString() { return GetType().Name + " " + name; }
	}

	public class NGraphics
	{
		public NTexture texture;
	}

	public class DisplayObject : EventDispatcher
	{
		internal GObject gOwner;
		GameObject _go;
		int _layer;
		internal bool _disposed;
		public bool perspective;
		public NGraphics paintingGraphics { get; private set; }
		public event Action onPaint;

		// created when first asked for, kept across scene loads as the FairyGUI stage is
		public GameObject gameObject
		{
			get
			{
				if (_go == null)
				{
					_go = new GameObject(gOwner != null ? gOwner.name : GetType().Name);
					UnityEngine.Object.DontDestroyOnLoad(_go);
					_go.layer = _layer;
					SyncActive();
				}
				return _go;
			}
		}

		// world position as on the FairyGUI stage: x right, y up (the global y negated), one unit a stage pixel
		public Transform cachedTransform
		{
			get
			{
				Transform t = gameObject.transform;
				if (gOwner != null)
				{
					Vector2 p = gOwner.LocalToGlobal(Vector2.zero);
					t.position = new Vector3(p.x, -p.y, 0);
				}
				return t;
			}
		}

		internal void SyncActive()
		{
			if (_go != null && gOwner != null) _go.SetActive(gOwner._visible);
		}

		public int layer { get { return _layer; } set { _layer = value; if (_go != null) _go.layer = value; } }
		/// <summary>
		/// This does nothing here, whereas the library's DisplayObject moves itself.
		/// </summary>
		public void SetXY(float xv, float yv) { }

		/// <summary>
		/// Both arguments are ignored and only an empty NGraphics is made; the library renders the
		/// object into a texture, so here texture stays null and onPaint is never raised.
		/// </summary>
		public void EnterPaintingMode(int requestorId, Margin? extend)
		{
			if (paintingGraphics == null) paintingGraphics = new NGraphics();
		}
		public void LeavePaintingMode(int requestorId) { }

		public virtual void Dispose()
		{
			if (_disposed) return;
			_disposed = true;
			onPaint = null;
			if (_go != null) UnityEngine.Object.Destroy(_go);
			_go = null;
		}
	}

	public class Container : DisplayObject { }

	public class Image : DisplayObject { }

	public class GoWrapper : DisplayObject
	{
		GameObject _wrapTarget;
		public GoWrapper(GameObject go) { _wrapTarget = go; }
		public override void Dispose()
		{
			if (_disposed) return;
			if (_wrapTarget != null) UnityEngine.Object.Destroy(_wrapTarget);
			_wrapTarget = null;
			base.Dispose();
		}
	}
}
