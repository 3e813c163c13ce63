/*
 * Compares the latest subscription data against the snapshot saved on the last run, sends
 * analytics events, and then overwrites that snapshot. For each product, AnalysticsAndCache looks
 * up the stored entry by id. It reports one of three outcomes: a new subscription, a renewal (a
 * later expiry), or an expiry found among other data changes. Every product also gets a status
 * report. The saved list is rebuilt only from the incoming data, so products that no longer appear
 * are dropped from the cache.
 */
using System.Collections.Generic;
using ThirdSdk;
using UnityEngine;

[System.Serializable]
public class SubInfoCache
{
    public List<SubLocalInfo> lstInfo;

    private static SubInfoCache FetchInfo()
    {
        // Returns null when no snapshot exists or it is empty, and the caller then starts a new
        // cache.
        if (!PlayerPrefs.HasKey("sub_local_info"))
        {
            return null;
        }
 
        string json = PlayerPrefs.GetString("sub_local_info", string.Empty);
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        return JsonUtility.FromJson<SubInfoCache>(json);
    }

    public static void Save(SubInfoCache cache)
    {
        string json = JsonUtility.ToJson(cache);
        PlayerPrefs.SetString("sub_local_info", json);
    }

    private static SubLocalInfo FetchLocalInfo(string id, SubInfoCache cache)
    {
        if(cache.lstInfo == null)
        {
            return null;
        }
        // A linear scan that skips null entries and returns the first entry with a matching id.
        foreach (SubLocalInfo info in cache.lstInfo)
        {
            if (info == null)
            {
                continue;
            }

            if (info.id != id)
            {
                continue;
            }

            return info;
        }

        return null;
    }

    public static void AnalysticsAndCache(List<PurchaseSubscriptData> lstSubscriptionInfo)
    {
        SubInfoCache cache = FetchInfo();
        if(cache == null)
        {
            cache = new SubInfoCache();
        }

        // Built fresh rather than edited in place, so the cache ends up mirroring exactly the
        // input list.
        List<SubLocalInfo> lstInfo = new List<SubLocalInfo>();
        foreach (PurchaseSubscriptData rmt in lstSubscriptionInfo)
        {
            SubLocalInfo local = FetchLocalInfo(rmt.ProductId, cache);
            int rank = SubProductId2Rank(rmt.ProductId);
            // IsNew is checked first, so the later branches run only when a stored entry exists.
            if (SubLocalInfo.IsNew(local, rmt))
            {
                AnalysticsUtil.OnSubNew(rank, rmt.IsFree);
            }
            else if(SubLocalInfo.IsRenew(local, rmt))
            {
                // The flag is true when the stored entry was free and the new data is paid, which
                // marks a change from a free trial to paid.
                AnalysticsUtil.OnSubRenew(rank, local.isFree && !rmt.IsFree);
            }else if (SubLocalInfo.IsDataChange(local, rmt))
            {
                // Of the changed records that are not renewals, only those now expired produce an
                // event.
                if (rmt.IsExpired)
                {
                    AnalysticsUtil.OnSubExpired(rank, rmt.IsFree, rmt.IsCancelled);
                }
            }
            lstInfo.Add(SubLocalInfo.Rmt2Local(rmt));
            // Sent for every product whatever the branch above.
            AnalysticsUtil.OnSubReport(rmt.ProductId, rmt.IsExpired, rmt.ExpireDate.ToString(), rmt.IsFree, rmt.FreeTrialPeriod.ToString(), rmt.IsCancelled);
        }
        cache.lstInfo = lstInfo;
        SubInfoCache.Save(cache);
    }

    /// <summary>
    /// The id ending vip_7days maps to 1, the id ending vip_year to 3, and every other id to 2.
    /// </summary>
    private static int SubProductId2Rank(string id)
    {
        switch (id)
        {
            case "cn.dordato.game.freepuzzle.vip_7days":
                return 1;
            case "cn.dordato.game.freepuzzle.vip_year":
                return 3;
            default:
                return 2;
        }
    }
}
