/*
 * Wraps one roulette slot: CreateInstance builds "RouletteItem" from the "GamePlay" package, and
 * ConstructFromXML binds the ctrlRewardType controller and the txtReward text field by name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay {
    public class UIRouletteItem : GComponent {
        public Controller ctrlRewardType;
        public GTextField txtReward;

        public const string URL = "ui://36y9pv8tv3j93c";

        public static UIRouletteItem CreateInstance() {
            return (UIRouletteItem)UIPackage.CreateObject("GamePlay", "RouletteItem");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            ctrlRewardType = GetController("ctrlRewardType");
            txtReward = (GTextField)GetChild("txtReward");
        }
    }
}
