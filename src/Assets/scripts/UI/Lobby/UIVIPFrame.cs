/*
 * Exposes the VIP subscription frame's named controller, child components, and fade-in and
 * fade-out transitions as typed fields. They are bound once, when FairyGUI constructs the frame
 * from the Lobby package.
 */
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.Lobby
{
	public class UIVIPFrame : GComponent
	{
		public Controller ctrlState;
		/// <summary>
		/// Typed only as GComponent, unlike the UIWindowBgImg backgrounds held by the other frames.
		/// </summary>
		public GComponent imgBg;
		public UISubscprtionBtn itemWeek;
		public UISubscprtionBtn itemMonth;
		public UISubscprtionBtn itemYear;
		public GButton btnClose;
		public GButton btnConfirm;
		public GRichTextField lblRecover;
		public GTextField lblSltTips;
		public UISubscriptionDecCom comDec;
		public GGroup gpMid;
		public UIVIPPrivilegeTitleCom comTitle;
		public Transition tlFadeIn;
		public Transition tlFadeOut;
		public const string URL = "ui://37b09f24c2pfwfp";

		public static UIVIPFrame CreateInstance()
		{
			// Creates the VIPFrame item. The result is this class only when its URL has been
			// registered as that item's extension.
			return (UIVIPFrame)UIPackage.CreateObject("Lobby", "VIPFrame");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			// The casts below throw if a named child exists with a different type, and the nested
			// custom types need their own registrations.
			base.ConstructFromXML(xml);
			this.ctrlState = base.GetController("ctrlState");
			this.imgBg = (GComponent)this.GetChild("imgBg");
			this.itemWeek = (UISubscprtionBtn)this.GetChild("itemWeek");
			this.itemMonth = (UISubscprtionBtn)this.GetChild("itemMonth");
			this.itemYear = (UISubscprtionBtn)this.GetChild("itemYear");
			this.btnClose = (GButton)this.GetChild("btnClose");
			this.btnConfirm = (GButton)this.GetChild("btnConfirm");
			this.lblRecover = (GRichTextField)this.GetChild("lblRecover");
			this.lblSltTips = (GTextField)this.GetChild("lblSltTips");
			this.comDec = (UISubscriptionDecCom)this.GetChild("comDec");
			this.gpMid = (GGroup)this.GetChild("gpMid");
			this.comTitle = (UIVIPPrivilegeTitleCom)this.GetChild("comTitle");
			this.tlFadeIn = base.GetTransition("tlFadeIn");
			this.tlFadeOut = base.GetTransition("tlFadeOut");
		}
	}
}
