/*
 * Splash component whose only code binds the imgLogo child after it is built from XML.
 * CreateInstance creates it from the Lobby package.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;

namespace UI.Lobby
{
    public class UISceneSplashFrame : FairyGUI.GComponent
    {
        public GImage imgLogo;

        public const string URL = "ui://37b09f24fo8a1r";

        public static UISceneSplashFrame CreateInstance()
        {
            return (UISceneSplashFrame)UIPackage.CreateObject("Lobby", "SceneSplashFrame");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            imgLogo = (GImage)GetChild("imgLogo");
        }
    }
}
