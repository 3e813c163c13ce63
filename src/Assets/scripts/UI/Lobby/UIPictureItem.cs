/*
 * Lobby list cell that shows one picture in a given state: mine, passed, locked, more, finished or
 * error. Callers pick the state with a Switch2 method. That method loads the picture info from
 * GameModel, selects the matching controller page, sets the icon and refreshes the marks. A click
 * records the selection in GameSltInfo and opens the picture operation window. Broadcast messages
 * keep the cell current when a picture is unlocked or cached or when the shared item size changes,
 * and Dispose removes those listeners.
 */
using DG.Tweening;
using FairyGUI;
using UI.Common;

namespace UI.Lobby
{
    public class UIPictureItem : GButton
    {
        public Controller ctrlPickture;
        public Controller ctrlBorder;
        public GComponent imgTheme;
        public GComponent comPictureLoading;
        public GTextField lblTheme;
        public UIPictureMarkCom comMark;
        public UINewRecordIcon comNewRecord;
        public UINewMark imgNewMark;
        public UIPictureScreenProbe comProbe;
        public GImage imgMask;
        public const string URL = "ui://37b09f24h0vz39";

        /// <summary>
        /// Current display state; click handling and the message handlers all branch on it.
        /// </summary>
        private PICTURE_STATE _curState;
        private PictureInfo _info;
        private int _packId;
        private UIPictureLoadingCom _comLoading;
        /// <summary>
        /// Position of this cell in its list, written to GameSltInfo.pictureIdx on click.
        /// </summary>
        private int _idx;
        private int _posScreen;
        /// <summary>
        /// Set only by Switch2Lock; it gives the lock mark its recommend state and allows a free
        /// guess on click.
        /// </summary>
        private bool _editorRcmd;
        public UIPictureItem()
        {
        }

        public static UIPictureItem CreateInstance()
        {
            return (UIPictureItem)UIPackage.CreateObject("Lobby", "PictureItem");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlPickture = GetController("ctrlPickture");
            ctrlBorder = GetController("ctrlBorder");
            imgTheme = (GComponent)GetChild("imgTheme");
            comPictureLoading = (GComponent)GetChild("comPictureLoading");
            lblTheme = (GTextField)GetChild("lblTheme");
            comMark = (UIPictureMarkCom)GetChild("comMark");
            comNewRecord = (UINewRecordIcon)GetChild("comNewRecord");
            imgNewMark = (UINewMark)GetChild("imgNewMark");
            comProbe = (UIPictureScreenProbe)GetChild("comProbe");
            imgMask = (GImage)GetChild("imgMask");
        }
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            // Takes the current shared size at once; later changes arrive through
            // LOBBY_PICTURE_ITEM_ADAPT_SIZE.
            InitAdaptSize();
            // Null if the loading child is not a UIPictureLoadingCom.
            _comLoading = comPictureLoading as UIPictureLoadingCom;
            onClick.Add(OnItemClick);
            Message.AddListener(MsgType.LOBBY_MY_PICTURE_APPEND, OnPictureUnlock);
            Message.AddListener(MsgType.LOBBY_PACTURE_CACHED, OnPictureCached);
            Message.AddListener(MsgType.LOBBY_PICTURE_ITEM_ADAPT_SIZE, OnAdaptSizeUpdate);
            onAddedToStage.Add(OnReadd2Stage);
        }

        public override void Dispose()
        {
            // Removes every listener added in ConstructFromResource before the base dispose runs.
            onAddedToStage.Remove(OnReadd2Stage);
            Message.RemoveListener(MsgType.LOBBY_PICTURE_ITEM_ADAPT_SIZE, OnAdaptSizeUpdate);
            Message.RemoveListener(MsgType.LOBBY_MY_PICTURE_APPEND, OnPictureUnlock);
            Message.RemoveListener(MsgType.LOBBY_PACTURE_CACHED, OnPictureCached);
            onClick.Remove(OnItemClick);
            _comLoading = null;
            base.Dispose();
        }

        public void Switch2Mine(int id, int idx, int packId = 0)
        {
            // A packId of 0 means the caller did not know the pack, so it is looked up from the
            // player's pictures.
            if (packId == 0)
                packId = GameModel.inst.MyPictureFrom(id);


            // State and indices are stored before the info lookup, so an unknown id still leaves
            // them set when the cell drops to the error page.
            _curState = PICTURE_STATE.MINE;
            _packId = packId;
            _idx = idx;
            _info = GameModel.inst.FetchPictureInfo(id);

            if (_info == null)
            {
                Switch2Error();
                return;
            }

            // Controller page 0 is the owned page and Switch2Lock uses page 1, while the other
            // switches use the enum value as the page index.
            ctrlPickture.SetSelectedIndex(0);
            SetIcon(_info.icon);
            imgNewMark.isNew = false;
            UpdateMineState();

            DataReset();
        }

        public void Switch2Passed(int id, int idx)
        {
            _curState = PICTURE_STATE.PASSED;
            // Passed pictures carry no pack id, so a click sets CurSltPackId to 0.
            _packId = 0;
            _idx = idx;
            _info = GameModel.inst.FetchPictureInfo(id);

            if (_info == null)
            {
                Switch2Error();
                return;
            }

            ctrlPickture.SetSelectedIndex((int)_curState);
            SetIcon(_info.icon);
            comNewRecord.SetRecordInfo(RecordModel.inst.FetchNewRecordInfo(_info.id));

            DataReset();
        }

        public void Switch2Lock(int id, int idx, int packId, bool fromEditor)
        {
            _curState = PICTURE_STATE.LOCK;
            _editorRcmd = fromEditor;
            _packId = packId;
            _idx = idx;
            _info = GameModel.inst.FetchPictureInfo(id);

            if (_info == null)
            {
                Switch2Error();
                return;
            }

            ctrlPickture.SetSelectedIndex(1);
            SetIcon(_info.icon);
            imgNewMark.isNew = _info.isNew;
            UpdateLockState();

            DataReset();
        }

        /// <summary>
        /// Only the state and page change here; the click switch ignores this state.
        /// </summary>
        public void Switch2More()
        {
            _curState = PICTURE_STATE.MORE;
            ctrlPickture.SetSelectedIndex((int)_curState);
        }

        public void Switch2Finish()
        {
            _curState = PICTURE_STATE.FINISH;
            ctrlPickture.SetSelectedIndex((int)_curState);
        }

        /// <summary>
        /// Write-only: true selects border page 1 and false selects page 0.
        /// </summary>
        public bool BlueBorder
        {
            set { ctrlBorder.SetSelectedIndex(value ? 1 : 0); }
        }

        private void Switch2Error()
        {
            _curState = PICTURE_STATE.ERROR;
            ctrlPickture.SetSelectedIndex((int)_curState);
            DataReset();
        }

        private void OnItemClick(EventContext context)
        {
            // The selection index and screen position are recorded before any check, so they are
            // set even when the click ends at the offline notice.
            GameSltInfo.pictureIdx = _idx;
            GameSltInfo.CurPictureScreenPos = comProbe.ScreenPos;
            // When the device is offline and the picture's illustration is not cached, only a
            // notice is shown and no window opens.
            if(!NetworkUtil.IsNetworkAvaiable(false) && _info != null && !JigsawAssetUtil.HasCachedImage("Illustrate/" + _info.file))
            {
                WinTool.ShowConfirm(GameText.TIPS_22, null);
                return;
            }


            switch (_curState)
            {
                case PICTURE_STATE.MINE:
                case PICTURE_STATE.PASSED:
                    GameSltInfo.CurSltPackId = _packId;
                    GameSltInfo.CurSltPictureInfo = _info;
                    WindowManager.Open(WindowId.PICTURE_OP, new[] { _info.id }, _info.id, _info.name);
                    break;
                case PICTURE_STATE.LOCK:
                    GameSltInfo.CurSltPackId = _packId;
                    GameSltInfo.CurSltPictureInfo = _info;
                    // Free type precedence: an editor recommendation with free guesses left comes
                    // first, then a zero coin price, then the VIP free option. For example, an
                    // editor item with no guesses left and a coin price of 0 becomes COIN.
                    if (_editorRcmd && GameModel.inst.freeGuessCnt > 0)
                        GameSltInfo.CurFreeType = FREE_PICTURE_TYPE.GUESS;
                    else if (_info.coin == 0)
                        GameSltInfo.CurFreeType = FREE_PICTURE_TYPE.COIN;
                    else
                        GameSltInfo.CurFreeType = GameDataUtil.CanUseVipFree ? FREE_PICTURE_TYPE.SUB : FREE_PICTURE_TYPE.NONE;
                    WindowManager.Open(WindowId.PICTURE_OP, new[] { _info.id }, _info.id, _info.name);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Asks LobbyUtil to join the picture; OnPictureReady then starts loading the illustration
        /// file into the loading child.
        /// </summary>
        private void OnJoinPicture(bool fromAd = false)
        {
            LobbyUtil.JoinPicture(_info, OnPictureReady, false);
        }

        private void OnPictureReady()
        {
            GameSltInfo.LastInfoTry2JoinButNoCached = _info;
            _comLoading.Load(_info.file, _info.id, false);
        }

        private void OnPictureCached(object obj)
        {
            // Only owned cells react, refreshing the continue mark and record icon.
            if (_info == null || _curState != PICTURE_STATE.MINE)
                return;
            UpdateMineState();
        }

        private void OnPictureUnlock(object obj)
        {
            // obj is the unlocked picture's id; a match turns this locked cell into an owned one
            // and keeps its index and pack.
            if (_curState != PICTURE_STATE.LOCK)
                return;
            if (_info.id == (int)obj)
                Switch2Mine(_info.id, _idx, _packId);
        }

        private void OnAdaptSizeUpdate(object obj)
        {
            InitAdaptSize();
        }

        /// <summary>
        /// Lock mark precedence: editor recommendation, then free sale, otherwise locked.
        /// </summary>
        private void UpdateLockState()
        {
            if (_editorRcmd)
                comMark.state = MarkState.RCMD;
            else if (_info.sale == SALE_TYPE.FREE)
                comMark.state = MarkState.FREE;
            else
                comMark.state = MarkState.LOCK;
        }

        private void UpdateMineState()
        {
            // A game in progress shows the continue mark and hides the record icon; otherwise the
            // newest record is shown with no mark.
            if (RecordModel.inst.CanContinue(_info.id))
            {
                comMark.state = MarkState.Continue;
                comNewRecord.Hide();
            }
            else
            {
                comNewRecord.SetRecordInfo(RecordModel.inst.FetchNewRecordInfo(_info.id));
                comMark.state = MarkState.Nil;
            }
        }

        private void OnGameComplete(object obj)
        {
            // Reacts only when this cell holds the currently selected picture.
            if (_info == null || _info.id != GameSltInfo.CurSltPictureId)
                return;
            UpdateMineState();
        }

        private void DataReset()
        {
        }
        private void OnReadd2Stage(EventContext context)
        {
            // On re-add, only the owned cell of the currently selected picture is refreshed, so
            // other cells skip the record lookups.
            if (_info == null || _info.id != GameSltInfo.CurSltPictureId || _curState != PICTURE_STATE.MINE)
                return;
            UpdateMineState();
        }

        private void SetIcon(string name)
        {
            // The screen probe stays hidden until the icon reports it has rendered; imgTheme must
            // be a UIAsyncInViewIconCom for the callback to be set.
            comProbe.visible = false;
            (imgTheme as UIAsyncInViewIconCom).calleeIconRendered = OnIconRendered;
            imgTheme.icon = name;
        }

        private void OnIconRendered()
        {
            if (comProbe != null)
                comProbe.visible = true;
        }
        private void InitAdaptSize()
        {
            // The size comes from the static value kept by UIPictureItemAdaptProbe, so all cells
            // share it.
            width = UIPictureItemAdaptProbe.AdaptItemSize.x;
            height = UIPictureItemAdaptProbe.AdaptItemSize.y;
        }
    }
}
