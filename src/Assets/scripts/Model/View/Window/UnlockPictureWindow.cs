/*
 * A modal dialog for unlocking the selected picture with coins, a video ad, a subscription or the
 * shop. OnInit compares coins with the picture price, preloads the unlock ad, sets the view states
 * and wires five buttons. Each exit either logs its destination through AnalysticsUtil or sends a
 * message, then closes. The close button fades out and closes after a half-second timer, which
 * Dispose removes.
 */
using UI.Lobby;
using FairyGUI;

public class UnlockPictureWindow : WindowExtend {
    private UIUnlockPictureFrame _frmUnlock;

    private bool _hasEnoughMoney;

    public UnlockPictureWindow()
    {
        useModal = true;
        fitType = FitScreen.Center;
        modalAlpha = 0.65f;
    }

    public override void Dispose()
    {
        // Removes any pending delayed close so OnDelayClose does not run on a disposed window.
        Timers.inst.Remove(OnDelayClose);
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _frmUnlock = contentPane as UIUnlockPictureFrame;
        // This is checked once at init, while the analytics calls redo the same comparison at
        // click time.
        _hasEnoughMoney = GameModel.inst.coin >= GameSltInfo.CurSltPictureInfo.coin;
        ADTrader.inst.Load(AdSceneName.SCN_VIDEO_UNLOCK);
        InitView();
        InitControl();
    }

    protected override void OnShown()
    {
        base.OnShown();
        _frmUnlock.tlFadeIn.Play();
    }

    private void InitView()
    {
        // State 0 when the coins cover the price, 1 otherwise.
        _frmUnlock.ctrlState.selectedIndex = _hasEnoughMoney ? 0 : 1;
        _frmUnlock.ctrlSub.selectedIndex = StoreModel.inst.hasSubscribe && !StoreModel.inst.subscribed ?  1 : 0;
    }

    private void InitControl()
    {
        _frmUnlock.btnClose.onClick.Add(OnCloseClick);
        _frmUnlock.btnBuy.onClick.Add(OnBuyClick);
        _frmUnlock.btnOpenVip.onClick.Add(OnOpenVipClick);
        _frmUnlock.btnShop.onClick.Add(OnShopClick);
        _frmUnlock.btnVideo.onClick.Add(OnVideoClick);
    }

    private void OnShopClick(EventContext context)
    {
        Close();
        AnalysticsUtil.OnPictureSelect(GameSltInfo.CurSltPictureId, GameSltInfo.CurSltThemeId, GameSltInfo.CurSltPackId, GameSltInfo.pictureIdx, GameDataUtil.IsFreePicture(GameSltInfo.CurSltPictureId), GameModel.inst.coin >= GameSltInfo.CurSltPictureInfo.coin, PICTURE_SLT_DES.SHOP, true);
        WindowManager.Open(WindowId.BUY_COIN, true);
    }

    private void OnVideoClick(EventContext context)
    {
        AnalysticsUtil.OnVideoBtnClick(VIDEO_BTN_CLICK.UNLOCK);
        // If no ad is ready, it asks for a load and shows TIPS_48 instead, and the window stays
        // open.
        if (ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_UNLOCK))
        {
            ADTrader.inst.Show(AdSceneName.SCN_VIDEO_UNLOCK, OnVideoClose);
        }
        else
        {
            ADTrader.inst.Load(AdSceneName.SCN_VIDEO_UNLOCK);
            WinTool.ShowConfirm(GameText.TIPS_48);
        }
    }

    private void OnOpenVipClick(EventContext context)
    {
        Close();
        AnalysticsUtil.OnPictureSelect(GameSltInfo.CurSltPictureId, GameSltInfo.CurSltThemeId, GameSltInfo.CurSltPackId, GameSltInfo.pictureIdx, GameDataUtil.IsFreePicture(GameSltInfo.CurSltPictureId), GameModel.inst.coin >= GameSltInfo.CurSltPictureInfo.coin, PICTURE_SLT_DES.VIP, true);
        WindowManager.Open(WindowId.SUBSCRIPTION, SUB_OP_TYPE.FREE);
    }

    private void OnBuyClick(EventContext context)
    {
        Close();
        // The coin unlock itself is left to whatever handles the LOBBY_UNLOCK_USE_COIN message.
        Message.Send(MsgType.LOBBY_UNLOCK_USE_COIN);
    }

    private void OnCloseClick(EventContext context = null)
    {
        AnalysticsUtil.OnPictureSelect(GameSltInfo.CurSltPictureId, GameSltInfo.CurSltThemeId, GameSltInfo.CurSltPackId, GameSltInfo.pictureIdx, GameDataUtil.IsFreePicture(GameSltInfo.CurSltPictureId), GameModel.inst.coin >= GameSltInfo.CurSltPictureInfo.coin, PICTURE_SLT_DES.CLOSE, true);
        _frmUnlock.tlFadeOut.Play();
        // A single run after 0.5 s lets tlFadeOut play before Close.
        Timers.inst.Add(0.5f, 1, OnDelayClose);
    }

    private void OnDelayClose(object param)
    {
        Close();
    }

    private void LoadPicture()
    {
        WindowManager.Open(WindowId.FULL_LOADING, GameSltInfo.CurSltPictureInfo.id);
    }

    private void OnVideoClose(bool canBeReward) {
        // Reloads after every showing so the next click can find an ad; if no reward is granted,
        // the window stays open.
        ADTrader.inst.Load(AdSceneName.SCN_VIDEO_UNLOCK);
        if(canBeReward) {
            AdLabor.OnCoinAchieve1st4Unlock(COIN_IN.UNLOCK_VIDEO);
            Close();
        }
    }
}
