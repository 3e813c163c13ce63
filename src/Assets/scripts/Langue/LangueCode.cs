using System.Collections.Generic;

/// <summary>
/// 语言代码(en_US) -> iso 代码(en), 配置目录 cfg/{iso} 与接口 lang 参数用
/// </summary>
public static class LangueCode
{
    static readonly Dictionary<string, string> _dicCode2Iso = new Dictionary<string, string>()
    {
        { "en_US", "en" },
        { "zh_CN", "zh" },
    };

    /// <summary>
    /// A null code throws; any other unlisted code maps to "en".
    /// </summary>
    public static string Code2Iso(string langueCode)
    {
        string iso;
        return _dicCode2Iso.TryGetValue(langueCode, out iso) ? iso : "en";
    }
}
