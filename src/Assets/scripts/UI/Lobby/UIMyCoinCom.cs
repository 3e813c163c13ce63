/*
 * Shows the player's coin count and animates changes to it. On construction it shows
 * GameModel.inst.coin, then listens for COIN_CHANGE. A zero or missing delta sets the label
 * directly, while a non-zero delta tweens the number up to the current total. Clicking opens the
 * buy-coin window, but only in controller page 0 and with a network connection.
 */
using System; // Action
using System.Collections; //Queue
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

namespace UI.Lobby
{
	public class UIMyCoinCom : GComponent
	{
		public Controller ctrlState;
		public GImage imgPlus;














		public GTextField lblCoinCnt;
		public const string URL = "ui://37b09f24sb22weh";
        /// <summary>
        /// Tween that is running, or null; the completion callback clears it.
        /// </summary>
        private GTweener _twChange;

		public static UIMyCoinCom CreateInstance()
		{
			return (UIMyCoinCom)UIPackage.CreateObject("Lobby","MyCoinCom");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlState = GetController("ctrlState");
			imgPlus = (GImage)GetChild("imgPlus");

			lblCoinCnt = (GTextField)GetChild("lblCoinCnt");
		}

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            OnCoinChange();

            InitControl();
        }
        public override void Dispose()
        {
            ReleaseControl();
            base.Dispose();
        }

        private void InitControl()
        {
            Message.AddListener(MsgType.COIN_CHANGE, OnCoinChange);
            onClick.Add(OnClick);
        }
        private void ReleaseControl()
        {
            StopTween();
            onClick.Remove(OnClick);
            Message.RemoveListener(MsgType.COIN_CHANGE, OnCoinChange);
        }

        /// <summary>
        /// The model total is taken as already updated, so the tween starts from coin minus delta.
        /// For example, coin 150 with delta 50 counts from 100 to 150.
        /// </summary>
        private void OnCoinChange(object obj = null)
        {
            int delta = obj == null ? 0 : (int)obj;
            if (delta == 0)
            {
                UpdateCoinValue(GameModel.inst.coin);
            }
            else
            {
                PlayCoinChange(delta);
            }
        }
        /// <summary>
        /// Guards tween updates or messages that arrive after Dispose.
        /// </summary>
        private void UpdateCoinValue(int value)
        {
            if (isDisposed)
                return;
            lblCoinCnt.text = value.ToString();
        }

        /// <summary>
        /// Sends GAME_CLOSE_SETTLE_NATIVE before opening BUY_COIN.
        /// </summary>
        private void OnClick(EventContext context)
        {
            if (ctrlState.selectedIndex != 0)
                return;
            if (!NetworkUtil.IsNetworkAvaiable(true))
                return;

            Message.Send(MsgType.GAME_CLOSE_SETTLE_NATIVE);
            WindowManager.Open(WindowId.BUY_COIN, false);
        }

        private void PlayCoinChange(int delta)
        {
            // Any earlier tween is stopped first, so two tweens never write to the label at once.
            StopTween();
            _twChange = GTween.To(GameModel.inst.coin - delta, GameModel.inst.coin, UIAnmCfg.coinChangeDur)
                .OnUpdate(OnCoinTweenUpdate).OnComplete(() => _twChange = null);
        }
        private void OnCoinTweenUpdate()
        {
            UpdateCoinValue((int)_twChange.value.x);
        }

        /// <summary>
        /// Kill(false) stops without jumping to the end value, so the label keeps the last number
        /// it showed until the next update.
        /// </summary>
        private void StopTween()
        {
            if (_twChange == null)
                return;
            _twChange.Kill(false);
        }
	}
}
