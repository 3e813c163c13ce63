/*
 * Lock and continue-record checks for pictures, based on indexes and PlayerPrefs.
 */
using UnityEngine;
using UI.Lobby;

public class RecordUtil {

    public RecordUtil() {

    }

    /// <summary>
    /// Only picture index 0 is locked; style and set are ignored.
    /// </summary>
    public static bool IsLocked(int idxStyle, int idxSet, int idxPicture) {
        if (idxPicture == 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only set index 0 counts as passed.
    /// </summary>
    public static bool IsLastSetPass(int idxStyle, int idxSet) {
        if (idxSet == 0) {
            return true;
        }
        return false;
    }

    public static bool HasContinueRecord(int pictureId, PIECE_CNT piece, bool lockOrent) {
        // The bool formats as "True" or "False", e.g. picture 12 locked gives
        // "Replay_12_<piece>_True".
        string key = string.Format("Replay_{0}_{1}_{2}", pictureId, piece, lockOrent);
        return PlayerPrefs.HasKey(key);
    }

}
