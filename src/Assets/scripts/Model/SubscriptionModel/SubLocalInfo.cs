/*
 * Holds one subscription as it was last seen, with its expiry in UTC seconds, and provides the
 * comparisons SubInfoCache uses to tell how the current data differs from it.
 */
using ThirdSdk;

[System.Serializable]
public class SubLocalInfo
{
    public string id;
    public uint expTime;
    public bool isFree;

    /// <summary>
    /// New means only that no stored entry exists for this product; a null remote is never new.
    /// </summary>
    public static bool IsNew(SubLocalInfo local, PurchaseSubscriptData rmt)
    {
        if (rmt == null)
        {
            return false;
        }

        if (local == null)
        {
            return true;
        }

        return false;
    }

    public static bool IsRenew(SubLocalInfo local, PurchaseSubscriptData rmt)
    {
        if (local == null || rmt == null)
        {
            return false;
        }

        // A renewal is detected as any later expiry than the stored one; an equal or earlier
        // expiry is not a renewal.
        uint rmtExpTime = TimeUtils.ToUtcSecond(rmt.ExpireDate);
        if (local.expTime < rmtExpTime)
        {
            return true;
        }

        return false;
    }

    public static bool IsDataChange(SubLocalInfo local, PurchaseSubscriptData rmt)
    {
        if (rmt == null)
        {
            return false;
        }

        if (local == null && rmt != null)
        {
            return true;
        }

        // Any difference in the free flag or in the expiry second counts as a change.
        return local.isFree != rmt.IsFree || local.expTime != TimeUtils.ToUtcSecond(rmt.ExpireDate);
    }

    public static SubLocalInfo Rmt2Local(PurchaseSubscriptData rmt)
    {
        // Converts the expiry date to seconds the same way the comparisons above do, so values
        // saved here compare exactly on the next run.
        return new SubLocalInfo { id = rmt.ProductId, expTime = TimeUtils.ToUtcSecond(rmt.ExpireDate), isFree = rmt.IsFree };
    }
}
