/*
 * Maps ad scenes from the config to ordered lists of ad units, then loads, checks and shows ads by
 * scene. Init must run first: it starts both ad SDKs, builds one unit per config entry, and groups
 * the units into scenes by key. Each later call looks up the scene by the enum's ToString, so
 * scene names in the config must match AdSceneName member names exactly. Show and ShowNative take
 * the first usable unit in scene order. When a scene has nothing ready, they start a reload and
 * hand the caller false or null.
 */
using System;
using System.Collections.Generic;
using Ad;

/// <summary>
/// 广告场景调度: 场景 -> 按顺序的广告单元, 加载/查询/展示
/// </summary>
public class ADTrader
{
    private static readonly ADTrader _inst = new ADTrader();

    public static ADTrader inst { get { return _inst; } }

    private readonly List<ADUnitBase> _lstUnit = new List<ADUnitBase>();
    private readonly Dictionary<string, List<ADUnitBase>> _dictScene = new Dictionary<string, List<ADUnitBase>>();

    internal void Init(AdCfg cfg)
    {
        GgoAdBroker.InitMob(cfg.admobApp);
        UnityAdBroker.InitMob(cfg);

        var dictUnit = new Dictionary<string, ADUnitBase>();
        // A unit whose factory returns null is skipped, so its key is never found. With a
        // duplicate key, the later unit wins in dictUnit, but both units stay in _lstUnit.
        foreach (var info in cfg.units)
        {
            var unit = info.adChannel == AD_CHANNEL.UNITYADS ? UnityAdBroker.GenUnit(info) : GgoAdBroker.GenUnit(info);
            if (unit == null) continue;
            dictUnit[info.key] = unit;
            _lstUnit.Add(unit);
        }
        foreach (var scene in cfg.scenes)
        {
            var lst = new List<ADUnitBase>();
            foreach (var key in scene.units)
            {
                ADUnitBase unit;
                // Keys with no built unit are dropped silently, so a scene can end up with an
                // empty list.
                if (dictUnit.TryGetValue(key, out unit)) lst.Add(unit);
            }
            _dictScene[scene.name] = lst;
        }
        //各场景的单元先加载一次; banner 加载即展示, 由游戏内自己加载
        foreach (var unit in _lstUnit)
        {
            if (!(unit is IBanner)) unit.LoadAd();
        }
    }

    public void Load(AdSceneName scene)
    {
        List<ADUnitBase> lst;
        if (!_dictScene.TryGetValue(scene.ToString(), out lst)) return;
        foreach (var unit in lst)
        {
            // Units already loaded or on screen are left alone; units in NONE, LOADING or CLOSED
            // state get LoadAd called.
            if (unit.isAvaiable || unit.isShowing) continue;
            unit.LoadAd();
        }
    }

    public bool IsAvaiable(AdSceneName scene)
    {
        return FetchAvaiable(scene.ToString()) != null;
    }

    /// <summary>
    /// 展示场景的广告, 关闭时回调是否可以发奖励; 没有可用的广告时立即回调 false
    /// </summary>
    public void Show(AdSceneName scene, ADExternalHandleDef.calleeBool2Void calleeClose)
    {
        var unit = FetchAvaiable(scene.ToString());
        // When nothing is ready, a load is started for the next attempt and the caller is told
        // false at once, so its close handler still runs.
        if (unit == null)
        {
            Load(scene);
            if (calleeClose != null) calleeClose(false);
            return;
        }
        unit.Show(calleeClose);
    }

    /// <summary>
    /// 取出一个原生广告交给界面展示, 没有时给 null
    /// </summary>
    public void ShowNative(AdSceneName scene, Action<INativeWrapper> calleeShow)
    {
        var unit = FetchAvaiable(scene.ToString()) as INativeUnit;
        var wrapper = unit == null ? null : unit.PopAsWrapper();
        // The caller is still invoked with null, so the UI must handle the no-ad case.
        if (wrapper == null) Load(scene);
        if (calleeShow != null) calleeShow(wrapper);
    }

    internal void CloseAllBanner()
    {
        foreach (var unit in _lstUnit)
        {
            var banner = unit as IBanner;
            if (banner != null) banner.CloseOnShow();
        }
    }

    /// <summary>
    /// Returns the first unit in scene order that is loaded and not occupied. For example, with
    /// scene units [A, B], A still LOADING and B LOADED, this returns B.
    /// </summary>
    private ADUnitBase FetchAvaiable(string scene)
    {
        List<ADUnitBase> lst;
        if (!_dictScene.TryGetValue(scene, out lst)) return null;
        foreach (var unit in lst)
        {
            if (unit.isAvaiable && !unit.occupied) return unit;
        }
        return null;
    }
}
