/*
 * Wraps the GamePlay package's BtnNoThanks component, a plain component rather than a GButton, and
 * caches its text field btnNoThinks.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.GamePlay
{
	public class UIBtnNoThanks : GComponent
	{
		public GTextField btnNoThinks;

		public const string URL = "ui://36y9pv8tirgo1q";

		public UIBtnNoThanks()
		{
		}

		public static UIBtnNoThanks CreateInstance()
		{
			return (UIBtnNoThanks)UIPackage.CreateObject("GamePlay", "BtnNoThanks");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			btnNoThinks = (GTextField)GetChild("btnNoThinks");
		}
	}
}
