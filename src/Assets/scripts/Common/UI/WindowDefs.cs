/// <summary>
/// 窗口 id, 按 WinTool 注册顺序
/// </summary>
public enum WindowId
{
	//Preload
	PRELOAD,
	//Common
	ASK,
	CONFIRM,
	FLASH_TIP,
	//Lobby
	DOWNLOAD,
	SCNENSWITCH,
	SPLIT,
	VIDEO_FARM_COIN,
	COIN_ACHIEVE,
	DAILY_PACK_UNLOCK,
	COIN_FLY_IN,
	SUBSCRIPTION,
	Main,
	BUY_COIN,
	AUTO_POP_VIDEO_COIN,
	VIDEO_ONE_MORE_TIME,
	PACK,
	PICTURE_WALL,
	PICTURE_OP,
	FULL_LOADING,
	SETTING,
	GALLERY,
	DAILY_FREE,
	JOIN_GAME_SLT,
	PICTURE_UNLOCK,
	DAILY_PACK_DATA_CVT,
	RATE_US,
	STORY,
	FULL_GUIDE,
	SIGN,
	PACK_DETAIL,
	TAILOR_PICTURE,
	ASYNC_PROCESSER,
	//GamePlay
	SETTLE,
	ROULETTE,
	SETTLE_CURTAIN,
	FLOWER_FLY,
}

/// <summary>
/// 当前所在界面 UIStacker.UpdateUIState
/// </summary>
public enum UI_STATE
{
	HOME,
	PACK,
	PACK_DETAIL,
	PICTURE,
	FLIP,
	DAILY,
	SETTING,
	STATIC,
	GAME,
}

/// <summary>
/// 窗口适配方式 WindowExtend.fitType
/// </summary>
public enum FitScreen
{
	None,
	FullScreen,
	Center,
}

/// <summary>
/// 窗口关闭动画 WindowExtend.fadeOutType
/// </summary>
public enum FadeOutType
{
	Normal,
	/// <summary>
	/// Also skips the stand scale fade.
	/// </summary>
	None,	// 直接关闭
}

/// <summary>
/// 有弹出优先级的窗口(同时只弹一个)
/// </summary>
public interface IWinPriority
{
}

/// <summary>
/// 全屏遮挡的窗口, 被其它全屏窗口盖住/露出时通知
/// </summary>
public interface IOcclusionFullWin
{
	/// <summary>
	/// show is false when a full-screen window above covers this one.
	/// </summary>
	void OnOcclusUpdate(bool show);
}
