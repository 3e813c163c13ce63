/**This is an automated file. DO NOT EDIT*/
using FairyGUI;
using UnityEngine;
using FairyGUI.Utils;

namespace UI.Lobby
{
	public class UIAutoPopVideoFarmCoinFrame: GComponent
	{
		public UIWindowBgImg bgCommon;
		public GButton btnClose;
		public GTextField lblReward;
		public GTextField lblCoinCnt;
		public GTextField lblUnlockTips;
		public GButton btnConfirm;
		public const string URL = "ui://37b09f24p334wdd";

		public static UIAutoPopVideoFarmCoinFrame CreateInstance()
		{
			return (UIAutoPopVideoFarmCoinFrame)UIPackage.CreateObject("Lobby", "AutoPopVideoFarmCoinFrame");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bgCommon = (UIWindowBgImg)GetChild("bgCommon");
			btnClose = (GButton)GetChild("btnClose");
			lblReward = (GTextField)GetChild("lblReward");
			lblCoinCnt = (GTextField)GetChild("lblCoinCnt");
			lblUnlockTips = (GTextField)GetChild("lblUnlockTips");
			btnConfirm = (GButton)GetChild("btnConfirm");
		}
	}
}
