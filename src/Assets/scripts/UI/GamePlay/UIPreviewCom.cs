/*
 * Shows the preview picture and its border inside the play frame. The image wraps
 * TexPool.inst.texIllumate in an NTexture that this component owns, and FixRuntime retries on each
 * GAME_PREVIEW_UPDATE until that texture exists. The border image takes the picture's size and a
 * scale from the component's width relative to the reference size passed in by AdaptSize. A static
 * inst exposes the live instance between construction and Dispose.
 */
using FairyGUI;
using UnityEngine;
namespace UI.GamePlay{
    public class UIPreviewCom : GComponent {
        public Controller ctrlState;
        public GImage imgLight;
        public GImage imgBg;
        public GLoader imgPreview;
        public GImage imgBorder;
        public GComponent eftSettleRibbon;
        public GComponent eftSettleLit;
        public GLabel lblName;
        public const string URL = "ui://36y9pv8toi645d";

        /// <summary>
        /// Set at the start of ConstructFromResource and cleared after base.Dispose.
        /// </summary>
        public static UIPreviewCom inst;
        private NTexture tex;
        /// <summary>
        /// Border scale at the reference width: a component exactly sizeUI.x wide scales its border
        /// by 0.445.
        /// </summary>
        private const float STD_BORDER = 0.445f;
        private Vector2 sizeUI = UIPlayFrame.sizeStand;
        public static UIPreviewCom CreateInstance() {
            return (UIPreviewCom)UIPackage.CreateObject("GamePlay", "PreviewCom");
        }
        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);
            this.ctrlState = base.GetController("ctrlState");
            this.imgLight = ((GImage)(this.GetChild("imgLight")));
            this.imgBg = ((GImage)(this.GetChild("imgBg")));
            this.imgPreview = ((GLoader)(this.GetChild("imgPreview")));
            this.imgBorder = ((GImage)(this.GetChild("imgBorder")));
            this.eftSettleRibbon = ((GComponent)(this.GetChild("eftSettleRibbon")));
            this.eftSettleLit = ((GComponent)(this.GetChild("eftSettleLit")));
            this.lblName = ((GLabel)(this.GetChild("lblName")));
        }
        
		public override void ConstructFromResource(){
			inst = this;
            base.ConstructFromResource();
			// The preview takes no touch input.
			this.touchable = false;
            if (TexPool.inst.texIllumate != null) {
                this.tex = new NTexture(TexPool.inst.texIllumate);
                this.imgPreview.texture = this.tex;
            }
            Message.AddListener(MsgType.GAME_PREVIEW_UPDATE, OnPreviewUpdate);
            // Runs once now so that visibility and texture are right before any message arrives.
            OnPreviewUpdate();
            this.UpdateBorderSize();

            this.onSizeChanged.Add(this.OnSizeChange);
        }
        public override void Dispose() {
            Timers.inst.Remove(this.OnDelayHide);
            Timers.inst.Remove(this.OnDelayScaleOut);
            Message.RemoveListener(MsgType.GAME_PREVIEW_UPDATE, OnPreviewUpdate);
            if (this.tex != null) {
                // The wrapper's texture is reset to null before the wrapper is disposed; the
                // Texture itself comes from TexPool and is not created here.
                this.tex.Reload(null, null);
                this.tex.Dispose();
                this.tex = null;
            }
            base.Dispose();
            inst = null;
        }

        /// <summary>
        /// UIPlayFrame.AdaptSize passes sizePad or sizeStand here on every layout pass.
        /// </summary>
        public void AdaptSize(Vector2 standUiSize) {
            this.sizeUI = standUiSize;
            UpdateBorderSize();
        }
        //tips end
        public void OnGameEnd() {
            // State 1 is the end state, and the preview image is forced visible even when previews
            // are switched off.
            this.ctrlState.SetSelectedIndex(1);
            this.imgPreview.visible = true;
        }
        

        private void OnDelayScaleOut(object param) {
            Timers.inst.Remove(this.OnDelayScaleOut);
            // Sends GAME_PICTURE_SCALE_END once, 0.5 seconds later.
            Timers.inst.Add(0.5f, 1,this.OnDelayHide);
        }
        private void OnDelayHide(object obj = null) {
            Message.Send(MsgType.GAME_PICTURE_SCALE_END);
        }
        private void OnPreviewUpdate(object obj = null) {
            this.FixRuntime();
            // The image and its background follow the GlobalDef.ShowPreview setting on each
            // update.
            this.imgPreview.visible = GlobalDef.ShowPreview;
            this.imgBg.visible = GlobalDef.ShowPreview;
        }

        private void UpdateBorderSize() {
            this.imgBorder.SetSize(GlobalDef.illuW, GlobalDef.illuH);
            // E.g. a width of 1040.6 with sizeUI.x of 888 gives 0.445 * 1.1719 ≈ 0.521, applied to
            // both axes.
            float scale = UIPreviewCom.STD_BORDER * this.width / this.sizeUI.x;
            this.imgBorder.scaleY = this.imgBorder.scaleX = scale;
        }
        private void OnSizeChange(EventContext context) {
            this.UpdateBorderSize();
        }
        private void FixRuntime() {
            // Once a texture is set, later updates leave it alone.
            if (this.imgPreview.texture != null) {
                return;
            }
            if (TexPool.inst.texIllumate != null) {
                this.tex = new NTexture(TexPool.inst.texIllumate);
                this.imgPreview.texture = this.tex;
            }
            this.UpdateBorderSize();
        }
    }
}
