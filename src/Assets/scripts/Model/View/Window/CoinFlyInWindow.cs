/*
 * A transparent full-screen modal that plays a coin fly-in animation. OnInit plays the frame's
 * transition and starts two one-shot timers. At 1.75 s the coins are added to GameModel. At 2.25
 * s, which is 1.75 plus the 0.5 s coinChangeDur set here, the window closes and, if tipsUnlock is
 * set, sends LOBBY_UNLOCK_COIN_FLY_IN. Dispose removes both timers.
 */
using System.Collections.Generic;
using FairyGUI;
using UI.Lobby;
using UnityEngine;

public class CoinFlyInWindow : WindowExtend
{
    int _achieveCnt;
    static GameObject _objFlyInTmp;
    bool _tipsUnlock;
    UICoinFlyInFrame _frmFlyIn;
    public CoinFlyInWindow(int cnt)
    {
        InitWin(cnt, false);
    }
    /// <summary>
    /// This constructor chains to the one-argument one, so InitWin runs twice; the second call
    /// applies the real tipsUnlock value.
    /// </summary>
    public CoinFlyInWindow(int cnt, bool tipsUnlock):this(cnt)
    {
        InitWin(cnt, tipsUnlock);
    }

    void InitWin(int cnt, bool tipsUnlock = false)
    {
        useModal = true;
        _achieveCnt = cnt;
        closeWhenClickModal = false;
        modalAlpha = 0.0f;
        fitType = FitScreen.FullScreen;
        _tipsUnlock = tipsUnlock;
        // The field is static on the frame class, so it is shared by every frame. It is written
        // here, before OnInit creates the frame.
        UICoinFlyInFrame._tipsUnlock = _tipsUnlock;
    }

    public override void Dispose()
    {
        Timers.inst.Remove(OnDelayAddCoin);
        Timers.inst.Remove(OnFlyEnd);
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _frmFlyIn = contentPane as UICoinFlyInFrame;
        DelayPlayFly();
    }

    void DelayPlayFly()
    {
        _frmFlyIn.InitAdaptPos();
        _frmFlyIn.t0.Play();
        float delayAdd = 1.75f;
        // This writes the shared animation setting, and the close timer below uses it too, so the
        // window closes once the coin change has had 0.5 s to play.
        UIAnmCfg.coinChangeDur = 0.5f;
        Timers.inst.Add(delayAdd, 1, OnDelayAddCoin);
        Timers.inst.Add(delayAdd + UIAnmCfg.coinChangeDur, 1, OnFlyEnd);
        _frmFlyIn.txtCoinCont.text = "+" + _achieveCnt;
        SoundTool.inst.PlaySoundEffect("Sound/coin_move");
    }

    void OnDelayAddCoin(object param)
    {
        GameModel.inst.AddCoin(_achieveCnt);
    }
    void OnFlyEnd(object param)
    {
        
        Close();

        if (_tipsUnlock)
        {
            Message.Send(MsgType.LOBBY_UNLOCK_COIN_FLY_IN);
        }
    }
}
