/*
 * Picks one unowned daily-free picture per day, then pops the daily free window for it once
 * several gates pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyFreeUtil {
    static private GameDlgtDef.calleeAsyncCacheDailyTheme calleeDailyTheme;
    static private float _lastOpenTime = 0;

    public static void UpdatePicture4Today() {
        int decideId = DailyResetModel.inst.DailyFreePictureId;

        // -1 means today's picture has not been chosen yet; once chosen, it is kept.
        if( decideId != -1 )
            return;
        var m = GameModel.inst;
        var arrSource = m.arrDailyFreeId;
        var lstCanLock = new List<int>();
        if( null == arrSource ) return;

        foreach( var id in arrSource ) {
            if( m._dictMyPictures.ContainsKey(id) ) {
                continue;
            }
            lstCanLock.Add(id);
        }
        // If every candidate is already owned, nothing is saved and the id stays -1.
        if( lstCanLock.Count > 0 ) {
            DailyResetModel.inst.SaveDailyFreePictureId(lstCanLock[UnityEngine.Random.Range(0, lstCanLock.Count)]);
        }
    }

    public static void TryPopDailyFree() {
        if( !NetworkUtil.IsNetworkAvaiable(true) ) return;

        if( DailyResetModel.inst.DailyFreePopCnt >= 3 ) return;

        // Allows at most 3 pops per day, at least 300 seconds apart within this session; zero
        // means the window has not opened since start.
        if( _lastOpenTime != 0 && ( Time.realtimeSinceStartup - _lastOpenTime ) < 5 * 60 ) return;

        int decideId = DailyResetModel.inst.DailyFreePictureId;
        if( -1 == decideId ) return;
        if( GameDataUtil.HasAchievePicture(decideId) ) return;

        if( !UIStacker.CanWinOpen(WindowId.DAILY_FREE) ) return;

        // When the video ad isn't ready, a load is requested and the pop waits for a later call.
        if( !ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_DAILY) ) {
            ADTrader.inst.Load(AdSceneName.SCN_VIDEO_DAILY);
            return;
        }

        var infoPicture = GameModel.inst.FetchPictureInfo(decideId);
        // Missing picture info is fetched asynchronously without showing anything; a later call
        // can then open the window.
        if( null == infoPicture ) {
            // download pictureInfo
            AsyncGameDataUtil.AsyncCachePictureInfo(decideId, delegate (bool cached) {
            });
        } else {
            WindowManager.Open(WindowId.DAILY_FREE, infoPicture);
            _lastOpenTime = Time.realtimeSinceStartup;
            DailyResetModel.inst.OnDailyFreePopOnce();
        }
    }
}
