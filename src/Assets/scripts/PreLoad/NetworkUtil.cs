/*
 * Reports whether the device has any internet reachability, with an optional confirm tip when it
 * has none.
 */
using UnityEngine;

public class NetworkUtil {

	public NetworkUtil () {
		
	}

    /// <summary>
    /// A snapshot that only changes when UpdateCache is called.
    /// </summary>
    public static bool IsAvaiableCache { get; private set; }

    /// <summary>
    /// Any reachability other than NotReachable counts as available; it does not test an actual
    /// connection.
    /// </summary>
    public static bool IsNetworkAvaiable(bool tipsOnFail = true) {
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            return true;
        }
        if (tipsOnFail) {
            WinTool.ShowConfirm(GameText.TIPS_22);
        }
        return false;
    }

    public static void UpdateCache() {
        IsAvaiableCache = Application.internetReachability != NetworkReachability.NotReachable;
    }

}
