/*
 * UI binding for the GamePlay "DownloadTipFrame" component. ConstructFromXML binds its state
 * controller, progress label and download button by name, and CreateInstance builds it from the
 * GamePlay package.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay
{
	public class UIDownloadTipFrame : GComponent
	{
		public Controller ctrlState;
		public GTextField lblProgress;
		public GButton btnDown;

		public const string URL = "ui://36y9pv8tzz0013";

		public UIDownloadTipFrame()
		{
		}

		public static UIDownloadTipFrame CreateInstance()
		{
			return (UIDownloadTipFrame)UIPackage.CreateObject("GamePlay", "DownloadTipFrame");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlState = GetController("ctrlState");
			lblProgress = (GTextField)GetChild("lblProgress");
			btnDown = (GButton)GetChild("btnDown");
		}
	}
}
