/*
 * Binds a FairyGUI component to the Lobby CollectEmptyTipsFrame item; ConstructFromXML binds its
 * single text field lblTips, and nothing here sets that text.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
	public class UICollectEmptyTipsFrame : GComponent
	{
		public GTextField lblTips;

		public const string URL = "ui://37b09f24zz0006";

		public UICollectEmptyTipsFrame()
		{
		}

		public static UICollectEmptyTipsFrame CreateInstance()
		{
			return (UICollectEmptyTipsFrame)UIPackage.CreateObject("Lobby", "CollectEmptyTipsFrame");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			lblTips = (GTextField)GetChild("lblTips");
		}
	}
}
