/*
 * Hosts the lobby theme screen: a theme list, the packs wall and a title bar. Init first makes
 * sure the theme brief cache exists. OnBirefCached then fills the list, runs the daily-free checks
 * and spreads later work over one-shot timers: the wall at 0.5 or 1 second, new-pack data at 2,
 * liked data at 3 and ads at 4. A 0.2-second TimeManager tick drives the impression checks, and
 * size changes push the two viewport rectangles into the probe classes.
 */
using System.Collections.Generic;
using UI.Common;
using UnityEngine;

namespace UI.Lobby
{
	public class UIThemeFrame : FairyGUI.GComponent
	{
		public FairyGUI.GComponent gpLoaderViewPort;
		public FairyGUI.GComponent gpViewPort;
		public UILobbyScrollProbe comProbe;
		public FairyGUI.GComponent imgBg;
		public UIThemeListFrame comThemeList;
		public UILobbyThemeWall comPacksWall;
		public UIGameTitleBar comTitleBar;
		public const string URL = "ui://37b09f24sb22wes";

        public UIThemeFrame()
			: base()
        {
        }

		public static UIThemeFrame CreateInstance()
		{
			return (UIThemeFrame)FairyGUI.UIPackage.CreateObject("Lobby", "ThemeFrame");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			gpLoaderViewPort = (FairyGUI.GComponent)GetChild("gpLoaderViewPort");
			gpViewPort = (FairyGUI.GComponent)GetChild("gpViewPort");
			comProbe = (UILobbyScrollProbe)GetChild("comProbe");
			imgBg = (FairyGUI.GComponent)GetChild("imgBg");
			comThemeList = (UIThemeListFrame)GetChild("comThemeList");
			comPacksWall = (UILobbyThemeWall)GetChild("comPacksWall");
			comTitleBar = (UIGameTitleBar)GetChild("comTitleBar");
		}

        public override void ConstructFromResource()
        {
			base.ConstructFromResource();
			Message.AddListener(MsgType.LOBBY_THEME_SLT_CHANGE, OnThemeSelectionChanged);
			comTitleBar.adaptTitle.btnHome.onClick.Add(OnHomeClick);
			this.onAddedToStage.Add(OnSizeChange);
			this.onSizeChanged.Add (OnSizeChange);
			// Impressions are polled every 0.2 seconds rather than every frame; Dispose removes
			// this tick.
			TimeManager.Add (0.2f, OnCheckPictureImpression, true);
		}

        public override void Dispose()
        {
			FairyGUI.Timers.inst.Remove (OnDelayInitWall);
			FairyGUI.Timers.inst.Remove (OnDelayReqNewPackInfo);
			FairyGUI.Timers.inst.Remove (OnDelayReqLike);
			FairyGUI.Timers.inst.Remove (OnDelayLoadAd);
			TimeManager.Remove (OnCheckPictureImpression);
			comTitleBar.adaptTitle.btnHome.onClick.Remove(OnHomeClick);
			Message.RemoveListener(MsgType.LOBBY_THIRD_INIT_COMPLETE, OnThirdComplete);
			Message.RemoveListener(MsgType.LOBBY_THEME_SLT_CHANGE, OnThemeSelectionChanged);
			base.Dispose();
        }

		public void Init()
		{
			// The list takes the width to the left of the packs wall, so the wall's x must already
			// be laid out when Init runs.
			comThemeList.width = this.comPacksWall.x;
			CLog.Log ("Init Call at "+Time.realtimeSinceStartup+"s");
			if (GameModel.inst.HasCacheThemesBriefInfo) {
				// Both paths end in OnBirefCached, directly when the cache exists or through the
				// callback after the async load.
				OnBirefCached (true);
			} else {
				AsyncGameDataUtil.AsyncCacheThemesBrief (OnBirefCached);
			}
		}

		void OnBirefCached(bool cached)
		{
			comTitleBar.adaptTitle.lblSltTitle.text = GameText.TIPS_3;
			comThemeList.InitThemes ();

            //检查每日限免及图片
			DailyFreeUtil.UpdatePicture4Today ();
            DailyFreeUtil.TryPopDailyFree();

			// The wall waits 1 second when the billboard is in use and 0.5 seconds otherwise.
			float delay = RmtCfg.inst.UseBillboard ? 1f : 0.5f;
			InitBillboard4Vip ();

			// Each timer fires once, and Dispose removes all four so none can run on a disposed
			// frame.
			FairyGUI.Timers.inst.Add (delay, 1, OnDelayInitWall);
			FairyGUI.Timers.inst.Add (2f, 1, OnDelayReqNewPackInfo);
			FairyGUI.Timers.inst.Add (3f, 1, OnDelayReqLike);
			FairyGUI.Timers.inst.Add (4f, 1, OnDelayLoadAd);
		}

		void OnDelayInitWall(object param)
		{
			CLog.Log ("OnDelayInitWall Call at "+Time.realtimeSinceStartup+"s");
			comPacksWall.Init ();
			//vip自动弹
			GameUtil.TryAutoPopVip (SUB_OP_TYPE.APP_START);
			//尝试打开分享给自己的内容
			GameUtil.Try2OpenEditorFromShare ();
            NotificationManager.inst.OnJoinMain();
            NotificationManager.inst.PresetNotify();
        }

		/// <summary>
		/// 获取新内容的数据
		/// </summary>
		void OnDelayReqNewPackInfo(object param)
		{
			// The callback ignores the result; the call only fills the cache.
			AsyncGameDataUtil.AsyncCacheNewPacksInfo(cached=>{});
		}

        /// <summary>
        /// 获取喜爱缓存
        /// </summary>
        /// <param name="param"></param>
        void OnDelayReqLike(object param)
        {
			if(MyCareerModel.inst.NeedUpdateLikeInfo)
			{
				string tagsStr = GameDataUtil.FetchLikeTags ();
				// Stores globally the same tag string that is sent with the request.
				GlobalDef.strLikeTags = tagsStr;
				AsyncGameDataUtil.AsyncCacheLikeInfo(tagsStr, cached=>{});
			}
        }

		void OnDelayLoadAd(object param)
		{
			// If third-party init is still running, ad setup waits for its completion message;
			// Dispose removes that listener if the message never arrives.
			if (ThirdInit.inst.hasComplete) {
				AdAgent.inst.InitAd ();
			} else {
				Message.AddListener(MsgType.LOBBY_THIRD_INIT_COMPLETE, OnThirdComplete);
			}
		}

		void OnThirdComplete(object obj)
		{
			AdAgent.inst.InitAd ();
		}

		void OnThemeSelectionChanged(object obj=null)
		{
			// MY_THEME gets the fixed title, and an unknown theme id gives an empty title.
			if (UILobbyScrollProbe.sltThemeId == UIThemeListFrame.MY_THEME) {
				comTitleBar.adaptTitle.lblSltTitle.text = GameText.TIPS_3;
			} else {
				ThemeInfo info = GameModel.inst.FetchThemeInfo (UILobbyScrollProbe.sltThemeId);
				comTitleBar.adaptTitle.lblSltTitle.text = info == null ? string.Empty : info.name;
			}
		}

		void OnHomeClick(FairyGUI.EventContext context)
		{
			// When the wall is already at the top, the title bar's tlLit effect plays instead of a
			// scroll. Either way, the theme list returns to its first item.
			if (comPacksWall.lstPacks.scrollPane.posY == 0) {
				comTitleBar.tlLit.Play ();
			} else {
				UILobbyScrollProbe.inst.ManualScroll2Top ();
			}
			comThemeList.lstTheme.ScrollToView (0, true);
		}

        void OnSizeChange(FairyGUI.EventContext context)
        {
			// Both casts need the viewport children to be UIViewRectCom.
			UIInScreenProbe.RectViewPort = (gpLoaderViewPort as UI.Common.UIViewRectCom).rectViewPort;
			UIPictureScreenProbe.RectViewPort = (gpViewPort as UI.Common.UIViewRectCom).rectViewPort;
        }

		//遍历图片曝光
		void OnCheckPictureImpression()
		{
			// Impression checks pause while UIStacker reports the game UI.
			if (UIStacker.InGameUI) {
				return;
			}
			UIInScreenProbe.OnCheckTimeTicker ();
			UIPictureScreenProbe.OnCheckImpression ();
		}

        void InitBillboard4Vip()
        {
            // Billboard detail is cached only for subscribers, and the result is ignored.
            if (StoreModel.inst.subscribed)
            {
                AsyncGameDataUtil.AsyncCacheBillboardDetail(cached => { });
            }
        }
    }
}
