/*
 * Supplies extra request headers for remote resources: any url starting with "http" needs them,
 * and every url gets the same single Referer header.
 */
using System.Collections.Generic;

/// <summary>
/// 国内(阿里云 OSS 防盗链)网络资源的请求头, 仅 GlobalDef.useAliyun 时使用
/// </summary>
public static class AliyunUtil {
    private const string REFERER = "https://jigsaw.aliyun.example/";

    public static bool IsUrlRequireHeader(string url) {
        return url.StartsWith("http");
    }

    public static Dictionary<string, string> Url2Headers(string url) {
        return new Dictionary<string, string> { { "Referer", REFERER } };
    }
}
