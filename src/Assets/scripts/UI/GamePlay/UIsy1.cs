/*
 * Wraps the "sy1" component of "GamePlay"; CreateInstance builds and casts it, and
 * ConstructFromXML binds its "t0" transition by name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay {
    public class UIsy1 : GComponent {
        public Transition t0;

        public const string URL = "ui://36y9pv8tw2kahk";

        public static UIsy1 CreateInstance() {
            return (UIsy1)UIPackage.CreateObject("GamePlay", "sy1");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            t0 = GetTransition("t0");
        }
    }
}
