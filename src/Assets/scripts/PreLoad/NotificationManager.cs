/*
 * Singleton bridge between the game and the third-party notification SDK. Init registers the click
 * listener once and starts the SDK. A notification click sets FromClick and may store a picture id
 * in GlobalDef. OnJoinMain later uses that state to report app start and open a picture.
 * PresetNotify schedules up to three install-based reminders unless the player is subscribed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ThirdSdk;
using UnityEngine;

public class NotificationManager {
    private static readonly NotificationManager _inst;

    private NotificationManager() {
    }

    private bool hasInit;

    static NotificationManager() { _inst = new NotificationManager(); }

    public static NotificationManager inst { get { return _inst; } }

    public bool FromClick { get; private set; }

    /// <summary>
    /// Guarded so repeated calls neither add a second click listener nor reinitialise the SDK.
    /// </summary>
    public void Init() {
        if (hasInit) {
            return;
        }
        hasInit = true;
        InitControl();
        ThirdSDK.inst.SetNotificationInitParams(false, true);
        ThirdSDK.inst.InitSdk(THIRD_SDK_TYPE.TST_UTNOTIFICATIONS, null);
    }

    public void PresetNotify() {
        if (StoreModel.inst.subscribed) {
            return;
        }
        ResetScheduleDailyFree();
    }

    /// <summary>
    /// A click-launched start is reported with the stored picture id; the picture view opens only
    /// when the player already owns pictures.
    /// </summary>
    public void OnJoinMain() {
        if (!FromClick) {
            AnalysticsUtil.OnAppStart(false, 0);
            return;
        }
        AnalysticsUtil.OnAppStart(true, GlobalDef.Picture4NtfyClick);
        if (!GameDataUtil.HasPicturesInMine) {
            return;
        }
        GameUtil.OpenGuessLikePicture(true);

    }

    private void InitControl() {
        ThirdSDK.inst.AddListener(THIRD_EVENT_TYPE.TET_NOTIFICATIONS_CLICK, OnNotificationClick);
    }

    /// <summary>
    /// Data must be a UTNotifyData; anything else is logged and ignored. int.Parse throws if
    /// "picture_id" is not a whole number.
    /// </summary>
    private void OnNotificationClick(object obj) {
        UTNotifyData notifyData = obj as UTNotifyData;
        if (notifyData == null) {
            CLog.Log("OnNotificationClick Fire No Data");
            return;
        }
        FromClick = true;
        CLog.Log("OnNotificationClick Fire " + notifyData.Id);
        if (notifyData.Data != null && notifyData.Data.ContainsKey("picture_id")) {
            GlobalDef.Picture4NtfyClick = int.Parse(notifyData.Data["picture_id"]);
            CLog.Log("OnNotificationClick Fire With Content " + GlobalDef.Picture4NtfyClick);
        }
    }

    /// <summary>
    /// Schedules reminders at 13:30 on install day 5, 3 and 1, skipping days already reached.
    /// Trace: on install day, deltaDate is 0, so ids 4, 3 and 2 are scheduled; on day 2 only ids 4
    /// and 3; on day 4 only id 4; from day 5 on nothing.
    /// </summary>
    private void ResetScheduleDailyFree() {
        DateTime installDate = GameModel.inst.InstallDate;
        // Subtracting the .Date parts counts calendar days, so 23:59 to 00:01 the next day is
        // already 1.
        TimeSpan deltaDate = DateTime.Now.Date - installDate.Date;
        if (deltaDate.Days >= 5) {
            return;
        }
        CLog.Log("installDate is " + installDate.ToString("MM/dd/yy HH:mm:ss"));
        CLog.Log("TimeSpan deltaDate " + deltaDate.Days);
        int pictureId = MyCareerModel.inst.FetchOneLikeNotAchieve();
        PictureInfo pi = null;
        if (pictureId != -1) {
            pi = GameModel.inst.FetchPictureInfo(pictureId);
        }
        Dictionary<string, string> extInfo = new Dictionary<string, string>();
        // A pictureId of -1 still goes into the payload, and no image is attached.
        extInfo.Add("picture_id", pictureId.ToString());
        if (pi != null) {
            string pathIcon = Path.Combine(GamePath.IMG_RES_ROOT_URL, pi.icon);
            if (File.Exists(pathIcon)) {
                pathIcon = Path.Combine(GamePath.IMG_RES_ROOT_URL, pi.icon);
            }
            if (!string.IsNullOrEmpty(pathIcon)) {
                extInfo.Add("image_url", pathIcon);
            }
        }
        float timeFire = 13.5f;
        string curContent = string.Format(GameText.NOTIFY_0, "🎉");
        DateTime datetimeFire = installDate.Date.AddDays(5).AddHours(timeFire);
        ThirdSDK.inst.ScheduleNotification(4, datetimeFire, Application.productName, curContent, extInfo);
        CLog.Log("ScheduleDailyFree Fire On INSTALL_6" + datetimeFire.ToString("MM/dd/yy HH:mm:ss"));
        if (deltaDate.Days < 3) {
            datetimeFire = installDate.Date.AddDays(3).AddHours(timeFire);
            ThirdSDK.inst.ScheduleNotification(3, datetimeFire, Application.productName, curContent, extInfo);
            CLog.Log("ScheduleDailyFree Fire On INSTALL_4" + datetimeFire.ToString("MM/dd/yy HH:mm:ss"));
        }
        if (deltaDate.Days < 1) {
            datetimeFire = installDate.Date.AddDays(1).AddHours(timeFire);
            ThirdSDK.inst.ScheduleNotification(2, datetimeFire, Application.productName, curContent, extInfo);
            CLog.Log("ScheduleDailyFree Fire On INSTALL_2" + datetimeFire.ToString("MM/dd/yy HH:mm:ss"));
        }

    }
}
