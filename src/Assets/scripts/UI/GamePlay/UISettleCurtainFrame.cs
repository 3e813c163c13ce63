/*
 * Wraps "SettleCurtainFrame" from "GamePlay", binding a mask graph, a background, an icon and the
 * tlMaskOut transition by name in ConstructFromXML.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay {
    public class UISettleCurtainFrame : GComponent {
        public GGraph gpMask;
        public UIGameBgImg imgBackground;
        public GComponent imgIcon;
        public Transition tlMaskOut;

        public const string URL = "ui://36y9pv8tsg5mhu";

        public static UISettleCurtainFrame CreateInstance() {
            return (UISettleCurtainFrame)UIPackage.CreateObject("GamePlay", "SettleCurtainFrame");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            gpMask = (GGraph)GetChild("gpMask");
            // Only the background is cast to an extension type; imgIcon stays a plain GComponent,
            // so the icon child needs no particular class.
            imgBackground = (UIGameBgImg)GetChild("imgBackground");
            imgIcon = (GComponent)GetChild("imgIcon");
            tlMaskOut = GetTransition("tlMaskOut");
        }
    }
}
