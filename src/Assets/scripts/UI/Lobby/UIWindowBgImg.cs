/*
 * Shared window background that binds a size controller, a theme controller and the background
 * image by name, so a frame embedding it can set the page of either controller.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.Lobby
{
	public class UIWindowBgImg : GComponent
	{
		public Controller ctrlSize;
		public Controller ctrlTheme;
		public GImage imgBg;
		public const string URL = "ui://37b09f24c2pfwg7";

		public static UIWindowBgImg CreateInstance()
		{
			return (UIWindowBgImg)UIPackage.CreateObject("Lobby", "WindowBgImg");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.ctrlSize = base.GetController("ctrlSize");
			this.ctrlTheme = base.GetController("ctrlTheme");
			this.imgBg = (GImage)this.GetChild("imgBg");
		}
	}
}
