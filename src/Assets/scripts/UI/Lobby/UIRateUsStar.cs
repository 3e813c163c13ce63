/*
 * Star button in the rate-us list. It binds its ctrlSelected controller after being built from
 * XML, so callers can set the star's page through that field.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;

namespace UI.Lobby
{
    public class UIRateUsStar : FairyGUI.GButton
    {
        public Controller ctrlSelected;

        public const string URL = "ui://37b09f24rl9hwiq";

        public static UIRateUsStar CreateInstance()
        {
            return (UIRateUsStar)UIPackage.CreateObject("Lobby", "RateUsStar");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlSelected = GetController("ctrlSelected");
        }
    }
}
