/*
 * Wraps "RouletteSmallHolder" from "GamePlay". ConstructFromXML casts its child iconSpin to
 * UIRouletteSmall, so that child must be built as that type for the cast to succeed.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay {
    public class UIRouletteSmallHolder : GComponent {
        public UIRouletteSmall iconSpin;

        public const string URL = "ui://36y9pv8tw0v17e";

        public static UIRouletteSmallHolder CreateInstance() {
            return (UIRouletteSmallHolder)UIPackage.CreateObject("GamePlay", "RouletteSmallHolder");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            iconSpin = (UIRouletteSmall)GetChild("iconSpin");
        }
    }
}
