/*
 * Typed scroll bar skin from the Lobby package: ConstructFromXML caches its bar graph, both arrow
 * buttons and the grip by child name, while the scrolling behavior stays in the GScrollBar base.
 */
namespace UI.Lobby
{
    public class UITextScrollBar : FairyGUI.GScrollBar
    {
        public FairyGUI.GGraph bar;
        public FairyGUI.GButton arrow1;
        public FairyGUI.GButton arrow2;
        public FairyGUI.GButton grip;
        public const string URL = "ui://37b09f24ssvxwb0";

        public static UITextScrollBar CreateInstance()
        {
            return (UITextScrollBar)FairyGUI.UIPackage.CreateObject("Lobby", "TextScrollBar");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            bar = (FairyGUI.GGraph)GetChild("bar");
            arrow1 = (FairyGUI.GButton)GetChild("arrow1");
            arrow2 = (FairyGUI.GButton)GetChild("arrow2");
            grip = (FairyGUI.GButton)GetChild("grip");
        }
    }
}
