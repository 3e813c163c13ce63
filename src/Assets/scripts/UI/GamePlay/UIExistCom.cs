/*
 * UI binding for the GamePlay "ExistCom" component; ConstructFromXML binds its btnSettle child by
 * name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay
{
	public class UIExistCom : GComponent
	{
		public GButton btnSettle;

		public const string URL = "ui://36y9pv8tzz0014";

		public UIExistCom()
		{
		}

		public static UIExistCom CreateInstance()
		{
			return (UIExistCom)UIPackage.CreateObject("GamePlay", "ExistCom");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// A missing child leaves the field null; a child of another type makes the cast throw.
			btnSettle = (GButton)GetChild("btnSettle");
		}
	}
}
