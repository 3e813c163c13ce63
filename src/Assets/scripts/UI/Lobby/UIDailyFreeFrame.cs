/*
 * Binds a Lobby frame's icon, three buttons and its fade-in and fade-out transitions to public
 * fields. The frame has no behaviour of its own, so the code that shows it must wire the buttons
 * and play the transitions.
 */
namespace UI.Lobby
{
    public class UIDailyFreeFrame : FairyGUI.GComponent
    {
        /// <summary>
        /// Names must match the package; GetChild gives null for a missing child, and the field
        /// keeps that null.
        /// </summary>
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.comIcon = (FairyGUI.GComponent)this.GetChild("comIcon");
            this.btnConfirm = (FairyGUI.GButton)this.GetChild("btnConfirm");
            this.btnClose = (FairyGUI.GButton)this.GetChild("btnClose");
            this.btnVideoGet = (FairyGUI.GButton)this.GetChild("btnVideoGet");
            this.tlFadeIn = this.GetTransition("tlFadeIn");
            this.tlFadeOut = this.GetTransition("tlFadeOut");
        }

        /// <summary>
        /// Builds the DailyFreeFrame component from the Lobby package.
        /// </summary>
        public static UIDailyFreeFrame CreateInstance()
        {
            return (UIDailyFreeFrame)FairyGUI.UIPackage.CreateObject("Lobby", "DailyFreeFrame");
        }

        public const string URL = "ui://37b09f24g4lawgy";

        public FairyGUI.GComponent comIcon;
        public FairyGUI.GButton btnConfirm;
        public FairyGUI.GButton btnClose;
        public FairyGUI.GButton btnVideoGet;
        public FairyGUI.Transition tlFadeIn;
        public FairyGUI.Transition tlFadeOut;
    }
}
