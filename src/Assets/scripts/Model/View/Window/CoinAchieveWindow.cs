/*
 * A modal popup that shows "+count" coins. Both buttons call the overridden Close, which runs the
 * optional callback after base.Close. Dispose then calls CoinDirectFlyIn with the stored channel
 * and count, so the coin fly-in starts only once the window is disposed.
 */
using FairyGUI;
using UI.Lobby;

public class CoinAchieveWindow : WindowExtend, IWinPriority
{
    UIAchieveCoinFrame _frmAchieve;
    int _cntAchieve;
    System.Action _closeCallback;
    COIN_IN _ch;
    public CoinAchieveWindow(int count, COIN_IN ch = COIN_IN.NONE)
    {
        useModal = true;
        _cntAchieve = count;
        _ch = ch;
    }

    /// <summary>
    /// The chained constructor already sets the modal flag, count and channel. This body sets them
    /// again and adds the close callback.
    /// </summary>
    public CoinAchieveWindow(int count, COIN_IN ch, System.Action closeCallback)
        : this(count, ch)
    {
        useModal = true;
        _cntAchieve = count;
        _ch = ch;
        _closeCallback = closeCallback;
    }

    public override void Dispose()
    {
        base.Dispose();

        // This call runs after base.Dispose, with the same channel and count the popup showed.
        GameUtil.CoinDirectFlyIn(_ch, _cntAchieve,false);
    }

    protected override void OnInit()
    {
        base.OnInit();
        _frmAchieve = contentPane as UIAchieveCoinFrame;

        InitControl();
        _frmAchieve.lblCoinCnt.text = "+" + _cntAchieve;
    }

    void InitControl()
    {
        _frmAchieve.btnClose.onClick.Add(Close);
        _frmAchieve.btnConfirm.onClick.Add(Close);
        UnityEngine.Debug.Log("Achieve On Init");
    }

    public override void Close()
    {
        UnityEngine.Debug.Log("Achieve On Close");
        base.Close();
        if (_closeCallback != null)
        {
            _closeCallback();
        }
    }
}
