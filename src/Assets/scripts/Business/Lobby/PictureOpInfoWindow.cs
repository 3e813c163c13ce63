/*
 * Shows the selected picture with author info, tags and a like button, plus either an unlock panel
 * or a piece-count split panel depending on whether the picture is owned. The image loads
 * asynchronously, and UpdateMask shows the piece-count view only when the image is loaded and the
 * picture is owned. Buying charges coins unless a free type is active, records analytics, switches
 * to the owned state and reapplies the last chosen piece count. A GAME_CLOSE_SETTLE_NATIVE
 * listener, removed in Dispose, strips the ad from the unlock panel.
 */
namespace Business.Lobby
{
    using UI.Lobby;
    using UI.Common;
    using UnityEngine;
    using FairyGUI;

    public class PictureOpInfoWindow : WindowExtend
    {
        GameModel _model;
        bool _hasAchieve;
        PictureInfo _info;
        PIECE_CNT _curCnt;
        bool _loaded;
        UIPictureOpInfoFrame _frmPictureOp;
        LikePictureProxy _proxyLike;

        public PictureOpInfoWindow(bool achieved) : base()
        {
            useModal = true;
            fitType = FitScreen.FullScreen;
            _model = GameModel.inst;
            modalAlpha = 0.8f;
            _hasAchieve = achieved;
        }

        public override void Dispose()
        {
            Message.RemoveListener(MsgType.GAME_CLOSE_SETTLE_NATIVE, OnCloseNative);
            if(null != _proxyLike)
            {
                _proxyLike.Clean();
            }
            _proxyLike = null;
            _frmPictureOp = null;
            _model = null;
            base.Dispose();
        }

        protected override void OnInit()
        {
            base.OnInit();
            _frmPictureOp = contentPane as UIPictureOpInfoFrame;
            // The selection is read once here, but the like button, unlock cost and analytics read
            // GameSltInfo directly.
            _info = GameSltInfo.CurSltPictureInfo;
            InitView();
            InitControl();
        }

        void InitView()
        {
            _frmPictureOp.comSplit.Init(UpdateMask);
            _frmPictureOp.comAuthInfo.Init(_info);
            _frmPictureOp.comTags.comTg.strTags = _info.tags;
            LoadPicture();
            UpdateState();
        }

        void InitControl()
        {
            _frmPictureOp.btnClose.onClick.Add(OnCloseClick);
            _frmPictureOp.comUnlock._calleeCloseHolder = Close;
            _frmPictureOp.comUnlock._calleeConfirmBuy = OnComfirmBuy;
            _frmPictureOp.comSplit.calleeConfirm = OnJoinGameClose;
            // The split panel can request a reload; each load clears _loaded, which hides the mask
            // until OnPictureLoaded.
            _frmPictureOp.comSplit.calleeCachePicture = LoadPicture;
            _proxyLike = new LikePictureProxy();
            _proxyLike.InitLikeBtn(_frmPictureOp.comAuthInfo.btnLike, GameSltInfo.CurSltPictureInfo);
            Message.AddListener(MsgType.GAME_CLOSE_SETTLE_NATIVE, OnCloseNative);
        }

        void LoadPicture()
        {
            // _loaded is reset before the async show, which receives !_hasAchieve and calls
            // OnPictureLoaded when it finishes.
            _loaded = false;
            (_frmPictureOp.imgPicture as UIPictureLoadingCom).AsyncShow(_info.file, _info.id, !_hasAchieve, OnPictureLoaded);
        }

        void UpdateState()
        {
            // Owned pictures drop the ad and select state 1; locked ones select state 0 and show
            // the picture's coin cost.
            if (_hasAchieve)
            {
                _frmPictureOp.comUnlock.RemoveAd();
                _frmPictureOp.ctrlState.SetSelectedIndex(1);
            }
            else
            {
                _frmPictureOp.ctrlState.SetSelectedIndex(0);
                _frmPictureOp.comUnlock.SetCost(GameSltInfo.CurSltPictureInfo.coin);
            }
        }

        void OnCloseClick(EventContext context)
        {
            // The panel for the current state gets its own close handling before the window
            // closes.
            if (_hasAchieve)
            {
                _frmPictureOp.comSplit.OnCloseClick();
            }
            else
            {
                _frmPictureOp.comUnlock.OnCloseClick();
            }
            this.Close();
        }

        void OnComfirmBuy(bool fromAd)
        {
            // The cost is the coin price only when no free type is active; price 50 with GUESS
            // gives cost 0, and ConsumeCoin and analytics still run with 0. Only paid unlocks
            // advance the daily unlock counter, while GUESS and SUB each use up their own free
            // allowance.
            var cost = GameSltInfo.CurFreeType == FREE_PICTURE_TYPE.NONE ? _info.coin : 0;
            _model.ConsumeCoin(cost);
            AnalysticsUtil.CollectCoinOut(cost, COIN_OUT.UNLOCK);
            if (GameSltInfo.CurFreeType == FREE_PICTURE_TYPE.NONE)
            {
                DailyResetModel.inst.OnUnlockPicture();
            }
            AnalysticsUtil.OnPictureSelect(GameSltInfo.CurSltPictureId, GameSltInfo.CurSltThemeId, GameSltInfo.CurSltPackId, GameSltInfo.pictureIdx,
                GameDataUtil.IsFreePicture(GameSltInfo.CurSltPictureId), true, PICTURE_SLT_DES.UNLOCK, true);
            AnalysticsUtil.CollectBuyJigsaw(_info.id, cost, false);
            _hasAchieve = true;
            if (GameSltInfo.CurFreeType == FREE_PICTURE_TYPE.GUESS)
            {
                _model.GetGuessFreeOnce();
            }
            else if(GameSltInfo.CurFreeType == FREE_PICTURE_TYPE.SUB)
            {
                DailyResetModel.inst.OnVipFreeUseOnce();
            }
            UpdateState();
            // Reapplies the last piece count now that _hasAchieve is true, so the mask can show if
            // the image has already loaded.
            UpdateMask(_curCnt);
        }

        void UpdateMask(PIECE_CNT cnt)
        {
            _curCnt = cnt;
            // Controller index 0 hides the piece count; otherwise the index is the PIECE_CNT value
            // plus one.
            if(!_loaded || !_hasAchieve)
            {
                _frmPictureOp.ctrlCnt.SetSelectedIndex(0);
                return;
            }
            _frmPictureOp.ctrlCnt.SetSelectedIndex((int)cnt + 1);
        }

        void OnPictureLoaded()
        {
            _loaded = true;
            UpdateMask(_curCnt);
        }

        void OnCloseNative(object obj)
        {
            _frmPictureOp.comUnlock.RemoveAd();
        }

        void OnJoinGameClose()
        {
            // Closing to join a game skips the fade-out animation.
            fadeOutType = FadeOutType.None;
            Close();
        }
    }
}
