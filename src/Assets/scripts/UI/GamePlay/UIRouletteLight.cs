/*
 * Wraps the "RouletteLight" component of the "GamePlay" package. ConstructFromXML binds the
 * ctrlType controller and the tFlash, tFlash1 and tFlash2 transitions by name, and all four stay
 * null until the component has been constructed.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay {
    public class UIRouletteLight : GComponent {
        public Controller ctrlType;
        public Transition tFlash;
        public Transition tFlash1;
        public Transition tFlash2;

        public const string URL = "ui://36y9pv8txxni4d";

        public static UIRouletteLight CreateInstance() {
            return (UIRouletteLight)UIPackage.CreateObject("GamePlay", "RouletteLight");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            ctrlType = GetController("ctrlType");
            tFlash = GetTransition("tFlash");
            tFlash1 = GetTransition("tFlash1");
            tFlash2 = GetTransition("tFlash2");
        }
    }
}
