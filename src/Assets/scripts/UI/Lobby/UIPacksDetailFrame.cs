/*
 * Binds the packs-detail screen from the Lobby "PacksDetailFrame" component: its background, a
 * plain GList of packs, the title bar and fade-in and fade-out transitions, all found by name. It
 * only wires references, and filling the list or playing the transitions happens outside this
 * class.
 */
using FairyGUI;
using FairyGUI.Utils;
using UI.Common;

namespace UI.Lobby
{
    public partial class UIPacksDetailFrame : GComponent
    {
        /// <summary>
        /// 背景
        /// </summary>
        public GComponent imgBg;
        /// <summary>
        /// 作品列表
        /// </summary>
        public GList lstPacks;
        /// <summary>
        /// 标题栏
        /// </summary>
        public UIGameTitleBar comTitleBar;
        /// <summary>
        /// 渐入
        /// </summary>
        public Transition tlFadeIn;
        /// <summary>
        /// 渐出
        /// </summary>
        public Transition tlFadeOut;
        public const string URL = "ui://37b09f24nbjlwlr";

        public static UIPacksDetailFrame CreateInstance()
        {
            return (UIPacksDetailFrame)UIPackage.CreateObject("Lobby", "PacksDetailFrame");
        }

        /// <summary>
        /// A child missing from the layout leaves its field null. A child of a different type makes
        /// the cast throw.
        /// </summary>
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            imgBg = (GComponent)GetChild("imgBg");
            lstPacks = (GList)GetChild("lstPacks");
            comTitleBar = (UIGameTitleBar)GetChild("comTitleBar");
            tlFadeIn = GetTransition("tlFadeIn");
            tlFadeOut = GetTransition("tlFadeOut");
        }
    }
}
