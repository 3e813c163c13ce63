/*
 * Serializable ad config parsed with Unity's JsonUtility. It lists units by key with a channel and
 * type, and names scenes by the unit keys they use in order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ad
{
    /// <summary>
    /// 广告配置(Resources/cfg/AdCfg 或远程配置 Ad_Cfg_V1)
    /// </summary>
    [Serializable]
    public class AdCfg
    {
        public string admobApp;
        public string unityApp;
        public List<AdUnitRawData> units;
        public List<AdSceneRawData> scenes;

        public static AdCfg Parse(string json)
        {
            // JsonUtility matches fields by name, and the enum fields are read from their numeric
            // values.
            return JsonUtility.FromJson<AdCfg>(json);
        }
    }

    [Serializable]
    public class AdUnitRawData
    {
        public string key;
        public AD_CHANNEL adChannel;
        public AD_TYPE adType;
    }

    /// <summary>
    /// 广告场景: 按顺序使用的广告单元 key
    /// </summary>
    [Serializable]
    public class AdSceneRawData
    {
        public string name;
        public List<string> units;
    }
}
