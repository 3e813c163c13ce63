/*
 * Pack tile that shows a pack's icon, name, progress mark and screen-position probe, and opens the
 * pack's picture window when tapped. InitPackInfo loads the PackageInfo and fills every part
 * through RefreshInfo. A tap records analytics, sets the currently selected pack and counts the
 * click. The tile hosts at most one UIPackIconSlider at a time. ChangeIcon takes it from the
 * slider pool, and RemoveSlider returns it both when the animation ends and on Dispose.
 */
using FairyGUI;
using UnityEngine;

namespace UI.Lobby
{
    /// <summary>
    /// 作品项子件
    /// </summary>
    public partial class UIPackItem : GComponent
    {
        /// <summary>
        /// 组件 图标
        /// </summary> 
        public GComponent comPackIcon;
        /// <summary>
        /// 蒙版
        /// </summary>
        public GImage imgMask;
        /// <summary>
        /// 作品名称
        /// </summary>
        public GTextField lblPackName;
        /// <summary>
        /// 组件 进度
        /// </summary>
        public UIPackItemMark comMark;
        public UI.Lobby.UIPictureScreenProbe comProbe;
        public const string URL = "ui://37b09f24sb22wez";

        public static UIPackItem CreateInstance()
        {
            return (UIPackItem)UIPackage.CreateObject("Lobby", "PackItem");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            comPackIcon = (GComponent)GetChild("comPackIcon");
            imgMask = (GImage)GetChild("imgMask");
            lblPackName = (GTextField)GetChild("lblPackName");
            comMark = (UIPackItemMark)GetChild("comMark");
            comProbe = (UI.Lobby.UIPictureScreenProbe)GetChild("comProbe");
        }
    }

    public partial class UIPackItem : GComponent
    {
        private int _themeId;
        private int _idx;

        /// <summary>
        /// 0 while no pack is loaded.
        /// </summary>
        internal int _packId
        {
            get { return _info == null ? 0 : _info.id; }
        }

        private int _posScreen;

        /// <summary>
        /// Non-null while an icon change is running. This blocks CanChangeIcon.
        /// </summary>
        private UIPackIconSlider _slider;

        internal PackageInfo _info { get; private set ; }


        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            onClick.Add(OnItemClick);
        }

        /// <summary>
        /// The slider is a child of this tile. Recycling it first detaches it without disposing it,
        /// so base.Dispose does not destroy a pooled object.
        /// </summary>
        public override void Dispose()
        {
            RemoveSlider();
          
            _info = null;

            base.Dispose();
        }

        /// <summary>
        /// With no slider, Recycle ignores the null.
        /// </summary>
        public void RemoveSlider()
        {
            UIPackIconSlider.Recycle(_slider);
            _slider = null;
        }

        public bool CanChangeIcon()
        {
            // True only when a pack is loaded, no slider is running, the probe reports the tile in
            // view, and InScreenSec is more than 4 seconds behind Time.time.
            return _info != null && _slider == null && comProbe.InView && Time.time - comProbe.InScreenSec > 4;
        }

        public void ChangeIcon()
        {
            // _slider is set before the change starts, so the tile is not eligible again while it
            // runs.
            _slider = UIPackIconSlider.FetchSlider();
            _slider.ChangeIcon(this);
        }

        /// <summary>
        /// A repeat call for the pack already shown returns early and keeps the earlier theme,
        /// index and position. An unknown id sets _info to null, and RefreshInfo then changes
        /// nothing.
        /// </summary>
        internal void InitPackInfo(int packId, int theme, int idx, int pos)
        {
            if (_info != null && _info.id == packId)
            {
                return;
            }

            _info = GameModel.inst.FetchPackageInfo(packId);
            _themeId = theme;
            _idx = idx;
            _posScreen = pos;

            RefreshInfo();
        }

        void RefreshInfo()
        {
            if (_info == null)
            {
                return;
            }

            UpdatePackIcon();
            lblPackName.text = _info.name;
            comMark.InitInfo(_info.id);
            comProbe.ResetPack(_info.id, _themeId, _idx, _posScreen);
        }

        void OnItemClick(EventContext context)
        {
            SoundCache.Play(SoundCache.click);

            if (_info == null)
            {
                return;
            }
            // The position reported is the probe's screen position on the home page, and the
            // tile's list index elsewhere.
            AnalysticsUtil.CollectPackSlt(_info.id, _themeId, _idx, GameSltInfo.CurScreenName, comProbe.InHomePage ? comProbe.ScreenPos : _idx);
            GameSltInfo.CurSltPackId = _info.id;
            GameDataUtil.calleePackClick(_info.id);
            WindowManager.Open(WindowId.PICTURE_OP, _info.id);
        }

        /// <summary>
        /// Also called by the slider after async loading, when the tile may already be disposed.
        /// </summary>
        internal void UpdatePackIcon()
        {
            if(isDisposed || comPackIcon == null)
            {
                return;
            }

            comPackIcon.icon = GameDataUtil.PackIconPicker(_info);
        }
    }
}
