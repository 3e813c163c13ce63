/*
 * Lobby title button exposing two controllers, ctrlType and ctrlBorder, which ConstructFromXML
 * looks up by name after the base builds the component.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
    public class UIBtnTitle : GButton {
        public Controller ctrlType;
        public Controller ctrlBorder;

        public const string URL = "ui://37b09f24sb22wer";

        public static UIBtnTitle CreateInstance()
        {
            return (UIBtnTitle)UIPackage.CreateObject("Lobby", "BtnTitle");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlType = GetController("ctrlType");
            ctrlBorder = GetController("ctrlBorder");
        }
    }
}
