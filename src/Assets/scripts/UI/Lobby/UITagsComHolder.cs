/*
 * Typed wrapper for the Lobby TagsComHolder component, holding one UITagsCom child named comTg
 * that ConstructFromXML caches.
 */
namespace UI.Lobby
{
    public class UITagsComHolder : FairyGUI.GComponent
    {
        public UI.Lobby.UITagsCom comTg;
        public const string URL = "ui://37b09f24p5diwbx";

        public static UITagsComHolder CreateInstance()
        {
            return (UITagsComHolder)FairyGUI.UIPackage.CreateObject("Lobby", "TagsComHolder");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            comTg = (UI.Lobby.UITagsCom)GetChild("comTg");
        }
    }
}
