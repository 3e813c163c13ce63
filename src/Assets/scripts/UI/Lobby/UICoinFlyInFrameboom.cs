/*
 * Binds a FairyGUI component to the Lobby CoinFlyInFrameboom item, which UICoinFlyInFrame holds as
 * comBoom; it only binds its t0 transition.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
	public class UICoinFlyInFrameboom : GComponent
	{
		public Transition t0;

		public const string URL = "ui://37b09f24zz0005";

		public UICoinFlyInFrameboom()
		{
		}

		public static UICoinFlyInFrameboom CreateInstance()
		{
			return (UICoinFlyInFrameboom)UIPackage.CreateObject("Lobby", "CoinFlyInFrameboom");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			t0 = GetTransition("t0");
		}
	}
}
