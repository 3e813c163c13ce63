/*
 * Lobby block listing the player's own entry points: going, custom, like, free, new, editor,
 * finished and VIP. One shared instance is created lazily through inst and placed into a
 * theme-wall wrapper. It resizes that wrapper to one or two rows depending on how many entries it
 * shows. InitEnters rebuilds the entry list from GameModel, GameDataUtil, RecordModel and
 * StoreModel, and picture, pack and subscription events trigger those rebuilds. A delayed check
 * sends a guide message for the free-pack entry while the pack guide is still needed.
 */
using FairyGUI;
using FairyGUI.Utils;
using System;
using System.Collections.Generic;
using UI.Common;
using UnityEngine;

namespace UI.Lobby {
    public class UIMineDetailItem : GComponent, IWrapperItem, ILobbyScrollItem {
        public GComponent comViewRect;
        public GImage imgBg;
        public GTextField lblThemeName;
        public GList lstEnters;
        public Transition tlFadeIn;

        //我的拼图条目
        public const string URL = "ui://37b09f24ijwfwfk";

        /// <summary>
        /// Wrapper sizes: more than three entries use TWO_LINE, and three or fewer use ONE_LINE.
        /// </summary>
        public static Vector2Int ONE_LINE = new Vector2Int(892, 304);
        public static Vector2Int TWO_LINE = new Vector2Int(892, 539);

        private static UIMineDetailItem _inst;
        /// <summary>
        /// Entry kinds in display order, and lstEnters renders one item per element.
        /// </summary>
        private List<MINE_THEME_ITEM> _lstEnters;

        /// <summary>
        /// The subscription state seen by the last InitEnters, which OnSubscriptionUpdate compares
        /// against.
        /// </summary>
        private bool _isVip;

        public UIMineDetailItem() : base() {
        }

        public static UIMineDetailItem CreateInstance() {
            return (UIMineDetailItem)UIPackage.CreateObject("Lobby", "MineDetailItem");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            comViewRect = (GComponent)GetChild("comViewRect");
            imgBg = (GImage)GetChild("imgBg");
            lblThemeName = (GTextField)GetChild("lblThemeName");
            lstEnters = (GList)GetChild("lstEnters");
            tlFadeIn = GetTransition("tlFadeIn");
        }

        //--------------------------------------------
        public static bool hasInst {
            get {
                return _inst != null;
            }
        }

        /// <summary>
        /// Creates the instance on first access and returns that same instance afterwards.
        /// </summary>
        public static UIMineDetailItem inst {
            get {
                if (_inst == null) {
                    _inst = CreateInstance();
                }
                return _inst;
            }
        }

        //--------------------------------------------
        public override void ConstructFromResource() {
            base.ConstructFromResource();

            InitView();
            InitControl();
            InitEnters();
            InitGuide();
        }

        public override void Dispose() {
            ReleaseControl();

            base.Dispose();
        }

        private void InitView() {
            lstEnters.itemRenderer = OnEnterRender;
            // The delay comes from UIAnmCfg, which the theme wall sets to 0.5 when a billboard
            // leads. With a delay the fade-in plays once after it, otherwise it plays right away.
            if (UIAnmCfg.mineItemAnmDelay > 0) {
                tlFadeIn.Play(1, UIAnmCfg.mineItemAnmDelay, null);
            } else {
                tlFadeIn.Play();
            }
        }

        private void InitControl() {
            Message.AddListener(MsgType.LOBBY_MY_PICTURE_APPEND, OnMyPictureAppend);
            Message.AddListener(MsgType.LOBBY_FULL_PACK_APPEND, OnMyPictureAppend);
            Message.AddListener(MsgType.LOBBY_UPDATE_PICTURE_STATE, OnPictureStateUpdate);
            StoreModel.inst.AddListener(StoreEvent.SUBSCRIPTION_UPDATE, OnSubscriptionUpdate);
        }

        private void ReleaseControl() {
            // Cancels a pending guide check so it cannot run on a disposed item.
            Timers.inst.Remove(OnDelayGuide);
            StoreModel.inst.RemoveListener(StoreEvent.SUBSCRIPTION_UPDATE, OnSubscriptionUpdate);
            Message.RemoveListener(MsgType.LOBBY_UPDATE_PICTURE_STATE, OnPictureStateUpdate);
            Message.RemoveListener(MsgType.LOBBY_FULL_PACK_APPEND, OnMyPictureAppend);
            Message.RemoveListener(MsgType.LOBBY_MY_PICTURE_APPEND, OnMyPictureAppend);
        }

        /// <summary>
        /// Rebuilds the entries and resizes the wrapper, since the entry count may cross three.
        /// </summary>
        private void OnPictureStateUpdate(object obj) {
            InitEnters();
            UpdateWrapperSize();
        }

        private void OnMyPictureAppend(object obj) {
            // The payload is an int. The list is rebuilt only for the free init pack, or while no
            // GOING entry is shown yet. Other appends leave it unchanged.
            int oper = (int)obj;
            if (oper == VirtualPackId.FREE_INIT_PACK || _lstEnters.IndexOf(MINE_THEME_ITEM.GOING) == -1) {
                InitEnters();
                UpdateWrapperSize();
            }
        }

        private void OnSubscriptionUpdate(object obj) {
            // Rebuilds only when the subscription flag has actually changed since the last build.
            if (_isVip != StoreModel.inst.subscribed) {
                InitEnters();
            }
        }

        private void OnEnterRender(int index, GObject item) {
            UIMineItem enterItem = item as UIMineItem;
            enterItem.idx = index;
            // The index maps directly into _lstEnters, so numItems must equal its count.
            enterItem.Init(_lstEnters[index]);
        }

        /// <summary>
        /// Worked example: with going pictures, own pictures, free packs not all achieved and
        /// passed data, the list is [CUSTOM, GOING, LIKE, FREE, NEW, EDITOR, FINISHED]. That is 7
        /// entries, so VIP is skipped and EDITOR is removed, leaving 6.
        /// </summary>
        private void InitEnters() {
            GameModel model = GameModel.inst;
            _lstEnters = new List<MINE_THEME_ITEM>();

            if (model.HasPictureInGoing()) {
                _lstEnters.Add(MINE_THEME_ITEM.GOING);
            }

            if (GameDataUtil.HasPicturesInMine) {
                // CUSTOM is inserted at the front, ahead of GOING.
                _lstEnters.Insert(0, MINE_THEME_ITEM.CUSTOM);
                _lstEnters.Add(MINE_THEME_ITEM.LIKE);
            }

            if (!GameDataUtil.IsFreeAllAchieved()) {
                _lstEnters.Add(MINE_THEME_ITEM.FREE);
            }

            // NEW and EDITOR are always added, so the list has at least two entries.
            _lstEnters.Add(MINE_THEME_ITEM.NEW);
            _lstEnters.Add(MINE_THEME_ITEM.EDITOR);
            if (RecordModel.inst.HasPassedDataWithoutCustom) {
                _lstEnters.Add(MINE_THEME_ITEM.FINISHED);
            }
            _isVip = StoreModel.inst.subscribed;
            // VIP is added only when there are 4 or 5 entries, so it never pushes the count past
            // 6: [GOING, NEW, EDITOR, FINISHED] plus a subscription becomes 5.
            if (_isVip && _lstEnters.Count > 3 && _lstEnters.Count < 6) {
                _lstEnters.Add(MINE_THEME_ITEM.VIP);
            }

            // Only a 7-entry list reaches this branch, because VIP is added only below 6. Dropping
            // EDITOR caps the list at six.
            if (_lstEnters.Count > 6) {
                _lstEnters.Remove(MINE_THEME_ITEM.EDITOR);
            }
            lstEnters.numItems = _lstEnters.Count;
            // Resizes the list so it shows all entries.
            lstEnters.ResizeToFit(_lstEnters.Count);
        }

        //---------------------ILobbyScroll----------
        public bool Active {
            // The theme wall sets this true when it re-renders a block that already holds this
            // item.
            set {
                if (value) {
                    OnActive();
                } else {
                    OnDisavtive();
                }
            }
        }

        private void OnActive() {
            this.visible = true;
        }

        private void OnDisavtive() {
            this.visible = false;
        }

        public GObject obj {
            get {
                return this;
            }
        }

        public Rect rectViewPort {
            get {
                return (comViewRect as UIViewRectCom).rectViewPort;
            }
        }

        /// <summary>
        /// Returns the same id the theme wall uses for this block.
        /// </summary>
        public int themeId {
            get {
                return UIThemeListFrame.MY_THEME;
            }
        }

        //---------------------IWrapperItem----------
        public void OnAdd2Wrapper() {
            // Runs when the item is placed into a wrapper: it sizes the wrapper first, then shows
            // the item.
            UpdateWrapperSize();
            OnActive();
        }

        public void OnRemovedWrapper() {
            OnDisavtive();
        }

        /// <summary>
        /// this.parent must be the wrapper, so this only works after the item has been added. For
        /// example, 4 entries give 892×539.
        /// </summary>
        private void UpdateWrapperSize() {
            if (_lstEnters.Count > 3) {
                this.parent.SetSize(TWO_LINE.x, TWO_LINE.y);
            } else {
                this.parent.SetSize(ONE_LINE.x, ONE_LINE.y);
            }
        }

        private void InitGuide() {
            // The pending check is cleared first, so repeated calls leave at most one scheduled.
            Timers.inst.Remove(OnDelayGuide);
            if (GuideUtil.NeedGuidePack) {
                // Fires once, after one second.
                Timers.inst.Add(1, 1, OnDelayGuide);
            }
        }

        private void OnDelayGuide(object param) {
            // Checked again because the guide may already be done when the timer fires.
            if (!GuideUtil.NeedGuidePack) {
                return;
            }

            int cnt = lstEnters.numChildren;
            for (int i = 0; i < cnt; ++i) {
                // A child that is not a guide target ends the scan, and every FREE_PACK_CLICK
                // target before it gets a show-guide message.
                IGuideTgt target = lstEnters.GetChildAt(i) as IGuideTgt;
                if (target == null) {
                    return;
                }
                if (target.guideType == GUIDE_TYPE.FREE_PACK_CLICK) {
                    Message.Send(MsgType.LOBBY_SHOW_GUIDE, target);
                }
            }
        }
    }
}
