/*
 * Placeholder lobby component that puts UIStacker into the home state when it is built from its
 * resource, then signals how the lobby was entered. When returning from a game, it clears the
 * back-to-main flag, closes the scene-switch window and asks for the settle curtain to close.
 * Otherwise it sends LOBBY_INITIALIZED.
 */
using FairyGUI.Utils;
using UnityEngine;
using FairyGUI;

//——————————————————————————————————
namespace UI.Lobby {
    public class UIMainFrameHolder : GComponent {

        public GGraph gpNothing;

        public const string URL = "ui://37b09f24p4h3wbg";

        public UIMainFrameHolder() : base() {
        }

        public static UIMainFrameHolder CreateInstance() {
            return (UIMainFrameHolder)UIPackage.CreateObject("Lobby", "MainFrameHolder");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            gpNothing = (GGraph)GetChild("gpNothing");
        }

        public override void ConstructFromResource() {
            base.ConstructFromResource();

            UIStacker.UpdateUIState(UI_STATE.HOME);
            PreloadTracker.Log("UIMainFrameHolder ConstructFromResource");

            // The branch depends on whether this construction follows a finished game or is a
            // fresh lobby start.
            if (GameSltInfo.BackFromGame) {
                GameUtil.isGameBack2MainProcessed = false;
                UIStacker.OcclusionFullWinUpdate(false);

                WindowManager.Close(WindowId.SCNENSWITCH, false);
                Message.Send(MsgType.GAME_CLOSE_SETTLE_CURTAIN);
            } else {
                Message.Send(MsgType.LOBBY_INITIALIZED);
            }
        }

        public override void Dispose() {
            base.Dispose();
        }

    }
}
