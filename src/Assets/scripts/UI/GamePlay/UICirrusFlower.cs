/*
 * UI binding for the GamePlay "CirrusFlower" component, exposing its single transition t0 once
 * ConstructFromXML has looked it up by name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay
{
	public class UICirrusFlower : GComponent
	{
		public Transition t0;

		public const string URL = "ui://36y9pv8tzz0010";

		public UICirrusFlower()
		{
		}

		public static UICirrusFlower CreateInstance()
		{
			return (UICirrusFlower)UIPackage.CreateObject("GamePlay", "CirrusFlower");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			t0 = GetTransition("t0");
		}
	}
}
