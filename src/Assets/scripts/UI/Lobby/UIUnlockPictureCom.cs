/*
 * Runs the unlock panel for a selected picture. SetCost stores the coin price and picks a
 * ctrlState page from the free type and the player's coins. The buttons then confirm through
 * _calleeConfirmBuy, open the subscription or coin shop windows, or close the holder and return to
 * the lobby. Coin-change and unlock coin fly-in messages are heard from construction on, so the
 * panel can move from the short-of-coins page to the buy page, or confirm once enough coins
 * arrive. After a rewarded view, the video path either adds 25 coins and confirms or opens the
 * coin achieve window, and it falls back to a loading page with a 5 second timeout when no ad is
 * ready.
 */
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using System;
using UnityEngine;

namespace UI.Lobby
{
	public class UIUnlockPictureCom : GComponent
	{
		public Controller ctrlState;
		public UIVipFreeJoinBtn txtVipFreeTips;
		public GButton btnFree;
		public UIBtnBuyCoin btnBuy;
		public GButton btnWatch;
		public GButton btnOtherWay;
		public GTextField txtVIPFreeCount;
		public GTextField txtVIPTip;
		public GTextField txtTitle;
		public UINativeAdItem comNativeAd;
		public UIBtnBuyCoin btnBuyCoin;
		public GButton btnOpenVip;
		public const string URL = "ui://37b09f246g7sw8r";
		/// <summary>
		/// Invoked with true when coins were just earned through the video or the fly-in, and with
		/// false from the buy and free buttons. It is cleared in Dispose.
		/// </summary>
		public DelegateDef.calleeBool2Void _calleeConfirmBuy;
		public DelegateDef.calleeVoid _calleeCloseHolder;
		private int _cost;

		public static UIUnlockPictureCom CreateInstance()
		{
			return (UIUnlockPictureCom)UIPackage.CreateObject("Lobby", "UnlockPictureCom");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.ctrlState = base.GetController("ctrlState");
			this.txtVipFreeTips = (UIVipFreeJoinBtn)this.GetChild("txtVipFreeTips");
			this.btnFree = (GButton)this.GetChild("btnFree");
			this.btnBuy = (UIBtnBuyCoin)this.GetChild("btnBuy");
			this.btnWatch = (GButton)this.GetChild("btnWatch");
			this.btnOtherWay = (GButton)this.GetChild("btnOtherWay");
			this.txtVIPFreeCount = (GTextField)this.GetChild("txtVIPFreeCount");
			this.txtVIPTip = (GTextField)this.GetChild("txtVIPTip");
			this.txtTitle = (GTextField)this.GetChild("txtTitle");
			this.comNativeAd = (UINativeAdItem)this.GetChild("comNativeAd");
			this.btnBuyCoin = (UIBtnBuyCoin)this.GetChild("btnBuyCoin");
			this.btnOpenVip = (GButton)this.GetChild("btnOpenVip");
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// Runs after the base call, because that call binds the child fields this method wires
			// up.
			this.InitControl();
		}

		public override void Dispose()
		{
			this._calleeCloseHolder = null;
			this._calleeConfirmBuy = null;
			Timers.inst.Remove(new TimerCallback(this.OnLoadTimeout));
			Message.RemoveListener(MsgType.AD_VIDEO_STATE_CHANGE, new Action<object>(this.OnVideoStateChange));
			Message.RemoveListener(MsgType.COIN_CHANGE, new Action<object>(this.OnCoinChange));
			Message.RemoveListener(MsgType.LOBBY_UNLOCK_COIN_FLY_IN, new Action<object>(this.OnUnlockCoinFlyIn));
			base.Dispose();
		}

		public void SetCost(int cost)
		{
			this._cost = cost;
			this.InitView();
		}

		public void RemoveAd()
		{
			if (this.comNativeAd != null)
			{
				this.comNativeAd.CloseAd();
			}
		}

		public void OnPictureSltChange()
		{
			this.SetCost(GameSltInfo.CurSltPictureInfo.coin);
		}

		private void InitView()
		{
			// Page order is subscription-free (5, showing the VIP free count out of 10), then any
			// other free type (4), then affordable (3), else short of coins (6), which also
			// preloads the coin video ad. Example: a cost of 30 with 40 coins gives page 3, and
			// with 20 coins gives page 6.
			int coin = GameModel.inst.coin;
			if (GameSltInfo.CurFreeType == FREE_PICTURE_TYPE.SUB)
			{
				this.ctrlState.selectedIndex = 5;
				this.txtVIPFreeCount.text = string.Format(GameText.TIPS_18, DailyResetModel.inst.VIPFreeCnt, 10);
			}
			else if (GameSltInfo.CurFreeType != FREE_PICTURE_TYPE.NONE)
			{
				this.ctrlState.selectedIndex = 4;
			}
			else if (coin >= this._cost)
			{
				this.ctrlState.selectedIndex = 3;
				this.btnBuy.text = this._cost.ToString();
			}
			else
			{
				this.ctrlState.selectedIndex = 6;
				this.btnBuyCoin.text = this._cost.ToString();
				ADTrader.inst.Load(AdSceneName.SCN_VIDEO_COIN);
			}
		}

		private void InitControl()
		{
			this.btnBuy.onClick.Add(new EventCallback1(this.OnBuyClick));
			this.btnBuyCoin.onClick.Add(new EventCallback1(this.OnBuyCoinClick));
			this.btnOtherWay.onClick.Add(new EventCallback1(this.OnOtherWayClick));
			this.btnFree.onClick.Add(new EventCallback1(this.OnBuyClick));
			this.btnOpenVip.onClick.Add(new EventCallback1(this.OnSubClick));
			Message.AddListener(MsgType.COIN_CHANGE, new Action<object>(this.OnCoinChange));
			Message.AddListener(MsgType.LOBBY_UNLOCK_COIN_FLY_IN, new Action<object>(this.OnUnlockCoinFlyIn));
		}

		private void OnOtherWayClick(EventContext context)
		{
			this._calleeCloseHolder();
			LobbyUtil.SwitchLobbyState(LOBBY_STATE.LOBBY);
		}

		private void OnSubClick(EventContext context)
		{
			Message.Send(MsgType.GAME_CLOSE_SETTLE_NATIVE, null);
			WindowManager.Open(WindowId.SUBSCRIPTION, new object[]
			{
				SUB_OP_TYPE.FREE
			});
		}

		private void OnBuyClick(EventContext context)
		{
			if (this._calleeConfirmBuy != null)
			{
				this._calleeConfirmBuy(false);
			}
		}

		private void OnBuyCoinClick(EventContext context)
		{
			Message.Send(MsgType.GAME_CLOSE_SETTLE_NATIVE, null);
			WindowManager.Open(WindowId.BUY_COIN, new object[]
			{
				true
			});
		}

		private void Switch2LoadAd()
		{
			this.ctrlState.selectedIndex = 2;
			ADTrader.inst.Load(AdSceneName.SCN_VIDEO_COIN);
			Message.AddListener(MsgType.AD_VIDEO_STATE_CHANGE, new Action<object>(this.OnVideoStateChange));
			// Once-only 5 second timer. If the page is still 2 when it fires, OnLoadTimeout moves
			// it to 1, while OnVideoStateChange moves it to 0 as soon as the ad becomes available.
			Timers.inst.Add(5f, 1, new TimerCallback(this.OnLoadTimeout));
		}

		internal void OnCloseClick()
		{
			// Reports a close selection. The affordable flag here counts only coins strictly above
			// the cost.
			AnalysticsUtil.OnPictureSelect(GameSltInfo.CurSltPictureId, GameSltInfo.CurSltThemeId, GameSltInfo.CurSltPackId, GameSltInfo.pictureIdx, GameDataUtil.IsFreePicture(GameSltInfo.CurSltPictureId), GameModel.inst.coin > this._cost, PICTURE_SLT_DES.CLOSE, true);
		}

		private void OnConfirmClick()
		{
			AnalysticsUtil.OnVideoBtnClick(VIDEO_BTN_CLICK.UNLOCK);
			if (ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_COIN))
			{
				Message.Send(MsgType.GAME_CLOSE_SETTLE_NATIVE, null);
				AnalysticsUtil.OnPictureSelect(GameSltInfo.CurSltPictureId, GameSltInfo.CurSltThemeId, GameSltInfo.CurSltPackId, GameSltInfo.pictureIdx, GameDataUtil.IsFreePicture(GameSltInfo.CurSltPictureId), GameModel.inst.coin > this._cost, PICTURE_SLT_DES.VIDEO, true);
				ADTrader.inst.Show(AdSceneName.SCN_VIDEO_COIN, new ADExternalHandleDef.calleeBool2Void(this.OnVideoClose));
			}
			else
			{
				this.Switch2LoadAd();
			}
		}

		private void OnVideoClose(bool canBeReward)
		{
			// Reloads the ad for the next view, whatever the result of this one.
			ADTrader.inst.Load(AdSceneName.SCN_VIDEO_COIN);
			if (canBeReward)
			{
				AnalysticsUtil.CollectCoinAd(25);
				// Example: a cost of 30 with 10 coins gives 35, so 25 coins are added and the
				// purchase is confirmed. With 0 coins the sum is 25, so only the coin achieve
				// window opens with the 25.
				if (GameModel.inst.coin + 25 >= this._cost)
				{
					AnalysticsUtil.CollectCoinIn(25, COIN_IN.UNLOCK_VIDEO);
					GameModel.inst.AddCoin(25);
					if (this._calleeConfirmBuy != null)
					{
						this._calleeConfirmBuy(true);
					}
				}
				else
				{
					WindowManager.Open(WindowId.COIN_ACHIEVE, new object[]
					{
						25,
						COIN_IN.UNLOCK_VIDEO
					});
				}
			}
		}

		private void OnVideoStateChange(object obj)
		{
			if (ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_COIN))
			{
				this.ctrlState.selectedIndex = 0;
			}
		}

		private void OnCoinChange(object obj)
		{
			// Only page 6, the short-of-coins page, reacts to coin changes; every other page
			// ignores them.
			if (this.ctrlState.selectedIndex == 6 && GameModel.inst.coin >= this._cost)
			{
				this.ctrlState.selectedIndex = 3;
				this.btnBuy.text = this._cost.ToString();
			}
		}

		private void OnUnlockCoinFlyIn(object obj)
		{
			// Adds 25 coins on top of the balance, the same amount used after a video reward,
			// before comparing with the cost.
			if (GameModel.inst.coin + 25 >= this._cost && this._calleeConfirmBuy != null)
			{
				this._calleeConfirmBuy(true);
			}
		}

		private void OnLoadTimeout(object param)
		{
			if (this.ctrlState.selectedIndex == 2)
			{
				this.ctrlState.selectedIndex = 1;
			}
		}
	}
}
