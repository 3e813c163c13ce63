/*
 * Maps the device language to one of the two language codes this game loads.
 */
using UnityEngine;

public static class LangueTool
{
    //获取系统语言
    public static string GetSystemDefaultLangue()
    {
        string default_lang = "en_US";
        // Simplified, traditional and generic Chinese all map to zh_CN; every other language maps
        // to en_US.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                default_lang = "zh_CN";
                break;
            default:
                default_lang = "en_US";
                break;
        }
        return default_lang;
    }
}
