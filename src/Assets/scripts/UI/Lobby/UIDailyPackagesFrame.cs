/*
 * Pages through daily themes one at a time. UpdateDaily shows page 2, fetches the daily theme set
 * and then caches NearDailyTheme's details. UpdateAfterFetched picks the starting index, and
 * RefreshCurPageInfo caches the current theme before UpdateCurDailyInfo shows either the locked
 * page 0 or the pack list page 1. The Last and Right buttons keep _curIdx within 0 to _maxCnt-1.
 */
using FairyGUI;
using System;
using System.Collections.Generic;

namespace UI.Lobby
{
    public class UIDailyPackagesFrame : GComponent
    {
        private ThemeInfo[] _lstThemes;
        private ThemeInfo _curInfo;
        private int _maxCnt;
        private int _curIdx;

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.ctrlState = this.GetController("ctrlState");
            this.btnLast = (FairyGUI.GButton)this.GetChild("btnLast");
            this.btnRight = (FairyGUI.GButton)this.GetChild("btnRight");
            this.lblTitle = (FairyGUI.GTextField)this.GetChild("lblTitle");
            this.lstDailyPacks = (FairyGUI.GList)this.GetChild("lstDailyPacks");
            this.comLocked = (UIDailyPackExpiredFrame)this.GetChild("comLocked");
        }
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            InitControl();
        }
        public override void Dispose()
        {
            ReleaseControl();
            base.Dispose();
        }

        public void UpdateDaily()
        {
            // Page 2 stays showing if either fetch fails. A failed theme set shows TIPS_7, and a
            // failed detail fetch does nothing.
            ctrlState.selectedIndex =2;
            AsyncGameDataUtil.AsyncFetchThemeSet(THEME_TYPE.DAILY, (bool cached) =>
            {
                if (!cached || null == GameSltInfo.NearDailyTheme)
                {
                    WinTool.ShowConfirm(GameText.TIPS_7, null);
                    return;
                }
                AsyncGameDataUtil.AsyncCacheDailyThemeInfo(GameSltInfo.NearDailyTheme.id, (int themeId, bool detailCached) =>
                {
                    if (detailCached)
                    {
                        UpdateAfterFetched();
                    }
                    else
                    {
                        //sdk error
                    }
                });
            });
        }

        private void UpdateAfterFetched()
        {
            GameSltInfo.lastLobbytype = LobbyType.DAILY;
            _lstThemes = GameModel.inst.FetchThemeSet(THEME_TYPE.DAILY).data;
           
            //从其他主题跳转过来的，直接寻找距离当前最近的
            if (null!=GameSltInfo.NearDailyTheme)
            {
                // IndexOf returns -1 when NearDailyTheme is not in the fetched array, and
                // _lstThemes[-1] would then throw in RefreshCurPageInfo.
                _curIdx = Array.IndexOf(_lstThemes, GameSltInfo.NearDailyTheme);
            }
            //其他情况的正常进入通关
            else
            {
                _curIdx = 0;
            }
            //last和Right按钮控制
            _maxCnt = _lstThemes.Length;
            //UI刷新
            RefreshCurPageInfo();
        }
        //UI刷新
        private void RefreshCurPageInfo()
        {
            // The global current theme is set at once, before its details are cached.
            _curInfo = _lstThemes[_curIdx];
            GameSltInfo.CurSltThemeInfo = _curInfo;//刷新当前选择主题

            // UpdateCurDailyInfo reads the field _curInfo, not themeId, so after fast paging each
            // late callback shows the latest theme.
            AsyncGameDataUtil.AsyncCacheDailyThemeInfo(_curInfo.id, (int themeId, bool cached) =>
            {
                if (cached)
                {
                    UpdateCurDailyInfo();
                }
                else
                {
                    WinTool.ShowConfirm(GameText.TIPS_4, null);//获取主题特定信息失败
                }
            });
            // This runs without waiting for the callback, so the buttons update before the content
            // does.
            UpdatePageBtn();
        }

        private void InitControl()
        {
            btnLast.onClick.Add(OnLastClick);
            btnRight.onClick.Add(OnNextClick);
            Message.AddListener(MsgType.LOBBY_UNLOCK_WHOLE_MONTH, OnUnlockWholeMonth);
        }

        private void ReleaseControl()
        {
            Message.RemoveListener(MsgType.LOBBY_UNLOCK_WHOLE_MONTH, OnUnlockWholeMonth);
            btnLast.onClick.Remove(OnLastClick);
            btnRight.onClick.Remove(OnNextClick);
        }

        /// <summary>
        /// The index refers to the arrPackId order left by UpdateCurDailyInfo's sort and reverse.
        /// </summary>
        private void OnDailyItemRender(int index, GObject item)
        {
            int packId = _curInfo.arrPackId[index];
            UIDailyPackItem holder = item as UIDailyPackItem;
            PackageInfo curPackInfo = GameModel.inst.FetchPackageInfo(packId);
            holder.UpdateInfo(curPackInfo);
        }
        //切换下一主题图包
        private void OnNextClick(EventContext context)
        {
            if (_curIdx + 1 >= _maxCnt)
            {
				return;
            }
			_curIdx++;
            RefreshCurPageInfo();
		}
        //切换上一主题图包
        private void OnLastClick(EventContext context)
        {
            if (_curIdx <= 0)
            {
                return;
            }
            _curIdx--;
            RefreshCurPageInfo();
        }
        //解锁整月
		private void OnUnlockWholeMonth(object obj)
        {
            UpdateCurDailyInfo();
        }

        /// <summary>
        /// Example: with _maxCnt 3, index 0 hides Last, index 2 hides Right, and index 1 shows
        /// both.
        /// </summary>
        private void UpdatePageBtn()
        {
            btnLast.visible = _curIdx > 0;
            btnRight.visible = _curIdx < (_maxCnt - 1);
        }
        //对应该主题展示不同状态下得图包集合
        private void UpdateCurDailyInfo()
        {
            //如果当前主题过期，且主题第一个图包未完成，这个主题的图包显示锁
            if (DailyPackageUtil.IsThemeExpired(_curInfo) && !DailyPackageUtil.HasAchieve(_curInfo.arrPackId[0]))
            {
                ctrlState.selectedIndex = 0;
                this.lblTitle.text = _curInfo.name;
                comLocked.SetPackInfo(_curInfo);
            }
            else
            {
                // Sort and Reverse reorder the theme's own arrPackId in place, so the new order
                // stays in the shared ThemeInfo.
                GameDataUtil.SortPackId(_curInfo.arrPackId);
                Array.Reverse(_curInfo.arrPackId);
                ctrlState.selectedIndex = 1;
                this.lblTitle.text = _curInfo.name;
                this.lstDailyPacks.itemRenderer = this.OnDailyItemRender;
                this.lstDailyPacks.numItems = _curInfo.arrPackId.Length;
                // The list is resized to fit every pack so it shows them all without scrolling.
                this.lstDailyPacks.ResizeToFit(this.lstDailyPacks.numItems);
            }
        }

        public static UIDailyPackagesFrame CreateInstance()
        {
            return (UIDailyPackagesFrame)UIPackage.CreateObject("Lobby", "DailyPackagesFrame");
        }

        public const string URL = "ui://37b09f24a21z49";

        public Controller ctrlState;
        public GButton btnLast;
        public GButton btnRight;
        public GTextField lblTitle;
        public GList lstDailyPacks;
        public UIDailyPackExpiredFrame comLocked;
    }

}
