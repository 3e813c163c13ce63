/*
 * Nested delegate types used as callback signatures across the game. IAsyncProcesser.StartProcess,
 * for one, takes a calleeBool2Void, so its callback gets a bool and returns nothing.
 */
using UnityEngine;

/// <summary>
/// 通用回调定义, 命名: callee + 参数 + 2 + 返回
/// </summary>
public class DelegateDef
{
    public delegate void calleeVoid();
    public delegate void calleeBool2Void(bool value);
    public delegate int calleeInt();
    public delegate bool calleeInt2Bool(int value);
    public delegate int calleeInt2Int(int value);
    public delegate string calleeInt2Str(int value);
    public delegate void calleeInt2Void(int value);
    public delegate void calleeIntStr2Void(int value, string str);
    public delegate void calleeStr2Void(string str);
    public delegate void calleeTex2Void(Texture2D tex);
    public delegate void calleeAB2Void(AssetBundle ab);
}
