/*
 * Wraps the Common package's ConfirmFrame component and caches its background, title, content text
 * and confirm and close buttons in public fields.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.Common
{
	public class UIConfirmFrame : GComponent
	{
		public GComponent comBG;
		public GTextField txtContent;
		public GTextField txtTitle;
		public GButton btnConfirm;
		public GButton btnClose;

		public const string URL = "ui://qkml7bqkcs1yb";

		public UIConfirmFrame()
		{
		}

		public static UIConfirmFrame CreateInstance()
		{
			return (UIConfirmFrame)UIPackage.CreateObject("Common", "ConfirmFrame");
		}

		public override void ConstructFromXML(XML xml)
		{
			// The base call must run first, because it creates the children that the lookups below
			// fetch by name.
			base.ConstructFromXML(xml);

			comBG = (GComponent)GetChild("comBG");
			txtContent = (GTextField)GetChild("txtContent");
			txtTitle = (GTextField)GetChild("txtTitle");
			btnConfirm = (GButton)GetChild("btnConfirm");
			btnClose = (GButton)GetChild("btnClose");
		}
	}
}
