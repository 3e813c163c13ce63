/*
 * Binds the pack list component from the Lobby package and exposes its inner GList, found by name
 * when the component is built. It has no logic of its own.
 */
using FairyGUI;

namespace UI.Lobby
{
    /// <summary>
    /// 作品列表
    /// </summary>
    public partial class UIPackList : GComponent
    {
        /// <summary>
        /// 列表
        /// </summary>
        public GList lstPack;
        public const string URL = "ui://37b09f24ijwfwfe";

        public static UIPackList CreateInstance()
        {
            return (UIPackList)UIPackage.CreateObject("Lobby", "PackList");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            lstPack = (GList)GetChild("lstPack");
        }
    }
}
