/*
 * Binds the pack-list screen from the Lobby "PackFrame" component: its background, pack list,
 * title bar and fade-in and fade-out transitions. It only wires references and has no logic of its
 * own.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
    public partial class UIPackFrame : GComponent
    {
        /// <summary>
        /// 背景
        /// </summary>
        public GComponent imgBg;
        /// <summary>
        /// 作品列表
        /// </summary>
        public UIPackList comPackList;
        /// <summary>
        /// 标题栏
        /// </summary>
        public UI.Lobby.UIGameTitleBar comTitleBar;
        /// <summary>
        /// 淡入
        /// </summary>
        public Transition tlFadeIn;
        /// <summary>
        /// 淡出
        /// </summary>
        public Transition tlFadeOut;
        public const string URL = "ui://37b09f24ijwfwfb";

        public static UIPackFrame CreateInstance()
        {
            return (UIPackFrame)UIPackage.CreateObject("Lobby", "PackFrame");
        }

        /// <summary>
        /// Each child is found by name. A missing child leaves its field null, and a child of
        /// another type makes the cast throw.
        /// </summary>
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            imgBg = (GComponent)GetChild("imgBg");
            comPackList = (UIPackList)GetChild("comPackList");
            comTitleBar = (UI.Lobby.UIGameTitleBar)GetChild("comTitleBar");
            tlFadeIn = GetTransition("tlFadeIn");
            tlFadeOut = GetTransition("tlFadeOut");
        }
    }
}
