/*
 * Wraps the "z4" component of "GamePlay"; CreateInstance builds and casts it, and ConstructFromXML
 * binds its "t0" transition by name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay {
    public class UIz4 : GComponent {
        public Transition t0;

        public const string URL = "ui://36y9pv8tw2kagt";

        public static UIz4 CreateInstance() {
            return (UIz4)UIPackage.CreateObject("GamePlay", "z4");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            t0 = GetTransition("t0");
        }
    }
}
