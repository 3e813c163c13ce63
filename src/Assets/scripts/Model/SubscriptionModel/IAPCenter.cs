/*
 * Coin purchase handling: Init, run once, hooks purchase and subscription callbacks and registers
 * coin and subscription products. A successful purchase credits the coin amount at the product's
 * index.
 */
using System;
using System.Collections.Generic;
using ThirdInnerSdk;
using ThirdSdk;

/// <summary>
/// 内购: 商品注册到商店, 付款后的金币入账; 订阅用户没有广告
/// </summary>
public class IAPCenter
{
    private static readonly IAPCenter _inst = new IAPCenter();

    public static IAPCenter inst { get { return _inst; } }

    private bool _hasInit = false;
    private bool _devNoAd = false;

    /// <summary>
    /// 订阅了(或开发时设置)就没有广告
    /// </summary>
    public bool isNoAd
    {
        get { return _devNoAd || StoreModel.inst.subscribed; }
    }

    public void Init()
    {
        // Repeated calls are ignored, so callbacks and product registration happen once.
        if (_hasInit) return;
        _hasInit = true;

        PurchaseManager.inst.calleePurchaseSuccess = OnPurchaseSuccess;
        PurchaseManager.inst.calleeSubscriptionUpdate = StoreModel.inst.OnSubscriptionUpdate;
        ThirdSDK.inst.InitUnityPurchase(new List<string>(IAPProductId.COIN_ID_LIST), new List<string>(), new List<string>(IAPProductId.SUB_ID_LIST));
    }

    public void DevSetNoAd(bool noAd)
    {
        _devNoAd = noAd;
        Message.Send(MsgType.NO_AD_UPDATE);
    }

    private void OnPurchaseSuccess(string productId)
    {
        int idx = Array.IndexOf(IAPProductId.COIN_ID_LIST, productId);
        // Product ids not in the coin list, such as subscriptions, credit nothing.
        if (idx < 0) return;

        int cnt = IAPProductId.COIN_CNT_LIST[idx];
        GameModel.inst.AddCoin(cnt);
        // The analytics type is index plus one: the first coin product, at index 0, is type 1.
        AnalysticsUtil.OnIapCoin((IAP_COIN_TYPE)(idx + 1), cnt);
    }
}
