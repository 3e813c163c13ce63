/// <summary>
/// Collects the string key names for saved purchase, currency, progress and settings data and for
/// one-shot flags; every member is a constant, so nothing here reads or writes storage itself. The
/// string value, not the constant's name, is what locates saved data, and several values differ
/// from their names, such as HAS_BUY_NO_AD with 'hasBuyNoAd' or MY_CLT with 'my_colt'. Editing a
/// value therefore leaves data stored under the old string unreachable. REPLAY_INFO,
/// JIGSAW_PROGRESS and PLAY_BACK_INFO are string.Format templates: pack 3, grid 6 and image 12 give
/// 'Replay_3_6_12', and id 42 gives 'Progress_42'.
/// </summary>
public class PrefsDef
{
    public const string HAS_IAP = "has_iap";

    // 订阅到期时间
    public const string SUBSCRIPTION_EXPIRE_TIME = "subscription_expire_time";

    //金币数量
    public const string COIN_CNT = "coin_cnt";

    //installation_utc
    public const string INSTALLATION_UTC = "installation_utc";

    // 买了vip没广告
    public const string HAS_BUY_NO_AD = "hasBuyNoAd";

    // 保存的回放数据: Replay_packID_gridSize_imageID
    public const string REPLAY_INFO = "Replay_{0}_{1}_{2}";

    //图片的进度 Progress_id
    public const string JIGSAW_PROGRESS = "Progress_{0}";

    //图片收藏次数
    public const string JIGSAW_COLLECT_STMP_CNT = "CollectStmpCnt";

    //是否正在进行拼图的标识和bundle的名字
    public const string JIGSAW_ON_PLAYING = "jigsaw_on_playing";

    //今日拼图
    public const string JIGSAW_DAILY = "my_daily";

    //游戏记录
    public const string GAME_RECORD = "game_record";

    //试着解锁一个图片包的时间点
    public const string PACK_OP_UTC = "pack_op_utc";

    //是否第一次进入游戏
    public const string FIRST_IN_GAME = "1stInGame";

    public const string HIGH_RESOLUTION = "high_resolution";

    //DAILY RESET
    public const string DAILY_RESET = "daily_reset";


    //记录图片页的列表方式
    public const string PICTURE_LIKED = "picture_liked";

    //收藏图片的次数清零
    public const string PICTURE_LIKED_CLT = "picture_liked_clt";

    //免费猜图的次数
    public const string FREE_GUESS_CNT = "free_guess_cnt";

    //编辑拼图推荐的游标
    public const string EDITOR_RCMD_IDX = "editor_rcmd_idx";

    //我的职业，调试修改接口用
    public const string JIGSAW_CAREER = "jigsaw_career";

    /// <summary>
    /// subscription locale info for sync
    /// </summary>
    public const string SUB_LOCAL_INFO = "sub_local_info";

    /// <summary>
    /// 已经添加好的照片(用来判断收藏的照片是否可知)
    /// </summary>
    public const string MY_CLT = "my_colt";

    /// <summary>
    /// 您自己图库的照片信息jsonStr缓存
    /// </summary>
    public const string PICTURE_INFO_CACHE = "picture_local_cache";

    /// <summary>
    /// 照片包点击详情
    /// </summary>
    public const string PACK_CLICK_INFO_CACHE = "pack_click_info_cache";

    /// <summary>
    /// 照片包首图
    /// </summary>
    public const string PACK_ICON_CACHE = "pack_icon_cache";

    /// <summary>
    /// 本地照片自增ID
    /// </summary>
    public const string LOCAL_PICTURE_INCREASE_ID = "local_picture_increase_id";

    // 进入今日拼图是不是需要看广告
    public const string NEED_VIDEO_4_START = "need_video_4_daily";

    // 保存的回放数据: playback_packID_gridSize_imageID
    public const string PLAY_BACK_INFO = "playback_{0}_{1}_{2}";

    //成就点数
    public const string ACHIEVE_POINT = "achieve_point";

    // 成就数据
    public const string ACHIEVE_DATA = "achieve_data";

    // 转盘抽奖次数
    public const string ACHIEVE_LOTTERY_ROUND = "achieve_lottery_round";

    // bool 是否是第一次获得转盘的免费抽奖次数
    public const string IS_FIRST_ROULETTE_REWARD = "IsFirstRouletteReward";

    // 选择高清，系统默认还是关闭
    public const string SYS_HD_MOD = "sys_hd_mod";

    // 选择省电模式，系统默认是关闭
    public const string SYS_POWER_SAVING_MOD = "sys_save_power_mod";

    // 选择清晰度
    public const string SYS_QUALITY_MOD = "sys_quality_mod";

    public const string UNPACK_VERSION = "sys_unpack_version";

    // 评论后不再弹出评论框
    public const string IS_SCORED = "isScored";

    // 指引已经触发
    public const string GUIDE_PACK = "guide_pack_click";
    /// <summary>
    /// Each guide step has its own key, so each one is recorded separately from the others.
    /// </summary>
    public const string GUIDE_PICTURE = "guide_picture_click";
    public const string GUIDE_START = "guide_start_click";
    public const string GUIDE_DRAG = "guide_drag";
    public const string GUIDE_ROTATE = "guide_rotate";

    //签到奖励
    public const string SIGN_DAY = "sign_day";
    
    //累计点击topic屏蔽的探测
    public const string USER_FOOT_PRINT = "my_foot_print";
}
