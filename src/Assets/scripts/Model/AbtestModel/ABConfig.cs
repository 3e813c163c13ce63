/// <summary>
/// Holds fixed feature switches and the starting coin count of 125. Because they are const, callers
/// get these values built in at compile time.
/// </summary>
public class ABConfig
{
    public const bool PLAY_VIDEO_ON_140_CONTINUE = false;
    public const bool PRELOAD_AUTO_JOIN = false;
    public const bool FREE_INIT_PICTURE = true;
    public const bool USE_CIRRUS = true;
    public const bool CLT_ENTER_IN_MINE = false;
    public const int INIT_COIN_CNT = 125;
    public const bool NEED_VIDEO_4_DAILY = true;
    public const bool MULTI_FREE_TYR_SUB = false;
    public const bool USE_LOCAL_PICTURE = true;
    public const bool ANDROID_HIDE_WEEK_SUB = true;
}
