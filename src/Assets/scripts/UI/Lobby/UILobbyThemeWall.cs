/*
 * Builds the lobby's vertical wall of theme blocks. Init takes GameModel's theme id list, puts the
 * mine entry in front of it and, when the remote config enables billboards, a billboard entry with
 * id -2 in front of that. It then sets lstPacks to that many items. OnBlockRender fills each list
 * wrapper with the shared billboard, the shared mine block or a per-theme detail item, and content
 * that is not there yet is created after a delay based on its index. While the wall is alive,
 * scrolling feeds the lobby scroll probe, and a theme-selection message scrolls the list. A
 * 10-second timer collects the visible pack items for the icon slider.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

//------------------------------------------------------------------
namespace UI.Lobby {
    public class UILobbyThemeWall : GComponent {

        public GList lstPacks;

        public const string URL = "ui://37b09f24ijwfwfa";

        /// <summary>
        /// Set true at the end of Init, after the list item count has been set.
        /// </summary>
        internal static bool hasInit;
        /// <summary>
        /// Themes with at least this many brief pack ids get the two-line block size: 6 ids give
        /// TWO_LINE, 5 give ONE_LINE.
        /// </summary>
        private const int MULTI_LINE_ITEM_CNT = 6;

        /// <summary>
        /// One id per list index: -2 is the billboard, UIThemeListFrame.MY_THEME is the mine block,
        /// and every other value is a theme id.
        /// </summary>
        private List<int> _lstNormalThemes;
        private int _firstIdx;
        private VListFinger _finger;

        /// <summary>
        /// While false, Idx2Delay staggers content creation by index; when true, every block is
        /// wrapped with no delay.
        /// </summary>
        private bool _useVirtual = false;


        public UILobbyThemeWall() : base() {
        }

        public static UILobbyThemeWall CreateInstance() {
            return (UILobbyThemeWall)UIPackage.CreateObject("Lobby", "LobbyThemeWall");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            lstPacks = (GList)GetChild("lstPacks");
        }

        public override void ConstructFromResource() {
            base.ConstructFromResource();

            InitView();
            InitControl();
        }

        public override void Dispose() {
            // The pack-icon timer added in Init repeats, so it is removed here to stop it calling
            // into a disposed list.
            Timers.inst.Remove(OnTry2ChangePackIcon);
            ReleaseControl();

            base.Dispose();
        }

        /// <summary>
        /// The two inserts at index 0 put the billboard first and the mine entry second: themes [5,
        /// 7] with billboards on become [-2, MY_THEME, 5, 7], and numItems becomes 4.
        /// </summary>
        public void Init() {
            _lstNormalThemes = GameModel.inst.lstNormalThemes;
            _lstNormalThemes.Insert(0, UIThemeListFrame.MY_THEME);
            if (RmtCfg.inst.UseBillboard) {
                _lstNormalThemes.Insert(0, -2);
                // UIMineDetailItem reads this value when it starts its fade-in, so the mine
                // block's animation waits half a second when a billboard leads the wall.
                UIAnmCfg.mineItemAnmDelay = 0.5f;
            }

            // Setting numItems runs OnBlockRender for the items, so _lstNormalThemes must already
            // hold its final order.
            lstPacks.numItems = _lstNormalThemes.Count;

            hasInit = true;
            // The interval is 10 seconds, and a repeat count of 0 keeps the timer running until
            // Dispose removes it.
            Timers.inst.Add(10f, 0, OnTry2ChangePackIcon);
        }

        private void InitView() {
            lstPacks.scrollItemToViewOnClick = false;

            lstPacks.itemRenderer = OnBlockRender;
        }

        private void InitControl() {
            // The gesture helper attaches to lstPacks here, and ReleaseControl disposes it.
            _finger = new VListFinger();
            _finger.InitGesture(lstPacks);

            lstPacks.scrollPane.onScroll.Add(OnWallScroll);

            Message.AddListener(MsgType.LOBBY_MANUAL_SLT_THEME, OnManualSltTheme);
        }

        private void ReleaseControl() {
            _finger.Dispose();
            _finger = null;
            Message.RemoveListener(MsgType.LOBBY_MANUAL_SLT_THEME, OnManualSltTheme);
        }

        private void OnWallScroll(EventContext context) {
            // Every current child of the list is passed, not only those in view, and the scroll
            // probe decides which one is selected.
            GObject[] firstChildrenInView = lstPacks.GetChildren();
            UILobbyScrollProbe.inst.CheckingSelection(firstChildrenInView);
        }

        /// <summary>
        /// The payload is a theme id boxed as an int. With [-2, MY_THEME, 5, 7], theme 7 scrolls to
        /// index 3. A missing -2 falls back to index 0, where Init places the billboard, and other
        /// ids that are not found are ignored.
        /// </summary>
        private void OnManualSltTheme(object obj) {
            int themeId = (int)obj;
            int listIdx = _lstNormalThemes.IndexOf(themeId);
            if (listIdx == -1 && themeId == -2) {
                listIdx = 0;
            }

            if (listIdx != -1) {
                lstPacks.ScrollToView(listIdx, true, true);
            }
        }

        /// <summary>
        /// Each item is a UIItemWrapper. Its index is stored first because FetchThemeItem reads
        /// wrapper.index later, when the delayed creation runs.
        /// </summary>
        private void OnBlockRender(int index, GObject item) {
            UIItemWrapper wrapper = item as UIItemWrapper;
            wrapper.index = index;
            int themeId = _lstNormalThemes[index];

            switch (themeId) {
                case -2:
                    // The billboard block gets its size before its content is fetched, so it
                    // already has its final size while DelayWrap waits.
                    wrapper.SetSize(UIBillboardsCom.STAND_SIZE.x, UIBillboardsCom.STAND_SIZE.y);
                    UIBillboardsCom theBoard = wrapper.GetItem<UIBillboardsCom>();
                    if (theBoard == null) {
                        // The billboard and the mine block each reuse one shared instance. If that
                        // instance is already in this wrapper, it is only reactivated.
                        wrapper.DelayWrap(Idx2Delay(index), FetchBillboard);
                    } else {
                        theBoard.Active = true;
                    }
                    break;
                case UIThemeListFrame.MY_THEME:
                    UIMineDetailItem mineItem = wrapper.GetItem<UIMineDetailItem>();
                    if (mineItem == null) {
                        wrapper.DelayWrap(Idx2Delay(index), FetchMineItem);
                    } else {
                        mineItem.Active = true;
                    }
                    break;
                default:
                    // The block height depends on the theme's brief pack count, checked through
                    // MultiLineContent.
                    if (MultiLineContent(themeId)) {
                        wrapper.SetSize(UIThemeDetailItem.TWO_LINE.x, UIThemeDetailItem.TWO_LINE.y);
                    } else {
                        wrapper.SetSize(UIThemeDetailItem.ONE_LINE.x, UIThemeDetailItem.ONE_LINE.y);
                    }

                    UIThemeDetailItem detailItem = wrapper.GetItem<UIThemeDetailItem>();
                
                    // An existing detail item is reused and pointed at this index's theme.
                    // Otherwise FetchThemeItem creates a new one after the delay.
                    if (detailItem != null) {
                        UpdateThemeDetail(index, detailItem);
                    } else {
                        wrapper.DelayWrap(Idx2Delay(index), FetchThemeItem);
                    }
                    break;
            }
        }

        /// <summary>
        /// While _useVirtual is false, the delay grows by 0.5 s per index: index 0 waits 0 s and
        /// index 3 waits 1.5 s.
        /// </summary>
        private float Idx2Delay(int idx) {
            if (_useVirtual) {
                return 0f;
            }
            return idx * 0.5f;
        }

        /// <summary>
        /// This returns the shared singleton, so every wrapper that asks for the mine block gets
        /// the same object.
        /// </summary>
        private IWrapperItem FetchMineItem(UIItemWrapper wrapper) {
            return UIMineDetailItem.inst;
        }

        private IWrapperItem FetchBillboard(UIItemWrapper wrapper) {
            return UIBillboardsCom.inst;
        }

        private bool MultiLineContent(int themeId) {
            ThemeInfo info = GameModel.inst.FetchThemeInfo(themeId);
            // Missing theme info or a null id array counts as one-line content.
            return info != null && info.arrBriefPackId != null && info.arrBriefPackId.Length >= MULTI_LINE_ITEM_CNT;
        }

        /// <summary>
        /// This runs after the DelayWrap delay, and the wrapper.index set in OnBlockRender selects
        /// the theme.
        /// </summary>
        private IWrapperItem FetchThemeItem(UIItemWrapper wrapper) {
            UIThemeDetailItem item = UIThemeDetailItem.CreateInstance();
            UpdateThemeDetail(wrapper.index, item);
            return item;
        }

        private void UpdateThemeDetail(int index, UIThemeDetailItem item) {
            int themeId = _lstNormalThemes[index];
            item.UpdateTheme(themeId);
        }

        /// <summary>
        /// Gathers the pack items of the theme blocks currently in view and hands them to the icon
        /// slider. It does nothing while the slider is disabled.
        /// </summary>
        private void OnTry2ChangePackIcon(object param) {
            if (!UIPackIconSlider.enable) {
                return;
            }
            List<UIPackItem> lstVisibleItem = new List<UIPackItem>();

            int firstIdx = lstPacks.GetFirstChildInView();
            int numCnt = lstPacks.numChildren;
            // The loop starts at the first child in view and stops at the first wrapper that is
            // out of view. Non-wrapper children and wrappers without a theme detail item, such as
            // the billboard and the mine block, are skipped.
            for (int i = firstIdx; i < numCnt; i++) {
                UIItemWrapper item = lstPacks.GetChildAt(i) as UIItemWrapper;
                if (item == null) {
                    continue;
                }
                if (!lstPacks.IsChildInView(item)) {
                    break;
                }

                UIThemeDetailItem detailItem = item.GetItem<UIThemeDetailItem>();
                if (detailItem == null) {
                    continue;
                }

                lstVisibleItem.AddRange(detailItem.FetchItemList());
            }

            UIPackIconSlider.Try2ChangeIcon(lstVisibleItem);
        }
    }
}
