/*
 * Wraps the VIPOffSub item from the Lobby package, exposing its state controller and tips text
 * field once construction has bound them by name.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.Lobby
{
	public class UIVIPOffSub : GComponent
	{
		public Controller ctrlState;
		public GTextField lblTips;
		public const string URL = "ui://37b09f24c2pfwgk";

		public static UIVIPOffSub CreateInstance()
		{
			return (UIVIPOffSub)UIPackage.CreateObject("Lobby", "VIPOffSub");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.ctrlState = base.GetController("ctrlState");
			this.lblTips = (GTextField)this.GetChild("lblTips");
		}
	}
}
