/*
 * Holds the shine animations for buy-coin buttons: a ctrlState controller and one transition per
 * coin page, coinStar0 through coinStar6, all looked up by name after the base ConstructFromXML
 * runs. UIBuyCoinBtn.Shing looks these transitions up again by name, built from its own page
 * index, so each name must keep that pattern.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
    public class UIBuyCoinBtnShing : GComponent {
        public Controller ctrlState;
        public Transition coinStar0;
        public Transition coinStar1;
        public Transition coinStar2;
        public Transition coinStar3;
        public Transition coinStar4;
        public Transition coinStar5;
        public Transition coinStar6;

        public const string URL = "ui://37b09f24x8p3whc";

        public static UIBuyCoinBtnShing CreateInstance()
        {
            return (UIBuyCoinBtnShing)UIPackage.CreateObject("Lobby", "BuyCoinBtnShing");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            coinStar0 = GetTransition("coinStar0");
            coinStar1 = GetTransition("coinStar1");
            coinStar2 = GetTransition("coinStar2");
            coinStar3 = GetTransition("coinStar3");
            coinStar4 = GetTransition("coinStar4");
            coinStar5 = GetTransition("coinStar5");
            coinStar6 = GetTransition("coinStar6");
        }
    }
}
