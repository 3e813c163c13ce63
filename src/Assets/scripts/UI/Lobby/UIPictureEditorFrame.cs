/*
 * Binds the picture editor screen from the Lobby "PictureEditorFrame" component, with each field
 * found by its editor name. The fields cover the state controller, the cropping area, the filter
 * selector, the rotate, create and delete buttons, a mask, a tip label and a fade-in. It only
 * wires references. Switching states, handling button taps and playing the fade all happen outside
 * this class.
 */
using FairyGUI;
using FairyGUI.Utils;

using UI.Common;

namespace UI.Lobby
{
    public partial class UIPictureEditorFrame : GComponent
    {
        /// <summary>
        /// 当前状态
        /// </summary>
        public Controller ctrlState;
        /// <summary>
        /// 头图
        /// </summary>
        public GComponent imgBg;
        /// <summary>
        /// 裁剪区
        /// </summary>
        public UIPictureShears comTailor;
        /// <summary>
        /// 选项组
        /// </summary>
        public UICustomFilterSltCom comSltFilter;
        /// <summary>
        /// 旋转
        /// </summary>
        public GButton btnRotate;
        /// <summary>
        /// 生成我的作品
        /// </summary>
        public GButton btnGenMyPicture;
        /// <summary>
        /// 图形删除
        /// </summary>
        public GButton btnDelete;
        /// <summary>
        /// 遮罩
        /// </summary>
        public GImage imgMask;
        /// <summary>
        /// 流程提示
        /// </summary>
        public GLabel lblProcessTips;
        /// <summary>
        /// 渐入
        /// </summary>
        public Transition tlFadeIn;
        public const string URL = "ui://37b09f24lnqjwmz";

        /// <summary>
        /// Builds the frame from the Lobby package, which must already be registered with
        /// UIPackage.
        /// </summary>
        public static UIPictureEditorFrame CreateInstance()
        {
            return (UIPictureEditorFrame)UIPackage.CreateObject("Lobby", "PictureEditorFrame");
        }

        /// <summary>
        /// A child missing from the layout leaves its field null. A child of a different type, such
        /// as a comTailor that is not a UIPictureShears, makes the cast throw.
        /// </summary>
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            imgBg = (GComponent)GetChild("imgBg");
            comTailor = (UIPictureShears)GetChild("comTailor");
            comSltFilter = (UICustomFilterSltCom)GetChild("comSltFilter");
            btnRotate = (GButton)GetChild("btnRotate");
            btnGenMyPicture = (GButton)GetChild("btnGenMyPicture");
            btnDelete = (GButton)GetChild("btnDelete");
            imgMask = (GImage)GetChild("imgMask");
            lblProcessTips = (GLabel)GetChild("lblProcessTips");
            tlFadeIn = GetTransition("tlFadeIn");
        }
    }
}
