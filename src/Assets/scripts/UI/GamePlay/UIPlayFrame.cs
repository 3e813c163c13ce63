/*
 * Lays out the gameplay screen. It scales the board frame (imgBorder) to fit the space left of the
 * piece bar, and it publishes the frame's top-left corner as a world position in
 * GlobalDef.posPictureInWorld. Listeners, clicks and a delayed banner timer are registered on the
 * first add to stage, and ReleaseControl removes them on Dispose. GAME_COMPLETE starts a timed
 * ending: the border switches to its end state, a light effect plays after a TimeManager delay of
 * 1, and the bar fades out after 3 before the exit panel shows. The settle button tweens the
 * picture to GlobalDef.RectPictureInMiddle and opens the settle windows.
 */
using FairyGUI;
using UnityEngine;
namespace UI.GamePlay{
    public class UIPlayFrame : GComponent {
        public UIGameBgImg imgBackground;
        public UIPreviewCom imgBorder;
        public UIPlayOpBar frmPieceList;
        public UIInGameTitleCom comTitle;
        public UIRouletteEnterCom btnSpinCom;
        public const string URL = "ui://36y9pv8toeo19";

        private uint _useTime;
        /// <summary>
        /// Mirrors whether the in-game menu is open; SwitchMenus is its only writer.
        /// </summary>
        private bool _isSelected = false;
        /// <summary>
        /// Becomes true once the initial banner delay has fired, and from then on OnRestoreBanner
        /// may reload the banner.
        /// </summary>
        private bool _hasDelayTrigger = false;
        /// <summary>
        /// Width of the strip to the right of the board frame, measured at game over.
        /// </summary>
        private float _widthOpBar;

        public static UIPlayFrame CreateInstance(){
            return (UIPlayFrame)UIPackage.CreateObject("GamePlay","PlayFrame");
        }
        public override void ConstructFromXML(FairyGUI.Utils.XML xml){
            base.ConstructFromXML(xml);
            this.imgBackground = ((UIGameBgImg)(this.GetChild("imgBackground")));
            this.imgBorder = ((UIPreviewCom)(this.GetChild("imgBorder")));
            this.frmPieceList = ((UIPlayOpBar)(this.GetChild("frmPieceList")));
            this.comTitle = ((UIInGameTitleCom)(this.GetChild("comTitle")));
            this.btnSpinCom = ((UIRouletteEnterCom)(this.GetChild("btnSpinCom")));
        }
        /// <summary>
        /// Reference board sizes whose aspect ratios (732/640 ≈ 1.144 on pad, 888/640 = 1.3875
        /// otherwise) drive the fit in AdapateBorder.
        /// </summary>
        private static Vector2 sizePad = new Vector2(732f, 640f);
        public static Vector2 sizeStand = new Vector2(888f, 640f);
        public override void ConstructFromResource(){
            ADTrader.inst.Load(AdSceneName.SCN_NATIVE_SETTLE);

            base.ConstructFromResource();
            this.onAddedToStage.Add(this.OnAddedToStage);
            this.onSizeChanged.Add(this.OnSizeChange);
            // Comes after base.ConstructFromResource, which fills frmPieceList through
            // ConstructFromXML, so the menu starts closed.
            this.SwitchMenus(false);
        }
        public override void Dispose() {
            // Listeners and timers are dropped before base.Dispose, while imgBorder and the other
            // child references are still usable.
            this.ReleaseControl();
            base.Dispose(); 
        }
        private void OnAddedToStage(EventContext context) {
            // Removes itself so that this setup runs only on the first add to stage.
            this.onAddedToStage.Remove(this.OnAddedToStage);
            this.InitControl();
            this.FixLayer();
            this.AdapateBorder();
            SoundCache.InitInGameSound();
        }
        private void OnDelayShowBanner() {
            this._hasDelayTrigger = true;
            // The banner is loaded only when AdAgent allows rotated banners; the flag above is set
            // either way.
            if (AdAgent.inst.CanRotatedBanner) {
                ADTrader.inst.Load(AdSceneName.SCN_BANNER_GAME);
            }
        }
        private void OnRestoreBanner(object obj) {
            // Restore requests that arrive before the initial delay has fired are ignored.
            if (this._hasDelayTrigger) {
                this.OnDelayShowBanner();
            }
        }
        private void onShowSettleCurtain(object obj) {
            this.visible = false;
        }
        //pieces annihilate ending
        private void OnPieceAnnihilateEnd() {
            this.frmPieceList.tlFadeOut.Play(this.OnShowExist);
        }
        /// <summary>
        /// Runs as the completion callback of the bar's fade-out transition.
        /// </summary>
        private void OnShowExist() {
            this.frmPieceList.comProgress.PlayEnd2Spin();
            // Index 2 is the end state of the bar's controller; UIPlayOpBar.InitList picks 0 or 1
            // for one or two lists.
            this.frmPieceList.ctrlState.selectedIndex = 2;
            // Touch was switched off in OnLastPieceMatchEffect for the whole ending sequence.
            this.frmPieceList.touchable = true;
            this.frmPieceList.tlEixstOut.Play();
        }
        private void OnSizeChange(EventContext context) {
            this.AdapateBorder();
        }
        private void InitControl() {
            Message.AddListener(MsgType.GAME_COMPLETE, OnGameOver);
            Message.AddListener(MsgType.GAME_RESTORE_BANNER, OnRestoreBanner);
            Message.AddListener(MsgType.GAME_SHOW_SETTLE_CURTAIN, onShowSettleCurtain);
            this.frmPieceList.btnMenu.onClick.Add(this.OnMenuClick);
            this.onClick.Add(this.OnStageClick);
            this.frmPieceList.comExist.btnSettle.onClick.Add(OnSettleClick);

            // The first banner waits for a TimeManager delay of 10; ReleaseControl removes the
            // timer if the frame goes away first.
            TimeManager.Add(10,OnDelayShowBanner);
        }
        private void ReleaseControl() {
            // Pending ending timers and the tween listener are removed so that no callback reaches
            // a disposed frame.
            TimeManager.Remove(this.OnPieceAnnihilateEnd);
            TimeManager.Remove(this.OnFullShing);
            this.imgBorder.onPositionChanged.Remove(this.OnImgBorderPosChanged);
            Message.RemoveListener(MsgType.GAME_RESTORE_BANNER, OnRestoreBanner);
            Message.RemoveListener(MsgType.GAME_COMPLETE, OnGameOver);
            Message.RemoveListener(MsgType.GAME_SHOW_SETTLE_CURTAIN, onShowSettleCurtain);
            TimeManager.Remove(this.OnDelayShowBanner);
        }
        private void OnStageClick(EventContext context) {
            this.SwitchMenus(false);
        }
        //点击settle按钮
        private void OnSettleClick(EventContext context) {
            this.frmPieceList.visible = false;
            this.MovePicture2Middle();
            WindowManager.Open(WindowId.SETTLE_CURTAIN);
            WindowManager.Open(WindowId.SETTLE);
            this.btnSpinCom.visible = false;
        }
        private void OnMenuClick(EventContext context) {
            // Stops the click from reaching this frame's onClick, where OnStageClick would close
            // the menu that was just opened.
            context.StopPropagation();
            this.SwitchMenus(!this._isSelected);
            Message.Send(MsgType.GAME_PLAY_SIZE_CHANGE);
        }
        private void OnBackClick() {
            JigsawUtil.ExistGame();
        }
        //游戏完成
        private void OnGameOver(object obj) {
            AdAgent.inst.CloseAllBanner();
            // Banners stay closed after completion because restore requests are no longer heard.
            Message.RemoveListener(MsgType.GAME_RESTORE_BANNER, OnRestoreBanner);

            this.OnLastPieceMatchEffect();
            // Strip right of the board, e.g. width 1334, border x 46 and border width 1040 give
            // 248.
            this._widthOpBar = this.width - this.imgBorder.x - this.imgBorder.width;
            // Centres the spin button in that strip and shifts it 6 right: 1334 - (248 + 100) *
            // 0.5 + 6 = 1166 for a 100-wide button.
            this.btnSpinCom.x = this.width - (this._widthOpBar + this.btnSpinCom.width) * 0.5f+6;
            this.btnSpinCom.y += 100;
            // Sets the transition item labelled "endValue" to the strip width and the bar height,
            // so the fade ends at that size.
            this.frmPieceList.tlFadeOut.SetValue("endValue", _widthOpBar, this.frmPieceList.height);
        }

        private void SwitchMenus(bool show) {
            this._isSelected = show;
            if (this._isSelected) {
                this.frmPieceList.btnMenu.selected = true;
                this.frmPieceList.frmMenus.Show();
            }else {
                this.frmPieceList.frmMenus.Hide();
                this.frmPieceList.btnMenu.selected = false;
            }
        }
        private void FixLayer() {
            this.imgBackground.imgBg.displayObject.layer = LayerMask.NameToLayer("UGUI");
            this.imgBorder.imgLight.displayObject.layer = LayerMask.NameToLayer("UGUI");
            this.imgBorder.imgBg.displayObject.layer = LayerMask.NameToLayer("UGUI");
            this.imgBorder.imgBorder.displayObject.layer = LayerMask.NameToLayer("UGUI");
            this.imgBorder.imgPreview.image.layer = LayerMask.NameToLayer("UGUI");
            this.frmPieceList.imgBg.displayObject.layer = LayerMask.NameToLayer("UGUI");
            this.frmPieceList.imgListBg.displayObject.layer = LayerMask.NameToLayer("UGUI");
        }
        //适应大小
        private void AdapateBorder() {
            // On pad the bar's size holder is set to 180 wide before the free space is measured.
            if (GlobalDef.isPad) {
                this.frmPieceList.gpSize.width = 180;
            }
            Vector2 vecStand =GlobalDef.isPad?UIPlayFrame.sizePad: UIPlayFrame.sizeStand;
            this.imgBorder.AdaptSize(vecStand);
            Vector2 vecCanUse = new Vector2(this.width - this.frmPieceList.width, this.height);
            float aw = 1.0f, ah = 1.0f;
            // Wider than the reference: the frame fits the height. With 1134x750 free, ah =
            // 750/640 = 1.171875 and aw is capped at 1.
            if (vecCanUse.x / vecCanUse.y > vecStand.x / vecStand.y) {
                ah = vecCanUse.y / vecStand.y;
                aw = ah > 1 ? 1 : ah;
            }else {
                ah = vecCanUse.x / vecStand.x;
                aw = vecCanUse.y / vecStand.y / ah;
            }
            Vector2 size = vecStand *ah;
            this.imgBorder.width = size.x;
            this.imgBorder.height = size.y;
            // Centres the frame in the free space, e.g. x = 0.5 * (1134 - 1040.6) ≈ 46.7 with y =
            // 0 in the wide case.
            this.imgBorder.x = 0.5f*(vecCanUse.x - size.x);
            this.imgBorder.y = 0.5f * (vecCanUse.y - size.y);
            // Other UI reads this ratio after GAME_PLAY_SIZE_CHANGE.
            GlobalDef.fitUISizeRatio = aw;
            Message.Send(MsgType.GAME_PLAY_SIZE_CHANGE);
            this.UpdatePosInWorld();
        }
        //更新UI在世界坐标的位置
        private void UpdatePosInWorld() {
            // LocalToGlobal gives FairyGUI screen coordinates with y pointing down, and the z of p
            // is 0.
            Vector3 p = this.LocalToGlobal(new Vector2(this.imgBorder.x, this.imgBorder.y));
            //y坐标取反 
            p.y = Screen.height - p.y;
            GlobalDef.posPictureInWorld = Camera.main.ScreenToWorldPoint(p);
            Message.Send(MsgType.GAME_PLAY_POS_CHANGE);
        }
        //移动正图片到中间
        private void MovePicture2Middle() {
            this.imgBorder.lblName.visible = false;
            // Keeps the world position in step while the border tweens for 1 second;
            // ReleaseControl removes this listener.
            this.imgBorder.onPositionChanged.Add(OnImgBorderPosChanged);
            // The middle rect is in global coordinates, so it is converted into this frame's local
            // space before the tween.
            Vector2 p1 = this.GlobalToLocal(GlobalDef.RectPictureInMiddle.position);
            this.imgBorder.TweenMove(p1,1f);
            this.imgBorder.TweenResize(GlobalDef.RectPictureInMiddle.size,1f);
        }

        //当border位置变化后
        private void OnImgBorderPosChanged(EventContext context) {
            this.UpdatePosInWorld();
        }
        //修改完整串
        private void FixListForFullScreen() {
            float  xtag = this.imgBorder.x + 900f;
            // The bar is moved only when it fits completely 900 past the frame's left edge;
            // otherwise it stays where it is.
            if (xtag + this.frmPieceList.width <= this.width) {
                this.frmPieceList.x = xtag;
            }
        }
        private void OnLastPieceMatchEffect() {
            this.imgBorder.OnGameEnd();
            // The bar takes no touch until OnShowExist re-enables it.
            this.frmPieceList.touchable = false;
            JigsawPool.inst.Shing2Annihilate();
            // The light effect and the bar fade-out follow at TimeManager delays of 1 and 3.
            TimeManager.Add(1,OnFullShing);
            TimeManager.Add(3,OnPieceAnnihilateEnd);
        }
        private void OnFullShing() {
            ((this.imgBorder.eftSettleLit as UI.Lobby.UIPrefabEffectWrapper)).Play("Prefabs/SettleLight_FX", null, 5f,new Vector2(888f,640f),true);
            SoundCache.Play(SoundCache.fly1);
            // The name label shows only when the current picture info exists and its name is
            // non-empty.
            if(GameSltInfo.CurSltPictureInfo!=null && !string.IsNullOrEmpty(GameSltInfo.CurSltPictureInfo.name))
            {
                this.imgBorder.lblName.visible = true;
                this.imgBorder.lblName.text = GameSltInfo.CurSltPictureInfo.name;
            }
        }
        private void AdaptListSize() {

        }
    }
}
