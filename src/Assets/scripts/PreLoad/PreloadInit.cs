/*
 * Boot component for the preload scene. In Awake it sets quality, the network loader and the
 * window and UI parser registries. It then queues the Preload UI package load, and once the
 * package is loaded the preload window opens.
 */
using FairyGUI;
using FairyGUI.Utils;
using UI;
using UI.Lobby;
using UnityEngine;
using UnityEngine.UI;

public class PreloadInit : MonoBehaviour {

    // Use this for initialization
    private void Awake() {
        PreloadTracker.Log("PreloadInit Awake");
        QualityUtil.InitDefaultQuality();
        InitLoader();
        UITool.UI_DIR = "UI/";
        WinTool.RegisterWindows();
        UIStacker.InitWinPriority();
        UBBParser.inst = new MyUBBParser();
        CodePipeline.Init();
        // Queued through CodePipeline rather than called directly, after all setup above.
        CodePipeline.Push4Invoke(LoadUIPack);
    }

    private void Start() {
    }

    private void Update() {
    }

    private void LoadUIPack() {
        UITool.LoadUIPackage("Preload", OnUIPreladComplete);
    }

    private void OnUIPreladComplete() {
        PreloadTracker.Log("PreloadInit OnUIPreladComplete");
        WindowManager.Open(WindowId.PRELOAD);
    }

    private void InitLoader() {
        // Aliyun mode passes header callbacks that ClusterLoader consults per URL.
        if (GlobalDef.useAliyun) {
            LoaderCluster.inst.Init(this, AliyunUtil.Url2Headers, AliyunUtil.IsUrlRequireHeader);
        } else {
            LoaderCluster.inst.Init(this);
        }
    }

}
