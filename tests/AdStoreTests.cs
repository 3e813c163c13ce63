using System;
using System.IO;
using System.Linq;
using Billing;
using Firebase;
using UnityEngine;
using Xunit;

// Ads and purchases: rewards only from a watched video, coins and subscription only from a paid purchase.
public class AdStoreTests
{
    static GameObject NewEngine()
    {
        EngineHost.Init(Path.Combine(Path.GetTempPath(), "ad-store-tests-" + Guid.NewGuid().ToString("N")));
        UI.UITool.UI_DIR = "UI/";
        WinTool.RegisterWindows();
        var root = new GameObject("root");
        UnityEngine.Object.DontDestroyOnLoad(root);
        ThirdInit.inst.Init(root);
        return root;
    }

    static bool? ShowVideo(AdSceneName scene)
    {
        bool? reward = null;
        ADTrader.inst.Show(scene, canBeReward => reward = canBeReward);
        for (int i = 0; i < 10 && reward == null; i++) EngineHost.Frame();
        return reward;
    }

    [Fact]
    public void WatchedVideoGrantsCoinsThroughAdLabor_VideoNotWatchedGrantsNothing()
    {
        NewEngine();
        AdAgent.inst.InitAd();
        int coin = GameModel.inst.coin;

        // nothing loaded for the roulette yet: the video cannot be watched, no reward
        Assert.False(ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_ROULETTE));
        Assert.Equal(false, ShowVideo(AdSceneName.SCN_VIDEO_ROULETTE));
        ADTrader.inst.Load(AdSceneName.SCN_VIDEO_ROULETTE);
        EngineHost.Frames(3);
        Assert.True(ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_ROULETTE));
        Assert.Equal(coin, GameModel.inst.coin);

        // coin video in the shop: +25 when the "one more time" offer closes
        ADTrader.inst.Load(AdSceneName.SCN_VIDEO_COIN);
        EngineHost.Frames(3);
        Assert.True(ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_COIN));
        Assert.Equal(true, ShowVideo(AdSceneName.SCN_VIDEO_COIN));
        AdLabor.OnCoinAchieve1st4Normal(COIN_IN.COIN);
        Assert.True(WindowManager.IsOpened(WindowId.VIDEO_ONE_MORE_TIME));
        WindowManager.Close(WindowId.VIDEO_ONE_MORE_TIME, false);
        EngineHost.Seconds(3);
        Assert.Equal(coin + GameOutputDef.VIDEO_OUT, GameModel.inst.coin);

        // video on the unlock window with enough coins after it: coins, then back to the unlock
        coin = GameModel.inst.coin;
        GameSltInfo.CurSltPictureInfo = new PictureInfo { id = 1, coin = coin + GameOutputDef.VIDEO_OUT };
        int unlocks = 0;
        Action<object> onUnlock = o => unlocks++;
        Message.AddListener(MsgType.LOBBY_UNLOCK_COIN_FLY_IN, onUnlock);
        ADTrader.inst.Load(AdSceneName.SCN_VIDEO_UNLOCK);
        EngineHost.Frames(3);
        Assert.Equal(true, ShowVideo(AdSceneName.SCN_VIDEO_UNLOCK));
        AdLabor.OnCoinAchieve1st4Unlock(COIN_IN.UNLOCK_VIDEO);
        Assert.True(WindowManager.IsOpened(WindowId.COIN_ACHIEVE));
        WindowManager.Close(WindowId.COIN_ACHIEVE, false);
        EngineHost.Seconds(3);
        Message.RemoveListener(MsgType.LOBBY_UNLOCK_COIN_FLY_IN, onUnlock);
        Assert.True(unlocks >= 1);
        Assert.True(GameModel.inst.coin >= GameSltInfo.CurSltPictureInfo.coin);
    }

    [Fact]
    public void UnpaidBillingGrantsNothing_PaidBillingGrantsCoinsAndSubscription()
    {
        NewEngine();
        BillingService.Reset();
        IAPCenter.inst.Init();
        ThirdSdk.ThirdSDK.inst.Restore();
        int coin = GameModel.inst.coin;
        string coin500 = IAPProductId.COIN_ID_LIST[0];
        string vipYear = IAPProductId.SUB_ID_LIST[2];

        // the player cancels: no coins, no subscription, ads stay
        ThirdSdk.ThirdSDK.inst.DoIapPurchase(coin500);
        ThirdSdk.ThirdSDK.inst.DoIapPurchase(vipYear);
        Assert.Equal(new[] { coin500, vipYear }, BillingService.requests);
        Assert.Equal(coin, GameModel.inst.coin);
        Assert.False(StoreModel.inst.subscribed);
        Assert.False(StoreModel.inst.hasSubscribe);
        Assert.False(IAPCenter.inst.isNoAd);

        // a picture got through the subscription plays only while subscribed; a bought one always
        MyCareerModel.inst.Init();
        GameModel.inst.AddPicture2Mine(new PictureInfo { id = 901 }, ACHIEVE_TYPE.COIN, 1, true);
        GameModel.inst.AddPicture2Mine(new PictureInfo { id = 902 }, ACHIEVE_TYPE.SUB, 1, true);
        Assert.True(GameDataUtil.CanPlayDirectly(901));
        Assert.False(GameDataUtil.CanPlayDirectly(902));

        // the test pays for one purchase
        BillingService.PayNext = true;
        ThirdSdk.ThirdSDK.inst.DoIapPurchase(coin500);
        Assert.Equal(coin + 500, GameModel.inst.coin);
        Assert.Contains(FirebaseAnalytics.events, e => e.Key == "IAP_COINS" && Convert.ToInt32(e.Value["iap_coins"]) == 500);
        ThirdSdk.ThirdSDK.inst.DoIapPurchase(coin500);
        Assert.Equal(coin + 500, GameModel.inst.coin);

        int updates = 0;
        Action<object> onUpdate = o => updates++;
        StoreModel.inst.AddListener(StoreEvent.SUBSCRIPTION_UPDATE, onUpdate);
        BillingService.PayNext = true;
        ThirdSdk.ThirdSDK.inst.DoIapPurchase(vipYear);
        StoreModel.inst.RemoveListener(StoreEvent.SUBSCRIPTION_UPDATE, onUpdate);
        Assert.Equal(1, updates);
        Assert.True(StoreModel.inst.subscribed);
        Assert.True(StoreModel.inst.hasSubscribe);
        Assert.True(IAPCenter.inst.isNoAd);
        Assert.True(GameDataUtil.CanPlayDirectly(902));
        Assert.Contains(FirebaseAnalytics.events, e => e.Key == "VIP_SUBSCRIPTION_NEW");

        // the store no longer holds it: restore takes the subscription away
        BillingService.Reset();
        ThirdSdk.ThirdSDK.inst.Restore();
        Assert.False(StoreModel.inst.subscribed);
        Assert.False(IAPCenter.inst.isNoAd);
        Assert.False(GameDataUtil.CanPlayDirectly(902));
    }
}
