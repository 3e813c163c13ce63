/*
 * Binds the picture-list screen from the Lobby "PictureFrame" component: its background, a
 * UIPictureList held in the field named comPackList, the title bar and fade transitions. It has no
 * logic of its own.
 */
using FairyGUI;
using FairyGUI.Utils;
using UI.Common;

namespace UI.Lobby
{
    public partial class UIPictureFrame : GComponent
    {
        /// <summary>
        /// 背景
        /// </summary>
        public GComponent imgBg;
        /// <summary>
        /// 图片列表
        /// </summary>
        public UIPictureList comPackList;
        /// <summary>
        /// 标题栏
        /// </summary>
        public UIGameTitleBar comTitleBar;
        /// <summary>
        /// 淡入
        /// </summary>
        public Transition tlFadeIn;
        /// <summary>
        /// 淡出
        /// </summary>
        public Transition tlFadeOut;
        public const string URL = "ui://37b09f24ijwfwff";

        public static UIPictureFrame CreateInstance()
        {
            return (UIPictureFrame)UIPackage.CreateObject("Lobby", "PictureFrame");
        }

        /// <summary>
        /// Each child is found by name. A missing child leaves its field null, and a child of
        /// another type makes the cast throw.
        /// </summary>
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            imgBg = (GComponent)GetChild("imgBg");
            comPackList = (UIPictureList)GetChild("comPackList");
            comTitleBar = (UIGameTitleBar)GetChild("comTitleBar");
            tlFadeIn = GetTransition("tlFadeIn");
            tlFadeOut = GetTransition("tlFadeOut");
        }
    }
}
