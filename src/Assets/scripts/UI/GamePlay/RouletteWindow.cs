/*
 * A spin-the-wheel reward window. A start or spin click plays at once when _isFree is set;
 * otherwise it first shows a rewarded video and plays only if the video grants a reward. Play
 * picks a reward slot by weighted random and runs the matching rotate transition. The end of that
 * transition, OnReward, records the play in the roulette and daily models, flies the coins in and
 * schedules Close two seconds later. PlayLight keeps one of the three light transitions running at
 * a time, and Dispose reloads the roulette video ad and removes pending timers.
 */
using System;
using FairyGUI;
using UI.GamePlay;
using UnityEngine;

public class RouletteWindow : WindowExtend
{
    private bool _canVideoReward = false;

    private bool _isFree;

    private DailyResetModel _modelDaily;

    /// <summary>
    /// Set by Play and read back by OnReward, so it must stay unchanged between the start of the
    /// spin and the end of its transition.
    /// </summary>
    private int rewardIndex;

    private UIRouletteFrame _frmRoulette;

    public RouletteWindow()
    {
        useModal = true;
        fitType = FitScreen.Center;
    }

    #region LIFETIME

    protected override void OnInit()
    {
        base.OnInit();

        InitModel();
        InitView();
        InitControl();
    }

    public override void Dispose()
    {
        ADTrader.inst.Load(AdSceneName.SCN_VIDEO_ROULETTE);
        DisposeControl();
        DisposeView();
        DisposeModel();
        base.Dispose();
    }

    #endregion

    #region MODEL

    private void InitModel()
    {
        RouletteModel.inst.rewardedRouletteCount = false;
        _modelDaily = DailyResetModel.inst;
        _isFree = false;
    }

    private void DisposeModel()
    {
        _modelDaily = null;
    }

    #endregion

    #region VIEW

    private void InitView()
    {
        _frmRoulette = contentPane as UIRouletteFrame;

        OnStage();
    }

    private void DisposeView()
    {
        _frmRoulette = null;
    }

    #endregion

    #region CONTROL

    private void InitControl()
    {
        _frmRoulette.btnBack.onClick.Add(OnBackClick);
        _frmRoulette.btnStartRoulette.onClick.Add(OnStartRoulette);
        _frmRoulette.btnSpin.onClick.Add(OnStartRoulette);
        _frmRoulette.onAddedToStage.Add(OnStage);
    }

    private void DisposeControl()
    {
        // Removes the delayed Close that OnReward schedules, so it cannot fire after disposal.
        TimeManager.Remove(Close, true);
        TimeManager.Remove(this);
        _frmRoulette.btnBack.onClick.Remove(OnBackClick);
        _frmRoulette.btnStartRoulette.onClick.Remove(OnStartRoulette);
    }

    private void OnBackClick(EventContext context)
    {
        Close();
    }

    private void OnStage(EventContext context = null)
    {
        // Controller index 2 is used when the spin is free, 0 otherwise.
        _frmRoulette.ctrlRewardRouletteCount.selectedIndex = _isFree ? 2 : 0;
        PlayLight(_frmRoulette.t13);
    }

    private void OnStartRoulette(EventContext context)
    {
        // Both buttons are disabled first so repeated taps cannot start overlapping ads or spins;
        // they are re-enabled only when the video grants no reward.
        _frmRoulette.btnStartRoulette.enabled = false;
        _frmRoulette.btnSpin.enabled = false;

        if (_isFree)
        {
            Play();
            return;
        }

        AnalysticsUtil.OnVideoBtnClick(VIDEO_BTN_CLICK.SPIN);
        AdAgent.inst.CloseAllBanner();
        ADTrader.inst.Show(AdSceneName.SCN_VIDEO_ROULETTE, (canReward) =>
        {
            if (canReward)
            {
                //Start Play
                Play();
            }
            else
            {
                _frmRoulette.btnStartRoulette.enabled = true;
                _frmRoulette.btnSpin.enabled = true;
            }

            // After either outcome the ad slot is reloaded for the next spin, and the banner
            // closed above is restored by message.
            ADTrader.inst.Load(AdSceneName.SCN_VIDEO_ROULETTE);
            Message.Send(MsgType.GAME_RESTORE_BANNER);
        });
    }

    private void Play()
    {
        _frmRoulette.btnStartRoulette.enabled = false;
        _frmRoulette.btnSpin.enabled = false;
        _frmRoulette.btnBack.visible = false;
        PlayLight(_frmRoulette.t2);

        // Weighted pick: each slot's probability is subtracted from a uniform draw until the rest
        // is about zero. With probabilities 0.5, 0.3, 0.2 and a draw of 0.7: 0.7-0.5=0.2, then
        // 0.2-0.3=-0.1, so slot 1 is chosen.
        float roamdom = UnityEngine.Random.Range(0, 1f);
        rewardIndex = 0;

        while (rewardIndex < RouletteDefine.REWARD_LIST.Count)
        {
            roamdom -= RouletteDefine.REWARD_LIST[rewardIndex].probability;
            // The 1e-6 tolerance absorbs float rounding, so a draw near 1 still stops on the last
            // slot when the probabilities add up to 1.
            if (roamdom <= 1e-6f)
            {
                break;
            }

            rewardIndex++;
        }

        SoundTool.inst.PlaySoundEffect("Sound/spin");
        // Transition names are one-based, so slot 0 plays "rotate_over1"; if that transition is
        // missing, OnReward never runs.
        var t = _frmRoulette.GetTransition(string.Format("rotate_over{0}", rewardIndex + 1));
        if (t != null)
        {
            t.Play(OnReward);
        }

        AnalysticsUtil.CollectSpinUse(true, GlobalDef.CurPieceCnt,
            RouletteDefine.REWARD_LIST[rewardIndex].lv); //Test 统计
    }

    private void OnReward()
    {
        RouletteModel.inst.OnPlayed();
        DailyResetModel.inst.OnRoulettePlayOnce();

        var reward = RouletteDefine.REWARD_LIST[rewardIndex].rewardCount;
        GameUtil.CoinDirectFlyIn(COIN_IN.SPIN, reward);
        Message.Send(MsgType.GAME_COIN_FLY);
        PlayLight(_frmRoulette.t14);
        // The window closes two seconds after the reward, which leaves time for the coin fly-in
        // and the light; DisposeControl removes this timer.
        TimeManager.Add(2, Close);
    }

    private void PlayLight(Transition t)
    {
        // All three light transitions are stopped before t starts, so at most one plays.
        _frmRoulette.t2.Stop();
        _frmRoulette.t13.Stop();
        _frmRoulette.t14.Stop();
        t.Play();
    }

    #endregion
}
