/*
 * Binds the Preload package's PreloadFrame component. CreateInstance builds it from the package,
 * and ConstructFromXML then looks up the named children and casts each one to its type.
 */
using UnityEngine;
using FairyGUI;

namespace UI.Preload
{
	public class UIPreloadFrame : GComponent
	{
		public GImage imgLogo;
		public UIImageSlideCom imgSlide0;
		public UIImageSlideCom imgSlide1;
		public UIBtnJoinGame btnJoinGame;
		public UIBtnstart btnJoinTips;
		/// <summary>
		/// FairyGUI resource address of this component.
		/// </summary>
		public const string URL = "ui://q1gudxmwf75q1";

		public UIPreloadFrame()
		{
		}
		
		public static UIPreloadFrame CreateInstance()
		{
			return (UIPreloadFrame)UIPackage.CreateObject("Preload", "PreloadFrame");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Each cast depends on the package's child names and types. A missing child yields
			// null, and a child of the wrong type throws InvalidCastException.
			imgLogo = (GImage)GetChild("imgLogo");
			imgSlide0 = (UIImageSlideCom)GetChild("imgSlide0");
			imgSlide1 = (UIImageSlideCom)GetChild("imgSlide1");
			btnJoinGame = (UIBtnJoinGame)GetChild("btnJoinGame");
			btnJoinTips = (UIBtnstart)GetChild("btnJoinTips");
		}
	}
}
