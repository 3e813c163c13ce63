/*
 * Fills a vertical list with picture-frame rows from one of three sources: the packages of a
 * theme, a single package, or the user's own mixed wall. Each Show method records the active
 * source, clears the screen probes and the list, then either fetches missing details
 * asynchronously or calls its completion handler at once. The handlers compare the id they get
 * with the recorded source and drop results that arrive after the user has switched. When a result
 * is kept, the handler sets the renderer and item count, scrolls to the top and sorts the probes
 * again.
 */
using System;
using FairyGUI;
using System.Collections.Generic;
using LitJson;

namespace UI.Lobby
{
    public class UIPictureWallCom : FairyGUI.GComponent
    {
        public GList lstPackage;
        public GGraph gpAdaptFlag;
        ThemeInfo _themeInfo;
        PackageInfo _packInfo;
        /// <summary>
        /// Package ids shown as rows, after the optional recommendation row.
        /// </summary>
        int[] _arrPackageId;
        /// <summary>
        /// Row kinds for the mixed wall, in display order, read by OnMyPictureRender.
        /// </summary>
        MIX_WALL_TYPE[] _arrMinePage;
        VListFinger _finger;
        /// <summary>
        /// Only ShowMine sets this to true, which lets the recommendation handler ignore callbacks
        /// that arrive after a theme or package is shown.
        /// </summary>
        bool _isMine;
        /// <summary>
        /// When true, row 0 is the recommendation row and each package row moves down by one.
        /// </summary>
        bool _rcmdInFirst;

        public const string URL = "ui://37b09f24be5560";

        public static UIPictureWallCom CreateInstance()
        {
            return (UIPictureWallCom)UIPackage.CreateObject("Lobby", "PictureWallCom");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            lstPackage = (GList)GetChild("lstPackage");
            gpAdaptFlag = (GGraph)GetChild("gpAdaptFlag");
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            lstPackage.scrollItemToViewOnClick = false;
            _finger = new VListFinger();
            _finger.InitGesture(lstPackage);
        }

        public override void Dispose()
        {
            _finger.Dispose();
            base.Dispose();
        }

        private void InitControl()
        {
        }

        private void ReleaseControl()
        {
        }

        public void Clean()
        {
            UIPictureScreenProbe.RemoveAllProbes();
            lstPackage.numItems = 0;
        }

        public void ShowTheme(ThemeInfo info)
        {
            LobbyUtil.UpdateScreenName(info.id, 0, string.Empty);
            
            _isMine = false;
            _themeInfo = info;
            _packInfo = null;
            UIPictureScreenProbe.RemoveAllProbes();
            // Empties the list at once, so no rows from the previous source stay visible while
            // details load.
            lstPackage.numItems = 0;
            if (!GameDataUtil.HasFullThemeDetails(info.id))
            {
                AsyncGameDataUtil.AsyncCacheThemeDetails(info.id, OnThemeDetailsFetched);
            }
            else
            {
                OnThemeDetailsFetched(info.id, true);
            }
        }

        public void ShowPackage(int packId)
        {
            LobbyUtil.UpdateScreenName(0, packId, string.Empty);
            
            _isMine = false;
            _themeInfo = null;
            _packInfo = GameModel.inst.FetchPackageInfo(packId);
            UIPictureScreenProbe.RemoveAllProbes();
            lstPackage.numItems = 0;
            
            if (!GameDataUtil.HasFullPackDetails(packId))
            {
                AsyncGameDataUtil.AsyncFetchPictureSet(packId, OnPictureSetFetched);
            }
            else
            {
                OnPictureSetFetched(packId, true);
            }
        }

        public void ShowMine()
        {
            LobbyUtil.UpdateScreenName(0, 0, UI_CLICK_NAME.MY.ToString());
            
            _isMine = true;
            _themeInfo = null;
            _packInfo = null;
            UIPictureScreenProbe.RemoveAllProbes();
            lstPackage.numItems = 0;
            // When rcmdThemeId is 0 the handler is called directly. Its rcmdThemeId != 0 check
            // then leaves out the EDITOR row.
            if (GameModel.inst.rcmdThemeId != 0
                && !GameDataUtil.HasFullThemeDetails(GameModel.inst.rcmdThemeId))
            {
                AsyncGameDataUtil.AsyncCacheThemeDetails(GameModel.inst.rcmdThemeId, OnRcmdPictureSetReFetched);
            }
            else
            {
                OnRcmdPictureSetFetched(GameModel.inst.rcmdThemeId, true);
            }
        }

        private void OnRcmdPictureSetReFetched(int packId, bool cached)
        {
            // Adjusts the cached random recommendations after a fresh fetch, before the rows are
            // built.
            GameModel.inst.AdjustCacheRdmRcmd();
            OnRcmdPictureSetFetched(packId, cached);
        }

        private void OnRcmdPictureSetFetched(int packId, bool cached)
        {
            GameModel gm = GameModel.inst;
            // Drops the result if the user has left the mixed wall or the recommended theme has
            // changed since the request.
            if (!_isMine || (gm.rcmdThemeId != packId))
                return;

            // Stays 0, so each Insert places its row at index 1, right after MINE_TOP, which is
            // the first entry in that branch.
            int idxFlagHotTop = 0;
            List<MIX_WALL_TYPE> lstType = new List<MIX_WALL_TYPE>();
            int myPictureNum = gm.FetchMyPictureList().Count;
            int hotPictureNum = gm.FetchHotPictureList().Length;
            if (myPictureNum > 0)
                lstType.Add(MIX_WALL_TYPE.MINE_TOP);

            if (hotPictureNum > 0)
                lstType.Add(MIX_WALL_TYPE.HOT_TOP);

            // Recommendation rows are only mixed in when the fetch succeeded and random picks
            // exist. Otherwise the wall is just MINE_TOP and/or HOT_TOP.
            if (cached && gm.RdmRcmdPictureId().Count > 0 && (gm.rcmdThemeId != 0))
            {
                if (lstType.IndexOf(MIX_WALL_TYPE.MINE_TOP) == -1)
                {
                    lstType.Add(MIX_WALL_TYPE.EDITOR);
                }
                else
                {
                    if (hotPictureNum == 0)
                    {
                        // Examples: mine 3 and hot 0 give [MINE_TOP]; mine 7 and hot 0 give
                        // [MINE_TOP, EDITOR, MINE_BOTTOM].
                        if (myPictureNum > 4)
                        {
                            lstType.Add(MIX_WALL_TYPE.EDITOR);
                            if (myPictureNum > 6)
                            {
                                lstType.Add(MIX_WALL_TYPE.MINE_BOTTOM);
                            }
                        }
                    }
                    else
                    {
                        if (myPictureNum > 4)
                        {
                            // Sets the static count of hot pictures shown in the top hot row. Mine
                            // 7 and hot 10 give [MINE_TOP, EDITOR, MINE_BOTTOM, HOT_TOP] with 6.
                            UIPictureListFrame._topCntInHot = 6;
                            if (myPictureNum > 6)
                            {
                                lstType.Insert(idxFlagHotTop + 1, MIX_WALL_TYPE.MINE_BOTTOM);
                            }

                            // Inserted after MINE_BOTTOM, so it ends up before it at index 1.
                            lstType.Insert(idxFlagHotTop + 1, MIX_WALL_TYPE.EDITOR);
                        }
                        else
                        {
                            // Mine 3 and hot 5 give 2 and [MINE_TOP, HOT_TOP, EDITOR, HOT_BOTTOM].
                            // Mine 1 and hot 3 give 4 and no HOT_BOTTOM, since 3 is not above 4.
                            UIPictureListFrame._topCntInHot = myPictureNum > 2 ? 2 : 4;
                            lstType.Add(MIX_WALL_TYPE.EDITOR);
                            if (hotPictureNum > UIPictureListFrame._topCntInHot)
                            {
                                lstType.Add(MIX_WALL_TYPE.HOT_BOTTOM);
                            }
                        }
                    }
                }
            }

            _arrMinePage = lstType.ToArray();
            lstPackage.itemRenderer = OnMyPictureRender;
            lstPackage.numItems = _arrMinePage.Length;
            lstPackage.ScrollToView(0);
            UIPictureScreenProbe.SortProbes();
        }

        private void OnPictureSetFetched(int packId, bool cached)
        {
            // Ignores failed fetches and fetches for a package that is no longer the one shown.
            if ((!cached) || (null == _packInfo) || (_packInfo.id != packId))
                return;

            _rcmdInFirst = GameDataUtil.NeedInsertRcmd(packId, HOME_ITEM_TYPE.PACK);
            _arrPackageId = new int[] { packId };
            lstPackage.itemRenderer = OnPackageRender;
            // One package row, or two when the recommendation row goes first.
            lstPackage.numItems = _rcmdInFirst ? _arrPackageId.Length * 2 : _arrPackageId.Length;
            lstPackage.ScrollToView(0);
            UIPictureScreenProbe.SortProbes();
        }

        private void OnThemeDetailsFetched(int themeId, bool cached)
        {
            if ((!cached) || (null == _themeInfo) || (_themeInfo.id != themeId))
                return;

            _rcmdInFirst = GameDataUtil.NeedInsertRcmd(themeId, HOME_ITEM_TYPE.THEME);
            _arrPackageId = _themeInfo.arrPackId;
            GameDataUtil.SortPackId(_arrPackageId);
            lstPackage.itemRenderer = OnPackageRender;
            // One row per package, plus one at the top for the recommendation when it is inserted.
            lstPackage.numItems = _rcmdInFirst ? (_arrPackageId.Length + 1) : _arrPackageId.Length;
            lstPackage.ScrollToView(0);
            UIPictureScreenProbe.SortProbes();
        }

        private void OnPackageRender(int index, GObject item)
        {
            UIPictureListFrame frame = item as UIPictureListFrame;
            if (_rcmdInFirst)
            {
                if (index == 0)
                {
                    frame.InitRmdRcmd();
                    return;
                }
                // Moves past the recommendation row, so list index 3 shows _arrPackageId[2].
                index--;
            }

            frame.InitPictures(_arrPackageId[index]);
        }

        private void OnMyPictureRender(int index, GObject item)
        {
            UIPictureListFrame frame = item as UIPictureListFrame;
            // The true/false argument picks the top or bottom part of the user's or hot pictures.
            switch (_arrMinePage[index])
            {
                case MIX_WALL_TYPE.EDITOR:
                    frame.InitRmdRcmd();
                    break;
                case MIX_WALL_TYPE.MINE_TOP:
                    frame.InitMyPackages(true);
                    break;
                case MIX_WALL_TYPE.MINE_BOTTOM:
                    frame.InitMyPackages(false);
                    break;
                case MIX_WALL_TYPE.HOT_TOP:
                    frame.InitHot(true);
                    break;
                case MIX_WALL_TYPE.HOT_BOTTOM:
                    frame.InitHot(false);
                    break;
                default:
                    break;
            }
        }
    }
}
