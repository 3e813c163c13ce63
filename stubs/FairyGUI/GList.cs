// Stand-in for FairyGUI (UI library): GList (items from defaultItem and a pool, renderer, selection, layout, scrolling).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
	/// <summary>
	/// A list keeps one child per item, taking items from a per-URL pool or creating them from the
	/// default item URL, and calls the renderer on each child whenever numItems is set. Clicks on a
	/// child select that button alone, scroll it into view and raise onClickItem, while size or
	/// bounds changes re-run the layout, which a flag keeps from re-entering.
	/// </summary>
	public delegate void ListItemRenderer(int index, GObject item);
	internal enum ListLayoutType { SingleColumn, SingleRow, FlowHorizontal, FlowVertical, Pagination }

	public class GList : GComponent
	{
		internal string defaultItem;
		public ListItemRenderer itemRenderer;
		public bool scrollItemToViewOnClick = true;
		ListLayoutType _layout;
		int _lineGap, _columnGap;
		bool _autoResizeItem = true;
		bool _virtual, _loop, _layouting;
		int _numItems;
		readonly Dictionary<string, Queue<GObject>> _pool = new Dictionary<string, Queue<GObject>>();
		readonly EventCallback1 _itemClick;
		EventListener _onClickItem;

		public GList()
		{
			scrollPane = new ScrollPane(this);
			_itemClick = OnItemClick;
		}

		public EventListener onClickItem => GetListener(ref _onClickItem, "onClickItem");

		internal ListLayoutType layout { get { return _layout; } set { _layout = value; Layout(); } }
		internal int lineGap { get { return _lineGap; } set { _lineGap = value; Layout(); } }
		internal int columnGap { get { return _columnGap; } set { _columnGap = value; Layout(); } }
		/// <summary>
		/// This value is stored but never read here; the library uses it to stretch items to the
		/// list's width or height.
		/// </summary>
		public bool autoResizeItem { get { return _autoResizeItem; } set { _autoResizeItem = value; } }

		/// <summary>
		/// Only flags are set here, so every item still gets a child, unlike a library virtual
		/// list, which creates objects just for the items in view.
		/// </summary>
		public void SetVirtual() { _virtual = true; }
		public void SetVirtualAndLoop() { _virtual = true; _loop = true; }

		// ---- pool ----
		GObject GetFromPool(string url)
		{
			if (string.IsNullOrEmpty(url)) url = defaultItem;
			Queue<GObject> q;
			if (url != null && _pool.TryGetValue(url, out q) && q.Count > 0) return q.Dequeue();
			GObject obj = UIPackage.CreateObjectFromURL(url);
			if (obj == null) throw new Exception("FairyGUI: list item not found: " + url + " (" + name + ")");
			return obj;
		}
		void ReturnToPool(GObject obj)
		{
			string url = obj.packageItem?.url;
			if (url == null) { obj.Dispose(); return; }
			Queue<GObject> q;
			if (!_pool.TryGetValue(url, out q)) _pool[url] = q = new Queue<GObject>();
			q.Enqueue(obj);
		}
		void RemoveChildrenToPool(int beginIndex, int endIndex)
		{
			if (endIndex < 0 || endIndex >= numChildren) endIndex = numChildren - 1;
			for (int i = beginIndex; i <= endIndex; i++) ReturnToPool(RemoveChildAt(beginIndex));
		}

		// ---- items ----
		public int numItems
		{
			get { return _virtual ? _numItems : numChildren; }
			set
			{
				_numItems = value;
				for (int i = numChildren; i < value; i++) AddChild(GetFromPool(null));
				if (numChildren > value) RemoveChildrenToPool(value, -1);
				Render();
			}
		}
		void Render()
		{
			if (itemRenderer == null) return;
			for (int i = 0; i < numChildren; i++) itemRenderer(i, GetChildAt(i));
		}

		internal override void OnChildAdded(GObject child)
		{
			child.onClick.Add(_itemClick);
			if (child is GButton b) b.changeStateOnClick = false;
		}
		internal override void OnChildRemoved(GObject child)
		{
			child.onClick.Remove(_itemClick);
		}

		void OnItemClick(EventContext context)
		{
			var item = (GObject)context.sender;
			if (item is GButton b)
			{
				ClearSelectionExcept(b);
				b.selected = true;
			}
			if (scrollItemToViewOnClick) scrollPane.ScrollToView(item, true, false);
			DispatchEvent("onClickItem", item, context.inputEvent);
		}

		// ---- selection ----
		public int selectedIndex
		{
			get
			{
				for (int i = 0; i < numChildren; i++)
					if (GetChildAt(i) is GButton b && b.selected) return i;
				return -1;
			}
			set
			{
				ClearSelectionExcept(null);
				if (value >= 0 && value < numChildren && GetChildAt(value) is GButton b) b.selected = true;
			}
		}
		void ClearSelectionExcept(GObject keep)
		{
			foreach (GObject c in _children)
				if (c != keep && c is GButton b) b.selected = false;
		}

		// ---- view ----
		public void ScrollToView(int index) { ScrollToView(index, false, false); }
		public void ScrollToView(int index, bool ani) { ScrollToView(index, ani, false); }
		public void ScrollToView(int index, bool ani, bool setFirst)
		{
			if (numChildren == 0) return;
			if (_loop) index = ((index % numChildren) + numChildren) % numChildren;
			index = Mathf.Clamp(index, 0, numChildren - 1);
			// a virtual list always scrolls the item to the first place
			scrollPane.ScrollToView(GetChildAt(index), ani, setFirst || _virtual);
		}
		public int GetFirstChildInView()
		{
			for (int i = 0; i < numChildren; i++)
			{
				GObject c = GetChildAt(i);
				if (c.visible && scrollPane.IsChildInView(c)) return i;
			}
			return -1;
		}

		public void ResizeToFit(int itemCount)
		{
			int cnt = Math.Min(itemCount, numChildren);
			float extent = 0;
			bool row = _layout == ListLayoutType.SingleRow || _layout == ListLayoutType.FlowVertical || _layout == ListLayoutType.Pagination;
			for (int i = 0; i < cnt; i++)
			{
				GObject c = GetChildAt(i);
				extent = Math.Max(extent, row ? c.x + c.actualWidth : c.y + c.actualHeight);
			}
			if (row) width = extent + margin.left + margin.right;
			else height = extent + margin.top + margin.bottom;
		}

		internal override void OnChildBoundsChanged(GObject child)
		{
			Layout();
			base.OnChildBoundsChanged(child);
		}
		internal override void HandleSizeChanged()
		{
			Layout();
			base.HandleSizeChanged();
		}

		void Layout()
		{
			if (_layouting) return;
			_layouting = true;
			float cx = 0, cy = 0, lineSize = 0;
			float viewW = scrollPane.viewWidth, viewH = scrollPane.viewHeight;
			foreach (GObject c in _children.ToArray())
			{
				switch (_layout)
				{
					case ListLayoutType.SingleColumn:
						c.SetXY(0, cy);
						cy += c.actualHeight + _lineGap;
						break;
					case ListLayoutType.SingleRow:
					case ListLayoutType.Pagination:
						c.SetXY(cx, 0);
						cx += c.actualWidth + _columnGap;
						break;
					case ListLayoutType.FlowHorizontal:
						if (cx > 0 && cx + c.actualWidth > viewW) { cx = 0; cy += lineSize + _lineGap; lineSize = 0; }
						c.SetXY(cx, cy);
						cx += c.actualWidth + _columnGap;
						lineSize = Math.Max(lineSize, c.actualHeight);
						break;
					case ListLayoutType.FlowVertical:
						if (cy > 0 && cy + c.actualHeight > viewH) { cy = 0; cx += lineSize + _columnGap; lineSize = 0; }
						c.SetXY(cx, cy);
						cy += c.actualHeight + _lineGap;
						lineSize = Math.Max(lineSize, c.actualWidth);
						break;
				}
			}
			_layouting = false;
		}

		public override void Dispose()
		{
			if (_disposed) return;
			base.Dispose();
			foreach (Queue<GObject> q in _pool.Values)
				foreach (GObject o in q) o.Dispose();
			_pool.Clear();
		}
	}
}
