/*
 * Runs one WWW download on LoaderCluster's coroutine host and retries it on error. Load stores the
 * URL and calls StartLoading, which disposes any earlier request. It then adds headers when the
 * cluster's predicate asks for them and starts LoadProcess. LoadProcess reports to
 * LoaderCluster.inst.OnLoad on success or after the retries run out. bytes and text read as null
 * or empty until the request is done, or when it failed.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Networking;

class ClusterLoader {
    internal string _strUrl;
    private WWW _loader;
    private int _errorCnt;
    private bool _loadFail;
    private Coroutine _curCoroutine;

    public ClusterLoader() {

    }

    /// <summary>
    /// Stops the coroutine before disposing so LoadProcess cannot resume on a disposed request.
    /// </summary>
    private void DestoryCurLoader() {
        if (_loader != null) {
            LoaderCluster._loaderTicker.StopCoroutine(_curCoroutine);
            _loader.Dispose();
            _loader = null;
        }
    }

    internal float Progress {
        get {
            return _loader != null ? _loader.progress : 0;
        }
    }

    internal void Load(string url) {
        _strUrl = url;
        StartLoading();
    }

    internal byte[] bytes {
        get {
            return (_loader != null && _loader.isDone && !_loadFail) ? _loader.bytes : null;
        }
    }

    internal string text {
        get {
            return (_loader != null && _loader.isDone && !_loadFail) ? _loader.text : string.Empty;
        }
    }

    /// <summary>
    /// A fresh Load resets the error count; retries increment it.
    /// </summary>
    private void StartLoading(bool isErrorReload = false) {
        if (isErrorReload) {
            _errorCnt++;
        } else {
            _errorCnt = 0;
        }
        DestoryCurLoader();
        _loadFail = false;
        if (LoaderCluster._calleeRequireHeaders != null && LoaderCluster._calleeRequireHeaders(_strUrl)) {
            _loader = new WWW(_strUrl, null, LoaderCluster._calleeUrl2Headers(_strUrl));
        } else {
            _loader = new WWW(_strUrl);
        }
        _curCoroutine = LoaderCluster._loaderTicker.StartCoroutine(LoadProcess());
    }

    private IEnumerator LoadProcess() {
        yield return _loader;
        if (_loader.isDone && string.IsNullOrEmpty(_loader.error)) {
            _loadFail = !string.IsNullOrEmpty(_loader.error);
            LoaderCluster.inst.OnLoad(this);
        } else if (!string.IsNullOrEmpty(_loader.error)) {
            // Retry trace: first attempt at count 0, then retries at 1, 2 and 3; an error at count
            // 3 marks failure, so at most four attempts are made.
            if (_errorCnt < 3) {
                StartLoading(true);
            } else {
                _loadFail = true;
                LoaderCluster.inst.OnLoad(this);
            }
        }
    }
}
