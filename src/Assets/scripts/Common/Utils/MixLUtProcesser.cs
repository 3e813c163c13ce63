/*
 * Remaps a caller-supplied color array in place through a LUT texture, spreading the work over
 * frames with a coroutine run on Core.inst. Call Init first to store the array, texture and end
 * callback, then StartProcess to start the run. MixedColors returns that same array, and Dispose
 * stops a run that has not finished.
 */
using System.Collections;
using UnityEngine;

public class MixLUtProcesser : IAsyncProcesser
{
    private Color[] _colorRaw;
    private Texture2D _texLUt;
    private DelegateDef.calleeBool2Void _calleeEnd;
    private Coroutine _curCor;

    public MixLUtProcesser()
    {

    }

    public void Dispose()
    {
        _texLUt = null;
        _colorRaw = null;
        if(_curCor != null)
            Core.inst.StopCoroutine(_curCor);
    }

    public void Init(Color[] arrColor, Texture2D texLUt, DelegateDef.calleeBool2Void calleeEnd)
    {
        // Removing before adding means a delegate passed again is subscribed once, not twice.
        _calleeEnd -= calleeEnd;
        _calleeEnd += calleeEnd;
        _texLUt = texLUt;
        _colorRaw = arrColor;
    }

    public void StartProcess(DelegateDef.calleeBool2Void calleeComplete)
    {
        _calleeEnd -= calleeComplete;
        _calleeEnd += calleeComplete;
        _curCor = Core.inst.StartCoroutine(ProcessMix());
    }

    public Color[] MixedColors { get { return _colorRaw; } }

    private IEnumerator ProcessMix()
    {
        float dur = 0.0f;
        for (int i = 0; i < _colorRaw.Length; ++i)
        {
            float begin = Time.realtimeSinceStartup;
            _colorRaw[i] = LUtFilter.LUtColorMix(_colorRaw[i], _texLUt, 1);
            dur += Time.realtimeSinceStartup - begin;
            // This is roughly one 60 fps frame of work: once the mix time adds up past 16 ms, the
            // loop yields and resumes on the next frame.
            if(dur > 0.016f)
            {
                dur = 0.0f;
                yield return null;
            }
        }
        if (_calleeEnd != null)
        {
            _calleeEnd(true);
            // Clearing the callbacks after the call makes each one fire only once per run.
            _calleeEnd = null;
        }
    }
}
