/*
 * Binds the named children of the OneMoreTimeAchieveFrame component after the base build. It adds
 * no behaviour of its own: texts and button handlers are not set here. A child of a different type
 * makes its cast throw.
 */
using System; // Action
using System.Collections; //Queue
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

namespace UI.Lobby
{
	public class UIOneMoreTimeAchieveFrame : GComponent
	{
		public UIWindowBgImg bgCommon;
		public GButton btnClose;
		public GTextField lblReward;
		public GTextField lblCoinCnt;
		public GTextField lblUnlockTips;
		public GButton btnConfirm;
		public const string URL = "ui://37b09f24p334wdc";

		public static UIOneMoreTimeAchieveFrame CreateInstance()
		{
			return (UIOneMoreTimeAchieveFrame)UIPackage.CreateObject("Lobby","OneMoreTimeAchieveFrame");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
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
