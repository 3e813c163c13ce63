/*
 * Typed wrapper for the Lobby SubscprtionTestBtn component: CreateInstance builds it from the
 * package, and ConstructFromXML caches its ctrlIap controller and title field by name.
 */
namespace UI.Lobby
{
    public class UISubscprtionTestBtn : FairyGUI.GButton
    {
        public FairyGUI.Controller ctrlIap;
        public FairyGUI.GTextField lblTitle;
        public const string URL = "ui://37b09f24utxywar";

        public static UISubscprtionTestBtn CreateInstance()
        {
            return (UISubscprtionTestBtn)FairyGUI.UIPackage.CreateObject("Lobby", "SubscprtionTestBtn");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlIap = GetController("ctrlIap");
            lblTitle = (FairyGUI.GTextField)GetChild("lblTitle");
        }
    }
}
