/*
 * Typed access to remote config values, with a built-in default for each key.
 */
using ThirdSdk;

/// <summary>
/// 远程配置(Firebase Remote Config), 未取到时用 RmtCfgDef 的默认值
/// </summary>
public class RmtCfg
{
    private static readonly RmtCfg _inst = new RmtCfg();
    public static RmtCfg inst { get { return _inst; } }

    private RmtCfg() { }

    public bool UseBillboard
    {
        get { return Fetch(RmtCfgKey.USE_BILLBOARD, RmtCfgDef.USE_BILLBOARD); }
    }

    public int SubBackDailyTrapCnt
    {
        get { return Fetch(RmtCfgKey.SUB_BACK_CNT, RmtCfgDef.SUB_WIN_BACK_DAILY_TRAP_CNT); }
    }

    public int SubFinishDailyTrapCnt
    {
        get { return Fetch(RmtCfgKey.SUB_FINISH_CNT, RmtCfgDef.SUB_WIN_FINISH_DAILY_TRAP_CNT); }
    }

    private T Fetch<T>(string key, T defValue)
    {
        // The default is used whenever the key is absent, so callers always get a value.
        return ThirdSDK.inst.HasRemoteConfig(key) ? ThirdSDK.inst.GetRemoteConfigValue<T>(key) : defValue;
    }
}
