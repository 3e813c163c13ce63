// Stand-in for FairyGUI (UI library): FairyGUI.Utils XML and UBBParser, and the keyboard interface.
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;

namespace FairyGUI.Utils
{
	// a parsed XML document (the translation strings handed to UIPackage.SetStringsSource)
	public class XML
	{
		internal readonly XElement root;
		public XML(string content) { root = XDocument.Parse(content).Root; }
	}

	public class UBBParser
	{
		public static UBBParser inst = new UBBParser();

		public delegate string TagHandler(string tagName, bool end, string attr);

		protected Dictionary<string, TagHandler> handlers;
		string _text;
		int _readPos;

		public UBBParser()
		{
			handlers = new Dictionary<string, TagHandler>
			{
				["url"] = onTag_URL,
				["img"] = onTag_IMG,
				["b"] = onTag_Simple,
				["i"] = onTag_Simple,
				["u"] = onTag_Simple,
				["sup"] = onTag_Simple,
				["sub"] = onTag_Simple,
				["color"] = onTag_COLOR,
				["font"] = onTag_FONT,
				["size"] = onTag_SIZE,
				["align"] = onTag_ALIGN,
			};
		}

		protected string onTag_URL(string tagName, bool end, string attr)
		{
			if (end) return "</a>";
			return "<a href=\"" + (attr ?? GetTagText(false)) + "\" target=\"_blank\">";
		}
		/// <summary>
		/// This stub always gives a bare img tag; FairyGUI adds width and height when its default
		/// image size is set.
		/// </summary>
		protected string onTag_IMG(string tagName, bool end, string attr)
		{
			if (end) return null;
			string src = GetTagText(true);
			if (string.IsNullOrEmpty(src)) return null;
			return "<img src=\"" + src + "\"/>";
		}
		protected string onTag_Simple(string tagName, bool end, string attr) { return end ? "</" + tagName + ">" : "<" + tagName + ">"; }
		protected string onTag_COLOR(string tagName, bool end, string attr) { return end ? "</font>" : "<font color=\"" + attr + "\">"; }
		protected string onTag_FONT(string tagName, bool end, string attr) { return end ? "</font>" : "<font face=\"" + attr + "\">"; }
		/// <summary>
		/// The attribute is copied as given; FairyGUI's parser first turns normal, small, large and
		/// +n or -n into font sizes.
		/// </summary>
		protected string onTag_SIZE(string tagName, bool end, string attr) { return end ? "</font>" : "<font size=\"" + attr + "\">"; }
		protected string onTag_ALIGN(string tagName, bool end, string attr) { return end ? "</p>" : "<p align=\"" + attr + "\">"; }

		// text up to the next tag; remove = consume it
		protected string GetTagText(bool remove)
		{
			int end = _text.IndexOf('[', _readPos);
			if (end == -1) end = _text.Length;
			string s = _text.Substring(_readPos, end - _readPos);
			if (remove) _readPos = end;
			return s;
		}

		/// <summary>
		/// A backslash before [ does not escape the tag here, unlike FairyGUI's parser, which keeps
		/// such a bracket as text.
		/// </summary>
		public virtual string Parse(string text)
		{
			_text = text;
			_readPos = 0;
			var sb = new StringBuilder();
			while (_readPos < _text.Length)
			{
				int open = _text.IndexOf('[', _readPos);
				int close = open == -1 ? -1 : _text.IndexOf(']', open);
				if (open == -1 || close == -1)
				{
					sb.Append(_text, _readPos, _text.Length - _readPos);
					break;
				}
				sb.Append(_text, _readPos, open - _readPos);
				string tag = _text.Substring(open + 1, close - open - 1);
				bool end = tag.StartsWith("/");
				if (end) tag = tag.Substring(1);
				string attr = null;
				int eq = tag.IndexOf('=');
				if (eq != -1) { attr = tag.Substring(eq + 1); tag = tag.Substring(0, eq); }
				TagHandler h;
				_readPos = close + 1;
				if (handlers.TryGetValue(tag.ToLowerInvariant(), out h))
				{
					string r = h(tag, end, attr);
					if (r != null) sb.Append(r);
				}
				else sb.Append(_text, open, close - open + 1);
			}
			_text = null;
			return sb.ToString();
		}
	}
}

namespace FairyGUI
{
	public interface IKeyboard
	{
		bool done { get; }
		string GetInput();
		void Open(string text, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder, int keyboardType, bool hideInput);
		void Close();
	}

	// no device keyboard: an opened keyboard is done at once with what the host typed (typed, used once), else the text it was given
	public class TouchScreenKeyboard : IKeyboard
	{
		public static string typed;
		string _text;
		public bool done { get; private set; }
		public string GetInput() { return _text; }
		public void Open(string text, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder, int keyboardType, bool hideInput)
		{
			_text = typed ?? text;
			typed = null;
			done = true;
		}
		public void Close() { done = false; }
	}
}
