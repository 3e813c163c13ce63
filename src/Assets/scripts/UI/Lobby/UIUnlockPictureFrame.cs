/*
 * Binds the unlock-picture frame's controllers, child widgets and fade transitions from the Lobby
 * package by name, so other code can drive them through the public fields.
 */
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.Lobby
{
	public class UIUnlockPictureFrame : GComponent
	{
		public Controller ctrlState;
		public Controller ctrlSub;
		public UIWindowBgImg imgBg;
		public GButton btnClose;
		public GTextField lblTitle;
		public GButton btnBuy;
		public GButton btnOpenVip;
		public GButton btnShop;
		public GTextField lblCost;
		public GButton btnVideo;
		public Transition tlFadeIn;
		public Transition tlFadeOut;
		public const string URL = "ui://37b09f24g4lawh9";

		public static UIUnlockPictureFrame CreateInstance()
		{
			// The cast holds only if the package item has been mapped to this class through
			// UIObjectFactory.SetPackageItemExtension with URL before creation.
			return (UIUnlockPictureFrame)UIPackage.CreateObject("Lobby", "UnlockPictureFrame");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			// Children are bound after the base call has built them. A missing name leaves the
			// field null, while a child of another type makes the cast throw.
			base.ConstructFromXML(xml);
			this.ctrlState = base.GetController("ctrlState");
			this.ctrlSub = base.GetController("ctrlSub");
			this.imgBg = (UIWindowBgImg)this.GetChild("imgBg");
			this.btnClose = (GButton)this.GetChild("btnClose");
			this.lblTitle = (GTextField)this.GetChild("lblTitle");
			this.btnBuy = (GButton)this.GetChild("btnBuy");
			this.btnOpenVip = (GButton)this.GetChild("btnOpenVip");
			this.btnShop = (GButton)this.GetChild("btnShop");
			this.lblCost = (GTextField)this.GetChild("lblCost");
			this.btnVideo = (GButton)this.GetChild("btnVideo");
			this.tlFadeIn = base.GetTransition("tlFadeIn");
			this.tlFadeOut = base.GetTransition("tlFadeOut");
		}
	}
}
