/*
 * Watches frame time and lowers Application.targetFrameRate from MaxFPS to 45 when frames keep
 * falling short. LateUpdate counts frames below MaxFPS - 1. Reaching 50 such frames within a
 * 15-second real-time window switches to the lower rate. A TimeManager callback after 60 then
 * raises the rate again, for up to ten switches. Awake stores the instance for static access.
 */
using UnityEngine;

public class AutoFPS : MonoBehaviour
{
    public int MaxFPS = 60;

    private const int CMPT_FPS = 45;
    private const int CHECK_CNT = 50;
    private const float CHECK_IVT = 15;

    private static AutoFPS _inst;
    public static AutoFPS inst { get { return _inst; } }

    private int _failCnt;
    private float _lastCheckTime;

    private bool _beCmpt;

    private int _autoCmptCnt;

    public void TryHighFPS ( )
    {
        _beCmpt = false;
        Application.targetFrameRate = MaxFPS;
    }

    public void Turn2Cmpt ( )
    {
        // Removes any pending return to the high rate first, so the callback is not registered
        // twice.
        TimeManager.Remove( OnAutoHigh );
        Application.targetFrameRate = CMPT_FPS;
        _beCmpt = true;
        _failCnt = 0;
    }

    void Awake ( )
    {
        _inst = this;

    }

    void LateUpdate ( )
    {
        if ( _beCmpt ) return;

        // With MaxFPS 60, a 20 ms frame gives 50 fps, which is below 59, so it counts.
        if ( 1f / Time.unscaledDeltaTime < MaxFPS - 1 )
        {
            _failCnt++;
        }

        if ( _failCnt >= CHECK_CNT || Time.realtimeSinceStartup - _lastCheckTime >= CHECK_IVT )
        {
            _lastCheckTime = Time.realtimeSinceStartup;
            if ( _failCnt >= CHECK_CNT )
            {
                Turn2Cmpt();
                // Post-increment means the first ten switches schedule a return to MaxFPS. Later
                // switches stay at 45 until TryHighFPS is called.
                if ( _autoCmptCnt++ < 10 )
                {
                    TimeManager.Add( 60 , OnAutoHigh );
                }
            }
            _failCnt = 0;
        }
    }

    private void OnAutoHigh ( )
    {
        TimeManager.Remove( OnAutoHigh );
        TryHighFPS();
    }
}
