/*
 * Typed wrapper for the Lobby SubscriptionDecCom component, exposing its single rich text child
 * lblDec once ConstructFromXML looks it up by name.
 */
namespace UI.Lobby
{
    public class UISubscriptionDecCom : FairyGUI.GComponent
    {
        public FairyGUI.GRichTextField lblDec;
        public const string URL = "ui://37b09f24utxywal";

        public static UISubscriptionDecCom CreateInstance()
        {
            return (UISubscriptionDecCom)FairyGUI.UIPackage.CreateObject("Lobby", "SubscriptionDecCom");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            lblDec = (FairyGUI.GRichTextField)GetChild("lblDec");
        }
    }
}
