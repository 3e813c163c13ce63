/*
 * Binds the children of the lobby package's PictureOpInfoFrame to typed fields: two controllers,
 * split and unlock components, picture, mask and border images, author info, tags, title, close
 * button and a curved picture list. It adds no behaviour beyond this lookup.
 */
using FairyGUI;

namespace UI.Lobby
{
	public class UIPictureOpInfoFrame : FairyGUI.GComponent
	{
		public FairyGUI.Controller ctrlState;
		public FairyGUI.Controller ctrlCnt;
		public UISplitPictureCom comSplit;
		public UIUnlockPictureCom comUnlock;
		public FairyGUI.GComponent imgPicture;
		public FairyGUI.GLoader imgMask;
		public FairyGUI.GImage imgBorder;
		public UIAuthInfoCom comAuthInfo;
		public UITagsComHolder comTags;
		public UIMainTitleFrame comTitle;
		public FairyGUI.GButton btnClose;
		public UICurvedPictureList comPicturePage;

		public const string URL = "ui://37b09f246g7sw93";

		public UIPictureOpInfoFrame() : base() {}

		/// <summary>
		/// The cast succeeds only if the package object is bound to this class as its extension
		/// type.
		/// </summary>
		public static UIPictureOpInfoFrame CreateInstance()
		{
			return (UIPictureOpInfoFrame)FairyGUI.UIPackage.CreateObject("Lobby", "PictureOpInfoFrame");
		}

		/// <summary>
		/// Children are found by name; a missing name yields null and a child of another type
		/// throws InvalidCastException here.
		/// </summary>
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
			ctrlCnt = GetController("ctrlCnt");
            comSplit = (UISplitPictureCom)GetChild("comSplit");
            comUnlock = (UIUnlockPictureCom)GetChild("comUnlock");
            imgPicture = (FairyGUI.GComponent)GetChild("imgPicture");
            imgMask = (FairyGUI.GLoader)GetChild("imgMask");
            imgBorder = (FairyGUI.GImage)GetChild("imgBorder");
            comAuthInfo = (UIAuthInfoCom)GetChild("comAuthInfo");
            comTags = (UITagsComHolder)GetChild("comTags");
            comTitle = (UIMainTitleFrame)GetChild("comTitle");
            btnClose = (FairyGUI.GButton)GetChild("btnClose");
            comPicturePage = (UICurvedPictureList)GetChild("comPicturePage");
		}
	}
}
