/*
 * Builds fallback remote-config values: InitDefault fills a new dictionary with the ad config text
 * from Resources and two daily counts, keyed by RmtCfgKey. Both properties are null until it runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class RmtCfgDef
{
    public static Dictionary<string, object> defaultCfg { get; private set; }

    public static string AdCfgDefault { get; private set; }
    public const int SUB_WIN_BACK_DAILY_TRAP_CNT = 1;
    public const int SUB_WIN_FINISH_DAILY_TRAP_CNT = 1;
    public const bool USE_BILLBOARD = false;

    public static void InitDefault()
    {
        // A fresh dictionary on each call keeps Add from throwing on duplicate keys.
        defaultCfg = new Dictionary<string, object>();
        AdCfgDefault = ReadAdDefaultCfg();
        defaultCfg.Add(RmtCfgKey.AD_CFG, AdCfgDefault);
        defaultCfg.Add(RmtCfgKey.SUB_BACK_CNT, SUB_WIN_BACK_DAILY_TRAP_CNT);
        defaultCfg.Add(RmtCfgKey.SUB_FINISH_CNT, SUB_WIN_FINISH_DAILY_TRAP_CNT);

        PreloadTracker.Log("RmtCfgDef InitDefault");
    }


    private static string ReadAdDefaultCfg()
    {
        TextAsset res = Resources.Load("cfg/AdCfg") as TextAsset;
        return res.text;
    }
}
