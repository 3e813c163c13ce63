/*
 * Log ignores its argument, so tracking calls record nothing.
 */
using UnityEngine;
using UI;

public class PreloadTracker {
    private static float _lastSec;
    public PreloadTracker() {

    }

    public static void Log(string tips) {
    }
}
