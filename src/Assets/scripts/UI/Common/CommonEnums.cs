namespace UI.Common
{
    /// <summary>
    /// 异步图标状态, 数值即 ctrlState 的页; MAX 表示尚未设置
    /// </summary>
    public enum ASYNC_ICON_STATE
    {
        NONE = 0,
        LOADING = 1,
        DONE = 2,
        /// <summary>
        /// MAX is never a page. Starting from it makes the first ChangeState always update the
        /// controller.
        /// </summary>
        MAX,
    }

    /// <summary>
    /// 金币组件: 奖励数 / 当前金币(点击打开商店)
    /// </summary>
    public enum CoinComState
    {
        COIN,
        CURRENT_COIN,
    }
}
