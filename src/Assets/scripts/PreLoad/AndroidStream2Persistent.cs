/*
 * Copies jigsaw brief icons and illustration files from streaming assets into persistent storage
 * once for each app version. Unpack compares the stored version key with Application.version and
 * calls back at once on a match. Otherwise it collects the distinct icon and file names from the
 * jigsaw config and its open pages, and hands each name to Unpack2Pre. Each completion, whether
 * copied, already present or failed, removes the name from both lists. When both lists are empty,
 * CheckOver stores the version and runs the callback.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AndroidStream2Persistent {

    private static readonly AndroidStream2Persistent _inst;

    private AndroidStream2Persistent() {
    }

    static AndroidStream2Persistent() { _inst = new AndroidStream2Persistent(); }

    public static AndroidStream2Persistent inst { get { return _inst; } }

    /// <summary>
    /// Held between Unpack and the last completion, and run once both pending lists are empty.
    /// </summary>
    private DelegateDef.calleeVoid calleeOver;

    private int totalCnt;
    private int finishCnt;

    private List<string> _lstBrief;
    private List<string> _lstFile;

    public void Unpack(DelegateDef.calleeVoid unpackOver) {
        // Missing key reads as empty, so a first run never matches Application.version and
        // unpacks.
        string versionDone = PlayerPrefs.GetString("sys_unpack_version", string.Empty);
        if (Application.version == versionDone) {
            unpackOver();
            return;
        }
        calleeOver = unpackOver;
        _lstBrief = new List<string>();
        _lstFile = new List<string>();
        JigsawInfos infos = GameDataUtil.FetchJigsawInfosCfg();
        foreach (PictureSet set in infos.pictures) {
            foreach (PictureInfo pInfo in set.data) {
                if (!_lstBrief.Contains(pInfo.icon)) {
                    _lstBrief.Add(pInfo.icon);
                }
                if (!_lstFile.Contains(pInfo.file)) {
                    _lstFile.Add(pInfo.file);
                }
            }
        }
        foreach (string key in infos.openPages) {
            if (!_lstFile.Contains(key)) {
                _lstFile.Add(key);
            }
        }
        // A config with no names still stores nothing but reports completion, so the caller never
        // waits.
        if (_lstFile.Count == 0 && _lstBrief.Count == 0) {
            calleeOver();
            return;
        }
        // Goes backwards because files already in persistent storage complete synchronously and
        // remove their own entry; removing the current index does not shift entries that are still
        // unvisited.
        for (int i = _lstBrief.Count - 1; i >= 0; i--) {
            string sPath = _lstBrief[i];
            Unpack2Pre(Path.Combine("Brief/", sPath), sPath, OnOneComplete);
        }
        for (int i = _lstFile.Count - 1; i >= 0; i--) {
            string sPath = _lstFile[i];
            Unpack2Pre(Path.Combine("Illustrate/", sPath), sPath, OnOneComplete);
        }

    }

    /// <summary>
    /// Removes the key from both lists, so one completion clears a name even if it appears as both
    /// an icon and a file.
    /// </summary>
    private void OnOneComplete(string key) {
        _lstBrief.Remove(key);
        _lstFile.Remove(key);
        CheckOver();
    }

    private void CheckOver() {
        if (_lstFile.Count == 0 && _lstBrief.Count == 0) {
            // The version is saved only after every name completes; quitting mid-way repeats the
            // unpack next launch.
            PlayerPrefs.SetString("sys_unpack_version", Application.version);
            calleeOver();
        }
    }

    /// <summary>
    /// An existing persistent file counts as done without a load; a null or empty load is logged
    /// and also counts as done, so one bad file cannot stall the callback.
    /// </summary>
    private void Unpack2Pre(string reletivePath, string key, DelegateDef.calleeStr2Void calleeOneComplete) {
        string pathPer = Path.Combine(Application.persistentDataPath, reletivePath);
        if (File.Exists(pathPer)) {
            calleeOneComplete(key);
        } else {
            string pathStrm = Path.Combine(Application.streamingAssetsPath, reletivePath);
            LoaderCluster.inst.Load(pathStrm, (bytes) => {
                if (bytes == null || bytes.Length == 0) {
                    Debug.Log("Fail 2 load");
                    calleeOneComplete(key);
                } else {
                    JigsawAssetUtil.Save2Local(reletivePath, bytes);
                    calleeOneComplete(key);
                }
            });
        }
    }

}
