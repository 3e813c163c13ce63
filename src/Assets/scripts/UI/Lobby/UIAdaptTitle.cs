/**This is an automated file. DO NOT EDIT*/
using FairyGUI;
using UnityEngine;
using FairyGUI.Utils;

namespace UI.Lobby
{
	public class UIAdaptTitle: GComponent
	{
		public Controller ctrlType;
		public GGraph gpCltFly2;
		public UIMyCoinCom comCoin;
		public GImage imgLine;
		public GTextField lblSltTitle;
		public GButton btnBack;
		public GButton btnHome;
		public UIBtnTitle btnSetting;
		public UIBtnTitle btnVip;
		public UIBtnTitle btnCollect;
		public UIBtnTitle btnDailyCvt;
		public const string URL = "ui://37b09f24f8f8wid";

		public static UIAdaptTitle CreateInstance()
		{
			return (UIAdaptTitle)UIPackage.CreateObject("Lobby", "AdaptTitle");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlType = GetController("ctrlType");
			gpCltFly2 = (GGraph)GetChild("gpCltFly2");
			comCoin = (UIMyCoinCom)GetChild("comCoin");
			imgLine = (GImage)GetChild("imgLine");
			lblSltTitle = (GTextField)GetChild("lblSltTitle");
			btnBack = (GButton)GetChild("btnBack");
			btnHome = (GButton)GetChild("btnHome");
			btnSetting = (UIBtnTitle)GetChild("btnSetting");
			btnVip = (UIBtnTitle)GetChild("btnVip");
			btnCollect = (UIBtnTitle)GetChild("btnCollect");
			btnDailyCvt = (UIBtnTitle)GetChild("btnDailyCvt");
		}
	}
}
