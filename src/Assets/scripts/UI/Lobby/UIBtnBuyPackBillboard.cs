/*
 * Lobby pack-billboard buy button. ConstructFromXML looks up its ctrlType controller by name after
 * the base builds the component, and it stays null until then.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
    public class UIBtnBuyPackBillboard : GButton {
        public Controller ctrlType;

        public const string URL = "ui://37b09f24l8oi56";

        public static UIBtnBuyPackBillboard CreateInstance()
        {
            return (UIBtnBuyPackBillboard)UIPackage.CreateObject("Lobby", "BtnBuyPackBillboard");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlType = GetController("ctrlType");
        }
    }
}
