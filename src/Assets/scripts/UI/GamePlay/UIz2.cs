/*
 * Wraps the "z2" component of "GamePlay"; CreateInstance builds and casts it, and ConstructFromXML
 * binds its "t0" transition by name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay {
    public class UIz2 : GComponent {
        public Transition t0;

        public const string URL = "ui://36y9pv8tw2kafe";

        public static UIz2 CreateInstance() {
            return (UIz2)UIPackage.CreateObject("GamePlay", "z2");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            t0 = GetTransition("t0");
        }
    }
}
