/// <summary>
/// 商店里的商品 id
/// </summary>
public static class IAPProductId
{
    /// <summary>
    /// 金币, 下标+1 即 IAP_COIN_TYPE
    /// </summary>
    public static readonly string[] COIN_ID_LIST = new string[] {
        "cn.dordato.game.freepuzzle.coin_500",
        "cn.dordato.game.freepuzzle.coin_1000",
        "cn.dordato.game.freepuzzle.coin_5000",
        "cn.dordato.game.freepuzzle.coin_10000",
        "cn.dordato.game.freepuzzle.coin_20000",
        "cn.dordato.game.freepuzzle.coin_100000",
    };

    /// <summary>
    /// Must stay index-aligned with COIN_ID_LIST. A purchase of the product at index 2 grants 5000
    /// coins.
    /// </summary>
    public static readonly int[] COIN_CNT_LIST = new int[] { 500, 1000, 5000, 10000, 20000, 100000 };

    /// <summary>
    /// 订阅: 周, 月, 年
    /// </summary>
    public static readonly string[] SUB_ID_LIST = new string[] {
        "cn.dordato.game.freepuzzle.vip_7days",
        "cn.dordato.game.freepuzzle.vip_month",
        "cn.dordato.game.freepuzzle.vip_year",
    };

    /// <summary>
    /// 各订阅的免费试用天数
    /// </summary>
    public static readonly int[] FREE_TRIAL_DAYS = new int[] { 3, 3, 3 };
}
