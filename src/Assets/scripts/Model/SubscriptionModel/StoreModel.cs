/*
 * Holds the app-wide subscription state and passes store updates on. OnSubscriptionUpdate
 * recomputes the two flags from the store's list, hands the list to SubInfoCache, then notifies
 * per-event listeners and broadcasts NO_AD_UPDATE. Listeners are kept as one multicast delegate
 * per event.
 */
using System;
using System.Collections.Generic;
using ThirdSdk;

/// <summary>
/// 商店状态: 订阅, 来自商店(PurchaseManager)的订阅信息
/// </summary>
public class StoreModel
{
    private static readonly StoreModel _inst = new StoreModel();

    public static StoreModel inst { get { return _inst; } }

    private readonly Dictionary<StoreEvent, Action<object>> _dictListener = new Dictionary<StoreEvent, Action<object>>();

    /// <summary>
    /// 有未过期的订阅
    /// </summary>
    public bool subscribed { get; private set; }

    /// <summary>
    /// 订阅过(用过试用), 含已过期
    /// </summary>
    public bool hasSubscribe { get; private set; }

    public void AddListener(StoreEvent evt, Action<object> listener)
    {
        Action<object> handler;
        _dictListener.TryGetValue(evt, out handler);
        // Subtracting before adding keeps a single copy, so registering the same listener twice
        // does not call it twice; with no entry yet, null minus and plus the listener yields just
        // the listener.
        _dictListener[evt] = handler - listener + listener;
    }

    public void RemoveListener(StoreEvent evt, Action<object> listener)
    {
        Action<object> handler;
        if (!_dictListener.TryGetValue(evt, out handler)) return;
        handler -= listener;
        // Dropping the key once it is empty means SendEvent finds nothing for that event.
        if (handler == null) _dictListener.Remove(evt);
        else _dictListener[evt] = handler;
    }

    private void SendEvent(StoreEvent evt, object param)
    {
        Action<object> handler;
        if (_dictListener.TryGetValue(evt, out handler)) handler(param);
    }

    public void OnSubscriptionUpdate(List<PurchaseSubscriptData> lstInfo)
    {
        bool active = false;
        foreach (var info in lstInfo)
        {
            // One unexpired entry is enough; an empty list sets subscribed to false.
            if (!info.IsExpired) active = true;
        }
        subscribed = active;
        // Once any entry has been seen this stays true, even when later lists are empty.
        hasSubscribe = hasSubscribe || lstInfo.Count > 0;
        SubInfoCache.AnalysticsAndCache(lstInfo);

        SendEvent(StoreEvent.SUBSCRIPTION_UPDATE, subscribed);
        Message.Send(MsgType.NO_AD_UPDATE);
    }
}
