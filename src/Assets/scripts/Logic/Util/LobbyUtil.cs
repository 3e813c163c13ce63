/*
 * Switches the lobby state and broadcasts it, sends messages asking the lobby to show a theme,
 * pack, mine section or more, and sets the analytics screen name. ShowTheme and ShowPack store the
 * selection in GameSltInfo before sending, so listeners can read it. JoinPicture opens the split
 * window once the picture is cached and its play image is generated.
 */
using System.IO;
using ThirdSdk;
using UI.Lobby;

/// <summary>
/// 大厅(UIMainFrame)的状态切换, 展示的内容, 统计的界面名
/// </summary>
public static class LobbyUtil {
    /// <summary>
    /// Last state passed to SwitchLobbyState; OnLobbyStateChanged reads it.
    /// </summary>
    private static LOBBY_STATE _curState = LOBBY_STATE.LOBBY;

    /// <summary>
    /// 当前界面名(统计用): 指定的名字, 或主题/图包, 都没有则是首页
    /// </summary>
    public static void UpdateScreenName(int themeId, int packId, string screenName) {
        if( string.IsNullOrEmpty(screenName) ) {
            // Theme 0 and pack 0 give "HOME"; theme 5 and pack 12 give "THEME_5_PACK_12".
            screenName = ( themeId == 0 && packId == 0 )
                ? UI_CLICK_NAME.HOME.ToString()
                : string.Format("THEME_{0}_PACK_{1}", themeId, packId);
        }
        GameSltInfo.CurScreenName = screenName;
        ThirdSDK.inst.SetAnalyticsCurrentScreen(screenName);
    }

    public static void SwitchLobbyState(LOBBY_STATE state) {
        _curState = state;
        Message.Send(MsgType.LOBBY_SWITCH_STATE, state);
    }

    public static void Switch2Dailys() {
        SwitchLobbyState(LOBBY_STATE.DAILY);
    }

    /// <summary>
    /// 首页/更多的界面名由展示的内容更新, 其余状态在这里
    /// </summary>
    public static void OnLobbyStateChanged() {
        // States other than DAILY and SETTING leave the screen name unchanged.
        if( _curState == LOBBY_STATE.DAILY ) UpdateScreenName(0, 0, UI_CLICK_NAME.DAILY.ToString());
        else if( _curState == LOBBY_STATE.SETTING ) UpdateScreenName(0, 0, UI_CLICK_NAME.SETTING.ToString());
    }

    public static void ShowMine(int idx) {
        Message.Send(MsgType.LOBBY_SHOW_MINE, idx);
    }

    public static void ShowTheme(ThemeInfo info) {
        GameSltInfo.CurSltThemeInfo = info;
        Message.Send(MsgType.LOBBY_SHOW_THEME, info.id);
    }

    public static void ShowPack(PackageInfo info) {
        GameSltInfo.CurSltPackId = info.id;
        Message.Send(MsgType.LOBBY_SHOW_PACK, info.id);
    }

    public static void ShowMore() {
        Message.Send(MsgType.LOBBY_SHOW_MORE);
    }

    /// <summary>
    /// 进入图片: 图已下载则生成拼图用图后选块数(JigsawSplitWindow), 否则交给 calleeNoCached 去下载
    /// </summary>
    public static void JoinPicture(PictureInfo info, DelegateDef.calleeVoid calleeNoCached, bool fromDaily = true) {
        // The selection is stored even when the picture is not cached yet.
        GameSltInfo.CurSltPictureInfo = info;
        GameSltInfo.IsJoinFromDaily = fromDaily;
        if( !GameModel.inst.HasFileLoaded(info.file) ) {
            if( null != calleeNoCached ) calleeNoCached();
            return;
        }

        JigsawAssetBroker.GenerateIllumate4Play(Path.Combine("Illustrate/", info.file), (success) => {
            if( success ) {
                WindowManager.Open(WindowId.SPLIT);
            } else {
                // If generation fails, a confirm dialog shows TIPS_0 and the split window does not
                // open.
                WinTool.ShowConfirm(GameText.TIPS_0, null);
            }
        });
    }
}
