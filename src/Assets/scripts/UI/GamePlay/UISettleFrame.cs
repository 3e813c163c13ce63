/*
 * Wraps "SettleFrame" from "GamePlay". ConstructFromXML binds the ctrlState and ctrlIap
 * controllers, a title component, the comNativeAD child and comSettle, which is the coin-reward
 * panel defined by UISettleRwdCom.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay {
    public class UISettleFrame : GComponent {
        public Controller ctrlState;
        public Controller ctrlIap;
        public GComponent comTitle;
        public UIAdaptiveAdFrame comNativeAD;
        public UISettleRwdCom comSettle;

        public const string URL = "ui://36y9pv8tirgo1d";

        public static UISettleFrame CreateInstance() {
            return (UISettleFrame)UIPackage.CreateObject("GamePlay", "SettleFrame");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            ctrlIap = GetController("ctrlIap");
            comTitle = (GComponent)GetChild("comTitle");
            // Both of these children are cast to extension types, so each must be built as that
            // type or the cast throws during construction.
            comNativeAD = (UIAdaptiveAdFrame)GetChild("comNativeAD");
            comSettle = (UISettleRwdCom)GetChild("comSettle");
        }
    }
}
