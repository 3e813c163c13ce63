/*
 * Wraps the "z5" component of "GamePlay"; CreateInstance builds and casts it, and ConstructFromXML
 * binds its "t0" transition by name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay {
    public class UIz5 : GComponent {
        public Transition t0;

        public const string URL = "ui://36y9pv8tw2kahj";

        public static UIz5 CreateInstance() {
            return (UIz5)UIPackage.CreateObject("GamePlay", "z5");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            t0 = GetTransition("t0");
        }
    }
}
