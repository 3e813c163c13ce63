/*
 * Shows a modal reward dialog with the coins earned and an offer to earn them again by watching a
 * video ad. The constructor starts loading the coin video ad, and the confirm button shows only
 * when that ad is available. If the ad becomes available later, a state-change message reveals the
 * button with an animation. Confirming closes the window and asks AdLabor to play the ad. Dispose,
 * however the window closed, flies the earned coins in.
 */
using FairyGUI;
using UI.Lobby;

public class OneMoreTimeAchieveWindow : WindowExtend, IWinPriority
{
    private UIOneMoreTimeAchieveFrame _frmAchieve;
    private int _cntAchieve;
    private bool _fromUnlock;
    private COIN_IN _fromType;

    public OneMoreTimeAchieveWindow(int count, bool fromUnlock, COIN_IN type)
    {
        useModal = true;
        _fromUnlock = fromUnlock;
        _fromType = type;
        _cntAchieve = count;

        ADTrader.inst.Load(AdSceneName.SCN_VIDEO_COIN);
    }

    public override void Dispose()
    {
        base.Dispose();
        Message.RemoveListener(MsgType.AD_VIDEO_STATE_CHANGE, OnVideoStateChange);
        // Coins fly in on every dispose, so both the close and confirm paths deliver the base
        // reward.
        GameUtil.CoinDirectFlyIn(_fromType, _cntAchieve, false);
    }

    protected override void OnInit()
    {
        base.OnInit();
        _frmAchieve = contentPane as UIOneMoreTimeAchieveFrame;
        InitControl();
        _frmAchieve.lblCoinCnt.text = "+" + _cntAchieve;
        _frmAchieve.btnConfirm.visible = ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_COIN);

        UpdateTips();
    }

    private void InitControl()
    {
        _frmAchieve.btnClose.onClick.Add(Close);
        _frmAchieve.btnConfirm.onClick.Add(OnOneMoreTimeClick);
        Message.AddListener(MsgType.AD_VIDEO_STATE_CHANGE, OnVideoStateChange);
    }

    private void OnVideoStateChange(object obj)
    {
        // Proceeds only if the frame exists, the button is still hidden and the ad is now
        // available, so the reveal plays once, when the ad first becomes ready.
        if (_frmAchieve == null || _frmAchieve.btnConfirm.visible || !ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_COIN)) { return; }

        _frmAchieve.btnConfirm.visible = true;
        (_frmAchieve.btnConfirm as UI.Common.UIBtnOneMoreTimeCoin).chuxian.Play();
    }

    public override void Close()
    {
        base.Close();
    }

    private void OnOneMoreTimeClick()
    {
        Close();
        AnalysticsUtil.OnVideoBtnClick(VIDEO_BTN_CLICK.ONE_MORE_TIME);
        AdLabor.OnOneMoreTimePlay(_fromUnlock);
    }

    private void UpdateTips()
    {
        // The tip text depends on whether the reward came from an unlock.
        _frmAchieve.lblUnlockTips.text = _fromUnlock ? GameText.TIPS_42 : GameText.TIPS_41;
    }
}
