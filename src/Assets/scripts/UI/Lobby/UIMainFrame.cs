/*
 * Hosts the lobby's main screen and switches it between the daily, setting, lobby and more states.
 * On construction it initialises the GameModel config and picks the starting state: daily only
 * when returning from a game that was joined from daily, lobby otherwise. It also subscribes to
 * the state-switch and picture-cached messages. Every switch goes through OnSwtichState, which
 * records the state, selects the matching ctrlState page, prepares the child frame, updates
 * UIStacker and notifies LobbyUtil. Once the frame is on stage, a TimeManager callback checks
 * picture impressions, and both screen probes get the viewport rectangles, which are refreshed on
 * resize.
 */
using System.Collections.Generic;
using FairyGUI.Utils;
using UnityEngine;
using FairyGUI;
using UI.Common;

//——————————————————————————————————
namespace UI.Lobby {
    public class UIMainFrame : GComponent {
        public Controller ctrlState;
        public GComponent gpViewPort;

        public GComponent gpLoaderViewPort;
        public UIDailyPackagesFrame frmDaily;
        public UISettingFrame frmSetting;
        public UILobbyFrame comLobby;
        public UIMainTitleFrame comTitle;


        public const string URL = "ui://37b09f24h0vz2w";

        /// <summary>
        /// Starts as LOBBY_STATE.MAX so the first switch is never skipped as a repeat.
        /// </summary>
        private LOBBY_STATE _curState;


        public UIMainFrame() : base() {

        }

        public static UIMainFrame CreateInstance() {
            return (UIMainFrame)UIPackage.CreateObject("Lobby", "MainFrame");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            gpViewPort = (GComponent)GetChild("gpViewPort");
            gpLoaderViewPort = (GComponent)GetChild("gpLoaderViewPort");
            frmDaily = (UIDailyPackagesFrame)GetChild("frmDaily");
            frmSetting = (UISettingFrame)GetChild("frmSetting");
            comLobby = (UILobbyFrame)GetChild("comLobby");
            comTitle = (UIMainTitleFrame)GetChild("comTitle");
        }

        public override void ConstructFromResource() {
            base.ConstructFromResource();

            InitModel();
            InitView();
            InitControl();

            PreloadTracker.Log("UIMainFrame ConstructFromResource");
        }

        public override void Dispose() {
            ReleaseControl();

            base.Dispose();
        }

        /// <summary>
        /// Maps the lobby state to a UIStacker state: LOBBY becomes HOME and MORE becomes STATIC.
        /// Any state not listed, such as MAX, leaves UIStacker unchanged.
        /// </summary>
        public void UpdateUIState() {
            switch (_curState) {
                case LOBBY_STATE.DAILY:
                    UIStacker.UpdateUIState(UI_STATE.DAILY);
                    break;
                case LOBBY_STATE.SETTING:
                    UIStacker.UpdateUIState(UI_STATE.SETTING);
                    break;
                case LOBBY_STATE.LOBBY:
                    UIStacker.UpdateUIState(UI_STATE.HOME);
                    break;
                case LOBBY_STATE.MORE:
                    UIStacker.UpdateUIState(UI_STATE.STATIC);
                    break;
            }
        }

        private void InitControl() {
            Message.AddListener(MsgType.LOBBY_SWITCH_STATE, OnSwtichState);
            Message.AddListener(MsgType.LOBBY_PACTURE_CACHED, OnPictureCached);
            onAddedToStage.Add(OnAdded2Stage);
            onSizeChanged.Add(OnSizeChange);
        }

        private void ReleaseControl() {
            // Removes the impression check registered in OnAdded2Stage so it stops after disposal.
            TimeManager.Remove(OnCheckPictureImpression);
            onAddedToStage.Remove(OnAdded2Stage);
            onSizeChanged.Remove(OnSizeChange);
            Message.RemoveListener(MsgType.LOBBY_SWITCH_STATE, OnSwtichState);
            Message.RemoveListener(MsgType.LOBBY_PACTURE_CACHED, OnPictureCached);
        }

        void OnPictureCached(object obj) {
            // The payload is converted with ToString before it is passed on.
            GameUtil.TryJoinAfterCached(obj.ToString());
        }

        private void OnAdded2Stage(EventContext context) {
            // The check is registered with 0.3 each time the frame is added to the stage, and
            // ReleaseControl removes it.
            TimeManager.Add(0.3f, OnCheckPictureImpression);
            WindowManager.Close(WindowId.SCNENSWITCH);

            // Both probes share static viewport rectangles taken from the two view components.
            // OnSizeChange repeats this so the rectangles follow resizing.
            UIPictureScreenProbe.RectViewPort = (gpViewPort as UIViewRectCom).rectViewPort;
            UIInScreenProbe.RectViewPort = (gpLoaderViewPort as UIViewRectCom).rectViewPort;
        }

        private void OnSizeChange(EventContext context) {
            UIPictureScreenProbe.RectViewPort = (gpViewPort as UIViewRectCom).rectViewPort;
            UIInScreenProbe.RectViewPort = (gpLoaderViewPort as UIViewRectCom).rectViewPort;
        }

        /// <summary>
        /// Runs before InitView, so the GameModel config is initialised before the first state
        /// switch.
        /// </summary>
        private void InitModel() {
            GameModel.inst.InitCfgInfo();
        }

        private void InitView() {
            // MAX differs from every state requested below, so the first call passes the equality
            // guard in OnSwtichState.
            _curState = LOBBY_STATE.MAX;
            if (GameSltInfo.BackFromGame) {
                if (GameSltInfo.IsJoinFromDaily) {
                    OnSwtichState(LOBBY_STATE.DAILY);
                } else {
                    OnSwtichState(LOBBY_STATE.LOBBY);
                }
            } else {
                OnSwtichState(LOBBY_STATE.LOBBY);
            }
        }

        /// <summary>
        /// The payload is a LOBBY_STATE. Switching to the current state does nothing, so the same
        /// state is never pushed twice in a row.
        /// </summary>
        private void OnSwtichState(object obj) {
            LOBBY_STATE state = (LOBBY_STATE)obj;
            if (state == _curState) {
                return;
            }
            _curState = state;
            LobbyUIStack.PushState(state);

            // The controller page index equals the enum value, so the page order in ctrlState must
            // follow LOBBY_STATE.
            ctrlState.SetSelectedIndex((int)obj);
            switch (_curState) {
                case LOBBY_STATE.DAILY:
                    // The unlock-video ad scene is loaded before the daily packs are refreshed.
                    ADTrader.inst.Load(AdSceneName.SCN_VIDEO_UNLOCK);
                    frmDaily.UpdateDaily();
                    break;
                case LOBBY_STATE.SETTING:
                    frmSetting.InitSetting();
                    break;
                case LOBBY_STATE.LOBBY:
                    comLobby.Switch2Main();
                    break;
                case LOBBY_STATE.MORE:
                    comLobby.Switch2More();
                    break;
            }

            // This runs after the child frame is prepared, and LobbyUtil is told about the change
            // last.
            UpdateUIState();

            LobbyUtil.OnLobbyStateChanged();
        }

        private void OnCheckPictureImpression() {
            // Impressions are only checked while the lobby or more page is showing.
            if (_curState == LOBBY_STATE.LOBBY || _curState == LOBBY_STATE.MORE) {
                UIInScreenProbe.OnCheckTimeTicker();
                UIPictureScreenProbe.OnCheckImpression();
            }
        }
    }
}
