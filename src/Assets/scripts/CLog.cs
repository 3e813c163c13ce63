/*
 * Forwards messages to Unity's Debug.Log unless the static FireLog switch is off.
 */
using UnityEngine;

public class CLog 
{
    public static bool FireLog = true;

    public static void Log ( string msg )
    {
        if ( FireLog )
        {
            Debug.Log( msg );
        }
    }
}
