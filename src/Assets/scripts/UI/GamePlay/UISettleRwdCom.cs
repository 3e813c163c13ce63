/*
 * Drives the end-of-level coin reward panel. The owner calls InitSettle with two callbacks, then
 * PlaySettleAnm, which flies the coins in once. Three seconds later the panel either offers the
 * extra-coin video through calleeMore or ends with calleeOver(false). Clicking btnMore shows the
 * settle video; a granted reward ends with calleeOver(true) after two seconds, and an ungranted
 * one ends with it at once. Dispose clears the callbacks and cancels both pending timers.
 */
using FairyGUI;
using FairyGUI.Utils;
using UI.Common;

namespace UI.GamePlay {
    public class UISettleRwdCom : GComponent {
        public const string URL = "ui://36y9pv8tf24y1v";

        public Controller ctrlState;
        public GTextField lblCoin;
        public GButton btnMore;
        public UIBtnNoThanks btnNoThinks;
        public GImage imgCoin_1;
        public GButton btnExit;
        public Transition t0;
        public Transition t1;
        public Transition tuichu;
        public Transition t3;

        private DelegateDef.calleeBool2Void calleeOver;
        private DelegateDef.calleeVoid calleeMore;

        private int _coinReward;
        /// <summary>
        /// Set on the first run of OnSettleAnmTimeOut and never reset, so each instance flies in
        /// its coins and schedules OnSettleAnmOver only once.
        /// </summary>
        private bool _fired;

        public static UISettleRwdCom CreateInstance() {
            return (UISettleRwdCom)UIPackage.CreateObject("GamePlay", "SettleRwdCom");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            lblCoin = (GTextField)GetChild("lblCoin");
            btnMore = (GButton)GetChild("btnMore");
            btnNoThinks = (UIBtnNoThanks)GetChild("btnNoThinks");
            // The editor name contains a hyphen, which an identifier cannot, hence the underscore.
            imgCoin_1 = (GImage)GetChild("imgCoin-1");
            btnExit = (GButton)GetChild("btnExit");
            t0 = GetTransition("t0");
            t1 = GetTransition("t1");
            tuichu = GetTransition("tuichu");
            t3 = GetTransition("t3");
        }

        public override void ConstructFromResource() {
            // The base call builds the children and binds btnMore, so InitControl must come after
            // it.
            base.ConstructFromResource();
            InitControl();
        }

        public override void Dispose() {
            calleeOver = null;
            calleeMore = null;
            ReleaseControl();
            base.Dispose();
        }

        /// <summary>
        /// Must run before PlaySettleAnm or a click, since those paths invoke the callbacks stored
        /// here and fly in _coinReward, which is 0 until set.
        /// </summary>
        public void InitSettle(DelegateDef.calleeVoid calleeMoreRwd, DelegateDef.calleeBool2Void calleeComplete) {
            calleeOver = calleeComplete;
            calleeMore = calleeMoreRwd;
            _coinReward = GameOutputDef.CalcCoin4Once(GlobalDef.CurPieceCnt, !GlobalDef.LockOrent);
            lblCoin.text = _coinReward.ToString();
        }

        public void PlaySettleAnm() {
            OnSettleAnmTimeOut();
        }

        private void OnSettleAnmTimeOut() {
            if (_fired) {
                return;
            }
            _fired = true;
            TimeManager.Remove(OnSettleAnmTimeOut, true);
            GameUtil.CoinDirectFlyIn(COIN_IN.FINISH, _coinReward, false);
            TimeManager.Add(3f, OnSettleAnmOver, false, null);
        }

        private void OnSettleAnmOver() {
            // More coins are offered only when the settle video is available and the store reports
            // no subscription; otherwise the panel closes with false.
            if (ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_SETTLE) && !StoreModel.inst.subscribed) {
                calleeMore();
                (btnMore as UIBtnMoreCoin).chuxian.Play();
            } else {
                calleeOver(false);
            }
        }

        private void InitControl() {
            btnMore.onClick.Add(OnMoreClick);
        }

        private void ReleaseControl() {
            // Cancels the delayed close and any pending OnSettleAnmOver, so neither fires after
            // the callbacks are cleared.
            Timers.inst.Remove(OnDelayOverAfterCoinIn);
            TimeManager.Remove(OnSettleAnmOver, true);
            btnMore.onClick.Remove(OnMoreClick);
        }

        private void OnMoreClick(EventContext context) {
            AnalysticsUtil.CollectEvent("COMPLETE_AD_LOOK");
            AnalysticsUtil.OnVideoBtnClick(VIDEO_BTN_CLICK.SETTLE);
            if (ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_SETTLE)) {
                Message.Send(MsgType.GAME_CLOSE_SETTLE_NATIVE, null);
            }
            ADTrader.inst.Show(AdSceneName.SCN_VIDEO_SETTLE, delegate (bool canBeReward) {
                if (canBeReward) {
                    GameUtil.CoinDirectFlyIn(COIN_IN.SETTLE_VIDEO, 25, false);
                    AnalysticsUtil.CollectGameEndAd(25);
                    // The panel hides at once while the 25 coins fly in; the Timers entry with
                    // repeat 1 fires a single time and closes the panel with true two seconds
                    // later.
                    visible = false;
                    Timers.inst.Add(2f, 1, OnDelayOverAfterCoinIn);
                } else {
                    calleeOver(true);
                }
            });
        }

        private void OnDelayOverAfterCoinIn(object param) {
            calleeOver(true);
        }
    }
}
