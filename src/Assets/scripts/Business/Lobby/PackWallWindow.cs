/*
 * Shows a theme's packs as a full-screen virtual list whose items fly in with staggered, eased
 * delays and fly out before the window closes. The constructor looks up the theme and sorts its
 * pack ids, and OnInit then wires the list renderer, title and back button. Each list cell is a
 * wrapper whose pack item is created lazily after a delay, or re-initialised if the recycled cell
 * already holds one. Closing starts reversed fly-outs and a fade-out, then closes on a one-shot
 * timer. Dispose removes the pending animation-stop timer and the gesture helper.
 */
namespace Business.Lobby
{
    using UI.Lobby;

    public class PackWallWindow : WindowExtend, IOcclusionFullWin
    {
        UIPackFrame _frmPackWall;
        ThemeInfo _info;
        VListFinger _finger;
        private int _cntOneline = 3;

        /// <summary>
        /// SortPackId runs on the theme's pack id array before any cell renders, because
        /// UpdatePackItem reads that array directly by list index.
        /// </summary>
        public PackWallWindow(int themeId) :base()
        {
            useModal = true;
            fitType = FitScreen.FullScreen;
            _info = GameModel.inst.FetchThemeInfo(themeId);
            GameDataUtil.SortPackId(_info.arrPackId);
        }

        public override void Dispose()
        {
            this.ReleaseControl();
            _info = null;
            base.Dispose();
            UIStacker.OcclusionFullWinUpdate(false);
        }

        /// <summary>
        /// The early return means the UI state, daily-free check and screen name are refreshed only
        /// when the window actually goes from hidden to shown.
        /// </summary>
        public void OnOcclusUpdate(bool show)
        {
            if (this.visible == show)
            {
                return;
            }
            this.visible = show;

            if (show)
            {
                UIStacker.UpdateUIState(UI_STATE.PACK);
                DailyFreeUtil.TryPopDailyFree();
                LobbyUtil.UpdateScreenName(GameSltInfo.CurSltThemeId, GameSltInfo.CurSltPackId, string.Empty);
            }
        }

        protected override void OnInit()
        {
            UIStacker.OcclusionFullWinUpdate(false);
            base.OnInit();

            _frmPackWall = contentPane as UIPackFrame;
            InitView();
            InitControl();
            
        }

        protected override void OnShown()
        {
            base.OnShown();
            _frmPackWall.tlFadeIn.Play();
        }

        void InitView()
        {
            _frmPackWall.comPackList.lstPack.SetVirtual();
            _frmPackWall.comPackList.lstPack.itemRenderer = OnPackRender;
            // With no theme info, the list keeps zero items and no title. Otherwise the shared
            // packItemAnm flag is set now and cleared by OnDelayStopAnm on a single 2-second timer
            // tick.
            if (null != _info)
            {
                UIAnmCfg.packItemAnm = true;
                _frmPackWall.comTitleBar.adaptTitle.lblSltTitle.text = _info.name;
                _frmPackWall.comPackList.lstPack.numItems = _info.arrPackId.Length;
                FairyGUI.Timers.inst.Add(2f, 1, OnDelayStopAnm);
            }
        }

        void InitControl()
        {
            _frmPackWall.comTitleBar.adaptTitle.btnBack.onClick.Add(OnBackClick);

            _finger = new VListFinger();
            _finger.InitGesture(_frmPackWall.comPackList.lstPack);
        }

        /// <summary>
        /// Removing the timer keeps OnDelayStopAnm from firing after disposal if the window closes
        /// within its first 2 seconds.
        /// </summary>
        void ReleaseControl()
        {
            FairyGUI.Timers.inst.Remove(OnDelayStopAnm);
            _finger.Dispose();
            _finger = null;
        }

        void OnBackClick()
        {
            // The handler is detached first so repeated taps cannot start a second close sequence.
            _frmPackWall.comTitleBar.adaptTitle.btnBack.onClick.Remove(OnBackClick);
            OnCloseTrigger();
        }

        void OnCloseTrigger()
        {
            var items = _frmPackWall.comPackList.lstPack.GetChildren();
            var durPackShow = 0.4f;
            var durPackOut = 0.4f;
            var durBack = durPackShow + durPackOut;
            UIPackItemAnm item = null;
            int total = items.Length;
            float delay = 0f;
            // Children are walked last to first with delay = 0.4 * SineIn(total - i, total). With
            // 3 children, i=2 eases from 1/3 and gets the shortest delay, while i=0 eases from 3/3
            // and gets the full 0.4 s, so later children leave first.
            for (int i = items.Length - 1; i >= 0; i--)
            {
                item = (items[i] as UIItemWrapper).GetItem<UIPackItemAnm>();
                if (null != item)
                {
                    delay = durPackOut * FairyEaseManager.Evaluate(FairyGUI.EaseType.SineIn, total - i, total);
                    item.DelayFlyOut(delay);
                }
            }
            

            // The 0.8 s close delay (0.4 show + 0.4 out) is at least as long as the longest 0.4 s
            // fly-out delay.
            FairyGUI.Timers.inst.Add(durBack, 1, OnDelayClose);
            _frmPackWall.tlFadeOut.Play();
        }

        void OnDelayClose(object param)
        {
            this.Close();
        }

        void OnDelayStopAnm(object param)
        {
            UIAnmCfg.packItemAnm = false;
        }

        /// <summary>
        /// The virtual list recycles cells. A wrapper that already holds an item is just
        /// re-initialised for its new index, and an empty one gets its item from FetchThemeItem
        /// after a delay.
        /// </summary>
        void OnPackRender(int index, FairyGUI.GObject item)
        {
            var ctr = item as UIItemWrapper;
            ctr.SetSize(UIPackItemAnm.STAND_SIZE.x, UIPackItemAnm.STAND_SIZE.y);
            ctr.index = index;
            var pack = ctr.GetItem<UIPackItemAnm>();
            float delay = 0f;
            if (null == pack)
            {
                // Only the first nine cells stagger: delay = 1 * SineIn(index, 9), so index 0
                // waits 0 s and index 8 waits close to 1 s. Later cells wrap immediately.
                if (index < 9)
                {
                    delay = 1f * FairyEaseManager.Evaluate(FairyGUI.EaseType.SineIn, index, 9f);
                }
                else
                {
                    delay = 0f;
                }
                
                ctr.DelayWrap(delay, FetchThemeItem);
            }
            else
            {
                UpdatePackItem(index, pack);
            }
        }

        /// <summary>
        /// This relies on wrapper.index, which OnPackRender sets before DelayWrap, so the new item
        /// matches the cell's index when it is created.
        /// </summary>
        IWrapperItem FetchThemeItem(UIItemWrapper wrapper)
        {
            var item = UIPackItemAnm.CreateInstance();
            UpdatePackItem(wrapper.index, item);

            return item;
        }

        void UpdatePackItem(int idx, UIPackItemAnm item)
        {
            // _info must be non-null here; the list index serves as both of the last two
            // arguments.
            item.Init(_info.arrPackId[idx], _info.id, idx, idx);
        }
    }
}
