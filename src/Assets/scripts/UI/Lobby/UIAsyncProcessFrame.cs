/**This is an automated file. DO NOT EDIT*/
using FairyGUI;
using UnityEngine;
using FairyGUI.Utils;

namespace UI.Lobby
{
	public class UIAsyncProcessFrame: GComponent
	{
		public GImage imgLoading;
		public Transition tlLoading;
		public const string URL = "ui://37b09f249d3ownq";

		public static UIAsyncProcessFrame CreateInstance()
		{
			return (UIAsyncProcessFrame)UIPackage.CreateObject("Lobby", "AsyncProcessFrame");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			imgLoading = (GImage)GetChild("imgLoading");
			tlLoading = GetTransition("tlLoading");
		}
	}
}
