/*
 * Parses a JSON document's "data" array into a static dictionary of PictureTransTemplate rows
 * keyed by nId, and serves lookups from it. GetData finds nothing until Init has run.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
/// <summary>
/// 提供访问模板 数据
/// </summary>
public class PictureTransTemplateData
{
    /********** static **********/
    /// Data
    public static Dictionary<uint, PictureTransTemplate> Data = new Dictionary<uint, PictureTransTemplate>();

    /********** function **********/
    /// 初始化 模板数据
    public static void Init(string json)
    {
        // Clearing first lets Init run again without Add throwing on keys left from a previous
        // load.
        Data.Clear();
        JsonData data = JsonMapper.ToObject(json)["data"];
        foreach (var item in data)
        {
            PictureTransTemplate t = new PictureTransTemplate();
            // When nId does not parse, TryParse leaves 0. Two such rows would therefore both use
            // key 0.
            uint.TryParse(item["nId"].ToString(), out t.nId);
            t.szName = item["szName"].ToString();
            t.szDesc = item["szDesc"].ToString();

            // Add throws ArgumentException on a duplicate nId, which ends the loop partway
            // through.
            Data.Add(t.nId, t);
        }
    }

    /// 获取 模板数据
    public static PictureTransTemplate GetData(uint nId, object obj = null)
    {
        if (!Data.ContainsKey(nId))
        {
            // obj is used only to name the caller's type in the log, so passing null makes a
            // missing key return null silently.
            if (obj != null)
            {
                Debug.LogError(string.Format("PictureTransTemplate is null, @key = {0}, @class = {1}", nId, obj.GetType()));
            }
            return null;
        }

        return Data[nId];
    }
}
