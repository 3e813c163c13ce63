/*
 * Purple lobby button whose background and lit images are bound by name in ConstructFromXML, after
 * the base builds it. CreateInstance makes one from the Lobby package.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
    public class UIBtnPurpleLite : GButton {
        public GImage imgBg;
        public GImage imgLit;

        public const string URL = "ui://37b09f24c2pfwg8";

        public static UIBtnPurpleLite CreateInstance()
        {
            return (UIBtnPurpleLite)UIPackage.CreateObject("Lobby", "BtnPurpleLite");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            imgBg = (GImage)GetChild("imgBg");
            imgLit = (GImage)GetChild("imgLit");
        }
    }
}
