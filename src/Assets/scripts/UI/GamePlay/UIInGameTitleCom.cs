/*
 * Binds a FairyGUI component to the GamePlay package's InGameTitleCom item; CreateInstance builds
 * it through UIPackage, and it adds no children or behaviour of its own.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay
{
	public class UIInGameTitleCom : GComponent
	{
		public const string URL = "ui://36y9pv8tzz0019";

		public UIInGameTitleCom()
		{
		}

		public static UIInGameTitleCom CreateInstance()
		{
			return (UIInGameTitleCom)UIPackage.CreateObject("GamePlay", "InGameTitleCom");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
		}
	}
}
