/*
 * Lobby like button that exposes its ctrlState controller, looked up by name once the base
 * ConstructFromXML has built the component.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
    public class UIBtnLike : GButton {
        public Controller ctrlState;

        public const string URL = "ui://37b09f246g7sw99";

        public static UIBtnLike CreateInstance()
        {
            return (UIBtnLike)UIPackage.CreateObject("Lobby", "BtnLike");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
        }
    }
}
