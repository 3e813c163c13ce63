/*
 * UI binding for the GamePlay "CirrusFlowerFlyFrame" component: ConstructFromXML binds the imgFlow
 * child as a UICirrusMove and looks up two transitions by name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay
{
	public class UICirrusFlowerFlyFrame : GComponent
	{
		public UICirrusMove imgFlow;
		public Transition tlFly2Show;
		public Transition tlFly3Show;

		public const string URL = "ui://36y9pv8tzz0012";

		public UICirrusFlowerFlyFrame()
		{
		}

		public static UICirrusFlowerFlyFrame CreateInstance()
		{
			return (UICirrusFlowerFlyFrame)UIPackage.CreateObject("GamePlay", "CirrusFlowerFlyFrame");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// The cast throws InvalidCastException when this child is of another type.
			imgFlow = (UICirrusMove)GetChild("imgFlow");
			tlFly2Show = GetTransition("tlFly2Show");
			tlFly3Show = GetTransition("tlFly3Show");
		}
	}
}
