/*
 * Binds the Lobby SignItem label, the type UISignFrame uses for each day. ConstructFromXML looks
 * up its ctrlState controller, the day and number text fields and the signed image by name after
 * the base label is built, and CreateInstance makes one through UIPackage.
 */
using FairyGUI;
using FairyGUI.Utils;

/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

namespace UI.Lobby
{
    public class UISignItem : GLabel
    {
        public Controller ctrlState;
        public GTextField lblDay;
        public GTextField lblNum;
        public GImage imgSigned;
        public const string URL = "ui://37b09f24nbjlwl0";

        public UISignItem() : base()
        {
        }

        public static UISignItem CreateInstance()
        {
            return (UISignItem)UIPackage.CreateObject("Lobby", "SignItem");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            lblDay = (GTextField)GetChild("lblDay");
            lblNum = (GTextField)GetChild("lblNum");
            imgSigned = (GImage)GetChild("imgSigned");
        }
    }
}
