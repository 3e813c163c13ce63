/*
 * Typed wrapper for the Lobby ThemeIcon component, whose ctrlState page UIThemeItem sets to 0 for
 * normal themes and 1 for the mine entry.
 */
namespace UI.Lobby
{
	public class UIThemeIcon : FairyGUI.GComponent
	{
		public FairyGUI.Controller ctrlState;
		public FairyGUI.GComponent imgIcon;
		public const string URL = "ui://37b09f24sb22wey";

		public static UIThemeIcon CreateInstance()
		{
			return (UIThemeIcon)FairyGUI.UIPackage.CreateObject("Lobby", "ThemeIcon");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlState = GetController("ctrlState");
			imgIcon = (FairyGUI.GComponent)GetChild("imgIcon");
		}
	}
}
