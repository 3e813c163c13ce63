/*
 * UI binding for the GamePlay "CirrusMove" component, exposing its transition t0 after
 * ConstructFromXML looks it up by name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay
{
	public class UICirrusMove : GComponent
	{
		public Transition t0;

		public const string URL = "ui://36y9pv8tzz0011";

		public UICirrusMove()
		{
		}

		public static UICirrusMove CreateInstance()
		{
			return (UICirrusMove)UIPackage.CreateObject("GamePlay", "CirrusMove");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			t0 = GetTransition("t0");
		}
	}
}
