/*
 * Parses a comma-separated string of piece indexes, set in the Inspector, into an int array at
 * Awake.
 */
using UnityEngine;

public class AnimaCfg : MonoBehaviour
{

    [SerializeField]
    public bool hasInternalState;

    [SerializeField]
    public string strPieceIdxs;

    public int[] arrPieceIdx { get; private set; }

    public bool runtimed { get; internal set; }

    void Awake ( )
    {
        // A null or empty string leaves arrPieceIdx null.
        if ( strPieceIdxs == null || strPieceIdxs == string.Empty )
        {
            return;
        }
        // int.Parse throws on any non-numeric part, for example the empty entry in "3,7,".
        arrPieceIdx = System.Array.ConvertAll( strPieceIdxs.Split( ',' ) , int.Parse );
    }
}
