/*
 * Binds the daily pack unlock frame's state controller, background, close and confirm buttons,
 * reward text, loading component and title to public fields. It has no behaviour of its own.
 */
using FairyGUI;

namespace UI.Lobby
{
    public class UIDailyPackUnlockFrame : GComponent
    {
        /// <summary>
        /// The names must match the package's child and controller names.
        /// </summary>
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.ctrlState = this.GetController("ctrlState");
            this.bgCommon = (GComponent)this.GetChild("bgCommon");
            this.btnClose = (GButton)this.GetChild("btnClose");
            this.lblReward = (GTextField)this.GetChild("lblReward");
            this.btnConfirm = (GButton)this.GetChild("btnConfirm");
            this.comLoading = (GComponent)this.GetChild("comLoading");
            this.txtTitle = (GTextField)this.GetChild("txtTitle");
        }

        /// <summary>
        /// Builds the DailyPackUnlockFrame component from the Lobby package.
        /// </summary>
        public static UIDailyPackUnlockFrame CreateInstance()
        {
            return (UIDailyPackUnlockFrame)UIPackage.CreateObject("Lobby", "DailyPackUnlockFrame");
        }

        public const string URL = "ui://37b09f24hk5f52";

        public Controller ctrlState;
        public GComponent bgCommon;
        public GButton btnClose;
        public GTextField lblReward;
        public GButton btnConfirm;
        public GComponent comLoading;
        public GTextField txtTitle;
    }
}
