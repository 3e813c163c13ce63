// Stand-in for FairyGUI (UI library): buttons, labels, text fields, images, graphs, loaders, textures and the other controls.
using System;
using UnityEngine;

namespace FairyGUI
{
	public enum ButtonMode { Common, Check, Radio }
	public enum AutoSizeType { None, Both, Height, Shrink, Ellipsis }

	public interface IFilter { }

	public class BlurFilter : IFilter
	{
		public float blurSize = 1f;
	}

	public class NTexture
	{
		Texture _native;
		public NTexture(Texture texture) { _native = texture; }
		public Texture nativeTexture => _native;
		public int width => _native != null ? _native.width : 0;
		public int height => _native != null ? _native.height : 0;
		public Vector2 originalSize => new Vector2(width, height);
		/// <summary>
		/// alphaTexture is ignored in this stub, whereas FairyGUI's NTexture keeps it as the
		/// texture's alpha channel.
		/// </summary>
		public void Reload(Texture nativeTexture, Texture alphaTexture) { _native = nativeTexture; }
		public void Dispose() { _native = null; }
	}

	public class NAudioClip
	{
		public AudioClip nativeClip;
		public NAudioClip(AudioClip audioClip) { nativeClip = audioClip; }
	}

	public class GTextField : GObject
	{
		string _text = string.Empty;
		public AutoSizeType autoSize = AutoSizeType.Both;
		public bool singleLine;
		public bool UBBEnabled;
		const int LineHeight = 28;

		public override string text { get { return _text; } set { _text = value ?? string.Empty; } }
		/// <summary>
		/// The height here is a fixed 28 px per line of text, not a measured font height as in
		/// FairyGUI, so font size and wrapping do not change it.
		/// </summary>
		public float textHeight => (singleLine ? 1 : _text.Split('\n').Length) * LineHeight;
	}

	public class GRichTextField : GTextField { }

	public class GImage : GObject
	{
		public Color color = Color.white;
		public float fillAmount = 1f;
		public Material material;
		internal override DisplayObject CreateDisplayObject() { return new Image { gOwner = this }; }
	}

	public class GGraph : GObject
	{
		DisplayObject _native;
		public void SetNativeObject(DisplayObject obj)
		{
			if (_native == obj) return;
			_native?.Dispose();
			_native = obj;
			if (obj != null) obj.gOwner = this;
		}
		public override void Dispose()
		{
			if (_disposed) return;
			base.Dispose();
			_native?.Dispose();
			_native = null;
		}
	}

	public class GGroup : GObject
	{
		internal override GObject HitTest(Vector2 global) { return null; }
	}

	public class GMovieClip : GObject { }

	public class GLoader : GObject
	{
		Image _image;
		public string url;
		public NTexture texture;
		public Material material;
		public IFilter filter;
		/// <summary>
		/// Setting icon or url here only stores the string, whereas FairyGUI's GLoader also loads
		/// and shows the item.
		/// </summary>
		public override string icon { get { return url; } set { url = value; } }
		public Image image => _image ?? (_image = new Image { gOwner = this });
	}

	public class GLabel : GComponent
	{
		GObject _titleObject, _iconObject;
		string _title, _icon;

		internal override void ConstructExtension()
		{
			_titleObject = GetChild("title");
			_iconObject = GetChild("icon");
		}
		public string title
		{
			get { return _titleObject != null ? _titleObject.text : _title; }
			set { _title = value; if (_titleObject != null) _titleObject.text = value; }
		}
		public override string text { get { return title; } set { title = value; } }
		public override string icon
		{
			get { return _iconObject != null ? _iconObject.icon : _icon; }
			set { _icon = value; if (_iconObject != null) _iconObject.icon = value; }
		}
	}

	public class GButton : GLabel
	{
		public ButtonMode mode;
		internal bool changeStateOnClick = true;
		bool _selected;
		EventListener _onChanged;

		public EventListener onChanged => GetListener(ref _onChanged, "onChanged");

		// as in FairyGUI, only Check and Radio buttons keep a selected state
		public bool selected
		{
			get { return _selected; }
			set { if (mode != ButtonMode.Common) _selected = value; }
		}

		internal override void OnEventInternal(string type, EventContext context)
		{
			if (type != "onClick" || !changeStateOnClick) return;
			if (mode == ButtonMode.Check)
			{
				_selected = !_selected;
				DispatchEvent("onChanged", null);
			}
			else if (mode == ButtonMode.Radio && !_selected)
			{
				_selected = true;
				DispatchEvent("onChanged", null);
			}
		}
	}

	public class GProgressBar : GComponent { }
	public class GSlider : GComponent { }
	public class GScrollBar : GComponent { }
	public class GComboBox : GComponent { }
}
