/*
 * Holds the VIPSingEffect component, whose only bound member is the tlShing transition. It is
 * fetched after base construction so callers can play it.
 */
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.Lobby
{
	public class UIVIPSingEffect : GComponent
	{
		public Transition tlShing;
		public const string URL = "ui://37b09f24e1wqwnw";

		public static UIVIPSingEffect CreateInstance()
		{
			return (UIVIPSingEffect)UIPackage.CreateObject("Lobby", "VIPSingEffect");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.tlShing = base.GetTransition("tlShing");
		}
	}
}
