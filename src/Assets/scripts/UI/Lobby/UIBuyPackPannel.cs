/*
 * Binds a FairyGUI component to the Lobby package's BuyPackPannel item; CreateInstance makes it
 * through UIPackage, and it adds no children or behaviour.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
	public class UIBuyPackPannel : GComponent
	{
		public const string URL = "ui://37b09f24zz0003";

		public UIBuyPackPannel()
		{
		}

		public static UIBuyPackPannel CreateInstance()
		{
			return (UIBuyPackPannel)UIPackage.CreateObject("Lobby", "BuyPackPannel");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
		}
	}
}
