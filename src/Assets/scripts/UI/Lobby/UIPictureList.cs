/*
 * Container component built from the Lobby package; it exposes its pack list child as lstPack for
 * callers to fill.
 */
using FairyGUI;

namespace UI.Lobby
{
    public class UIPictureList : GComponent
    {
        public GList lstPack;
        public const string URL = "ui://37b09f24ijwfwfg";

        public UIPictureList()
        {
        }

        public static UIPictureList CreateInstance()
        {
            return (UIPictureList)UIPackage.CreateObject("Lobby", "PictureList");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Bound by name during XML construction.
            lstPack = (GList)GetChild("lstPack");
        }
    }
}
