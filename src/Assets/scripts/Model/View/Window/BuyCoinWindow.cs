/*
 * A full-screen coin shop with seven buy buttons. OnShown hooks up the controls and plays the
 * fade-in. After 0.3 s it fills each wrapper with a UIBuyCoinBtn on staggered delays, then starts
 * a repeating 3 s timer that makes a random button shine. Closing fades out the buttons and the
 * frame. After 0.6 s the window closes and AdLabor may pop the auto video coin offer.
 * UIStacker.OcclusionFullWinUpdate(false) is called both in OnInit and after disposal.
 */
using FairyGUI;
using ThirdSdk;
using UI.Lobby;
using UnityEngine;

public class BuyCoinWindow : WindowExtend, IOcclusionFullWin
{
    /// <summary>
    /// This is the shine period in seconds. InitBuyItems adds the timer with repeat 0, so it fires
    /// until ReleaseControl removes it.
    /// </summary>
    const float SHING_IVT = 3.0f;

    UIBuyCoinFrame _frmBuyCoin;
    bool _fromUnlock;
    UIItemWrapper[] _arrBuyItemWrapper;
    BuyCoinType[] _arrBuyType;
    /// <summary>
    /// -1 means nothing has shone yet, so the first random pick can never count as a repeat.
    /// </summary>
    int _lastShingIdx = -1;
    public BuyCoinWindow(bool fromUnlock)
    {
        useModal = true;
        fitType = FitScreen.FullScreen;
        UseStandScaleFadeAnm();
        _fromUnlock = fromUnlock;
        modalAlpha = 0.8f;
    }

    public override void Dispose()
    {
        _arrBuyType = null;
        _arrBuyItemWrapper = null;
        ReleaseControl();
        base.Dispose();
        UIStacker.OcclusionFullWinUpdate(false);
    }

    public void OnOcclusUpdate(bool show)
    {
        visible = show;
    }
    
    protected override void OnInit()
    {
        UIStacker.OcclusionFullWinUpdate(false);
        base.OnInit();
        _frmBuyCoin = contentPane as UIBuyCoinFrame;
        _frmBuyCoin.btnRecover.visible = false;
        // This array and the buy-type array below are parallel: the wrapper at index i gets the
        // type at index i through the IndexOf lookup in ApplyBuyCoinBtn. Both must keep the same
        // length and order. The free button is the fifth entry in both.
        _arrBuyItemWrapper = new UIItemWrapper[]
        {
            _frmBuyCoin.btnCoin1,
            _frmBuyCoin.btnCoin2,
            _frmBuyCoin.btnCoin3,
            _frmBuyCoin.btnCoin4,
            _frmBuyCoin.btnFreeCoin,
            _frmBuyCoin.btnCoin5,
            _frmBuyCoin.btnCoin6,
        };

          _arrBuyType = new BuyCoinType[]
          {
            BuyCoinType.COIN_500,
            BuyCoinType.COIN_1000,
            BuyCoinType.COIN_5000,
            BuyCoinType.COIN_10000,
            BuyCoinType.FREE,
            BuyCoinType.COIN_20000,
            BuyCoinType.COIN_100000,
        };


    }

    protected override void OnShown()
    {
        base.OnShown();
        InitControl();
        _frmBuyCoin.FadeIn.Play();
        Timers.inst.Add(0.3f, 1, InitBuyItems);
    }

    void InitBuyItems(object param)
    {
        float totalTime = 0.36f;
        float delay = 0;
        for (int i = 0; i < _arrBuyItemWrapper.Length; i++)
        {
            // The ease is evaluated at i out of 7. For i = 0 the delay is 0. Later buttons wait
            // longer, and the delay stays below 0.36 s because i never reaches the array length.
            delay = totalTime * FairyEaseManager.Evaluate(EaseType.SineIn, i, _arrBuyItemWrapper.Length);
            _arrBuyItemWrapper[i].DelayWrap(delay, ApplyBuyCoinBtn);
        }
        Timers.inst.Add(SHING_IVT, 0, OnPlayItemShing);
    }

    void InitControl()
    {       
        // These callbacks fire when a delayed wrap creates its button, so the top effect and the
        // unlock flag are applied only once the UIBuyCoinBtn exists.
        _frmBuyCoin.btnCoin6.onItemAdded = OnTopItemAdded;
        _frmBuyCoin.btnFreeCoin.onItemAdded = OnFreeCoinAdded;
        _frmBuyCoin.btnRecover.onClick.Add(OnRecoverClick);
        _frmBuyCoin.comTitleBar.adaptTitle.btnBack.onClick.Add(OnCloseClick);

    }

    void OnTopItemAdded()
    {
        _frmBuyCoin.btnCoin6.GetItem<UIBuyCoinBtn>().PlayTopEffect();
    }

    void OnFreeCoinAdded()
    {
        _frmBuyCoin.btnFreeCoin.GetItem<UIBuyCoinBtn>().CheckUnlockPicture = _fromUnlock;
    }

    void ReleaseControl()
    {
        // All three timers are removed so that none of them fires against a disposed window.
        Timers.inst.Remove(OnPlayItemShing);
        Timers.inst.Remove(InitBuyItems);
        Timers.inst.Remove(OnDelayClose);
        _frmBuyCoin.comTitleBar.adaptTitle.btnBack.onClick.Remove(OnCloseClick);
    }

    void OnCloseClick(EventContext context = null)
    {
        // The listener is removed before the close sequence starts, so a second tap during the 0.6
        // s fade cannot start it again.
        _frmBuyCoin.comTitleBar.adaptTitle.btnBack.onClick.Remove(OnCloseClick);
        OnCloseTrigger();
    }

    void OnRecoverClick(EventContext context)
    {
        ThirdSDK.inst.Restore();       
    }

    IWrapperItem ApplyBuyCoinBtn(UIItemWrapper wrapper)
    {
        UIBuyCoinBtn btnInst = UIBuyCoinBtn.CreateInstance();
        // The wrapper's position in _arrBuyItemWrapper picks the matching entry in _arrBuyType.
        BuyCoinType buyType = _arrBuyType[System.Array.IndexOf(_arrBuyItemWrapper, wrapper)];
        btnInst.InitBuyItem(buyType);
        return btnInst;
    }

    void OnCloseTrigger()
    {
        float delayTime = 0.4f;
        float doOutTime = 0.2f;
        // The total is 0.4 + 0.2 = 0.6 s, and OnDelayClose waits that long before closing.
        float totalTime = delayTime + doOutTime;
        UIBuyCoinBtn btnCoinInst;
        for (int i = 0; i < _arrBuyItemWrapper.Length; i++)
        {
            btnCoinInst = _arrBuyItemWrapper[i].GetItem<UIBuyCoinBtn>();
            // GetItem is null if the staggered wrap has not created this button yet, for example
            // when the player closes within the first 0.3 s.
            if (btnCoinInst != null)
                btnCoinInst.FadeOut.Play();
        }

        Timers.inst.Add(totalTime, 1, OnDelayClose);
        _frmBuyCoin.FadeOut.Play();
    }

    void OnDelayClose(object param)
    {
        Close();
        // This call runs after Close and passes on whether the shop was opened from the unlock
        // flow.
        AdLabor.TryPopAutoVideoCoinOnShopClose(_fromUnlock);
    }

    void OnPlayItemShing(object param)
    {
        int shingIdx = Random.Range(0, this._arrBuyItemWrapper.Length);
        // A repeated index is rerolled only once, so with seven buttons the same one can still
        // shine twice in a row, with odds of about 1 in 49.
        if (_lastShingIdx == shingIdx)
        {
            shingIdx = Random.Range(0, this._arrBuyItemWrapper.Length);
        }
        _lastShingIdx = shingIdx;
        UIBuyCoinBtn btnCoinInst = _arrBuyItemWrapper[shingIdx].GetItem<UIBuyCoinBtn>();
        if (btnCoinInst != null)
            btnCoinInst.Shing();
    }

}
