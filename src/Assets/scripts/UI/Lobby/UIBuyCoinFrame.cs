/*
 * Layout of the buy-coin screen. After the base ConstructFromXML builds the component, it binds by
 * name the background, title bar, seven UIItemWrapper slots (six paid and one free), a recover
 * rich text field, and fade-in and fade-out transitions. The frame itself adds no listeners or
 * behaviour.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
    public class UIBuyCoinFrame : GComponent {
        public GComponent imgBg;
        public UIGameTitleBar comTitleBar;
        public UIItemWrapper btnCoin1;
        public UIItemWrapper btnCoin2;
        public UIItemWrapper btnCoin3;
        public UIItemWrapper btnCoin4;
        public UIItemWrapper btnFreeCoin;
        public UIItemWrapper btnCoin5;
        public UIItemWrapper btnCoin6;
        public GRichTextField btnRecover;
        public Transition FadeIn;
        public Transition FadeOut;

        public const string URL = "ui://37b09f24p5diwbv";

        public static UIBuyCoinFrame CreateInstance()
        {
            return (UIBuyCoinFrame)UIPackage.CreateObject("Lobby", "BuyCoinFrame");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            imgBg = (GComponent)GetChild("imgBg");
            comTitleBar = (UIGameTitleBar)GetChild("comTitleBar");
            btnCoin1 = (UIItemWrapper)GetChild("btnCoin1");
            btnCoin2 = (UIItemWrapper)GetChild("btnCoin2");
            btnCoin3 = (UIItemWrapper)GetChild("btnCoin3");
            btnCoin4 = (UIItemWrapper)GetChild("btnCoin4");
            btnFreeCoin = (UIItemWrapper)GetChild("btnFreeCoin");
            btnCoin5 = (UIItemWrapper)GetChild("btnCoin5");
            btnCoin6 = (UIItemWrapper)GetChild("btnCoin6");
            btnRecover = (GRichTextField)GetChild("btnRecover");
            FadeIn = GetTransition("FadeIn");
            FadeOut = GetTransition("FadeOut");
        }
    }
}
