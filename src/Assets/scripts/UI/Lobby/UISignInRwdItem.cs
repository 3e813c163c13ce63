/*
 * Binds the Lobby SignInRwdItem button. Once base construction has run, ConstructFromXML resolves
 * by name its state controller, loaders, effect graph, price label and ad image. It also resolves
 * two UIBuyCoinMark children, a UIBuyCoinBtnShing child and the FadeIn and FadeOut transitions.
 * CreateInstance creates it through UIPackage so that binding runs.
 */
using FairyGUI;
using FairyGUI.Utils;

/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

namespace UI.Lobby
{
    public class UISignInRwdItem : GButton
    {
        public Controller ctrlState;
        public GLoader imgBg;
        public GLoader imgIcon;
        public GGraph gpEffectHolder;
        public GLoader imgBtnBg;
        public GLoader imgCoinCnt;
        public GTextField lblPrice;
        public GImage imgAd;
        public UIBuyCoinMark imgOff;
        public UIBuyCoinMark imgMark;
        public UIBuyCoinBtnShing comShing;
        public Transition FadeIn;
        public Transition FadeOut;
        public const string URL = "ui://37b09f24pergwkt";

        public UISignInRwdItem() : base()
        {
        }

        public static UISignInRwdItem CreateInstance()
        {
            return (UISignInRwdItem)UIPackage.CreateObject("Lobby", "SignInRwdItem");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Base construction must come first because it builds the children, controller and
            // transitions that the lookups below read.
            base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            imgBg = (GLoader)GetChild("imgBg");
            imgIcon = (GLoader)GetChild("imgIcon");
            gpEffectHolder = (GGraph)GetChild("gpEffectHolder");
            imgBtnBg = (GLoader)GetChild("imgBtnBg");
            imgCoinCnt = (GLoader)GetChild("imgCoinCnt");
            lblPrice = (GTextField)GetChild("lblPrice");
            imgAd = (GImage)GetChild("imgAd");
            imgOff = (UIBuyCoinMark)GetChild("imgOff");
            imgMark = (UIBuyCoinMark)GetChild("imgMark");
            comShing = (UIBuyCoinBtnShing)GetChild("comShing");
            FadeIn = GetTransition("FadeIn");
            FadeOut = GetTransition("FadeOut");
        }
    }
}
