/*
 * Wraps the "sy4" component of "GamePlay"; CreateInstance builds and casts it, and
 * ConstructFromXML binds its "t0" transition by name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay {
    public class UIsy4 : GComponent {
        public Transition t0;

        public const string URL = "ui://36y9pv8tw2kahp";

        public static UIsy4 CreateInstance() {
            return (UIsy4)UIPackage.CreateObject("GamePlay", "sy4");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            t0 = GetTransition("t0");
        }
    }
}
