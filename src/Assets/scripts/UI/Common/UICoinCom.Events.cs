/*
 * Coin counter label with two modes. CURRENT_COIN follows GameModel.inst.coin, listening for
 * COIN_CHANGE and tweening the label to each new value over 0.25 seconds. COIN shows a fixed
 * reward as "x" plus the value and stops listening. A click in CURRENT_COIN mode, with network
 * available, sends GAME_CLOSE_SETTLE_NATIVE and opens the buy-coin window.
 */
using FairyGUI;
using FairyGUI.Utils;
using DG.Tweening;

namespace UI.Common
{
    ///金币组件 包含事件处理 动作处理
    public partial class UICoinCom
    {
        /********** field **********/
        private CoinComState _currentState;
        private int _curCoin;

        /********** mask **********/
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            InitControl();            
        }

        public override void Dispose()
        {
            
            // Removing the listener stops COIN_CHANGE from reaching a disposed component.
            ReleaseControl();
            base.Dispose();
        }

        private int _twValue;
        private DG.Tweening.Tweener _twCoin;
        public void Set2CurCoin()
        { 
            _currentState = CoinComState.CURRENT_COIN;
            
            _curCoin = GameModel.inst.coin;
            lblCnt.text = _curCoin.ToString();
            
            //coin changed
            Message.AddListener(MsgType.COIN_CHANGE, OnCoinChange);
            // _curCoin already equals the model value, so this tween runs from the coin count to
            // the same value. With 120 coins it tweens 120 to 120, killing any older tween.
            OnCoinChange(null);
        }

        public void Set2RwdCoin(int value)
        {
            _currentState = CoinComState.COIN;
            // Removing the listener stops model changes from overwriting the fixed reward text.
            Message.RemoveListener(MsgType.COIN_CHANGE, OnCoinChange);
            _curCoin = value;
            lblCnt.text = "x" + value;
        }

        private void InitControl()
        {
            onClick.Add(OnClick);
        }

        private void ReleaseControl()
        {
            Message.RemoveListener(MsgType.COIN_CHANGE, OnCoinChange);
        }

        private void OnCoinChange(object obj)
        {
            // The tween starts from the previous target, not from the value on screen. If the
            // label shows 110 while tweening to 150 and coins become 200, the new tween runs 150
            // to 200.
            _twValue = _curCoin;
            _curCoin = GameModel.inst.coin;
            
            if (_twCoin != null)
                _twCoin.Kill(false);
            
            _twCoin = DOTween.To(() => _twValue, (value) =>
            {
                _twValue = value;
                lblCnt.text = value.ToString();
            }, _curCoin, 0.25f).SetEase(Ease.Linear);
        }

        private void OnClick(EventContext context)
        {
            // Without network the click does nothing, in either mode.
            if (!NetworkUtil.IsNetworkAvaiable(true))
                return;
            
            if (_currentState == CoinComState.CURRENT_COIN)
            { 
                Message.Send(MsgType.GAME_CLOSE_SETTLE_NATIVE);
                WindowManager.Open (WindowId.BUY_COIN, false);   
            }
        }
    }
}
