/*
 * Runs a modal dialog where the player picks a piece count and whether pieces are rotated before a
 * jigsaw starts. Each time it is shown it resets to 35 pieces without rotation and wires the
 * buttons. If a play record exists for the selected picture, it then restores that record's count
 * and rotation. Every change recomputes the coin reward through GameOutputDef.CalcCoin4Once.
 * Joining closes the dialog, logs the choice, starts the game through JigsawUtil.JoinGame with the
 * chosen options and logs start data; closing logs the choice with the SPLIT_CLOSE reason.
 */
using FairyGUI;
using UI.Lobby;

public class JigsawSplitWindow : WindowExtend
{
    private UIJigsawSplitFrame _frmSplit;
    /// <summary>
    /// The chosen piece count, kept in step with the one selected count button.
    /// </summary>
    private PIECE_CNT _pieceCnt;
    /// <summary>
    /// Whether the game starts with rotated pieces, kept in step with which of btnNormal and
    /// btnRotate is selected.
    /// </summary>
    private bool _needRotate;

    public JigsawSplitWindow()
    {
        useModal = true;
        modalAlpha = .8f;
    }

    public override void Dispose()
    {
        ReleaseControl();
        _frmSplit = null;
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _frmSplit = contentPane as UIJigsawSplitFrame;
    }

    protected override void OnShown()
    {
        base.OnShown();
        // Setup runs on every show, not once in OnInit, and InitView goes before
        // InitFromLastRecord so a saved record overrides the defaults.
        InitView();
        InitControl();
        InitFromLastRecord();
    }

    private void InitView()
    {
        // Each button carries its count in PieceCnt so OnPieceSelect can read it from the sender;
        // btnPiece280 holds CNT_288 and btnPiece630 holds CNT_550.
        _frmSplit.btnPiece35.PieceCnt = PIECE_CNT.CNT_35;
        _frmSplit.btnPiece70.PieceCnt = PIECE_CNT.CNT_70;
        _frmSplit.btnPiece140.PieceCnt = PIECE_CNT.CNT_140;
        _frmSplit.btnPiece280.PieceCnt = PIECE_CNT.CNT_288;
        _frmSplit.btnPiece630.PieceCnt = PIECE_CNT.CNT_550;

        _frmSplit.btnPiece35.selected = true;
        _pieceCnt = PIECE_CNT.CNT_35;

        _frmSplit.btnNormal.selected = true;
        _needRotate = false;

        UpdateOutput();
    }

    private void InitControl()
    {
        _frmSplit.btnPiece35.onClick.Add(OnPieceSelect);
        _frmSplit.btnPiece70.onClick.Add(OnPieceSelect);
        _frmSplit.btnPiece140.onClick.Add(OnPieceSelect);
        _frmSplit.btnPiece280.onClick.Add(OnPieceSelect);
        _frmSplit.btnPiece630.onClick.Add(OnPieceSelect);

        // Both rotation buttons share one handler, which tells them apart by comparing the sender
        // with btnRotate.
        _frmSplit.btnNormal.onClick.Add(OnRotateClick);
        _frmSplit.btnRotate.onClick.Add(OnRotateClick);

        _frmSplit.btnJoinPuzzle.onClick.Add(OnJoinClick);

        _frmSplit.btnClose.onClick.Add(OnCloseClick);
    }

    private void OnCloseClick(EventContext context)
    {
        AnalysticsUtil.OnPictureSelect(GameSltInfo.CurSltPictureId, GameSltInfo.CurSltThemeId, GameSltInfo.CurSltPackId, GameSltInfo.pictureIdx, GameDataUtil.IsFreePicture(GameSltInfo.CurSltPictureId), true, PICTURE_SLT_DES.SPLIT_CLOSE);
        Close();
    }

    private void OnJoinClick(EventContext context)
    {
        Close();

        AnalysticsUtil.OnPictureSelect(GameSltInfo.CurSltPictureId, GameSltInfo.CurSltThemeId, GameSltInfo.CurSltPackId, GameSltInfo.pictureIdx, GameDataUtil.IsFreePicture(GameSltInfo.CurSltPictureId), true, PICTURE_SLT_DES.JOINGAME);

        // _pieceCnt and _needRotate are read after Close, so they still hold the values picked in
        // the dialog.
        JigsawUtil.JoinGame(GameSltInfo.CurSltPictureInfo, _needRotate, _pieceCnt, false);

        CollectStartData();
    }

    private void OnRotateClick(EventContext context)
    {
        SetRotated(context.sender == _frmSplit.btnRotate);
    }

    /// <summary>
    /// Keeps the two rotation buttons mutually exclusive and the flag matched to them, then
    /// refreshes the reward.
    /// </summary>
    private void SetRotated(bool value)
    {
        if (!value)
        {
            _frmSplit.btnNormal.selected = true;
            _frmSplit.btnRotate.selected = false;
            _needRotate = false;
        }
        else
        {
            _frmSplit.btnNormal.selected = false;
            _frmSplit.btnRotate.selected = true;
            _needRotate = true;
        }
        UpdateOutput();
    }

    private void OnPieceSelect(EventContext context)
    {
        // Clears all five buttons and then selects the sender, so the group acts like radio
        // buttons; the sender must be a UISltPieceBtnOld.
        _frmSplit.btnPiece35.selected =
             _frmSplit.btnPiece70.selected =
           _frmSplit.btnPiece140.selected =
           _frmSplit.btnPiece280.selected =
           _frmSplit.btnPiece630.selected = false;

        (context.sender as UISltPieceBtnOld).selected = true;

        _pieceCnt = (context.sender as UISltPieceBtnOld).PieceCnt;
        UpdateOutput();
    }

    private void ReleaseControl()
    {
    }

    private void UpdateOutput()
    {
        // The reward depends on both the count and the rotation choice, so every change to either
        // one calls this.
        int val = GameOutputDef.CalcCoin4Once(_pieceCnt, _needRotate);
        (_frmSplit.comCoin as UI.Common.UICoinCom).Set2RwdCoin(val);
    }

    private void InitFromLastRecord()
    {
        GamePlayRecordInfo lastRcd = RecordModel.inst.FetchLastRecordInfo(GameSltInfo.CurSltPictureInfo.id);

        // With no record for this picture, the defaults set by InitView stay.
        if (lastRcd == null) { return; }

        _frmSplit.btnPiece35.selected =
            _frmSplit.btnPiece70.selected =
            _frmSplit.btnPiece140.selected =
            _frmSplit.btnPiece280.selected =
            _frmSplit.btnPiece630.selected = false;

        _pieceCnt = lastRcd.cnt;

        // A count not listed here leaves every button cleared, though _pieceCnt still takes the
        // record's value.
        switch (lastRcd.cnt)
        {
            case PIECE_CNT.CNT_35:
                _frmSplit.btnPiece35.selected = true;
                break;

            case PIECE_CNT.CNT_70:
                _frmSplit.btnPiece70.selected = true;
                break;

            case PIECE_CNT.CNT_140:
                _frmSplit.btnPiece140.selected = true;
                break;

            case PIECE_CNT.CNT_288:
                _frmSplit.btnPiece280.selected = true;
                break;

            case PIECE_CNT.CNT_550:
                _frmSplit.btnPiece630.selected = true;
                break;
        }

        // SetRotated also refreshes the coin reward for the restored count.
        SetRotated(lastRcd.rotate);
    }

    private void CollectStartData()
    {
        // Also reports whether a saved game can be continued for this picture and whether the
        // player joined from the daily entry.
        AnalysticsUtil.CollectStartJigsaw(GameSltInfo.CurSltPictureInfo.id, (int)_pieceCnt, _needRotate, RecordModel.inst.CanContinue(GameSltInfo.CurSltPictureInfo.id), GameSltInfo.IsJoinFromDaily, GameSltInfo.CurSltPackId, GameSltInfo.CurSltThemeId);
    }
}
