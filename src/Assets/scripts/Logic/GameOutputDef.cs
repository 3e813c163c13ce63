/// <summary>
/// Coin rewards and prices. The sign-in table has one entry per day of the week, so a full week
/// pays 10 + 5×15 + 25 = 110 coins.
/// </summary>
public class GameOutputDef
{
    /// <summary>
    /// 看视频, 		我没耗钱得到的金币
    /// </summary>
    public const int VIDEO_OUT = 25;

    /// <summary>
    /// 再看视频一次, 	我没耗钱得到的金币
    /// </summary>
    public const int VIDEO_ONE_MORE_TIME = 30;
    /// <summary>
    /// (结算后)看视频 我没耗钱得到的金币
    /// </summary>
    public const int SETTLE_VIDEO_OUT = 25;

    /// <summary>
    /// vip 免费次数
    /// </summary>
    public const int VIP_FREE_CNT = 10;

    public const float BUY_PACK_OFF = 0.8f;

    /// <summary>
    /// 初始图片(通过 IAP 解锁图)的单价
    /// This value only be used for firebase event.
    /// </summary>
    public const int STAND_PICTURE_PRICE = 49;

    // for coin bar 
    public static readonly int[] BUY_COIN_VALUE = new int[] { 50, 500, 1000, 5000, 10000, 20000, 100000 };

    // weekly sign
    /// <summary>
    /// 每天签到给金币数目
    /// </summary>
    public static readonly int[] SIGN_REWARD = new int[] { 10, 15, 15, 15, 15, 15, 25 };

    /// <summary>
    /// 计算完成一次拼图获得的金币数
    /// </summary>
    /// <param name="piece"></param>
    /// <param name="rotate"></param>
    /// <returns></returns>
    public static int CalcCoin4Once(PIECE_CNT piece, bool rotate) {
        // Every finished puzzle pays 5 coins, whatever the piece count or rotation setting.
        return 5;
    }
}
