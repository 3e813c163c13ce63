/*
 * Drives the lobby's list of UIBriefItem entries in two modes: the home page and the set of normal
 * themes. Switch2Main and Switch2More set _curType, then either fill the list from data GameModel
 * already holds or request it asynchronously. The callbacks fill the list only if the data arrived
 * and the frame is still in the mode that asked for it. Each mode installs its own itemRenderer
 * and source list, then selects and shows its first entry. _model is set on construction and
 * cleared in Dispose, and the callbacks check it.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
    public class UIBriefListFrame : GComponent {
        public GList lstPackage;

        public const string URL = "ui://37b09f24kxek67";

        private GameModel _model;
        /// <summary>
        /// Records which mode last asked for data, so a late callback for the other mode is
        /// ignored.
        /// </summary>
        private HomeState _curType;
        private List<int> _lstThemeId;
        private bool _hasMine;
        /// <summary>
        /// Gesture helper bound to lstPackage. It is created on construction and disposed with the
        /// frame.
        /// </summary>
        private VListFinger _finger;
        private List<HomePageLstItem> _lstHomeItems = new List<HomePageLstItem>();

        public static UIBriefListFrame CreateInstance()
        {
            return (UIBriefListFrame)UIPackage.CreateObject("Lobby", "BriefListFrame");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            lstPackage = (GList)GetChild("lstPackage");
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            _model = GameModel.inst;
            // Turned off so clicking an entry does not scroll the list to it.
            lstPackage.scrollItemToViewOnClick = false;
            _finger = new VListFinger();
            _finger.InitGesture(lstPackage);
        }

        public void Switch2Main()
        {
            _curType = HomeState.MAIN;
            if (_model.lstHomePageItems == null)
            {
                // Starts the fetch but still falls through to the direct call below. Unless the
                // fetch has already filled the model, the list is first built with just the Mine
                // and More rows, then rebuilt when the fetch returns.
                AsyncGameDataUtil.AsyncCacheHomePageInfo(OnHomePageFetched);
            }
            OnHomePageFetched(true);
        }

        public void Switch2More()
        {
            _curType = HomeState.MORE;

            // Empties the list first so no stale rows show while normal themes load.
            lstPackage.numItems = 0;
            if (!_model.hasCachedThemes(THEME_TYPE.NORMAL))
            {
                AsyncGameDataUtil.AsyncFetchThemeSet(THEME_TYPE.NORMAL, OnNormalThemesCached);
                // Returns so the list is filled only by the callback once themes are cached.
                return;
            }
            OnNormalThemesCached(true);
        }

        private void OnHomePageFetched(bool cached)
        {
            // Skips the update if the fetch failed, the frame has since switched to More, or the
            // frame was disposed.
            if (!cached || _curType != HomeState.MAIN || _model == null)
            {
                return;
            }

            InitMainList();
            lstPackage.itemRenderer = OnHomePageRender;
            lstPackage.numItems = _lstHomeItems.Count;

            // Opens the Mine view and selects index 0. InitMainList always puts the Mine entry in
            // that slot.
            LobbyUtil.ShowMine(0);
            lstPackage.selectedIndex = 0;
        }

        private void OnHomePageRender(int index, GObject item)
        {
            UIBriefItem subItem = item as UIBriefItem;
            HomePageLstItem info = _lstHomeItems[index];
            switch(info.type)
            {
                case HOME_ITEM_TYPE.PACK:
                    subItem.Switch2Pack(info.id);
                    break;
                case HOME_ITEM_TYPE.THEME:
                    subItem.Switch2Theme(info.id);
                    break;
                case HOME_ITEM_TYPE.MINE:
                    // Set whenever a Mine row renders and never cleared in this class.
                    _hasMine = true;
                    subItem.Switch2Mine();
                    break;
                case HOME_ITEM_TYPE.MORE:
                    subItem.Switch2More();
                    break;
                default:
                    break;
            }
        }

        private void OnNormalThemesCached(bool cached)
        {
            // Same guard as the home callback: a failed fetch, a switch back to Main, or disposal
            // skips the update.
            if (!cached || _curType != HomeState.MORE || _model == null)
            {
                return;
            }
            InitNormalThemeId();
            
            lstPackage.itemRenderer = OnNormalThemesRender;
            lstPackage.numItems = _lstThemeId.Count;
            // Shows the first theme of the sorted, filtered list straight away.
            ThemeInfo info = _model.FetchThemeInfo(_lstThemeId[0]);
            LobbyUtil.ShowTheme(info);
            lstPackage.ScrollToView(0);
            // The selection is applied on a later call rather than during this pass.
            TimeManager.CallLater(() =>
            {
                lstPackage.selectedIndex = 0;
            }, null);
        }

        private void OnNormalThemesRender(int index, GObject item)
        {
            UIBriefItem subItem = item as UIBriefItem;
            subItem.Switch2Theme(_lstThemeId[index]);
        }

        /// <summary>
        /// Rebuilds the home list with Mine first, the model's home items in order, and More last.
        /// For example, three home items give five rows.
        /// </summary>
        private void InitMainList()
        {
            _lstHomeItems.Clear();

            //在所有主题的左边会展示私人墙
            HomePageLstItem info = new HomePageLstItem();
            info.type = HOME_ITEM_TYPE.MINE;
            _lstHomeItems.Add(info);

            //show home
            List<HomePageLstItem> lstHome = _model.lstHomePageItems;
            if (lstHome != null && lstHome.Count != 0)
            {
                foreach (HomePageLstItem item in lstHome)
                {
                    _lstHomeItems.Add(item);
                }
            }


            //show more
            var more = new HomePageLstItem();
            more.type = HOME_ITEM_TYPE.MORE;
            _lstHomeItems.Add(more);
        }


        /// <summary>
        /// Builds a fresh id list from the model's normal themes, skipping themes marked inDefault,
        /// then sorts it with GameDataUtil.SortThemeIdList.
        /// </summary>
        private void InitNormalThemeId()
        {
            _lstThemeId = new List<int>();
            ThemeInfo info;
            foreach (var themeId in _model.lstNormalThemes)
            {
                info = _model.FetchThemeInfo(themeId);
                if(info.inDefault)
                {
                    continue;
                }
                _lstThemeId.Add(themeId);
            }
            GameDataUtil.SortThemeIdList(_lstThemeId);
        }

        public override void Dispose()
        {
            _finger.Dispose();
            _finger = null;
            _model = null;
            
            base.Dispose();
        }
    }


}
