/*
 * Wraps "RouletteSmall" from the "GamePlay" package and binds its transition named "t0"; the field
 * is null until ConstructFromXML runs.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay {
    public class UIRouletteSmall : GComponent {
        public Transition t0;

        public const string URL = "ui://36y9pv8teivy75";

        public static UIRouletteSmall CreateInstance() {
            return (UIRouletteSmall)UIPackage.CreateObject("GamePlay", "RouletteSmall");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            t0 = GetTransition("t0");
        }
    }
}
