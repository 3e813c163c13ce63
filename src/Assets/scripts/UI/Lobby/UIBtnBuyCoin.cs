/*
 * Lobby buy-coin button made from the Lobby package. ConstructFromXML binds its lblTitle text
 * field by name after the base builds the component.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
    public class UIBtnBuyCoin : GButton {
        public GTextField lblTitle;

        public const string URL = "ui://37b09f24wsq9wcp";

        public static UIBtnBuyCoin CreateInstance()
        {
            return (UIBtnBuyCoin)UIPackage.CreateObject("Lobby", "BtnBuyCoin");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            lblTitle = (GTextField)GetChild("lblTitle");
        }
    }
}
