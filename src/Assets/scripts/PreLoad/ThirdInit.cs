/*
 * Starts the third-party SDKs once at launch, in a fixed order: the main-thread callback queue,
 * remote-config defaults, analytics keys read from the SdkCfg resource, SDK init, the
 * remote-config fetch, then analytics and notifications. After that, hasComplete is set and
 * LOBBY_THIRD_INIT_COMPLETE is broadcast.
 */
using LitJson;
using ThirdSdk;
using UnityEngine;

/// <summary>
/// 启动时初始化第三方 SDK(统计, 远程配置, 推送...), 完成后广告才能初始化
/// </summary>
public class ThirdInit
{
    private static readonly ThirdInit _inst = new ThirdInit();

    public static ThirdInit inst { get { return _inst; } }

    public bool hasComplete { get; private set; }

    /// <summary>
    /// rootObj: 常驻节点, 挂上 SDK 回调回到主线程的队列
    /// </summary>
    public void Init(GameObject rootObj)
    {
        // After one completed run, later calls return here, so the component is added to rootObj
        // only once.
        if (hasComplete) return;

        ThirdSDK.inst.InitEvent(rootObj.AddComponent<ThirdEventMainThread>());
        RmtCfgDef.InitDefault();
        ThirdSDK.inst.SetRemoteConfig(RmtCfgDef.defaultCfg);
        //友盟, AppsFlyer 的 key(Resources/cfg/SdkCfg), 设置后 Init 才会启动它们
        JsonData sdkCfg = JsonMapper.ToObject((Resources.Load("cfg/SdkCfg") as TextAsset).text);
        ThirdSDK.inst.SetUMengConfig(sdkCfg["umengAppKey"].ToString(), sdkCfg["umengChannel"].ToString());
        ThirdSDK.inst.SetAppsFlyerConfig(sdkCfg["appsFlyerDevKey"].ToString(), sdkCfg["appsFlyerAppId"].ToString());
        ThirdSDK.inst.Init(rootObj);
        ThirdSDK.inst.FetchRemoteConfig();
        AnalysticsUtil.Init();
        NotificationManager.inst.Init();

        hasComplete = true;
        Message.Send(MsgType.LOBBY_THIRD_INIT_COMPLETE);
    }
}
