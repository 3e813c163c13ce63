/*
 * Tracks per-day counters such as roulette plays, games joined, VIP free uses, auto-opened VIP
 * screens and sign-in. They live in one DailyData record stored as JSON under a single PlayerPrefs
 * key. Login must run before any On or Save method, because those methods use the cached record
 * without a null check; the read properties instead return defaults when it is absent. On login a
 * missing record is created fresh. Otherwise the stored day is compared with today, and if days
 * have passed the counters reset and LoginDay advances by that many days. Every change saves the
 * whole record at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyResetModel
{
    private static readonly DailyResetModel _inst = new DailyResetModel();

    DailyData _dataCache;

    private DailyResetModel()
    {
    }

    public static DailyResetModel inst { get { return _inst; } }

    public void Login()
    {
        DailyInitData();
        PreloadTracker.Log("DailyResetModel Login");
    }

    public int RoulettePlayCnt
    {
        get
        {
            // Each getter returns a fixed default (0, 1, -1, false or null) while no record is
            // loaded.
            return _dataCache == null ? 0 : _dataCache.RoulettePlayCnt;
        }
    }

    public int LoginDay
    {
        get
        {
            return _dataCache == null ? 1 : _dataCache.LoginDay;
        }
    }

    public int JoinGameCnt
    {
        get
        {
            return _dataCache == null ? 0 : _dataCache.JoinGameCnt;
        }
    }

    public int VIPFreeCnt
    {
        get
        {
            return _dataCache == null ? 0 : _dataCache.VipFreeCnt;
        }
    }

    public List<int> LstEditorRcmd
    {
        get
        {
            return _dataCache == null ? null : _dataCache.lstEditorRcmd;
        }
    }

    public int DailyFreePopCnt
    {
        get
        {
            return _dataCache == null ? 0 : _dataCache.AutoPopDailyFreeCnt;
        }
    }

    public int DailyFreePictureId
    {
        get
        {
            return _dataCache == null ? -1 : _dataCache.DailyFreePictureId;
        }
    }

    public void SaveDailyFreePictureId(int id)
    {
        // Saves immediately; the value lasts until the next day change resets it to -1.
        _dataCache.DailyFreePictureId = id;
        DailyData.Save(_dataCache);
    }

    public void OnRoulettePlayOnce()
    {
        _dataCache.RoulettePlayCnt += 1;
        DailyData.Save(_dataCache);
    }

    public void OnVipFreeUseOnce()
    {
        // Stops at zero; the count returns to 10 only when Reset runs.
        if (_dataCache.VipFreeCnt == 0)
        {
            return;
        }

        _dataCache.VipFreeCnt--;
        DailyData.Save(_dataCache);
    }

    public void SaveEditorRcmd(List<int> lst)
    {
        _dataCache.lstEditorRcmd = lst;
        DailyData.Save(_dataCache);
    }

    public void OnJoinGameOnce()
    {
        _dataCache.JoinGameCnt += 1;
        DailyData.Save(_dataCache);
    }

    public void OnDailyFreePopOnce()
    {
        _dataCache.AutoPopDailyFreeCnt += 1;
        DailyData.Save(_dataCache);
    }

    public void OnUnlockPicture()
    {
        _dataCache.unlockPictureCnt += 1;
        DailyData.Save(_dataCache);
    }

    public int UnlockPictureCnt {
        get
        {
            return _dataCache == null ? 0 : _dataCache.unlockPictureCnt;
        }
    }

    public void OnAutoOpenVip(bool isBack=false)
    {
        if (isBack)
        {
            _dataCache.AutoOpenVipAfterBackCnt += 1;
        }
        else
        {
            _dataCache.AutoOpenVipAfterFinishCnt += 1;
        }
        DailyData.Save(_dataCache);
    }

    public bool NotNeedAutoOpenVipOnBack
    {
        get
        {
            // Compares today's count with a limit from RmtCfg.inst, so the answer can change
            // whenever that limit changes.
            return _dataCache == null ? false : _dataCache.AutoOpenVipAfterBackCnt >= RmtCfg.inst.SubBackDailyTrapCnt;
        }
    }

    public bool NotNeedAutoOpenVipOnFinish
    {
        get
        {
            return _dataCache == null ? false : _dataCache.AutoOpenVipAfterFinishCnt >= RmtCfg.inst.SubFinishDailyTrapCnt;
        }
    }

    public bool HasSignIn
    {
        get
        {
            return _dataCache == null ? false : _dataCache.HasSign > 0;
        }
    }

    public void OnSignIn()
    {
        _dataCache.HasSign = 1;
        DailyData.Save(_dataCache);
    }

    public void OnVipOpenOnce()
    {
        _dataCache.VipOpenCnt += 1;
        DailyData.Save(_dataCache);
    }

    public int VipOpenCnt
    {
        get
        {
            return _dataCache == null ? 0 : _dataCache.VipOpenCnt;
        }
    }

    private void DailyInitData()
    {
        // A missing record gets an initial Reset so that LastLoginUtc is stamped and saved; it
        // starts with LoginDay 1.
        _dataCache = DailyData.FetchCache();
        if (_dataCache == null)
        {
            _dataCache = new DailyData();
            _dataCache.Reset();
            DailyData.Save(_dataCache);
        }
        else
        {
            CheckDayChange();
        }
    }

    private void CheckDayChange()
    {
        // Both dates are cut to midnight so only calendar days count: a last login Monday 23:00
        // and a check on Wednesday 01:00 give 2 days, so LoginDay goes from 1 to 3.
        DateTime lastDate = TimeUtils.FromEpochSeconds(_dataCache.LastLoginUtc);
        DateTime lastDayDate = new DateTime(lastDate.Year, lastDate.Month, lastDate.Day);
        TimeSpan span = DateTime.Today - lastDayDate;
        int days = span.Days;
        if (days > 0)
        {
            _dataCache.Reset(days);
            DailyData.Save(_dataCache);
        }
    }
}

[Serializable]
class DailyData
{
    /// <summary>
    /// Written only by Reset, so it holds the first login of the stored day rather than the latest
    /// one.
    /// </summary>
    public uint LastLoginUtc;
    /// <summary>
    /// Grows by elapsed calendar days, not by the number of logins.
    /// </summary>
    public int LoginDay = 1;
    public int RoulettePlayCnt;
    public int JoinGameCnt;
    public int VipFreeCnt = 10;
    public int AutoOpenVipAfterBackCnt;
    public int AutoOpenVipAfterFinishCnt;
    public List<int> lstEditorRcmd;
    public int DailyFreePictureId = -1;
    public int unlockPictureCnt = 0;
    public int AutoPopDailyFreeCnt = 0;
    public int HasSign = 0;
    public int VipOpenCnt = 0;

    public static void Save(DailyData data)
    {
        string json =JsonUtility.ToJson(data);
        PlayerPrefs.SetString("daily_reset", json);
    }

    public static DailyData FetchCache()
    {
        // An empty string means nothing has been saved yet.
        string json = PlayerPrefs.GetString("daily_reset", string.Empty);
        if(json == string.Empty)
        {
            return null;
        }

        return JsonUtility.FromJson<DailyData>(json);
    }

    public void Reset(int deltaDays = 0)
    {
        // With the default of 0, LoginDay stays the same.
        LoginDay += deltaDays;
        LastLoginUtc = TimeUtils.UtcSecond;
        RoulettePlayCnt = 0;
        JoinGameCnt = 0;
        VipFreeCnt = 10;
        AutoOpenVipAfterBackCnt = 0;
        AutoOpenVipAfterFinishCnt = 0;
        unlockPictureCnt = 0;
        AutoPopDailyFreeCnt = 0;
        DailyFreePictureId = -1;
        VipOpenCnt = 0;
        HasSign = 0;
        // The list is emptied in place rather than replaced, and a null list stays null.
        if(lstEditorRcmd != null)
        {
            lstEditorRcmd.Clear();
        }
    }
}
