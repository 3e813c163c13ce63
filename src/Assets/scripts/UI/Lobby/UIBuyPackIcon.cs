/*
 * Binds a FairyGUI component to the Lobby BuyPackIcon item: its title text, which UIBuyPackCom
 * sets to a discount such as "-70%", and its tlFadeIn transition.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
	public class UIBuyPackIcon : GComponent
	{
		public GTextField title;
		public Transition tlFadeIn;

		public const string URL = "ui://37b09f24zz0002";

		public UIBuyPackIcon()
		{
		}

		public static UIBuyPackIcon CreateInstance()
		{
			return (UIBuyPackIcon)UIPackage.CreateObject("Lobby", "BuyPackIcon");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			title = (GTextField)GetChild("title");
			tlFadeIn = GetTransition("tlFadeIn");
		}
	}
}
