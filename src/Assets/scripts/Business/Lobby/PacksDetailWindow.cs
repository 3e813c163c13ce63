/*
 * Lists newly added packs in a full-screen window, taking the ids from
 * GameModel.inst.lstNewPackId. The list is rebuilt on open and again whenever a
 * LOBBY_NEW_PACKS_UPDATE message arrives; ReleaseControl removes that listener and the gesture
 * helper on dispose. Each cell is a UIPackDetailItem initialised with its pack id and index.
 * Closing plays the fade-out and closes the window after a 0.8 s timer.
 */
namespace Business.Lobby
{
    using System.Collections.Generic;
    using UI.Lobby;

    public class PacksDetailWindow : WindowExtend, IOcclusionFullWin
    {
        UIPacksDetailFrame _frmDetails;
        IList<int> _lstPacks;
        VListFinger _finger;
        private int _cntOneline = 3;
        /// <summary>
        /// Set by InitTitle and passed along when a cell opens the picture window.
        /// </summary>
        private string _title = string.Empty;

        public PacksDetailWindow() : base()
        {
            useModal = true;
            fitType = FitScreen.FullScreen;
        }

        public override void Dispose()
        {
            this.ReleaseControl();
            base.Dispose();
            this._frmDetails = null;
            UIStacker.OcclusionFullWinUpdate(false);
        }

        /// <summary>
        /// Only a real hidden-to-shown change updates the UI state to PACK_DETAIL and the screen
        /// name.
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
                UIStacker.UpdateUIState(UI_STATE.PACK_DETAIL);
                LobbyUtil.UpdateScreenName(GameSltInfo.CurSltThemeId, GameSltInfo.CurSltPackId, string.Empty);
            }
        }

        protected override void OnInit()
        {
            UIStacker.OcclusionFullWinUpdate(false);
            base.OnInit();

            _frmDetails = contentPane as UIPacksDetailFrame;
            InitView();
            InitControl();
            
        }

        protected override void OnShown()
        {
            base.OnShown();
            _frmDetails.tlFadeIn.Play();
        }

        void ShowNewPictures()
        {
            _lstPacks = GameModel.inst.lstNewPackId;
            _frmDetails.lstPacks.numItems = _lstPacks.Count;
            // The career model is notified only when there is at least one new pack and a
            // non-empty upload time. An empty list just leaves the list at zero items.
            if (_lstPacks.Count > 0 && !string.IsNullOrEmpty(GameModel.inst.strNewPackUpTime))
            {
                MyCareerModel.inst.OnNewPackClick(GameModel.inst.strNewPackUpTime);
            }
           
        }

        void InitView()
        {
            // The renderer is assigned before ShowNewPictures sets numItems, because in a
            // non-virtual FairyGUI list setting numItems renders the items straight away.
            _frmDetails.lstPacks.autoResizeItem = true;
            _frmDetails.lstPacks.itemRenderer = OnPackRender;

            InitTitle();
            ShowNewPictures();
        }

        void InitControl()
        {
            _frmDetails.comTitleBar.adaptTitle.btnBack.onClick.Add(OnBackClick);

            _finger = new VListFinger();
            _finger.InitGesture(_frmDetails.lstPacks);
            Message.AddListener(MsgType.LOBBY_NEW_PACKS_UPDATE, OnNewPacksUpdate);
        }

        void ReleaseControl()
        {
            Message.RemoveListener(MsgType.LOBBY_NEW_PACKS_UPDATE, OnNewPacksUpdate);
            FairyGUI.Timers.inst.Remove(OnDelayStopAnm);
            _finger.Dispose();
            _finger = null;
        }

        void OnNewPacksUpdate(object obj)
        {
            ShowNewPictures();
        }

        /// <summary>
        /// The click sound plays even when the clicked object is not a wrapper. For a wrapper, the
        /// picture window opens with the whole list, the clicked entry and the title.
        /// </summary>
        void OnItemClick(FairyGUI.EventContext context)
        {
            SoundCache.Play(SoundCache.click);
            UIItemWrapper item = context.data as UIItemWrapper;
            if (null == item)
            {
                return;
            }

            var idx = item.index;
            WindowManager.Open(WindowId.PICTURE_OP, _lstPacks, _lstPacks[idx], _title);
        }

        void OnBackClick()
        {
            // Detaching the handler first prevents a second close timer from repeated taps.
            _frmDetails.comTitleBar.adaptTitle.btnBack.onClick.Remove(OnBackClick);
            OnCloseTrigger();
        }

        void OnDelayStopAnm(object param)
        {
            UIAnmCfg.pictureItemAnm = false;
        }
        
        /// <summary>
        /// Nothing flies out item by item here; Close is deferred 0.8 s on a one-shot timer while
        /// the fade-out timeline plays.
        /// </summary>
        void OnCloseTrigger()
        {
            var durPackShow = 0.4f;
            var durPackOut = 0.4f;
            var durBack = durPackShow + durPackOut;
            FairyGUI.Timers.inst.Add(durBack, 1, OnDelayClose);
            _frmDetails.tlFadeOut.Play();
        }

        void OnDelayClose(object param)
        {
            this.Close();
        }

        /// <summary>
        /// Children that are not UIPackDetailItem are skipped. index stays within _lstPacks because
        /// numItems was set from its count.
        /// </summary>
        void OnPackRender(int index, FairyGUI.GObject item)
        {
            var pack = item as UIPackDetailItem;
            if (null == pack)
            {
                return;
            }

            pack.InitPack(_lstPacks[index], index);
        }

        void InitTitle()
        {
            _title = GameText.TIPS_27;
            _frmDetails.comTitleBar.adaptTitle.lblSltTitle.text = _title;
        }
    }
}
