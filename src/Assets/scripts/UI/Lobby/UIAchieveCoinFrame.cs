/**This is an automated file. DO NOT EDIT*/
using FairyGUI;
using UnityEngine;
using FairyGUI.Utils;

namespace UI.Lobby
{
	public class UIAchieveCoinFrame: GComponent
	{
		public UIWindowBgImg bgCommon;
		public GButton btnClose;
		public GTextField lblReward;
		public GTextField lblCoinCnt;
		public GButton btnConfirm;
		public const string URL = "ui://37b09f24hmvs4p";

		public static UIAchieveCoinFrame CreateInstance()
		{
			return (UIAchieveCoinFrame)UIPackage.CreateObject("Lobby", "AchieveCoinFrame");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bgCommon = (UIWindowBgImg)GetChild("bgCommon");
			btnClose = (GButton)GetChild("btnClose");
			lblReward = (GTextField)GetChild("lblReward");
			lblCoinCnt = (GTextField)GetChild("lblCoinCnt");
			btnConfirm = (GButton)GetChild("btnConfirm");
		}
	}
}
