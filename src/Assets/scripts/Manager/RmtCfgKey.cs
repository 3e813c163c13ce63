/// <summary>
/// Remote-config key strings; the first three key RmtCfgDef's default values.
/// </summary>
public class RmtCfgKey
{
    public const string AD_CFG = "Ad_Cfg_V1";
    public const string SUB_BACK_CNT = "Sub_Back_Daily_Cnt";
    public const string SUB_FINISH_CNT = "Sub_Finish_Daily_Cnt";
    public const string USE_BILLBOARD = "Use_Billboard";
}
