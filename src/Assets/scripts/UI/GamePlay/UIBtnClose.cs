/*
 * Wraps the GamePlay package's BtnClose button and exposes its ctrlStyle controller, so callers
 * can switch the button's style page.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.GamePlay
{
	public class UIBtnClose : GButton
	{
		public Controller ctrlStyle;

		public const string URL = "ui://36y9pv8tv3j93o";

		public UIBtnClose()
		{
		}

		public static UIBtnClose CreateInstance()
		{
			return (UIBtnClose)UIPackage.CreateObject("GamePlay", "BtnClose");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlStyle = GetController("ctrlStyle");
		}
	}
}
