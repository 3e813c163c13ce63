/// <summary>
/// AsyncProcessWindow 等待的异步处理, 完成时回调是否成功
/// </summary>
public interface IAsyncProcesser
{
    void StartProcess(DelegateDef.calleeBool2Void calleeComplete);
}
