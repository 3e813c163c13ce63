/*
 * Exposes the VIP slider's two controllers and its open-VIP button as fields, bound by name from
 * the Lobby package item right after the base builds its children.
 */
using FairyGUI;
using UnityEngine;

namespace UI.Lobby
{
	public class UIVIPSliderCom : GComponent
	{
		public Controller ctrlState;
		public Controller ctrlFrom;
		public GButton btnOpenVip;
		public const string URL = "ui://37b09f24p9orwo0";

		public static UIVIPSliderCom CreateInstance()
		{
			return (UIVIPSliderCom)UIPackage.CreateObject("Lobby", "VIPSliderCom");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.ctrlState = base.GetController("ctrlState");
			this.ctrlFrom = base.GetController("ctrlFrom");
			this.btnOpenVip = (GButton)this.GetChild("btnOpenVip");
		}
	}
}
