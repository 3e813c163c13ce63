/*
 * Binds the Lobby SignFrame component. Once the base is built, ConstructFromXML looks up by name
 * its ctrlState controller, background, signed label, seven UISignItem children day1 to day7, the
 * view-ad, close and cancel buttons, and the title. A layout lacking any of these or using another
 * type makes the casts fail. CreateInstance creates the frame through UIPackage, which triggers
 * the binding.
 */
using FairyGUI;
using FairyGUI.Utils;

/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

namespace UI.Lobby
{
    public class UISignFrame : GComponent
    {
        public Controller ctrlState;
        public UIWindowBgImg imgBg;
        public GTextField lblSigned;
        public UISignItem day1;
        public UISignItem day2;
        public UISignItem day3;
        public UISignItem day4;
        public UISignItem day5;
        public UISignItem day6;
        public UISignItem day7;
        public GButton btnViewAd;
        public GButton btnClose;
        public GTextField lblTitle;
        public GButton btnCancel;
        public const string URL = "ui://37b09f24nbjlwkv";

        public UISignFrame() : base()
        {
        }

        public static UISignFrame CreateInstance()
        {
            return (UISignFrame)UIPackage.CreateObject("Lobby", "SignFrame");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // ctrlState is a controller rather than a child, so it comes from GetController.
            ctrlState = GetController("ctrlState");
            imgBg = (UIWindowBgImg)GetChild("imgBg");
            lblSigned = (GTextField)GetChild("lblSigned");
            // Each dayN child must be built as UISignItem in the package for these casts to
            // succeed.
            day1 = (UISignItem)GetChild("day1");
            day2 = (UISignItem)GetChild("day2");
            day3 = (UISignItem)GetChild("day3");
            day4 = (UISignItem)GetChild("day4");
            day5 = (UISignItem)GetChild("day5");
            day6 = (UISignItem)GetChild("day6");
            day7 = (UISignItem)GetChild("day7");
            btnViewAd = (GButton)GetChild("btnViewAd");
            btnClose = (GButton)GetChild("btnClose");
            lblTitle = (GTextField)GetChild("lblTitle");
            btnCancel = (GButton)GetChild("btnCancel");
        }
    }
}
