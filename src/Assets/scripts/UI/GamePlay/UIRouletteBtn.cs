/*
 * Binds the ctrlShowIcon controller of a package button to a field when FairyGUI builds it.
 */
using FairyGUI;
namespace UI.GamePlay{
    public class UIRouletteBtn : GButton {
		public Controller ctrlShowIcon;
		public const string URL = "ui://36y9pv8tv3j93i";
		
		public static UIRouletteBtn CreateInstance(){
			return (UIRouletteBtn)UIPackage.CreateObject("GamePlay","RouletteBtn");
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml){
			base.ConstructFromXML(xml);
			this.ctrlShowIcon = base.GetController("ctrlShowIcon");
		}
	}
}
