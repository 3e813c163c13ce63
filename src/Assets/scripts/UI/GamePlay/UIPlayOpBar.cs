/*
 * Builds the side bar of the gameplay screen: a main piece list, an optional deputy list, the
 * menu, the progress bar and the exit panel. Whether the deputy list is used is read once from
 * IAPCenter.inst.isNoAd, and ctrlState switches the layout between one and two lists. Lists and
 * the drag guide are built when the bar is added to stage. Border filter, sweep back and scroll to
 * top messages are forwarded to one or both lists. Two statics are shared with other code:
 * objGuidePos, and posTopInUnity, which is refreshed when JigsawUtil calls back into
 * FixListTopInWorld.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using Random = UnityEngine.Random;
namespace UI.GamePlay{
    public class UIPlayOpBar : GComponent {
		public Controller ctrlState;
		public GGraph gpGuidePos;
		/// <summary>
		/// Static handle to gpGuidePos, set in InitView and cleared in Dispose.
		/// </summary>
		public static GObject objGuidePos;
		public GGraph gpSize;
		public GImage imgBg;
		public GImage imgListBg;
		public UIPieceListCom comMainList;
		public UIInGameMenuFrame frmMenus;
		public GButton btnMenu;
		public GGraph gpFlag;
		public UIPieceListCom comDeputyList;
		public UICirrus comProgress;
		public UIExistCom comExist;
		public Transition tlFadeOut;
		public Transition tlEixstOut;
		public const string URL = "ui://36y9pv8tv3mqj";

		/// <summary>
		/// 标准高度
		/// </summary>
        public const float STAND_H = 100f;

		/// <summary>
		/// Cached JigsawModel.inst for the bar's lifetime; it is nulled on Dispose.
		/// </summary>
		private JigsawModel _modelJigsaw;
		//是否使用辅助列表
		private bool _useDeputyList;
        /// <summary>
        /// World position of gpFlag, written by FixListTopInWorld.
        /// </summary>
        public static Vector3 posTopInUnity = Vector3.zero;
        public static UIPlayOpBar CreateInstance(){
			return (UIPlayOpBar)UIPackage.CreateObject("GamePlay","PlayOpBar");
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml){
			base.ConstructFromXML(xml);
			this.ctrlState = base.GetController("ctrlState");
			this.gpGuidePos = ((GGraph)(this.GetChild("gpGuidePos")));
			this.gpSize = ((GGraph)(this.GetChild("gpSize")));
			this.imgBg = ((GImage)(this.GetChild("imgBg")));
			this.imgListBg = ((GImage)(this.GetChild("imgListBg")));
			this.comMainList = ((UIPieceListCom)(this.GetChild("comMainList")));
			this.frmMenus = ((UIInGameMenuFrame)(this.GetChild("frmMenus")));
			this.btnMenu = ((GButton)(this.GetChild("btnMenu")));
			this.gpFlag = ((GGraph)(this.GetChild("gpFlag")));
			this.comDeputyList =  ((UIPieceListCom)(this.GetChild("comDeputyList")));
			this.comProgress = (UICirrus)(this.GetChild("comProgress"));
			this.comExist = (UIExistCom)(this.GetChild("comExist"));
			tlFadeOut = base.GetTransition("tlFadeOut");
			tlEixstOut = base.GetTransition("tlEixstOut");
		}
		
		//获取初始化大小
		public override void ConstructFromResource(){
			base.ConstructFromResource();
			this._modelJigsaw = JigsawModel.inst;
			// 商店里也客户解除过界面限制，应视为解除广告
			this._useDeputyList = IAPCenter.inst.isNoAd;

			this.InitView();
            // JigsawUtil calls back through this to refresh posTopInUnity; Dispose clears it so no
            // call reaches a disposed bar.
            JigsawUtil.calleeFixUITopPos = this.FixListTopInWorld;
			this.onAddedToStage.Add(OnListAdd2Stage);
		}
		public override void Dispose() {
            // The static handle is cleared so that it never points at a disposed child.
            objGuidePos = null;
			this.ReleaseControl();
            JigsawUtil.calleeFixUITopPos = null;
			this._modelJigsaw = null;
			base.Dispose();
        }
		private void InitView() {
            objGuidePos = this.gpGuidePos;
            this.comProgress.AddaptSize(this.height);
		}
		// 添加到舞台
		private void OnListAdd2Stage() {
			this.InitControl();
			this.Init();
			WindowManager.Close(WindowId.SCNENSWITCH,false);
			AdLabor.ShowBack2MainItst();
		}
		private void InitControl() {
			this.onSizeChanged.Add(this.OnResize);
			Message.AddListener(MsgType.GAME_BORDER_FILTER, OnFilterBorder);
			Message.AddListener(MsgType.GAME_PIECE_SWEEP_BACK, OnPieceSweepBack);
			Message.AddListener(MsgType.GAME_PIECE_SCROLL_TOP, OnPieceScrollTop);
			
        }

        private void OnResize(EventContext context) {
            AdaptListSize();
        }
        private void OnFilterBorder(object obj) {
            // The payload must be a bool. True filters the border pieces out of the lists, and
            // false adds the pieces back; the deputy list is touched only when it is used.
            bool isFilter = (bool) obj;
            if(isFilter) {
                this.comMainList.FilterBorder();
                if(_useDeputyList)
                {
                    this.comDeputyList.FilterBorder();
                }
            } else {
                this.comMainList.AddPieceBack();
                if(_useDeputyList)
                {
                    this.comDeputyList.AddPieceBack();
                }
            }
        }
        private void ReleaseControl() {
			Message.RemoveListener(MsgType.GAME_BORDER_FILTER, OnFilterBorder);
			Message.RemoveListener(MsgType.GAME_PIECE_SWEEP_BACK, OnPieceSweepBack);
			Message.RemoveListener(MsgType.GAME_PIECE_SCROLL_TOP, OnPieceScrollTop);
            Timers.inst.Remove(OnDelayGuide);
        }
		private void Init() {
			this.InitList();
			this.InitGuide();
		}
		private void InitList() {
			// Layout state 1 shows both lists and state 0 the main list only.
			ctrlState.selectedIndex=_useDeputyList?1:0;
            int total = JigsawPool.inst.arrPiece.Length;
            List<int> listIndexes = new List<int>();
            List<int> listIndexesLink = null;
            int maxDeputyCnt = 0;
            if (_useDeputyList) {
                listIndexesLink = new List<int>();
                // At most a fifth of the pieces go to the deputy list: 50 pieces give 10, while 4
                // pieces give FloorToInt(0.8) = 0.
                maxDeputyCnt = Mathf.FloorToInt(total * 0.2f);//副列表20%的碎片会被挖到
            }
            for (int i = 0; i < total; i++) {
                // Each index goes to the deputy list with a 50% chance until the cap is reached,
                // so early indices are likelier to go there. The first check keeps the null
                // listIndexesLink from being read when there is no deputy list.
                if (_useDeputyList && listIndexesLink.Count < maxDeputyCnt && Random.Range(0f, 1f)<0.5f) {
                    listIndexesLink.Add(i);
                }else {
                    listIndexes.Add(i);
                }
            }
            this.comMainList.InitList(listIndexes,true);
            if (_useDeputyList) {
                this.comDeputyList.InitList(listIndexesLink,false);
            }
		}

        private void OnPieceScrollTop(object obj = null) {
            this.comMainList.Scroll2Top();
            if (_useDeputyList) {
                this.comDeputyList.Scroll2Top();
            }
        }
        private void OnPieceSweepBack(object obj) {
            // A payload that is not a JigsawPiece is ignored. The piece always goes to index 0 of
            // the main list, even when the deputy list is used.
            JigsawPiece p = obj as JigsawPiece;
            if (p == null) {
                return;
            }
            PlaySweepSound();
            this.comMainList.PieceIn(p, 0);
        }
        

        

		private void FixListTopInWorld() {
			// Same conversion as UIPlayFrame.UpdatePosInWorld, applied to gpFlag's corner.
			Vector3 p = this.LocalToGlobal(new Vector2(this.gpFlag.x, this.gpFlag.y));
			//y坐标取反
			p.y = Screen.height - p.y;
            posTopInUnity = Camera.main.ScreenToWorldPoint(p);
		}

        private void PlaySweepSound() {
            if (GlobalDef.BatchSweepSound) {
                // Under the batch flag the sound plays only while BatchSweepSoundPlayed is false
                // and then sets it, so repeated sweeps play it once until the flag is cleared.
                if (GlobalDef.BatchSweepSoundPlayed == false) {
                    SoundTool.inst.PlaySoundEffect("Sound/gameplay/pieces_back2");
                    GlobalDef.BatchSweepSoundPlayed = true;
                }
            }else {
                SoundTool.inst.PlaySoundEffect("Sound/gameplay/pieces_back1");
            }
        }
        //适应列表大小
        private void AdaptListSize() {
            if (this._useDeputyList) {
                //大小相等
                this.comMainList.width = this.width * 0.5f;
                this.comDeputyList.width = this.width * 0.5f;
            }else {
                //默认间隙90
                this.comMainList.width = this.width - 90;
            }
            // The progress bar follows the bar's height, as it does in InitView.
            this.comProgress.AddaptSize(this.height);
		}
        //初始化新手引导
        private void InitGuide() {
            // Removing first prevents a second guide timer; the new one fires once after 1 second.
            Timers.inst.Remove(OnDelayGuide);
            if (GuideUtil.NeedGuideDrag) {
                Timers.inst.Add(1f, 1,OnDelayGuide);
            }
        }
        private void OnDelayGuide(object param) {
            // Guards against running the guide after Dispose.
            if (!this.isDisposed) {
                GuideUtil.TryGuideDrag(this.gpGuidePos);
            }
        }
    }
}
