/*
 * Button that shows one picture's icon and its status mark. InitPictureInfo fetches the
 * PictureInfo for an id. RefreshInfo then sets the icon through GameDataUtil.IconPicker and passes
 * the info to comPictureMark.
 */
using FairyGUI;
using UI.Common;

namespace UI.Lobby
{
    public partial class UIPictureBriefItem : GButton
    {
        /// <summary>
        /// 图片控制器
        /// </summary>
        public Controller ctrlPickture;
        /// <summary>
        /// 进度 UI
        /// </summary>
        public Controller ctrlBorder;
        /// <summary>
        /// 投影样式
        /// </summary>
        public Controller ctrlShadow;
        /// <summary>
        /// comUIBorder 锚点控制
        /// </summary>
        public Controller ctrlUI;
        /// <summary>
        /// 红点控制
        /// </summary>
        public Controller ctrlMark;
        /// <summary>
        /// 图标组件
        /// </summary>
        public GComponent imgIcon;
        /// <summary>
        /// 进度条遮罩
        /// </summary>
        public GImage imgMask;
        /// <summary>
        /// 标记
        /// </summary>
        public UIPictureItemMark comPictureMark;
        public const string URL = "ui://37b09f24ijwfwfh";

        public static UIPictureBriefItem CreateInstance()
        {
            return (UIPictureBriefItem)UIPackage.CreateObject("Lobby", "PictureBriefItem");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlPickture = GetController("ctrlPickture");
            ctrlBorder = GetController("ctrlBorder");
            ctrlShadow = GetController("ctrlShadow");
            ctrlUI = GetController("ctrlUI");
            ctrlMark = GetController("ctrlMark");
            imgIcon = (GComponent)GetChild("imgIcon");
            imgMask = (GImage)GetChild("imgMask");
            comPictureMark = (UIPictureItemMark)GetChild("comPictureMark");
        }
    }

    // impl
    public partial class UIPictureBriefItem : GButton
    {
        private PictureInfo _info;

        /// <summary>
        /// Read only in RefreshInfo, so it must be set before InitPictureInfo. Changing it later
        /// has no effect until a different picture id is loaded.
        /// </summary>
        public bool useHdIcon;

        public UIPictureBriefItem() { }

        /// <summary>
        /// Drops the picture reference before the base class tears the button down.
        /// </summary>
        public override void Dispose()
        {
            _info = null;
            base.Dispose();
        }

        /// <summary>
        /// The same id is not fetched again. An unknown id sets _info to null and leaves the
        /// previous icon and mark on screen.
        /// </summary>
        public void InitPictureInfo(int pictureId)
        {
            if(_info != null && _info.id == pictureId)
            {
                return;
            }

            _info = GameModel.inst.FetchPictureInfo(pictureId);
            RefreshInfo();
        }

        void RefreshInfo()
        {
            if(_info == null)
            {
                return;
            }
            
            imgIcon.icon = GameDataUtil.IconPicker(_info, useHdIcon);

            comPictureMark.InitInfo(_info);
        }
    }
}
