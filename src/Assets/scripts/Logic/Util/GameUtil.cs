/*
 * Lobby flow helpers built on WindowManager and the models. They open picture lists for virtual
 * packs, add coins or open the fly-in window, and decide whether the VIP or rate window auto-pops.
 * They also handle the return from a game once, resume a join after its picture has downloaded,
 * and open the photo editor from camera, gallery or share. Several methods set
 * GameSltInfo.CurSltThemeInfo and CurSltPackId before opening a window.
 */
using System.Collections.Generic;
using System.IO;
using NativeMedia;
using UnityEngine;

/// <summary>
/// 大厅流程: 金币飞入, 自动弹窗(VIP/评分), "我的拼图"入口, 自定义照片
/// </summary>
public static class GameUtil {
    //完成几张图后弹评分
    private const int RATE_POP_COMPLETE_CNT = 3;
    //两次弹VIP的最小间隔(秒)
    private const float AUTO_POP_VIP_IVT = 5 * 60;

    /// <summary>
    /// 游戏返回大厅后的处理是否做过(启动时没有要处理的)
    /// </summary>
    public static bool isGameBack2MainProcessed = true;

    /// <summary>
    /// 金币飞入(窗口延时加到 GameModel), 飞入窗口还在时直接加
    /// </summary>
    public static void CoinDirectFlyIn(COIN_IN ch, int cnt, bool tipsUnlock = false) {
        AnalysticsUtil.CollectCoinIn(cnt, ch);
        // While the fly-in window is open or still loading, coins are added directly rather than
        // opening it again.
        if( WindowManager.IsOpened(WindowId.COIN_FLY_IN) || WindowManager.IsOpening(WindowId.COIN_FLY_IN) ) {
            GameModel.inst.AddCoin(cnt);
            if( tipsUnlock ) Message.Send(MsgType.LOBBY_UNLOCK_COIN_FLY_IN);
            return;
        }
        WindowManager.Open(WindowId.COIN_FLY_IN, cnt, tipsUnlock);
    }

    /// <summary>
    /// 手机上非VIP且有广告的玩家, 140块及以上要看视频才能开始
    /// </summary>
    public static bool NeedAd4Start() {
        // isNoAd already covers subscribers, so the subscribed check only adds the phone-only
        // condition.
        return !GlobalDef.isPad && !StoreModel.inst.subscribed && !IAPCenter.inst.isNoAd;
    }

    /// <summary>
    /// 猜你喜欢(通知点进来的时候默认选中通知的图)
    /// </summary>
    public static void OpenGuessLikePicture(bool fromNtfy) {
        GameSltInfo.CurSltThemeInfo = null;
        GameSltInfo.CurSltPackId = VirtualPackId.LIKE_PACK;
        // Takes a copy of the like list before OnLikeViewed is called.
        var lst = new List<int>(MyCareerModel.inst.FetchLikePictures());
        MyCareerModel.inst.OnLikeViewed();
        Message.Send(MsgType.LOBBY_LIKE_INFO_VIEWED);
        // With no notification the selected id is -1.
        WindowManager.Open(WindowId.PICTURE_OP, lst, fromNtfy ? GlobalDef.Picture4NtfyClick : -1, GameText.TIPS_49);
    }

    public static void OpenMyCollectPictureWall() {
        GameSltInfo.CurSltThemeInfo = null;
        GameSltInfo.CurSltPackId = VirtualPackId.CLT_PACK;
        WindowManager.Open(WindowId.PICTURE_WALL, MINE_THEME_ITEM.CLT);
    }

    /// <summary>
    /// 我的照片: 拍摄, 相册, 之后是自己做的图(新的在前)
    /// </summary>
    public static void OpenMyCustomPictures() {
        GameSltInfo.CurSltThemeInfo = null;
        GameSltInfo.CurSltPackId = VirtualPackId.CUSTOM_PACK;
        var lstMine = GameModel.inst.FetchMyCustomPictureList();
        // Camera and gallery entries come first; the initial selection is the first custom
        // picture, or -1 if there are none.
        var lst = new List<int>() { VirtualPictureId.PICTURE_CAMERA, VirtualPictureId.PICTURE_GALLERY };
        lst.AddRange(lstMine);
        WindowManager.Open(WindowId.PICTURE_OP, lst, lstMine.Count > 0 ? lstMine[0] : -1, GameText.TIPS_66);
    }

    /// <summary>
    /// 自动弹VIP: 非VIP, 完成过图, 启动时每天一次, 与上次弹出间隔足够
    /// </summary>
    public static bool TryAutoPopVip(SUB_OP_TYPE from) {
        if( StoreModel.inst.subscribed ) return false;
        if( !RecordModel.inst.HasPassedData ) return false;
        // At app start the VIP window pops only if it has not opened yet today.
        if( from == SUB_OP_TYPE.APP_START && DailyResetModel.inst.VipOpenCnt > 0 ) return false;
        // Interval uses Time.time: last pop at 100s and now 350s gives 250 < 300, so it does not
        // pop.
        if( GlobalDef.LastAutoPopVipSec > 0 && Time.time - GlobalDef.LastAutoPopVipSec < AUTO_POP_VIP_IVT ) return false;
        if( !UIStacker.CanWinOpen(WindowId.SUBSCRIPTION) ) return false;

        WindowManager.Open(WindowId.SUBSCRIPTION, from);
        return true;
    }

    /// <summary>
    /// 评分: 没评过, 完成的图够数
    /// </summary>
    public static bool Try2PopRate() {
        // The "isScored" pref at 1 means the player already rated.
        if( PlayerPrefs.GetInt("isScored", 0) == 1 ) return false;
        if( MyCareerModel.inst.CompletCnt < RATE_POP_COMPLETE_CNT ) return false;
        if( !UIStacker.CanWinOpen(WindowId.RATE_US) ) return false;

        WindowManager.Open(WindowId.RATE_US);
        return true;
    }

    /// <summary>
    /// 从游戏回到主界面(只处理一次): 完成或中途退出各有每日自动弹VIP的次数
    /// </summary>
    public static void OnGameBack2Main() {
        if( isGameBack2MainProcessed ) return;
        // The flag is set before any pop, so a second call does nothing until the flag is cleared
        // again.
        isGameBack2MainProcessed = true;

        bool finished = GameBackDefSltInfo.FromSettle;
        var daily = DailyResetModel.inst;
        // A finished game and an early exit each check their own daily limit.
        if( finished ? daily.NotNeedAutoOpenVipOnFinish : daily.NotNeedAutoOpenVipOnBack ) return;
        // The daily count is recorded only when the window actually opened; the argument is true
        // for an early exit.
        if( TryAutoPopVip(SUB_OP_TYPE.NONE) ) daily.OnAutoOpenVip(!finished);
    }

    /// <summary>
    /// 未下载好的图下载完后接着进入
    /// </summary>
    public static void TryJoinAfterCached(string file) {
        if( !GameSltInfo.IsTry2JoinNoCached ) return;
        var info = GameSltInfo.LastInfoTry2JoinButNoCached;
        // Only resumes when the downloaded file is the one the player tried to join.
        if( null == info || info.file != file ) return;

        // The flag is cleared first so a later download does not start the join again.
        GameSltInfo.IsTry2JoinNoCached = false;
        // No not-cached callback is passed, since the file has just been cached.
        LobbyUtil.JoinPicture(info, null, GameSltInfo.IsJoinFromDaily);
    }

    #region 自定义照片
    public static void TakePicture4EditorFromCamera() {
        AdLabor.MayCauseGameBack();
        OpenEditor(PhotoDevice.TakePicture(), VirtualPictureId.PICTURE_CAMERA);
    }

    public static void SltPicture4EditorFromGallery() {
        AdLabor.MayCauseGameBack();
        OpenEditor(PhotoDevice.PickFromGallery(), VirtualPictureId.PICTURE_GALLERY);
    }

    /// <summary>
    /// 别的应用分享给自己的照片
    /// </summary>
    public static void Try2OpenEditorFromShare() {
        OpenEditor(PhotoDevice.TakeShared(), VirtualPictureId.PICTURE_URI);
    }

    /// <summary>
    /// 分享的照片做成拼图后, 打开我的照片
    /// </summary>
    public static void OnSharePictureMaked() {
        OpenMyCustomPictures();
    }

    private static void OpenEditor(string path, int from) {
        // An empty path opens nothing.
        if( string.IsNullOrEmpty(path) ) return;
        // ReadAllBytes throws if the path does not exist; bytes that are not an image give a null
        // texture, and nothing opens.
        var tex = JigsawAssetUtil.GenTex(File.ReadAllBytes(path));
        if( null == tex ) return;
        WindowManager.Open(WindowId.TAILOR_PICTURE, tex, from);
    }
    #endregion
}
