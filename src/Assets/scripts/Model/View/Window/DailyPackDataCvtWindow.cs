/*
 * Converts daily pack ids saved in PlayerPrefs under "my_daily" into coins, at 10 coins per id.
 * OnInit reads the comma-separated list, works out the amount and shows it. Delete removes the key
 * and, when the amount is positive, flies the coins in on the OLD_DAILY channel and sends
 * LOBBY_DAILY_CVT_UPDATE before closing. Close alone leaves the key in place.
 */
using System.Collections.Generic;
using UI.Lobby;
using UnityEngine;

public class DailyPackDataCvtWindow : WindowExtend
{
    UIDailyPackCvtFrame _frmDataCvt;
    List<int> _lstDailyPackages;
    int _coinCnt;
    public DailyPackDataCvtWindow()
    {
        useModal = true;
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _frmDataCvt = this.contentPane as UIDailyPackCvtFrame;

        InitDailyPack();

        InitControl();
    }

    void InitControl()
    {
        _frmDataCvt.btnClose.onClick.Add(OnCloseClick);
        _frmDataCvt.btnDelete.onClick.Add(OnDeleteClick);
    }

    void InitDailyPack()
    {
        string dailyStr = PlayerPrefs.GetString("my_daily", string.Empty);
        if (!string.IsNullOrEmpty(dailyStr))
        {
            // For example, "3,7,12" becomes [3, 7, 12], which gives 30 coins. A non-numeric entry
            // makes int.Parse throw.
            _lstDailyPackages = new List<int>(System.Linq.Enumerable.Select(dailyStr.Split(','), int.Parse));
        }

        // The list stays null when the key is missing or empty, which gives 0 coins.
        if (_lstDailyPackages == null)
        {
            _coinCnt = 0;
        }
        else
        {
            _coinCnt = _lstDailyPackages.Count * 10;
        }

        _frmDataCvt.lblCoinCnt.text = "+" + _coinCnt;
    }

    

    void OnDeleteClick(FairyGUI.EventContext context)
    {
        // The key is deleted even when there are no coins to grant.
        PlayerPrefs.DeleteKey("my_daily");

        if (_coinCnt > 0)
        {
            GameUtil.CoinDirectFlyIn(COIN_IN.OLD_DAILY, _coinCnt, false);
            Message.Send(MsgType.LOBBY_DAILY_CVT_UPDATE);
        }
        

        Close();
    }

    void OnCloseClick(FairyGUI.EventContext context)
    {
        Close();
    }

    public override void Close()
    {
        base.Close();
    }
}
