/*
 * Drives the game flows built on ads: rewarded videos for coins and the follow-up "watch again"
 * offer, the interstitial on return to the game, the auto video offer when the shop closes, and
 * native ads placed into picture lists. Two static flags hold state between calls. One skips the
 * next interstitial after a continue video. The other skips the next app resume after an action
 * known to leave the app. Windows are opened through WindowManager and messages are sent through
 * Message.
 */
using System;
using FairyGUI;
using UI.Lobby;

/// <summary>
/// 广告带来的游戏流程: 视频得金币, 再看一次, 插屏, 列表里的原生广告
/// </summary>
public static class AdLabor
{
    /// <summary>
    /// 列表里每隔多少个图插入一个原生广告
    /// </summary>
    private const int NATIVE_AD_STEP = 8;

    /// <summary>
    /// Set by MayCauseGameBack and consumed by the next OnGameBack.
    /// </summary>
    private static bool _mayCauseGameBack = false;

    /// <summary>
    /// Set by OnContinueVideoReward and consumed by the next ShowBack2MainItst.
    /// </summary>
    private static bool _skipNextItst = false;

    /// <summary>
    /// 解锁时看完第一次视频: 金币够了就得金币后回到解锁, 再看一次能够时提示再看一次立即解锁, 否则再看一次得金币
    /// </summary>
    public static void OnCoinAchieve1st4Unlock(COIN_IN ch)
    {
        var info = GameSltInfo.CurSltPictureInfo;
        // With no selected picture, the coin-achieve path is taken. For example, if the price is
        // 300, coin is 100, VIDEO_OUT is 150 and VIDEO_ONE_MORE_TIME is 100: 250 < 300, so the
        // watch-again window opens, and unlockNext is true because 350 ≥ 300.
        if (info == null || GameModel.inst.coin + GameOutputDef.VIDEO_OUT >= info.coin)
        {
            WindowManager.Open(WindowId.COIN_ACHIEVE, GameOutputDef.VIDEO_OUT, ch, (Action)OnUnlockCoinAchieve);
        }
        else
        {
            bool unlockNext = GameModel.inst.coin + GameOutputDef.VIDEO_OUT + GameOutputDef.VIDEO_ONE_MORE_TIME >= info.coin;
            WindowManager.Open(WindowId.VIDEO_ONE_MORE_TIME, GameOutputDef.VIDEO_OUT, unlockNext, ch);
        }
    }

    /// <summary>
    /// 看完第一次视频: 得金币, 提示再看一次得更多
    /// </summary>
    public static void OnCoinAchieve1st4Normal(COIN_IN ch)
    {
        WindowManager.Open(WindowId.VIDEO_ONE_MORE_TIME, GameOutputDef.VIDEO_OUT, false, ch);
    }

    /// <summary>
    /// 再看一次视频
    /// </summary>
    public static void OnOneMoreTimePlay(bool fromUnlock)
    {
        ADTrader.inst.Show(AdSceneName.SCN_VIDEO_COIN, canBeReward =>
        {
            // A reload starts after every close, rewarded or not. If no ad was available, Show
            // runs this at once with false.
            ADTrader.inst.Load(AdSceneName.SCN_VIDEO_COIN);
            if (!canBeReward) return;
            AnalysticsUtil.CollectCoinAd(GameOutputDef.VIDEO_ONE_MORE_TIME);
            if (fromUnlock)
            {
                WindowManager.Open(WindowId.COIN_ACHIEVE, GameOutputDef.VIDEO_ONE_MORE_TIME, COIN_IN.UNLOCK_VIDEO, (Action)OnUnlockCoinAchieve);
            }
            else
            {
                WindowManager.Open(WindowId.COIN_ACHIEVE, GameOutputDef.VIDEO_ONE_MORE_TIME, COIN_IN.COIN);
            }
        });
    }

    /// <summary>
    /// 金币窗口关闭: 金币飞入到账后再回到解锁
    /// </summary>
    private static void OnUnlockCoinAchieve()
    {
        if (WindowManager.IsOpened(WindowId.COIN_FLY_IN))
        {
            // While coins are still flying in, the unlock flow waits for the next COIN_CHANGE;
            // OnUnlockCoinIn then unsubscribes itself, so it fires only once.
            Message.AddListener(MsgType.COIN_CHANGE, OnUnlockCoinIn);
        }
        else
        {
            Message.Send(MsgType.LOBBY_UNLOCK_COIN_FLY_IN);
        }
    }

    private static void OnUnlockCoinIn(object param)
    {
        Message.RemoveListener(MsgType.COIN_CHANGE, OnUnlockCoinIn);
        Message.Send(MsgType.LOBBY_UNLOCK_COIN_FLY_IN);
    }

    /// <summary>
    /// 看视频继续拼图: 刚看过视频, 进入游戏时不再弹插屏
    /// </summary>
    public static void OnContinueVideoReward()
    {
        _skipNextItst = true;
    }

    /// <summary>
    /// 进入游戏时的插屏
    /// </summary>
    public static void ShowBack2MainItst()
    {
        bool skip = _skipNextItst;
        // The skip flag is consumed on every call, even when no interstitial would have shown.
        _skipNextItst = false;
        if (!skip && !IAPCenter.inst.isNoAd && ADTrader.inst.IsAvaiable(AdSceneName.SCN_INTERSTITIAL_BACK))
        {
            ADTrader.inst.Show(AdSceneName.SCN_INTERSTITIAL_BACK, null);
        }
        // The load runs whether or not an ad was shown, so the next return has one ready.
        ADTrader.inst.Load(AdSceneName.SCN_INTERSTITIAL_BACK);
    }

    /// <summary>
    /// 关闭商店时, 有视频就弹出看视频得金币
    /// </summary>
    public static void TryPopAutoVideoCoinOnShopClose(bool fromUnlock)
    {
        if (StoreModel.inst.subscribed) return;
        if (ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_COIN))
        {
            WindowManager.Open(WindowId.AUTO_POP_VIDEO_COIN, fromUnlock);
        }
        else
        {
            ADTrader.inst.Load(AdSceneName.SCN_VIDEO_COIN);
        }
    }

    /// <summary>
    /// 内购/键盘等会让游戏切到后台, 回来时不弹插屏
    /// </summary>
    public static void MayCauseGameBack()
    {
        _mayCauseGameBack = true;
    }

    internal static void OnGameBack()
    {
        if (_mayCauseGameBack)
        {
            // Exactly one resume is swallowed per MayCauseGameBack call.
            _mayCauseGameBack = false;
            return;
        }
        ShowBack2MainItst();
    }

    /// <summary>
    /// 列表里每隔几个图插入一个原生广告
    /// </summary>
    public static void InsertNativeAd(GList lst, int cnt)
    {
        UINativeAdItem.PeelItems(lst);
        if (IAPCenter.inst.isNoAd) return;
        // Ads go at each multiple of 8 up to cnt, inserted from the highest index down, so earlier
        // inserts do not shift later positions. For example, cnt 20 inserts at 16, then 8; a cnt
        // below 8 inserts none.
        for (int idx = cnt - cnt % NATIVE_AD_STEP; idx > 0; idx -= NATIVE_AD_STEP)
        {
            var item = UINativeAdItem.FetchItem();
            lst.AddChildAt(item, idx);
            item.ShowAd();
        }
    }
}
