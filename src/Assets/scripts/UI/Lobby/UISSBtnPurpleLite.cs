/*
 * Binds a Lobby-package FairyGUI button: ConstructFromXML looks up its two image children, imgBg
 * and imgLit, by name once the base button is built, and CreateInstance creates one through
 * UIPackage so that binding runs.
 */
using FairyGUI;
using FairyGUI.Utils;

/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

namespace UI.Lobby
{
    public class UISSBtnPurpleLite : GButton
    {
        public GImage imgBg;
        public GImage imgLit;
        public const string URL = "ui://37b09f24c2pfwgb";

        public UISSBtnPurpleLite() : base()
        {
        }

        public static UISSBtnPurpleLite CreateInstance()
        {
            return (UISSBtnPurpleLite)UIPackage.CreateObject("Lobby", "SSBtnPurpleLite");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            imgBg = (GImage)GetChild("imgBg");
            imgLit = (GImage)GetChild("imgLit");
        }
    }
}
