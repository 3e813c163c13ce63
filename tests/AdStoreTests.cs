/*
 * Runs one test on a fresh engine. Purchases made while BillingService.PayNext is unset leave
 * coins, subscription flags and the no-ad flag unchanged. A paid coin purchase then adds 500
 * coins, and a paid subscription raises exactly one SUBSCRIPTION_UPDATE and lets the subscription
 * picture play. Restore after BillingService.Reset takes that subscription away again.
 */
using System;
using System.IO;
using Billing;
using UnityEngine;
using Xunit;

// Purchases: coins and subscription only from a paid purchase.
public class AdStoreTests
{
    static GameObject NewEngine()
    {
        // Each call builds a new folder name under the temp path from a fresh GUID, so no two
        // engines are given the same directory.
        EngineHost.Init(Path.Combine(Path.GetTempPath(), "ad-store-tests-" + Guid.NewGuid().ToString("N")));
        UI.UITool.UI_DIR = "UI/";
        WinTool.RegisterWindows();
        var root = new GameObject("root");
        UnityEngine.Object.DontDestroyOnLoad(root);
        ThirdInit.inst.Init(root);
        return root;
    }

    [Fact]
    public void UnpaidBillingGrantsNothing_PaidBillingGrantsCoinsAndSubscription()
    {
        NewEngine();
        BillingService.Reset();
        IAPCenter.inst.Init();
        ThirdSdk.ThirdSDK.inst.Restore();
        // The coin baseline is read after Restore, so the later Equal checks measure only what the
        // purchases add.
        int coin = GameModel.inst.coin;
        // The later check expects the first coin product to add exactly 500 coins; the third
        // subscription product stands for the yearly subscription.
        string coin500 = IAPProductId.COIN_ID_LIST[0];
        string vipYear = IAPProductId.SUB_ID_LIST[2];

        // the player cancels: no coins, no subscription, ads stay
        ThirdSdk.ThirdSDK.inst.DoIapPurchase(coin500);
        ThirdSdk.ThirdSDK.inst.DoIapPurchase(vipYear);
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

        int updates = 0;
        Action<object> onUpdate = o => updates++;
        // The listener is attached just around the one paid subscription purchase and removed
        // right after, so updates counts only what that purchase raises: exactly one.
        StoreModel.inst.AddListener(StoreEvent.SUBSCRIPTION_UPDATE, onUpdate);
        BillingService.PayNext = true;
        ThirdSdk.ThirdSDK.inst.DoIapPurchase(vipYear);
        StoreModel.inst.RemoveListener(StoreEvent.SUBSCRIPTION_UPDATE, onUpdate);
        Assert.Equal(1, updates);
        Assert.True(StoreModel.inst.subscribed);
        Assert.True(StoreModel.inst.hasSubscribe);
        Assert.True(IAPCenter.inst.isNoAd);
        Assert.True(GameDataUtil.CanPlayDirectly(902));

        // the store no longer holds it: restore takes the subscription away
        BillingService.Reset();
        ThirdSdk.ThirdSDK.inst.Restore();
        Assert.False(StoreModel.inst.subscribed);
        Assert.False(IAPCenter.inst.isNoAd);
        Assert.False(GameDataUtil.CanPlayDirectly(902));
    }
}
