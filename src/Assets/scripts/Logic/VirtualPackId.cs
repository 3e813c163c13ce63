/// <summary>
/// 虚拟图包
/// 正式图包中 id 大于 0， 小于 0 的为虚拟包 ID
/// </summary>
public class VirtualPackId {
    /// <summary>
    /// Real pack ids are positive. Virtual ids must stay strictly below -100, because -100 and -1
    /// to -99 are not treated as virtual.
    /// </summary>
    private const int MIN = -100;

    /// <summary>
    /// 最新图包(固定死 -101，服务器主包需要处理这个ID)
    /// </summary>
    public const int NEW_PACK = -101;
    /// <summary>
    /// 编辑推荐包(固定死 -102，服务器主包需要处理这个ID)
    /// </summary>
    public const int EDITOR_PACK = -102;

    /// <summary>
    /// 每日免费包
    /// </summary>
    public const int DAILY_FREE_PACK = -103;

    /// <summary>
    /// 推荐中的(格子不够12张)
    /// </summary>
    public const int GOING_PACK = -104;

    /// <summary>
    /// 推荐初始图(其实是第一个图包中一起包含的)
    /// </summary>
    public const int FREE_INIT_PACK = -105;

    /// <summary>
    /// 已完成的图, 最多 12 张
    /// </summary>
    public const int FINISHED_PACK = -106;

    /// <summary>
    /// 喜欢的 4 张图
    /// </summary>
    public const int LIKE_PACK = -107;

    public const int CLT_PACK = -108;
    public const int CUSTOM_PACK = -109;

    public static bool IsVirtualPack(int packId) {
        return packId < MIN;
    }
}
