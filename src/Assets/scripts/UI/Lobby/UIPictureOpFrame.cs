/*
 * Binds the children of the lobby package's PictureOpFrame to typed fields: a curved picture list,
 * title bar, screen probe, buy-pack and name components, background, shadow and debug label. It
 * adds no behaviour beyond this lookup.
 */
using FairyGUI;

namespace UI.Lobby
{
	public class UIPictureOpFrame : FairyGUI.GComponent
	{
		public FairyGUI.Controller ctrlState;
		public FairyGUI.GGraph gpGuidePos;
		public FairyGUI.GComponent imgBg;
		public FairyGUI.GLoader imgLstShadow;
		public UICurvedPictureList comPicturePage;
		public FairyGUI.GTextField lblPictureName;
		public UIGameTitleBar comTitleBar;
		public UIPictureScreenProbe comProbe;
		public FairyGUI.GTextField lblDebugTags;
		public UIBuyPackCom comBuyPack;
		public UIPictureNameCom comPictureName;

		public const string URL = "ui://37b09f24c2pfwfn";

		public UIPictureOpFrame() : base() {}

		/// <summary>
		/// The cast succeeds only if the package object is bound to this class as its extension
		/// type.
		/// </summary>
		public static UIPictureOpFrame CreateInstance()
		{
			return (UIPictureOpFrame)FairyGUI.UIPackage.CreateObject("Lobby", "PictureOpFrame");
		}

		/// <summary>
		/// Each child is looked up by name and cast; a missing name gives null, and a child of
		/// another type throws InvalidCastException during construction.
		/// </summary>
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            gpGuidePos = (FairyGUI.GGraph)GetChild("gpGuidePos");
            imgBg = (FairyGUI.GComponent)GetChild("imgBg");
			imgLstShadow = (FairyGUI.GLoader)GetChild("imgLstShadow");
            comPicturePage = (UICurvedPictureList)GetChild("comPicturePage");
            lblPictureName = (FairyGUI.GTextField)GetChild("lblPictureName");
            comTitleBar = (UIGameTitleBar)GetChild("comTitleBar");
            comProbe = (UIPictureScreenProbe)GetChild("comProbe");
            lblDebugTags = (FairyGUI.GTextField)GetChild("lblDebugTags");
            comBuyPack = (UIBuyPackCom)GetChild("comBuyPack");
            comPictureName = (UIPictureNameCom)GetChild("comPictureName");
		}
	}
}
