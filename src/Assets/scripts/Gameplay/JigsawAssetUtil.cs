/*
 * Downloads files through LoaderCluster, turns bytes into textures, and reads, writes and deletes
 * files under persistentDataPath, or streamingAssetsPath when packWithApp is true. Paths are
 * resolved by FullPath. Downloads that succeed can be written to disk before the caller's callback
 * runs.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 资源下载与本地缓存: 相对路径都在 persistentDataPath 下 (packWithApp 时在 streamingAssetsPath 下)
/// </summary>
public static class JigsawAssetUtil {
    public const TextureFormat FORMAT_NO_ALPHA = TextureFormat.RGB24;

    #region download
    public static void DownloadText(string url, Action<string> callee) {
        // A failed load gives null bytes, which is passed on as a null string; otherwise the bytes
        // are decoded as UTF-8.
        LoaderCluster.inst.Load(url, (byte[] bytes) => {
            callee(bytes == null ? null : Encoding.UTF8.GetString(bytes));
        });
    }

    public static void DownloadFile(string url, Action<byte[]> callee, string savePath) {
        DownloadFile(url, (string u, byte[] bytes) => callee(bytes), savePath);
    }

    //下载成功后存到 savePath (为空时不存)
    public static void DownloadFile(string url, Action<string, byte[]> callee, string savePath) {
        LoaderCluster.inst.Load(url, (byte[] bytes) => {
            // Only successful downloads with a non-empty savePath are written, and the write
            // happens before the callback.
            if (bytes != null && !string.IsNullOrEmpty(savePath)) {
                Save2Local(savePath, bytes);
            }
            callee(url, bytes);
        });
    }
    #endregion

    #region texture
    public static Texture2D GenTex(byte[] bytes) {
        // The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded image.
        Texture2D tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
        // Bytes that do not decode free the texture and give null.
        if (!tex.LoadImage(bytes)) {
            GameObject.Destroy(tex);
            return null;
        }
        return tex;
    }

    public static Texture2D GenTex(string path) {
        // Unlike FetchTexFromLocal, this throws if the file is missing.
        return GenTex(File.ReadAllBytes(FullPath(path)));
    }

    public static void FetchTexFromLocal(string path, Action<Texture2D> callee) {
        string full = FullPath(path);
        callee(File.Exists(full) ? GenTex(File.ReadAllBytes(full)) : null);
    }

    public static void FetchABFromLocal(string path, Action<AssetBundle> callee, bool packWithApp = false) {
        callee(AssetBundle.LoadFromFile(FullPath(path, packWithApp)));
    }
    #endregion

    #region local file
    public static bool HasCachedImage(string path) {
        return File.Exists(FullPath(path));
    }

    public static bool HasIconCached(string name) {
        return File.Exists(FullPath(GamePath.BRIEF_DIR + name));
    }

    public static void Save2Local(string path, byte[] bytes, bool packWithApp = false) {
        string full = FullPath(path, packWithApp);
        // Creates any missing folders first so WriteAllBytes does not fail.
        Directory.CreateDirectory(Path.GetDirectoryName(full));
        File.WriteAllBytes(full, bytes);
    }

    public static void Save2Local(string path, string content, bool packWithApp = false) {
        Save2Local(path, Encoding.UTF8.GetBytes(content), packWithApp);
    }

    public static string ReadFromLocal(string path, bool packWithApp = false) {
        string full = FullPath(path, packWithApp);
        // A missing file reads as an empty string, not null.
        return File.Exists(full) ? File.ReadAllText(full) : string.Empty;
    }

    public static void DelLocalFile(string path, bool packWithApp = false) {
        string full = FullPath(path, packWithApp);
        if (File.Exists(full)) {
            File.Delete(full);
        }
    }

    public static string FetchMd5(byte[] bytes) {
        using (MD5 md5 = MD5.Create()) {
            // Gives 32 lowercase hex characters with no dashes.
            return BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", string.Empty).ToLower();
        }
    }

    //绝对路径原样返回
    private static string FullPath(string path, bool packWithApp = false) {
        return Path.Combine(packWithApp ? Application.streamingAssetsPath : Application.persistentDataPath, path);
    }
    #endregion

    public static void PlayMatchSound(bool allMatched) {
        SoundTool.inst.PlaySoundEffect(allMatched ? "Sound/gameplay/pieces_match2" : "Sound/gameplay/pieces_match1");
    }
}
