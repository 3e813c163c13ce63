// Stand-in for FairyGUI (UI library): packages read from the plain view files Resources/UI/<Package>.xml, object creation and extensions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
	internal class PackageItem
	{
		public UIPackage owner;
		public string id;
		public string name;
		public string extention;
		public XElement xml;
		public string url => id != null && owner.id != null ? "ui://" + owner.id + id : "ui://" + owner.name + "/" + name;
	}

	public static class UIObjectFactory
	{
		static readonly Dictionary<string, Type> _extensions = new Dictionary<string, Type>();

		public static void SetPackageItemExtension(string url, Type type) { _extensions[url] = type; }
		internal static Type GetExtension(string url)
		{
			Type t;
			return _extensions.TryGetValue(url, out t) ? t : null;
		}
	}

	public class UIPackage
	{
		static readonly Dictionary<string, UIPackage> _byName = new Dictionary<string, UIPackage>();
		static readonly Dictionary<string, UIPackage> _byId = new Dictionary<string, UIPackage>();
		static XML _strings;

		public string id { get; private set; }
		public string name { get; private set; }
		readonly Dictionary<string, PackageItem> _itemsByName = new Dictionary<string, PackageItem>();
		readonly Dictionary<string, PackageItem> _itemsById = new Dictionary<string, PackageItem>();

		public static UIPackage AddPackage(string assetPath)
		{
			string pkgName = assetPath.Substring(assetPath.LastIndexOf('/') + 1);
			UIPackage pkg;
			if (_byName.TryGetValue(pkgName, out pkg)) return pkg;
			var asset = Resources.Load<TextAsset>(assetPath);
			if (asset == null) throw new Exception("FairyGUI: package not found: " + assetPath);
			XElement root = XDocument.Parse(asset.text).Root;
			pkg = new UIPackage { name = (string)root.Attribute("name") ?? pkgName, id = (string)root.Attribute("id") };
			foreach (XElement e in root.Elements("component"))
			{
				var item = new PackageItem { owner = pkg, id = (string)e.Attribute("id"), name = (string)e.Attribute("name"), extention = (string)e.Attribute("extention"), xml = e };
				pkg._itemsByName[item.name] = item;
				if (item.id != null) pkg._itemsById[item.id] = item;
			}
			_byName[pkg.name] = pkg;
			if (pkg.id != null) _byId[pkg.id] = pkg;
			return pkg;
		}

		public static UIPackage GetByName(string name)
		{
			UIPackage p;
			return name != null && _byName.TryGetValue(name, out p) ? p : null;
		}

		// a package that a view refers to is read from Resources/UI/<name> when not yet added
		static UIPackage Require(string name)
		{
			return GetByName(name) ?? AddPackage("UI/" + name);
		}

		public static GObject CreateObject(string pkgName, string resName)
		{
			return Require(pkgName).CreateObject(resName);
		}
		internal static GObject CreateObjectFromURL(string url)
		{
			PackageItem item = GetItemByURL(url);
			return item == null ? null : item.owner.CreateObject(item);
		}
		static PackageItem GetItemByURL(string url)
		{
			if (url == null || !url.StartsWith("ui://")) return null;
			string rest = url.Substring(5);
			int slash = rest.IndexOf('/');
			if (slash >= 0) return GetByName(rest.Substring(0, slash))?.GetItem(rest.Substring(slash + 1));
			foreach (UIPackage p in _byId.Values)
				if (rest.StartsWith(p.id))
				{
					PackageItem item;
					if (p._itemsById.TryGetValue(rest.Substring(p.id.Length), out item)) return item;
				}
			return null;
		}

		/// <summary>
		/// The source is only stored, and nothing here reads it, so view texts stay as written;
		/// FairyGUI uses it to replace texts with their translated strings.
		/// </summary>
		public static void SetStringsSource(XML source) { _strings = source; }

		PackageItem GetItem(string resName)
		{
			PackageItem item;
			if (_itemsByName.TryGetValue(resName, out item)) return item;
			return _itemsById.TryGetValue(resName, out item) ? item : null;
		}

		GObject CreateObject(string resName)
		{
			PackageItem item = GetItem(resName);
			if (item == null)
			{
				Debug.LogError("FairyGUI: resource not found - " + resName + " in " + name);
				return null;
			}
			return CreateObject(item);
		}

		internal GObject CreateObject(PackageItem item) { return CreateObject(item, null); }

		GObject CreateObject(PackageItem item, Type fallback)
		{
			Type t = UIObjectFactory.GetExtension(item.url) ?? ExtentionType(item.extention) ?? fallback ?? typeof(GComponent);
			var obj = (GObject)Activator.CreateInstance(t);
			obj.packageItem = item;
			obj.name = item.name;
			((GComponent)obj).ConstructFromResource();
			return obj;
		}

		static Type ExtentionType(string ext)
		{
			switch (ext)
			{
				case "Button": return typeof(GButton);
				case "Label": return typeof(GLabel);
				case "ProgressBar": return typeof(GProgressBar);
				case "Slider": return typeof(GSlider);
				case "ScrollBar": return typeof(GScrollBar);
				case "ComboBox": return typeof(GComboBox);
				default: return null;
			}
		}

		static Type ChildType(string type)
		{
			switch (type)
			{
				case "text": return typeof(GTextField);
				case "richtext": return typeof(GRichTextField);
				case "image": return typeof(GImage);
				case "loader": return typeof(GLoader);
				case "graph": return typeof(GGraph);
				case "group": return typeof(GGroup);
				case "list": return typeof(GList);
				case "movieclip": return typeof(GMovieClip);
				case "button": return typeof(GButton);
				case "label": return typeof(GLabel);
				case "component": return typeof(GComponent);
				default: throw new Exception("FairyGUI: unknown child type: " + type);
			}
		}

		// item of this package ("Item") or of another ("Package/Item")
		PackageItem ResolveItem(string src)
		{
			int slash = src.IndexOf('/');
			UIPackage pkg = slash < 0 ? this : Require(src.Substring(0, slash));
			string res = slash < 0 ? src : src.Substring(slash + 1);
			PackageItem item = pkg.GetItem(res);
			if (item == null) throw new Exception("FairyGUI: resource not found - " + src + " (from " + name + ")");
			return item;
		}

		static float Num(XElement e, string attr, float def)
		{
			var a = e.Attribute(attr);
			return a == null ? def : float.Parse(a.Value, CultureInfo.InvariantCulture);
		}

		static ButtonMode Mode(XElement e)
		{
			var a = e.Attribute("mode");
			return a == null ? ButtonMode.Common : (ButtonMode)Enum.Parse(typeof(ButtonMode), a.Value);
		}

		internal void BuildComponent(GComponent com, PackageItem item)
		{
			XElement e = item.xml;
			com.SetSize(Num(e, "width", 100), Num(e, "height", 100));
			com.opaque = (string)e.Attribute("opaque") != "false";
			if (com is GButton btn) btn.mode = Mode(e);

			foreach (XElement ce in e.Elements("controller"))
			{
				string pages = (string)ce.Attribute("pages") ?? "2";
				int n;
				if (!int.TryParse(pages, out n)) n = pages.Split(',').Length / 2;
				com.AddController(new Controller((string)ce.Attribute("name"), n));
			}

			foreach (XElement ce in e.Elements("child"))
			{
				string type = (string)ce.Attribute("type") ?? "component";
				string src = (string)ce.Attribute("src");
				GObject child;
				if (src != null)
				{
					PackageItem ci = ResolveItem(src);
					Type fallback = ChildType(type);
					child = ci.owner.CreateObject(ci, typeof(GComponent).IsAssignableFrom(fallback) ? fallback : null);
				}
				else
				{
					child = (GObject)Activator.CreateInstance(ChildType(type));
					child.SetSize(100, 100);
					if (child is GComponent pc) pc.ConstructFromResource();
				}
				child.name = (string)ce.Attribute("name") ?? string.Empty;
				child.SetXY(Num(ce, "x", 0), Num(ce, "y", 0));
				if (ce.Attribute("width") != null || ce.Attribute("height") != null)
					child.SetSize(Num(ce, "width", child.width), Num(ce, "height", child.height));
				if (child is GButton cb && ce.Attribute("mode") != null) cb.mode = Mode(ce);
				if (child is GList list)
				{
					string di = (string)ce.Attribute("defaultItem");
					if (di != null) list.defaultItem = ResolveItem(di).url;
					list.layout = ParseLayout((string)ce.Attribute("layout"));
					list.lineGap = (int)Num(ce, "lineGap", 0);
					list.columnGap = (int)Num(ce, "colGap", 0);
				}
				string text = (string)ce.Attribute("text");
				if (text != null) child.text = text;
				string icon = (string)ce.Attribute("icon");
				if (icon != null) child.icon = icon;
				if ((string)ce.Attribute("visible") == "false") child.visible = false;
				if ((string)ce.Attribute("touchable") == "false") child.touchable = false;
				string[] pages = ((string)ce.Attribute("controllers"))?.Split(',');
				for (int i = 0; pages != null && i + 1 < pages.Length; i += 2)
					((GComponent)child).GetController(pages[i]).selectedIndex = int.Parse(pages[i + 1]);
				XElement gd = ce.Element("gearDisplay");
				if (gd != null)
				{
					Controller c = com.GetController((string)gd.Attribute("controller"));
					string[] on = ((string)gd.Attribute("pages")).Split(',');
					GObject g = child;
					Action gear = () => g.visible = Array.IndexOf(on, c.selectedIndex.ToString()) >= 0;
					(c._gears ??= new List<Action>()).Add(gear);
					gear();
				}
				// relations to the parent (target=""), the side pairs the views use
				AddRelations(child, ce, com);
				com.AddChild(child);
			}
			// the component's own relations, to a child
			AddRelations(com, e, null);

			// Only the x and y of each set keyframe are kept, as end values with no timing.
			// FairyGUI transitions also animate other properties, such as alpha and scale, with
			// tweens between keyframes.
			foreach (XElement te in e.Elements("transition"))
			{
				string labels = (string)te.Attribute("labels");
				var tr = new Transition(com, (string)te.Attribute("name"), labels == null ? new string[0] : labels.Split(','));
				foreach (XElement se in te.Elements("set"))
					foreach (string prop in new[] { "x", "y" })
						if (se.Attribute(prop) != null) tr.ends.Add(((string)se.Attribute("target"), prop, Num(se, prop, 0)));
				com._transitions.Add(tr);
			}
		}

		static void AddRelations(GObject owner, XElement e, GComponent parent)
		{
			foreach (XElement re in e.Elements("relation"))
			{
				string target = (string)re.Attribute("target");
				// Only the side pairs right-right and height-height are read, and any other pair
				// throws. FairyGUI supports many more relation types, such as left-left or
				// width-width.
				foreach (string pair in ((string)re.Attribute("sidePair")).Split(','))
					owner.AddRelation(target == "" ? parent : ((GComponent)owner).GetChild(target), pair == "right-right" ? RelationType.Right_Right
						: pair == "height-height" ? RelationType.Height : throw new Exception("FairyGUI: relation not supported: " + pair));
			}
		}

		static ListLayoutType ParseLayout(string s)
		{
			switch (s)
			{
				case "row": return ListLayoutType.SingleRow;
				case "flow_hz": return ListLayoutType.FlowHorizontal;
				case "flow_vt": return ListLayoutType.FlowVertical;
				default: return ListLayoutType.SingleColumn;
			}
		}
	}
}
