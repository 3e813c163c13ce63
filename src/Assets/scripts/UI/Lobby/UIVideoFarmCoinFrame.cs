/*
 * Exposes the VideoFarmCoinFrame item's named controller, background, buttons, labels, loading
 * child and single transition as typed fields for the code that drives the window.
 */
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.Lobby
{
	public class UIVideoFarmCoinFrame : GComponent
	{
		public Controller ctrlState;
		/// <summary>
		/// Uses the same UIWindowBgImg background component as the other frames, so its size and
		/// theme controllers are reachable through this field.
		/// </summary>
		public UIWindowBgImg bgCommon;
		public GButton btnClose;
		public GTextField lblReward;
		public GTextField lblCoinCnt;
		public GButton btnConfirm;
		public GComponent comLoading;
		public Transition t0;
		public const string URL = "ui://37b09f24hmvs4k";

		public static UIVideoFarmCoinFrame CreateInstance()
		{
			return (UIVideoFarmCoinFrame)UIPackage.CreateObject("Lobby", "VideoFarmCoinFrame");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.ctrlState = base.GetController("ctrlState");
			this.bgCommon = (UIWindowBgImg)this.GetChild("bgCommon");
			this.btnClose = (GButton)this.GetChild("btnClose");
			this.lblReward = (GTextField)this.GetChild("lblReward");
			this.lblCoinCnt = (GTextField)this.GetChild("lblCoinCnt");
			this.btnConfirm = (GButton)this.GetChild("btnConfirm");
			this.comLoading = (GComponent)this.GetChild("comLoading");
			this.t0 = base.GetTransition("t0");
		}
	}
}
