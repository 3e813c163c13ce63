/*
 * Binds a FairyGUI component to the GamePlay package's di item; CreateInstance builds it through
 * UIPackage, and it adds nothing to GComponent.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay
{
	public class UIdi : GComponent
	{
		public const string URL = "ui://36y9pv8tzz0020";

		public UIdi()
		{
		}

		public static UIdi CreateInstance()
		{
			return (UIdi)UIPackage.CreateObject("GamePlay", "di");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
		}
	}
}
