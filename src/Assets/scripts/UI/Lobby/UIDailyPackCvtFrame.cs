/*
 * Binds a Lobby frame's background, title, content and coin-count texts, delete and close buttons,
 * and fade transitions to public fields. It has no behaviour of its own.
 */
namespace UI.Lobby
{
    public class UIDailyPackCvtFrame : FairyGUI.GComponent
    {
        /// <summary>
        /// comBG is cast to UIWindowBgImg, so the package child must be of that class or the cast
        /// throws.
        /// </summary>
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.comBG = (UIWindowBgImg)this.GetChild("comBG");
            this.txtContent = (FairyGUI.GTextField)this.GetChild("txtContent");
            this.txtTitle = (FairyGUI.GTextField)this.GetChild("txtTitle");
            this.btnDelete = (FairyGUI.GButton)this.GetChild("btnDelete");
            this.lblCoinCnt = (FairyGUI.GTextField)this.GetChild("lblCoinCnt");
            this.btnClose = (FairyGUI.GButton)this.GetChild("btnClose");
            this.tlFadeIn = this.GetTransition("tlFadeIn");
            this.tlFadeOut = this.GetTransition("tlFadeOut");
        }

        /// <summary>
        /// Builds the DailyPackCvtFrame component from the Lobby package.
        /// </summary>
        public static UIDailyPackCvtFrame CreateInstance()
        {
            return (UIDailyPackCvtFrame)FairyGUI.UIPackage.CreateObject("Lobby", "DailyPackCvtFrame");
        }

        public const string URL = "ui://37b09f24ks3gwhk";

        public UIWindowBgImg comBG;
        public FairyGUI.GTextField txtContent;
        public FairyGUI.GTextField txtTitle;
        public FairyGUI.GButton btnDelete;
        public FairyGUI.GTextField lblCoinCnt;
        public FairyGUI.GButton btnClose;
        public FairyGUI.Transition tlFadeIn;
        public FairyGUI.Transition tlFadeOut;
    }
}
