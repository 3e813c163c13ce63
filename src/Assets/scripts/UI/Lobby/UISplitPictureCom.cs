/*
 * Panel for choosing how to split the selected picture into a jigsaw: piece count through a
 * slider, normal or rotated pieces, and the start path. OnPictureSltChange loads the current
 * picture from GameSltInfo and restores its last count and rotation. Every choice runs
 * UpdateState, which picks the ctrlState page from VIP status, an existing continue record and
 * whether an ad is needed. The start buttons lead into OnJoinClick, which first makes sure the
 * picture file is cached, waiting for a LOBBY_PACTURE_CACHED message if not, then builds the
 * illustration and joins.
 */
using System;
using System.IO;
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
    public class UISplitPictureCom : GComponent
    {
        public Controller ctrlState;
        public UISltPieceBtn btnNormal;
        public UISltPieceBtn btnRotate;
        public GTextField lblRotateTip;
        public GButton btnContinue;
        public GButton btnJoinPuzzle;
        public GTextField lblCountTip;
        public GButton btnVipStart;
        public UIPieceSltSlider comPieceSltSlider;
        public GButton btnVideoStart;        
        public const string URL = "ui://37b09f246g7sw92";

        /// <summary>
        /// Set by the owner; selects the VIP ctrlState pages 3 and 4 in UpdateState.
        /// </summary>
        public bool isVip;

        private PIECE_CNT _pieceCnt;
        private bool _needRotate;
        /// <summary>
        /// Set when a join was requested before the picture file was cached; OnPictureCached clears
        /// it and retries the join.
        /// </summary>
        private bool _joinAfterCached;

        /// <summary>
        /// calleePieceSltChange and calleeCachePicture are called without a null check, so the
        /// owner must assign them before the slider or a join can fire; calleeConfirm is optional
        /// and cleared on release.
        /// </summary>
        internal DelegateDef.calleeVoid calleeConfirm;
        internal DelegateDef.calleeVoid calleeCachePicture;
        internal DelegateDef.calleeVoid calleePieceSltChange;

        private PictureInfo _curPictureInfo;
        /// <summary>
        /// Marks that the VIP start unlocked the picture, so the join reports VIP_JOINGAME instead
        /// of JOINGAME.
        /// </summary>
        private bool _autoUnlock;

        public UISplitPictureCom() : base()
        {
        }

        public static UISplitPictureCom CreateInstance()
        {
            return (UISplitPictureCom)UIPackage.CreateObject("Lobby", "SplitPictureCom");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            btnNormal = (UISltPieceBtn)GetChild("btnNormal");
            btnRotate = (UISltPieceBtn)GetChild("btnRotate");
            lblRotateTip = (GTextField)GetChild("lblRotateTip");
            btnContinue = (GButton)GetChild("btnContinue");
            btnJoinPuzzle = (GButton)GetChild("btnJoinPuzzle");
            lblCountTip = (GTextField)GetChild("lblCountTip");
            btnVipStart = (GButton)GetChild("btnVipStart");
            comPieceSltSlider = (UIPieceSltSlider)GetChild("comPieceSltSlider");
            btnVideoStart = (GButton)GetChild("btnVideoStart");
        }

        /// <summary>
        /// Runs after ConstructFromXML, so the bound children exist when defaults and handlers are
        /// set up.
        /// </summary>
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            InitView();
            InitControl();
        }

        public override void Dispose()
        {
            _curPictureInfo = null;
            ReleaseControl();
            base.Dispose();
        }

        public void Init(Action<PIECE_CNT> calleeSelected)
        {

        }

        public void OnPictureSltChange()
        {
            _curPictureInfo = GameSltInfo.CurSltPictureInfo;
            InitFromLastRecord();
        }

        private void InitView()
        {
            DefSlt();
        }

        /// <summary>
        /// UpdateState returns early while no picture is set, so during construction this only
        /// changes the buttons and slider.
        /// </summary>
        private void DefSlt()
        {
            _pieceCnt = PieceCntUtil.defCnt;
            btnNormal.selected = true;
            _needRotate = false;
            comPieceSltSlider.Init(_pieceCnt, GlobalDef.isPad);
            UpdateState();
        }

        private void InitControl()
        {
            comPieceSltSlider.OnSltChange = OnPieceSltChange;
            btnNormal.onClick.Add(OnRotateClick);
            btnRotate.onClick.Add(OnRotateClick);
            btnJoinPuzzle.onClick.Add(OnJoinClick);
            btnContinue.onClick.Add(OnVideoContinueClick);
            btnVipStart.onClick.Add(OnVipJoinClick);
            btnVideoStart.onClick.Add(OnVideoStartClick);
            Message.AddListener(MsgType.LOBBY_PACTURE_CACHED, OnPictureCached);
        }

        private void OnPieceSltChange(int param)
        {
            SoundCache.Play(SoundCache.click);
            _pieceCnt = (PIECE_CNT)param;
            
            UpdateState();
            calleePieceSltChange();
        }

        /// <summary>
        /// A picture not yet owned is first added to the player's set as a subscription unlock,
        /// then the normal join runs.
        /// </summary>
        private void OnVipJoinClick(EventContext context)
        {
            if(!GameDataUtil.HasAchievePicture(_curPictureInfo.id)) {
                _autoUnlock = true;
                GameModel.inst.AddPicture2Mine(_curPictureInfo, ACHIEVE_TYPE.SUB, GameSltInfo.CurSltPackId, false, 0, -1, true, FREE_PICTURE_TYPE.NONE);
            }
            OnJoinClick();
        }

        private void ReleaseControl()
        {
            Message.RemoveListener(MsgType.LOBBY_PACTURE_CACHED, OnPictureCached);
            calleeConfirm = null;
        }

        internal void OnCloseClick()
        {
            AnalysticsUtil.OnPictureSelect(GameSltInfo.CurSltPictureId,GameSltInfo.CurSltThemeId,GameSltInfo.CurSltPackId, GameSltInfo.pictureIdx, GameDataUtil.IsFreePicture(GameSltInfo.CurSltPictureId), true, PICTURE_SLT_DES.SPLIT_CLOSE);
        }

        /// <summary>
        /// If the file isn't loaded, the owner is asked to cache it and the join resumes from
        /// OnPictureCached. Otherwise the play illustration is generated asynchronously. On success
        /// the selection is logged, the game joined with the chosen rotation and count, start data
        /// collected and calleeConfirm invoked. On failure a TIPS_0 confirm is shown.
        /// </summary>
        private void OnJoinClick(EventContext context = null)
        {
            if(!GameModel.inst.HasFileLoaded(GameSltInfo.CurSltPictureInfo.file)) {
                calleeCachePicture();
                _joinAfterCached = true;
                return;
            }

            JigsawAssetBroker.GenerateIllumate4Play(Path.Combine("Illustrate/", GameSltInfo.CurSltPictureInfo.file), (success) =>
            {
                if (success)
                {
                    AnalysticsUtil.OnPictureSelect(GameSltInfo.CurSltPictureId,GameSltInfo.CurSltThemeId,GameSltInfo.CurSltPackId, GameSltInfo.pictureIdx, GameDataUtil.IsFreePicture(GameSltInfo.CurSltPictureId), true, _autoUnlock ? PICTURE_SLT_DES.VIP_JOINGAME : PICTURE_SLT_DES.JOINGAME);
                    // Cleared before CollectStartData reads it, so joins from this panel report a
                    // non-daily start.
                    GameSltInfo.IsJoinFromDaily = false;
                    JigsawUtil.JoinGame(GameSltInfo.CurSltPictureInfo, _needRotate, _pieceCnt);
                    CollectStartData();
                    if(calleeConfirm != null) {
                        calleeConfirm();
                    }
                } else {
                    WinTool.ShowConfirm(GameText.TIPS_0);
                }
            });
        }

        private void OnVideoContinueClick(EventContext context)
        {
            if (ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_CONTINUE))
            {
                ADTrader.inst.Show(AdSceneName.SCN_VIDEO_CONTINUE, OnContinueVideoClose);
            }
        }

        private void OnVideoStartClick(EventContext context)
        {
            if (ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_START))
            {
                ADTrader.inst.Show(AdSceneName.SCN_VIDEO_START, OnStartVideoClose);
            } else {
                // Without an available start video, the subscription window opens with the
                // continue option and a TIPS_74 notice is shown.
                WindowManager.Open(WindowId.SUBSCRIPTION, SUB_OP_TYPE.CONTINUE);
                WinTool.ShowConfirm(GameText.TIPS_74);
            }
        }

        private void OnRotateClick(EventContext context)
        {
            SetRotated(context.sender == btnRotate);
        }

        /// <summary>
        /// Keeps the two orientation buttons mutually exclusive and _needRotate in step with
        /// btnRotate.
        /// </summary>
        private void SetRotated(bool value)
        {
            if(!value) {
                btnNormal.selected = true;
                btnRotate.selected = false;
                _needRotate = false;
            } else {
                btnNormal.selected = false;
                btnRotate.selected = true;
                _needRotate = true;
            }
            UpdateState();
        }

        /// <summary>
        /// Restores the last record's count and rotation, or the defaults when there is no record.
        /// On non-pad devices a count whose integer value exceeds 2 is clamped to CNT_140; for
        /// example, a recorded 3 becomes CNT_140. The start ad is preloaded under the same
        /// condition UpdateState uses for page 5.
        /// </summary>
        private void InitFromLastRecord()
        {
            if (_curPictureInfo == null) {
                return;
            }
            GamePlayRecordInfo recInfo = RecordModel.inst.FetchLastRecordInfo(_curPictureInfo.id);
            if(recInfo == null) {
                DefSlt();
                return;
            }
            if(!GlobalDef.isPad && (int)recInfo.cnt > 2) {
                _pieceCnt = PIECE_CNT.CNT_140;
            } else {
                _pieceCnt = recInfo.cnt;
            }
            SetRotated(recInfo.rotate);
            UpdateState();
            comPieceSltSlider.Init(_pieceCnt, GlobalDef.isPad);
            if ((int)_pieceCnt >= 2 && GameUtil.NeedAd4Start())
            {
                ADTrader.inst.Load(AdSceneName.SCN_VIDEO_START);
            }
        }

        private void CollectStartData()
        {
            AnalysticsUtil.CollectStartJigsaw(GameSltInfo.CurSltPictureInfo.id, (int)_pieceCnt, _needRotate, RecordModel.inst.CanContinue(GameSltInfo.CurSltPictureInfo.id), GameSltInfo.IsJoinFromDaily, GameSltInfo.CurSltPackId, GameSltInfo.CurSltThemeId);
        }

        private void OnPictureCached(object obj)
        {
            // Only a message for the current picture's file while a join is pending triggers a
            // join. The flag is cleared first so a repeated message doesn't join twice.
            if(GameSltInfo.CurSltPictureInfo.file == obj.ToString() && _joinAfterCached) {
                _joinAfterCached = false;
                OnJoinClick();
            }
        }

        /// <summary>
        /// A rewarded close grants the continue reward, logs it, preloads the next continue video
        /// and joins; otherwise only the state page is refreshed.
        /// </summary>
        private void OnContinueVideoClose(bool canReward)
        {
            if (canReward)
            {
                AdLabor.OnContinueVideoReward();
                AnalysticsUtil.CollectEvent("CONTINUE_140_FROM_VIDEO");
                ADTrader.inst.Load(AdSceneName.SCN_VIDEO_CONTINUE);
                OnJoinClick();
            } else {
                UpdateState();
            }
        }

        private void OnStartVideoClose(bool canReward)
        {
            if (canReward)
            {
                AnalysticsUtil.CollectEvent("START_140_FROM_VIDEO");
                ADTrader.inst.Load(AdSceneName.SCN_VIDEO_START);
                OnJoinClick();
            } else {
                UpdateState();
            }
        }

        /// <summary>
        /// Without a continue record, VIP gives page 3, a count of 2 or more that needs an ad gives
        /// 5, and anything else gives 0. With a record, VIP gives 4 and anything else gives 1.
        /// Example: non-VIP, _pieceCnt 2, no record and NeedAd4Start true give page 5.
        /// </summary>
        private void UpdateState()
        {
            if(_curPictureInfo == null) {
                return;
            }
            var isContinue = RecordUtil.HasContinueRecord(_curPictureInfo.id, _pieceCnt, !_needRotate);
            if(!isContinue) {
                if(isVip) {
                    ctrlState.selectedIndex = 3;
                }
                else if((int)_pieceCnt >= 2 && GameUtil.NeedAd4Start()) {
                    ctrlState.selectedIndex = 5;
                } else {
                    ctrlState.selectedIndex = 0;
                }
            } else {
                if(isVip) {
                    ctrlState.selectedIndex = 4;
                } else {
                    ctrlState.selectedIndex = 1;
                }
            }
        }
    }
}
