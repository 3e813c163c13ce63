/*
 * Wraps "ShingEffect" from the "GamePlay" package; CreateInstance builds and casts it, and
 * ConstructFromXML binds its transition named "t0" to the field.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay {
    public class UIShingEffect : GComponent {
        public Transition t0;

        public const string URL = "ui://36y9pv8tr3501u";

        public static UIShingEffect CreateInstance() {
            return (UIShingEffect)UIPackage.CreateObject("GamePlay", "ShingEffect");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            t0 = GetTransition("t0");
        }
    }
}
