/*
 * UI binding for the GamePlay "GameBgImg" component, exposing its background image once
 * ConstructFromXML has bound imgBg by name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay
{
	public class UIGameBgImg : GComponent
	{
		public GImage imgBg;

		public const string URL = "ui://36y9pv8tzz0017";

		public UIGameBgImg()
		{
		}

		public static UIGameBgImg CreateInstance()
		{
			return (UIGameBgImg)UIPackage.CreateObject("GamePlay", "GameBgImg");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			imgBg = (GImage)GetChild("imgBg");
		}
	}
}
