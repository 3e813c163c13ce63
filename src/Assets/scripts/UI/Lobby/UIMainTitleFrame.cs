/*
 * Top title bar of the lobby with daily, more, settings and home buttons. Each handler selects its
 * ctrlState page through ChangeState, asks LobbyUtil to switch the lobby, and reports the click to
 * analytics. The daily and more buttons need a network connection. Without one, ChangeState(NONE)
 * puts ctrlState back on its previous page and nothing else happens. Click handlers are added at
 * construction and removed in Dispose.
 */
using System.Collections.Generic;
using FairyGUI.Utils;
using UnityEngine;
using FairyGUI;
using UI.Common;

//——————————————————————————————————
namespace UI.Lobby {
    public class UIMainTitleFrame : GComponent {
        public Controller ctrlType;
        public Controller ctrlState;
        public GButton comCoin;
        
        public GButton btnSetting;
        public GButton btnDaily;
        public GButton btnJigsaw;
        public GTextField lblSltTitle;
        public GButton btnHome;
        public GLoader iconVIP;

        public const string URL = "ui://37b09f24h0vz2v";

        private MAIN_TITLE_STATE _curTitle;


        public UIMainTitleFrame() : base() {
        }

        public static UIMainTitleFrame CreateInstance() {
            return (UIMainTitleFrame)UIPackage.CreateObject("Lobby", "MainTitleFrame");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            ctrlType = GetController("ctrlType");
            ctrlState = GetController("ctrlState");
            comCoin = (GButton)GetChild("comCoin");
            btnSetting = (GButton)GetChild("btnSetting");
            btnDaily = (GButton)GetChild("btnDaily");
            btnJigsaw = (GButton)GetChild("btnJigsaw");
            lblSltTitle = (GTextField)GetChild("lblSltTitle");
            btnHome = (GButton)GetChild("btnHome");
            iconVIP = (GLoader)GetChild("iconVIP");
        }

        public override void ConstructFromResource() {
            base.ConstructFromResource();
            InitControl();
            
            //设置当前的金币数量显示
            (comCoin as UICoinCom).Set2CurCoin();
            // Taken from the controller's current page, since the enum values match page indices.
            _curTitle = (MAIN_TITLE_STATE)ctrlState.selectedIndex;
        }

        public override void Dispose() {
            ReleaseControl();

            base.Dispose();
        }

        private void InitControl() {
            btnJigsaw.onClick.Add(OnMineClick);
            btnDaily.onClick.Add(OnDailyClick);
            btnSetting.onClick.Add(OnSettingClick);
            btnHome.onClick.Add(OnHomeClick);
        }

        private void ReleaseControl() {
            btnSetting.onClick.Remove(OnSettingClick);
            btnDaily.onClick.Remove(OnDailyClick);
            btnJigsaw.onClick.Remove(OnMineClick);
            btnHome.onClick.Remove(OnHomeClick);
        }

        /// <summary>
        /// Daily goes through LobbyUtil.Switch2Dailys rather than SwitchLobbyState.
        /// </summary>
        private void OnDailyClick(EventContext context) {
            if (!NetworkUtil.IsNetworkAvaiable()) {
                ChangeState(MAIN_TITLE_STATE.NONE);
                return;
            }
            ChangeState(MAIN_TITLE_STATE.DAILY);
            LobbyUtil.Switch2Dailys();
            AnalysticsUtil.OnUIClick(UI_CLICK_NAME.DAILY);
        }

        private void OnAchieveClick(EventContext context) {
            if (!NetworkUtil.IsNetworkAvaiable()) {
                ChangeState(MAIN_TITLE_STATE.NONE);
                return;
            }
            LobbyUtil.SwitchLobbyState(LOBBY_STATE.ACHIEVE);
        }

        /// <summary>
        /// btnJigsaw is wired to this handler, which opens the MORE lobby state.
        /// </summary>
        private void OnMineClick(EventContext context) {
            if (!NetworkUtil.IsNetworkAvaiable()) {
                ChangeState(MAIN_TITLE_STATE.NONE);
                return;
            }
            ChangeState(MAIN_TITLE_STATE.MORE);
            LobbyUtil.SwitchLobbyState(LOBBY_STATE.MORE);
            AnalysticsUtil.OnUIClick(UI_CLICK_NAME.STATIC);
        }

        private void OnSettingClick(EventContext context) {
            ChangeState(MAIN_TITLE_STATE.SETTING);
            LobbyUtil.SwitchLobbyState(LOBBY_STATE.SETTING);
            AnalysticsUtil.OnUIClick(UI_CLICK_NAME.SETTING);
        }

        private void OnHomeClick(EventContext context) {
            ChangeState(MAIN_TITLE_STATE.HOME);
            LobbyUtil.SwitchLobbyState(LOBBY_STATE.LOBBY);
            AnalysticsUtil.OnUIClick(UI_CLICK_NAME.HOME);
        }

        /// <summary>
        /// Selects the page whose index is the enum value, so SETTING selects page 3. NONE instead
        /// restores previsousIndex, which undoes the page change when an action is refused.
        /// </summary>
        private void ChangeState(MAIN_TITLE_STATE state) {
            if (state == MAIN_TITLE_STATE.NONE) {
                ctrlState.SetSelectedIndex(ctrlState.previsousIndex);
                return;
            }
            ctrlState.SetSelectedIndex((int)state);
        }

        private void OnStageChanged() {
            Debug.Log("OnStageChanged");
        }

        //————————————————————————————————————
        private enum MAIN_TITLE_STATE {
            /// <summary>
            /// These values double as ctrlState page indices (NONE 0, DAILY 1, MORE 2, SETTING 3,
            /// HOME 4), so reordering them changes which page each button selects.
            /// </summary>
            NONE,
            DAILY,
            MORE,
            SETTING,
            HOME,
        }
    }
}
