/*
 * Wraps the waiting frame from the Lobby package and binds its comProcessing child as a plain
 * GComponent once base construction has built it.
 */
using FairyGUI;
using UnityEngine;

namespace UI.Lobby
{
	public class UIWaitingProcessFrame : GComponent
	{
		public GComponent comProcessing;
		public const string URL = "ui://37b09f24m7tz46";

		public static UIWaitingProcessFrame CreateInstance()
		{
			return (UIWaitingProcessFrame)UIPackage.CreateObject("Lobby", "WaitingProcessFrame");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.comProcessing = (GComponent)this.GetChild("comProcessing");
		}
	}
}
