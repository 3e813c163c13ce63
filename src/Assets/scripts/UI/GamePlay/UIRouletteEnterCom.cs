/*
 * Runs the roulette entry button. It starts hidden and shows itself when GAME_FLOWER_SHOW_SPIN
 * arrives or a periodic check passes, provided CanShow allows it. While shown it loops the spin
 * icon and hides itself after a TimeManager delay of 45. A click opens the roulette window, and
 * GAME_COMPLETE hides it at once. The static inst lets CheckFlow2Spin and posGlobal reach the live
 * button.
 */
using FairyGUI;
using UnityEngine;
namespace UI.GamePlay{
    public class UIRouletteEnterCom : GButton {
        public UIRouletteSmallHolder btnSpin;
        public Transition t2;
        public Transition t3;
        public Transition t4;
        public static UIRouletteEnterCom inst { get; private set; }
        public const string URL = "ui://36y9pv8tv3j93y";

        private DailyResetModel _modelDaily;

        public static UIRouletteEnterCom CreateInstance() {
            return (UIRouletteEnterCom)UIPackage.CreateObject("GamePlay", "RouletteEnterCom");
        }
        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);
            this.btnSpin = ((UIRouletteSmallHolder)(this.GetChild("btnSpin")));
            this.t2 = base.GetTransition("t2");
            this.t3 = base.GetTransition("t3");
            this.t4 = base.GetTransition("t4");
        }
        public override void ConstructFromResource() {
            base.ConstructFromResource();
            // inst is set after base construction and cleared in Dispose before base.Dispose.
            inst = this;
            this._modelDaily = DailyResetModel.inst;
            // The roulette video ad is requested up front so that CanShow can find it available.
            ADTrader.inst.Load(AdSceneName.SCN_VIDEO_ROULETTE);
            this.visible = false;
            this.onClick.Add(this.OnClick);
            Message.AddListener(MsgType.GAME_FLOWER_SHOW_SPIN, OnFlowerShowSpin);
            Message.AddListener(MsgType.GAME_COMPLETE, OnGameOver);
        }
        public override void Dispose() {
            Message.RemoveListener(MsgType.GAME_COMPLETE, OnGameOver);
            Message.RemoveListener(MsgType.GAME_FLOWER_SHOW_SPIN, OnFlowerShowSpin);
            TimeManager.Remove(this.OnDelayHide);
            // Removes the repeating 30-second check, if OnStartCheck started it.
            Timers.inst.Remove(this.OnShowUpCheck);
            TimeManager.Remove(this.OnAutoHide);
            this._modelDaily = null;
            inst = null;
            base.Dispose();
        }
        private void OnFlowerShowSpin(object obj) {
            if (this.CanShow()) {
                this.ShowUp();
            }
        }
        private void OnGameOver(object obj) {
            this.OnDelayHide();
        }
        private void OnClick(EventContext context) {
            WindowManager.Open(WindowId.ROULETTE);
            this.OnAutoHide();
        }
        private void OnStartCheck() {
            TimeManager.Remove(this.OnStartCheck);
            // Starts a check that repeats every 30 seconds with no end until Dispose removes it.
            Timers.inst.Add(30,0,this.OnShowUpCheck);
            if (this.CanShow()) {
                this.ShowUp();
            }
        }
        //定时检查是否可以出现
        private void OnShowUpCheck(object param) {
            // The ad is requested on every tick, even while the button is already visible.
            ADTrader.inst.Load(AdSceneName.SCN_VIDEO_ROULETTE);
            if (this.visible) {
                return;
            }
            if (this.CanShow()) {
                this.ShowUp();
            }
        }
        private void ShowUp() {
            SoundTool.inst.PlaySoundEffect("Sound/zhuanpan_chuxian");
            this.visible = true;
            // -1 loops the icon's spin animation until OnAutoHide stops it.
            this.btnSpin.iconSpin.t0.Play(-1, 0f, () => { return; });
            // Stops t2, the hide animation played by OnAutoHide, in case it is still running.
            this.t2.Stop();
            this.t4.Play();
            // Removing before adding restarts the 45 countdown instead of stacking a second one.
            TimeManager.Remove(OnAutoHide);
            TimeManager.Add(45,OnAutoHide);
            AnalysticsUtil.CollectSpinTG(true, GlobalDef.CurPieceCnt);
        }
        private void OnAutoHide() {
            this.t2.Play();
            this.btnSpin.iconSpin.t0.Stop();
            // Counts as a play even when the button times out without a click.
            RouletteModel.inst.OnPlayed();
            TimeManager.Remove(OnAutoHide);
            // The button stays visible for a further delay of 1 while t2 plays.
            TimeManager.Add(1,OnDelayHide);
        }
        private void OnDelayHide() {
            this.visible = false;
        }

        private bool CanShow() {
            // Shown only for players who are not subscribed, who have a roulette ad available, and
            // whose RoulettePlayCnt is at most 10 and coin balance at most 250 (250 passes, 251
            // does not).
            if (StoreModel.inst.subscribed) {
                return false;
            }if (!ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_ROULETTE)){
                return false;
            }if (this._modelDaily.RoulettePlayCnt > 10) {
                return false;
            }if (GameModel.inst.coin > 250) {
                return false;
            }
            return true;
        }
        
        public Vector2 posGlobal() {
            // Returns zero when disposed or detached, so a caller cannot tell that case from a
            // button at the origin.
            if (this.isDisposed || this.parent == null) {
                return Vector2.zero;
            }
            return this.parent.LocalToGlobal(this.xy);
        }

        /// <summary>
        /// 生成整组会飞到这来
        /// </summary>
        public static void CheckFlow2Spin(Vector2 beginPos, bool finalOne = false) {
            // Nothing happens when no button exists, when it may not show, or when
            // GlobalDef.IgnoreGameSpin is set.
            if (inst == null || !inst.CanShow() || GlobalDef.IgnoreGameSpin) {
                return;
            }
            // Hides the button at once before opening the fly window with the start position and
            // the finalOne flag.
            inst.OnDelayHide();
            WindowManager.Open(WindowId.FLOWER_FLY,beginPos,finalOne);
        }
    }
}
