/*
 * Binds the VIP privilege title's ctrlFrom controller, main description text, nested
 * UIVIPSingEffect child and fade-in transition by name after the base builds the Lobby package
 * item. The nested child cast needs that class registered too.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.Lobby
{
	public class UIVIPPrivilegeTitleCom : GComponent
	{
		public Controller ctrlFrom;
		public GTextField lblMainDec;
		public UIVIPSingEffect eftShing;
		public Transition tlFadeIn;
		public const string URL = "ui://37b09f24ro4mwnu";

		public static UIVIPPrivilegeTitleCom CreateInstance()
		{
			return (UIVIPPrivilegeTitleCom)UIPackage.CreateObject("Lobby", "VIPPrivilegeTitleCom");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.ctrlFrom = base.GetController("ctrlFrom");
			this.lblMainDec = (GTextField)this.GetChild("lblMainDec");
			this.eftShing = (UIVIPSingEffect)this.GetChild("eftShing");
			this.tlFadeIn = base.GetTransition("tlFadeIn");
		}
	}
}
