using System;

/// <summary>
/// 数据模型基类: 数据变化时通过 calleeEvent 通知
/// </summary>
public class ModelBase
{
    /// <summary>
    /// This is a single delegate, so assigning it replaces every listener. With no listener, events
    /// are dropped.
    /// </summary>
    public Action<Enum, object> calleeEvent;

    protected void SendEvent(Enum evt, object param = null)
    {
        if (calleeEvent != null)
        {
            calleeEvent(evt, param);
        }
    }
}
