/*
 * Wraps the Common package's FlashTipFrame component and caches its background image, its
 * rich-text tip field, and its fade-out and fade-in transitions, so callers can set the text and
 * play them.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.Common
{
	public class UIFlashTipFrame : GComponent
	{
		public GImage imgBG;
		public GRichTextField txtTips;
		public Transition tFadeOut;
		public Transition tlFadeIn;

		public const string URL = "ui://qkml7bqkme2zwcl";

		public UIFlashTipFrame()
		{
		}

		public static UIFlashTipFrame CreateInstance()
		{
			return (UIFlashTipFrame)UIPackage.CreateObject("Common", "FlashTipFrame");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			imgBG = (GImage)GetChild("imgBG");
			txtTips = (GRichTextField)GetChild("txtTips");
			tFadeOut = GetTransition("tFadeOut");
			tlFadeIn = GetTransition("tlFadeIn");
		}
	}
}
