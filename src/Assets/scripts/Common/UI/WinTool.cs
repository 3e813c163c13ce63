/*
 * Registers the game's UI windows with WindowManager, grouped by FairyGUI package, and offers
 * shortcuts for opening the ask, confirm and flash-tip dialogs. RegisterWindows builds one list of
 * Window records per package (Preload, Common, Lobby, GamePlay) and hands each list to
 * InitWindowPackage. InitWindowPackage first runs the package binder's BindAll, then registers
 * each window id with the package name, the binder, the skin type, the window class and the
 * multiOpen flag. The shared _isRegistered flag makes the registration run only once per process.
 * The dialog helpers open windows by id alone, so they rely on these registrations having been
 * made.
 */
using System;
using System.Collections.Generic;
using UI.Common;
using UI;
using FairyGUI;
using Business.Lobby;

public static class WinTool
{
	//UI窗口注册管理
	private static bool _isRegistered = false;
	
	/// <summary>
	/// 根据情况注册UI窗口
	/// </summary>
	public static void RegisterWindows()
	{
		// The flag is checked and set before any work is done, so a repeated call returns at once.
		// This keeps BindAll from running twice and keeps every id from being registered a second
		// time.
		if (_isRegistered)
		{
			return;
		}
		_isRegistered = true;

		// The same three locals are reused for each package. Each block assigns a new List, so a
		// package registers only its own windows and not the entries from the package before it.
		var binderType = typeof(UI.Preload.PreloadBinder);
		var packageName = "Preload";
		
		var windowList = new List<Window>();
		windowList.Add(new Window(WindowId.PRELOAD, typeof(UI.Preload.UIPreloadFrame), typeof(PreloadWindow)));
		InitWindowPackage(binderType, packageName, windowList);
		
		binderType = typeof(UI.Common.CommonBinder);
		packageName = "Common";
		windowList = new List<Window>();
		windowList.Add(new Window(WindowId.ASK, typeof(UI.Common.UIAskFrame), typeof(AskWindow)));
		windowList.Add(new Window(WindowId.CONFIRM, typeof(UI.Common.UIConfirmFrame), typeof(ConfirmWindow)));
		// FLASH_TIP and ASYNC_PROCESSER (further down) are the only two entries in the whole
		// registration that pass multiOpen as true. Every other window takes the constructor
		// default of false.
		windowList.Add(new Window(WindowId.FLASH_TIP, typeof(UI.Common.UIFlashTipFrame), typeof(FlashTipWindow), true));
		InitWindowPackage(binderType, packageName, windowList);
		
		binderType = typeof(UI.Lobby.LobbyBinder);
		packageName = "Lobby";
		windowList = new List<Window>();
		// An entry is registered under the package name and binder of the block it sits in, not
		// under the namespace of its frame type. So this UI.GamePlay frame, like GALLERY below, is
		// registered under the Lobby package.
		windowList.Add(new Window(WindowId.DOWNLOAD, typeof(UI.GamePlay.UIDownloadTipFrame), typeof(DownLoadWindow)));
		windowList.Add(new Window(WindowId.SCNENSWITCH, typeof(UI.Lobby.UISceneSplashFrame), typeof(SceneSwitchWindow)));
		windowList.Add(new Window(WindowId.SPLIT, typeof(UI.Lobby.UIJigsawSplitFrame), typeof(JigsawSplitWindow)));
		windowList.Add(new Window(WindowId.VIDEO_FARM_COIN, typeof(UI.Lobby.UIVideoFarmCoinFrame), typeof(VideoFarmCoinWindow)));
		windowList.Add(new Window(WindowId.COIN_ACHIEVE, typeof(UI.Lobby.UIAchieveCoinFrame), typeof(CoinAchieveWindow)));
		windowList.Add(new Window(WindowId.DAILY_PACK_UNLOCK, typeof(UI.Lobby.UIDailyPackUnlockFrame), typeof(DailyPackUnlockWindow)));
		windowList.Add(new Window(WindowId.COIN_FLY_IN, typeof(UI.Lobby.UICoinFlyInFrame), typeof(CoinFlyInWindow)));
		windowList.Add(new Window(WindowId.SUBSCRIPTION, typeof(UI.Lobby.UIVIPFrame), typeof(SubscriptionWindow)));
		windowList.Add(new Window(WindowId.Main, typeof(UI.Lobby.UIThemeFrame), typeof(MainWindow)));
		windowList.Add(new Window(WindowId.BUY_COIN, typeof(UI.Lobby.UIBuyCoinFrame), typeof(BuyCoinWindow)));
		windowList.Add(new Window(WindowId.AUTO_POP_VIDEO_COIN, typeof(UI.Lobby.UIAutoPopVideoFarmCoinFrame), typeof(AutoPopVideoCoinWindow)));
		windowList.Add(new Window(WindowId.VIDEO_ONE_MORE_TIME, typeof(UI.Lobby.UIOneMoreTimeAchieveFrame), typeof(OneMoreTimeAchieveWindow)));
		windowList.Add(new Window(WindowId.PACK, typeof(UI.Lobby.UIPackFrame), typeof(PackWallWindow)));
		windowList.Add(new Window(WindowId.PICTURE_WALL, typeof(UI.Lobby.UIPictureFrame), typeof(PictureWallWindow)));
		windowList.Add(new Window(WindowId.PICTURE_OP, typeof(UI.Lobby.UIPictureOpFrame), typeof(PictureSltOpWindow)));
		windowList.Add(new Window(WindowId.FULL_LOADING, typeof(UI.Lobby.UIFullLoadingTipFrame), typeof(FullLoadingWindow)));
		windowList.Add(new Window(WindowId.SETTING, typeof(UI.Lobby.UISettingFrame), typeof(SettingWindow)));
		windowList.Add(new Window(WindowId.GALLERY, typeof(UI.GamePlay.UIGalleryFrame), typeof(GalleryWindow)));
		windowList.Add(new Window(WindowId.DAILY_FREE, typeof(UI.Lobby.UIDailyFreeFrame), typeof(DailyFreeWindow)));
		windowList.Add(new Window(WindowId.JOIN_GAME_SLT, typeof(UI.Lobby.UIJoinPictureFrame), typeof(JoinSelectWindow)));
		windowList.Add(new Window(WindowId.PICTURE_UNLOCK, typeof(UI.Lobby.UIUnlockPictureFrame), typeof(UnlockPictureWindow)));
		windowList.Add(new Window(WindowId.DAILY_PACK_DATA_CVT, typeof(UI.Lobby.UIDailyPackCvtFrame), typeof(DailyPackDataCvtWindow)));
		windowList.Add(new Window(WindowId.RATE_US, typeof(UI.Lobby.UIRateUsFrame), typeof(RateUsWindow)));
		windowList.Add(new Window(WindowId.STORY, typeof(UI.Lobby.UIStoryFrame), typeof(StoryWindow)));
		windowList.Add(new Window(WindowId.FULL_GUIDE, typeof(UI.Lobby.UIFullGuideFrame), typeof(FullGuideWindow)));
		windowList.Add(new Window(WindowId.SIGN, typeof(UI.Lobby.UISignFrame), typeof(SignWindow)));
		windowList.Add(new Window(WindowId.PACK_DETAIL, typeof(UI.Lobby.UIPacksDetailFrame), typeof(PacksDetailWindow)));
		windowList.Add(new Window(WindowId.TAILOR_PICTURE, typeof(UI.Lobby.UIPictureEditorFrame), typeof(PictureEditorWindow)));
		windowList.Add(new Window(WindowId.ASYNC_PROCESSER, typeof(UI.Lobby.UIAsyncProcessFrame), typeof(AsyncProcessWindow), true));
		InitWindowPackage(binderType, packageName, windowList);

		binderType = typeof(UI.GamePlay.GamePlayBinder);
		packageName = "GamePlay";
		windowList = new List<Window>();
		windowList.Add(new Window(WindowId.SETTLE, typeof(UI.GamePlay.UISettleFrame), typeof(SettleWindow)));
		windowList.Add(new Window(WindowId.ROULETTE, typeof(UI.GamePlay.UIRouletteFrame), typeof(RouletteWindow)));
		windowList.Add(new Window(WindowId.SETTLE_CURTAIN, typeof(UI.GamePlay.UISettleCurtainFrame), typeof(SettleCurtainWindow)));
		windowList.Add(new Window(WindowId.FLOWER_FLY, typeof(UI.GamePlay.UICirrusFlowerFlyFrame), typeof(CirrusFlowFlyWindow)));
		
		InitWindowPackage(binderType, packageName, windowList);
		
	}

	/// <summary>
	/// A plain holder for the four values that one WindowManager.Register call needs. The
	/// constructor's uiType parameter is stored as skinType.
	/// </summary>
	private class Window
	{
		public WindowId windowId;
		public Type skinType;
		public Type windowType;
		public bool multiOpen;
		public Window(WindowId windowId, Type uiType, Type windowType, bool multiOpen = false)
		{
			this.windowId = windowId;
			this.skinType = uiType;
			this.windowType = windowType;
			this.multiOpen = multiOpen;
		}
	}
	
	/// <summary>
	/// GetMethod("BindAll") looks up a public method by name, and Invoke(null, null) requires that
	/// method to be static and to take no parameters. If the binder type has no such method,
	/// GetMethod returns null and the call throws. BindAll runs before any window of the package is
	/// registered.
	/// </summary>
	private static void InitWindowPackage(Type binderType, string packageName, List<Window> windowList)
	{
		binderType.GetMethod("BindAll").Invoke(null, null);
		foreach (var item in windowList)
		{
			WindowManager.Register(item.windowId, packageName, binderType, item.skinType, item.windowType, item.multiOpen);
		}
	}
	
	/// <summary>
	/// The lambda given to Open fetches the ASK window by id and appends wrappers to its onConfirm
	/// and onCancel lists. Because each wrapper checks its action for null, either callback may be
	/// omitted. ubbContent goes to Open as the trailing open argument.
	/// </summary>
	public static void ShowAsk(string ubbContent, Action onConfirm = null, Action onCancel = null)
	{
		WindowManager.Open(WindowId.ASK, ()=>{
			AskWindow askWindow = WindowManager.GetWindow(WindowId.ASK) as AskWindow;
			askWindow.onConfirm.Add(()=>{
				if(onConfirm != null)
					onConfirm();
			});
			askWindow.onCancel.Add(()=>{
				if(onCancel != null)
					onCancel();
			});
		}, ubbContent);
	}

	/// <summary>
	/// The content and the optional title are passed straight through as open arguments. title
	/// stays null when it is not given.
	/// </summary>
	public static void ShowConfirm(string ubbContent, string title = null)
	{
		WindowManager.Open(WindowId.CONFIRM, ubbContent, title);
	}

	/// <summary>
	/// Opens the flash tip, which is registered as multiOpen, with the given HTML text as its only
	/// open argument.
	/// </summary>
	public static void FlashTip(string htmlText)
	{
		WindowManager.Open(WindowId.FLASH_TIP, htmlText);
	}
}
