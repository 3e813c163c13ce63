/*
 * Wraps the "z3" component of "GamePlay"; CreateInstance builds and casts it, and ConstructFromXML
 * binds its "t0" transition by name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay {
    public class UIz3 : GComponent {
        public Transition t0;

        public const string URL = "ui://36y9pv8tw2kaga";

        public static UIz3 CreateInstance() {
            return (UIz3)UIPackage.CreateObject("GamePlay", "z3");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            t0 = GetTransition("t0");
        }
    }
}
