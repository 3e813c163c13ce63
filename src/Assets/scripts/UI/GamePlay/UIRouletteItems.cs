/*
 * Groups six roulette slots. CreateInstance builds "RouletteItems" from "GamePlay", and
 * ConstructFromXML casts the children named frmItem1 through frmItem6 to UIRouletteItem, so each
 * of them must be built as that type.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay {
    public class UIRouletteItems : GComponent {
        /// <summary>
        /// Six fixed fields rather than an array, so code that walks the slots has to name each
        /// one.
        /// </summary>
        public UIRouletteItem frmItem1;
        public UIRouletteItem frmItem2;
        public UIRouletteItem frmItem3;
        public UIRouletteItem frmItem4;
        public UIRouletteItem frmItem5;
        public UIRouletteItem frmItem6;

        public const string URL = "ui://36y9pv8tv3j93b";

        public static UIRouletteItems CreateInstance() {
            return (UIRouletteItems)UIPackage.CreateObject("GamePlay", "RouletteItems");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            frmItem1 = (UIRouletteItem)GetChild("frmItem1");
            frmItem2 = (UIRouletteItem)GetChild("frmItem2");
            frmItem3 = (UIRouletteItem)GetChild("frmItem3");
            frmItem4 = (UIRouletteItem)GetChild("frmItem4");
            frmItem5 = (UIRouletteItem)GetChild("frmItem5");
            frmItem6 = (UIRouletteItem)GetChild("frmItem6");
        }
    }
}
