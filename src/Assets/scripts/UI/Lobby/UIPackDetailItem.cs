/*
 * Shows one pack as a block of a detail view, with its name, its upload date and a list of picture
 * tiles. InitPack loads the pack's PackageInfo and picture ids, and InitDetails then fills the
 * labels. It also binds the list to one of two renderers, chosen by the block's index. Both
 * renderers create each tile after a staggered delay through the list's UIItemWrapper items, and
 * both fill tiles through UpdatePackItem. Block 0 also turns on UIAnmCfg.pictureItemAnm and starts
 * a timer that turns it off again; Dispose cancels that timer. Tapping a tile opens the picture
 * window for the whole pack.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using System.Linq;


namespace UI.Lobby
{
    public partial class UIPackDetailItem : GComponent
    {
        public GTextField lblPackName;
        public GTextField lblDateDec;
        public GList lstPack;
        public Transition tlTitleFadeIn;

        public Transition tlTitleFadeOut;

        public const string URL = "ui://37b09f24nbjlwlp";

        // params
        private PackageInfo _info;
        /// <summary>
        /// Position of this block among the detail blocks. 0 takes the first-block path, and larger
        /// values push every tile's delay back by one second each.
        /// </summary>
        private int _idx;
        /// <summary>
        /// Picture ids of the pack, taken from _info.arrPictureId. Indexes here match the index
        /// stored on each tile's wrapper.
        /// </summary>
        private IList<int> _lstPictures;


        /// <summary>
        /// Children and transitions are found by their editor names. A missing child leaves its
        /// field null.
        /// </summary>
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            lblPackName = (GTextField)GetChild("lblPackName");
            lblDateDec = (GTextField)GetChild("lblDateDec");
            lstPack = (GList)GetChild("lstPack");
            tlTitleFadeIn = GetTransition("tlTitleFadeIn");
            tlTitleFadeOut = GetTransition("tlTitleFadeOut");
        }
    }

    // impl
    public partial class UIPackDetailItem : GComponent
    {  
        public UIPackDetailItem() { }

        public static UIPackDetailItem CreateInstance()
        {
            return (UIPackDetailItem)UIPackage.CreateObject("Lobby", "PackDetailItem");
        }

        /// <summary>
        /// The base call builds the children and binds the fields, so lstPack is set before
        /// InitControl uses it.
        /// </summary>
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            InitControl();
        }

        public override void Dispose()
        {
            // 有可能已经隐藏了 同时也移除了该组件 这个时候 可能计时器还在延时关闭动画 
            // 会调用此函数 但是在这个函数里通过 Image.marterial.xxx得到了丢失的对象 因此会抛异常
            Timers.inst.Remove(OnDelayStopAnm);
            base.Dispose();
        }

        /// <summary>
        /// If the id has no package info, the call returns early. _idx is already updated, but the
        /// labels and the list keep their previous content.
        /// </summary>
        public void InitPack(int packId, int idx)
        {
            _info = GameModel.inst.FetchPackageInfo(packId);
            _idx = idx;
            if (_info == null)
            {
                return;
            }

            _lstPictures = _info.arrPictureId;

            InitDetails();
        }

        private void InitControl()
        {
            // Keeps a tap from scrolling the list; a tap only opens the picture window.
            lstPack.scrollItemToViewOnClick = false;

            lstPack.onClickItem.Add(OnItemClick);
        }

        private void InitDetails()
        {
            lblPackName.text = _info.name;
            // Parses the upload string through TimeUtils and formats it with the GameText.TIPS_50
            // pattern.
            lblDateDec.text = TimeUtils.FromStrTimeDec(_info.upload).ToString(GameText.TIPS_50);

            // Only the first block gets the SineIn stagger with the picture animation flag. Every
            // other block uses the linear per-block delay.
            if(_idx == 0)
            {
                Show1stPackDetails();
            }
            else
            {
                ShowPackDetails();
            }

            tlTitleFadeIn.Play();
        }

        private void OnItemClick(EventContext context)
        {
            SoundCache.Play(SoundCache.click);

            // onClickItem passes the clicked list item as data. Anything that is not a wrapper is
            // ignored.
            var tmpItem = context.data as UIItemWrapper;
            if(tmpItem == null)
            {
                return;
            }

            int idx = tmpItem.index;
            // The window gets the whole id list, the tapped picture's id and the pack name.
            WindowManager.Open(WindowId.PICTURE_OP, _lstPictures, _lstPictures[idx], _info.name);
        }

        private void Show1stPackDetails()
        {
            // Set before numItems is assigned, because assigning numItems runs the renderer for
            // the items.
            UIAnmCfg.pictureItemAnm = true;
            lstPack.itemRenderer = On1stPackDetailRender;
            lstPack.numItems = _lstPictures.Count;
            // Sizes the list to hold every picture, so the block grows with the pack.
            lstPack.ResizeToFit(_lstPictures.Count);

            // 加载动画持续时间为1秒 增加的延迟时间为2秒 
            Timers.inst.Add(2, 1, OnDelayStopAnm);
        }

        void OnDelayStopAnm(object param)
        {
            UIAnmCfg.pictureItemAnm = false;
        }


        /// <summary>
        /// Assumes the list's items are UIItemWrapper. A wrapper that already holds a
        /// UIPictureItemAnm is refilled at once; an empty one gets a tile created after a delay.
        /// </summary>
        private void On1stPackDetailRender(int index, GObject item)
        {
            var tmpItem = item as UIItemWrapper;
            tmpItem.SetSize(UIPictureItemAnm.STAND_SIZE.x, UIPictureItemAnm.STAND_SIZE.y);
            tmpItem.index = index;
            var cachedItem = tmpItem.GetItem<UIPictureItemAnm>();

            float delay = 0;
            if (cachedItem == null) 
            { 
                // Only the first 9 tiles are staggered. The delay is 1 second times the
                // SineIn-eased value of index over a span of 9. Indexes 9 and above get no delay.
                if(index < 9)
                {
                    delay = 1 * FairyEaseManager.Evaluate(EaseType.SineIn, index, 9);
                }
                else
                {
                    delay = 0;
                }

                // DelayWrap calls FetchThemeItem later, and FetchThemeItem reads the wrapper.index
                // set above.
                tmpItem.DelayWrap(delay, FetchThemeItem);
            }
            else
            {
                UpdatePackItem(index, cachedItem);
            }
        }
        
        /// <summary>
        /// Sets neither the animation flag nor the timer; only the delays differ from the first
        /// block.
        /// </summary>
        private void ShowPackDetails()
        {
            lstPack.itemRenderer = OnNormalPackDetailRender;
            lstPack.numItems = _lstPictures.Count;
            lstPack.ResizeToFit(_lstPictures.Count);
        }

        private void OnNormalPackDetailRender(int index, GObject item)
        {
            var tmpItem = item as UIItemWrapper;
            tmpItem.SetSize(UIPictureItemAnm.STAND_SIZE.x, UIPictureItemAnm.STAND_SIZE.y);
            tmpItem.index = index;
            var cachedItem = tmpItem.GetItem<UIPictureItemAnm>();

            float delay = 0;
            if (cachedItem == null)
            { 
                // The base delay is _idx seconds, so block 2 starts at 2 seconds. The Linear-eased
                // value of index over the pack's picture count is added on top.
                delay = _idx * 1 + 1 * FairyEaseManager.Evaluate(EaseType.Linear, index, _lstPictures.Count);

                tmpItem.DelayWrap(delay, FetchThemeItem);
            }
            else
            {
                UpdatePackItem(index, cachedItem);
            }
        }

        /// <summary>
        /// Delayed factory called by the wrapper. It fills the new tile from the index stored on
        /// the wrapper.
        /// </summary>
        IWrapperItem FetchThemeItem(UIItemWrapper wrapper)
        {
            var item = UIPictureItemAnm.CreateInstance();
            UpdatePackItem(wrapper.index, item);
            return item;
        }

        /// <summary>
        /// Shared by both renderers and by FetchThemeItem. It passes the picture's info, the
        /// currently selected pack and theme ids, and the tile index (as both position arguments)
        /// to the probe.
        /// </summary>
        void UpdatePackItem(int idx, UIPictureItemAnm item)
        {
            item.comPicture.comPictureMark.InitUIIgnore(true);
            item.Init(_lstPictures[idx]);
            item.comProbe.ResetPicture(GameModel.inst.FetchPictureInfo(_lstPictures[idx]), GameSltInfo.CurSltPackId, GameSltInfo.CurSltThemeId, idx, idx);
        }
    }
}
