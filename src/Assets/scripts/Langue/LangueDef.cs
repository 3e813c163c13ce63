/*
 * Maps language codes to display names; a code not in the table is shown as itself, so "fr_FR"
 * stays "fr_FR".
 */
using System.Collections.Generic;

/// <summary>
/// 语言的显示名(设置界面用)
/// </summary>
public static class LangueDef
{
    static readonly Dictionary<string, string> _dicLangueName = new Dictionary<string, string>()
    {
        { "en_US", "English" },
        { "zh_CN", "简体中文" },
    };

    public static string GetLangueName(string langueCode)
    {
        string name;
        return _dicLangueName.TryGetValue(langueCode, out name) ? name : langueCode;
    }
}
