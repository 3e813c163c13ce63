// Stand-in for FairyGUI (UI library): host side for the player and tests - find, tap, drag and print the visible UI tree.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace FairyGUI
{
	public static class UIHost
	{
		// names separated by '/', each found at any depth below the previous one, topmost window first
		public static GObject Find(string path)
		{
			string[] segs = path.Trim('/').Split('/');
			GRoot root = GRoot.inst;
			for (int i = root.numChildren - 1; i >= 0; i--)
			{
				GObject r = Match(root.GetChildAt(i), segs, 0);
				if (r != null) return r;
			}
			return null;
		}

		static GObject Match(GObject obj, string[] segs, int i)
		{
			if (!obj.visible) return null;
			if (obj.name == segs[i])
			{
				if (i == segs.Length - 1) return obj;
				GObject r = Below(obj, segs, i + 1);
				if (r != null) return r;
			}
			return Below(obj, segs, i);
		}

		static GObject Below(GObject obj, string[] segs, int i)
		{
			if (obj is GComponent com)
				foreach (GObject c in com.GetChildren())
				{
					GObject r = Match(c, segs, i);
					if (r != null) return r;
				}
			return null;
		}

		// as a finger: the stage's hit test stops at the full-screen modal layer under the topmost modal window, so what lies below it is covered
		static bool Touchable(GObject obj)
		{
			for (GObject o = obj; o != null; o = o.parent)
				if (!o.visible || !o.touchable || o.isDisposed) return false;
			if (!obj.onStage) return false;
			GRoot root = GRoot.current;
			GObject top = obj;
			while (top.parent != root) top = top.parent;
			return root.GetChildIndex(top) > root.GetChildIndex(root.modalLayer);
		}

		static Vector2 Center(GObject obj) { return obj.LocalToGlobal(new Vector2(obj.width / 2, obj.height / 2)); }

		// touch begin and end on the object, then click; events bubble to the parents
		public static bool Tap(string path) { return TapObject(Find(path)); }

		public static bool TapItem(string listPath, int index)
		{
			var list = Find(listPath) as GList;
			if (list == null || index < 0 || index >= list.numChildren) return false;
			// the finger lands on what lies under the item's centre; the click bubbles through the item to the list
			GObject item = list.GetChildAt(index);
			return TapObject(item.HitTest(Center(item)) ?? item);
		}

		static bool TapObject(GObject obj)
		{
			if (obj == null || !Touchable(obj)) return false;
			Vector2 p = Center(obj);
			Stage.Guard(() => Stage.TouchBegin(obj, p));
			Stage.Guard(() => Stage.TouchEnd(p, obj));
			return true;
		}

		// touch begin on the object, moves summing to dx,dy, touch end
		public static bool Drag(string path, float dx, float dy)
		{
			GObject obj = Find(path);
			if (obj == null || !Touchable(obj)) return false;
			Vector2 p = Center(obj);
			Stage.Guard(() => Stage.TouchBegin(obj, p));
			const int steps = 5;
			for (int i = 1; i <= steps; i++)
			{
				Vector2 at = p + new Vector2(dx, dy) * ((float)i / steps);
				Stage.Guard(() => Stage.TouchMove(at));
			}
			Stage.Guard(() => Stage.TouchEnd(p + new Vector2(dx, dy), null));
			return true;
		}

		// one line per visible object, indented by depth: name, type, "text", selected, controller=page
		public static string Dump()
		{
			var sb = new StringBuilder();
			GRoot root = GRoot.inst;
			foreach (GObject c in root.GetChildren()) Dump(c, 0, sb);
			return sb.ToString();
		}

		static void Dump(GObject obj, int depth, StringBuilder sb)
		{
			if (!obj.visible) return;
			sb.Append(' ', depth * 2).Append(obj.name.Length > 0 ? obj.name : "-").Append(' ').Append(obj.GetType().Name);
			string text = obj.text;
			if (!string.IsNullOrEmpty(text)) sb.Append(" \"").Append(text.Replace("\r", "").Replace("\n", "\\n")).Append('"');
			if (obj is GButton b && b.selected) sb.Append(" selected");
			if (obj is GComponent com)
			{
				foreach (Controller ctrl in com.controllers) sb.Append(' ').Append(ctrl.name).Append('=').Append(ctrl.selectedIndex);
				sb.Append('\n');
				foreach (GObject c in com.GetChildren()) Dump(c, depth + 1, sb);
			}
			else sb.Append('\n');
		}
	}
}
