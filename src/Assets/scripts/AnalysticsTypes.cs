// 统计上报用的类型, 数值即上报值

/// <summary>
/// 金币来源 output_source
/// </summary>
public enum COIN_IN
{
    /// <summary>
    /// Each member is cast to int and sent as output_source, so renumbering changes the reported
    /// data.
    /// </summary>
    NONE = 0,
    COIN = 1,           // 商店看视频
    UNLOCK_VIDEO = 2,   // 解锁界面看视频
    SHOP_CLOSE = 3,     // 关闭商店时弹出的视频
    FINISH = 4,         // 完成拼图
    SETTLE_VIDEO = 5,   // 结算看视频
    SPIN = 6,           // 转盘
    SIGN = 7,           // 签到
    SIGN_VIDEO = 8,     // 签到看视频翻倍
    OLD_DAILY = 9,      // 旧每日包数据转换
}

/// <summary>
/// 金币消耗 consume_usage
/// </summary>
public enum COIN_OUT
{
    UNLOCK = 1,
    DAILY = 2,
}

/// <summary>
/// 选图操作 picture_decision
/// </summary>
public enum PICTURE_SLT_DES
{
    NONE = 0,
    UNLOCK = 1,
    CLOSE = 2,
    SHOP = 3,
    JOINGAME = 4,
    SPLIT_CLOSE = 5,
    VIP = 6,
    VIDEO = 7,
    VIP_JOINGAME = 8,   // UISplitPictureCom 以 VIP 开始
}

/// <summary>
/// ui_section 上报名字(ToString)
/// </summary>
public enum UI_CLICK_NAME
{
    /// <summary>
    /// Sent by ToString, so the member name is the reported value; renaming changes it, reordering
    /// does not.
    /// </summary>
    HOME,
    DAILY,
    STATIC,
    SETTING,
    THEME,
    PACK,
    MY,
    COLLECTION,
    CAMERA,
    GALLERY,
}

/// <summary>
/// 视频按钮 button_type
/// </summary>
public enum VIDEO_BTN_CLICK
{
    COIN = 1,
    UNLOCK = 2,
    SETTLE = 3,
    SPIN = 4,
    SIGNIN = 5,
    ONE_MORE_TIME = 6,
    SHOP_CLOSE = 7,
}

public enum DAILY_IN_TYPE
{
    VIEW = 1,
    GET = 2,
    CLOSE = 3,
}

/// <summary>
/// 金币内购档位 iap_rank
/// </summary>
public enum IAP_COIN_TYPE
{
    /// <summary>
    /// Sent as iap_rank through an int cast; the value is the rank, not the coin amount.
    /// </summary>
    COIN_500 = 1,
    COIN_1000 = 2,
    COIN_5000 = 3,
    COIN_10000 = 4,
    COIN_20000 = 5,
    COIN_100000 = 6,
}

/// <summary>
/// 打开订阅界面的来源
/// </summary>
public enum SUB_OP_TYPE
{
    /// <summary>
    /// NONE is what OnSubNew and OnSubRenew report when OnSubOp has not run yet.
    /// </summary>
    NONE = 0,
    APP_START = 1,
    ICON = 2,
    MINE = 3,
    FREE = 4,
    CONTINUE = 5,
    CUSTOM = 6,
}
