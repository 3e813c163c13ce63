/*
 * Badge used on buy-coin buttons as imgOff and imgMark. ConstructFromXML binds its ctrlState
 * controller, background and off loaders, and description text by name after the base builds it;
 * any state or text is set by the caller.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
    public class UIBuyCoinMark : GComponent {
        public Controller ctrlState;
        public GLoader imgBg;
        public GLoader imgOff;
        public GTextField lblDec;

        public const string URL = "ui://37b09f24git5web";

        public static UIBuyCoinMark CreateInstance()
        {
            return (UIBuyCoinMark)UIPackage.CreateObject("Lobby", "BuyCoinMark");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            imgBg = (GLoader)GetChild("imgBg");
            imgOff = (GLoader)GetChild("imgOff");
            lblDec = (GTextField)GetChild("lblDec");
        }
    }
}
