/*
 * Shares and throttles downloads. Load groups callbacks per url and queues only the first request
 * for it. LoadNext keeps at most five ClusterLoader instances running. OnLoad, called when a
 * loader finishes, removes that loader, hands its bytes to every waiting callback and starts the
 * next queued url. The static fields hold what Init is given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 下载队列: 同一 url 只下载一次, 同时最多 MAX_LOADING 个
/// </summary>
public class LoaderCluster {
    private const int MAX_LOADING = 5;

    private static readonly LoaderCluster _inst = new LoaderCluster();
    public static LoaderCluster inst { get { return _inst; } }

    internal static MonoBehaviour _loaderTicker;
    internal static Func<string, Dictionary<string, string>> _calleeUrl2Headers;
    internal static Func<string, bool> _calleeRequireHeaders;

    private Dictionary<string, List<Action<byte[]>>> _dictCallee = new Dictionary<string, List<Action<byte[]>>>();
    private List<string> _lstWaiting = new List<string>();
    private List<ClusterLoader> _lstLoading = new List<ClusterLoader>();

    private LoaderCluster() {
    }

    public void Init(MonoBehaviour ticker, Func<string, Dictionary<string, string>> calleeUrl2Headers = null, Func<string, bool> calleeRequireHeaders = null) {
        _loaderTicker = ticker;
        _calleeUrl2Headers = calleeUrl2Headers;
        _calleeRequireHeaders = calleeRequireHeaders;
    }

    /// <summary>
    /// 正在下载的平均进度
    /// </summary>
    public float CurProgress {
        get {
            if (_lstLoading.Count == 0) {
                return 0;
            }
            float total = 0;
            foreach (var loader in _lstLoading) {
                total += loader.Progress;
            }
            // Mean over running loaders only: two loaders at 0.2 and 0.6 give 0.4, and queued urls
            // count for nothing.
            return total / _lstLoading.Count;
        }
    }

    /// <summary>
    /// 下载完成回调 bytes, 失败时为 null
    /// </summary>
    public void Load(string url, Action<byte[]> callee) {
        List<Action<byte[]>> lstCallee;
        // A url that is already waiting or loading just gains a callback; no second download
        // starts.
        if (_dictCallee.TryGetValue(url, out lstCallee)) {
            lstCallee.Add(callee);
            return;
        }
        _dictCallee[url] = new List<Action<byte[]>> { callee };
        _lstWaiting.Add(url);
        LoadNext();
    }

    public void Cancel(string url, Action<byte[]> callee) {
        List<Action<byte[]>> lstCallee;
        if (!_dictCallee.TryGetValue(url, out lstCallee)) {
            return;
        }
        lstCallee.Remove(callee);
        // A url that is already loading keeps its empty entry until OnLoad removes it; only a url
        // still in the queue is dropped from both collections.
        if (lstCallee.Count == 0 && _lstWaiting.Remove(url)) {
            _dictCallee.Remove(url);
        }
    }

    internal void OnLoad(ClusterLoader loader) {
        _lstLoading.Remove(loader);
        List<Action<byte[]>> lstCallee;
        if (_dictCallee.TryGetValue(loader._strUrl, out lstCallee)) {
            // Removing the entry before calling back means a callback that loads the same url
            // again starts a fresh download instead of joining the list being iterated.
            _dictCallee.Remove(loader._strUrl);
            byte[] bytes = loader.bytes;
            foreach (var callee in lstCallee) {
                callee(bytes);
            }
        }
        LoadNext();
    }

    private void LoadNext() {
        // Example: seven urls requested at once start five loaders and leave two queued; each
        // finished loader lets one more start.
        while (_lstLoading.Count < MAX_LOADING && _lstWaiting.Count > 0) {
            string url = _lstWaiting[0];
            _lstWaiting.RemoveAt(0);
            var loader = new ClusterLoader();
            _lstLoading.Add(loader);
            loader.Load(url);
        }
    }
}
