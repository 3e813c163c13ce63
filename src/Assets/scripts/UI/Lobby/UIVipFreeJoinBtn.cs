/*
 * Wraps the VipFreeJoinBtn item and binds its inner txtVipFreeTips text field by name.
 * UIUnlockPictureCom holds one of these under a child of the same name.
 */
using FairyGUI;
using UnityEngine;

namespace UI.Lobby
{
	public class UIVipFreeJoinBtn : GComponent
	{
		public GTextField txtVipFreeTips;
		public const string URL = "ui://37b09f24utxywau";

		public static UIVipFreeJoinBtn CreateInstance()
		{
			return (UIVipFreeJoinBtn)UIPackage.CreateObject("Lobby", "VipFreeJoinBtn");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.txtVipFreeTips = (GTextField)this.GetChild("txtVipFreeTips");
		}
	}
}
