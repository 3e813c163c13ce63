/*
 * Label that shows the selected piece count. It exposes the tlSetCnt transition, which
 * UIPieceSltSlider restarts each time the selection text changes.
 */
using UnityEngine;
using FairyGUI;

namespace UI.Lobby
{
    public class UIPieceSltThumb : GLabel
    {
        public Transition tlSetCnt;

        public const string URL = "ui://37b09f24f8f8wic";

        public static UIPieceSltThumb CreateInstance()
        {
            return (UIPieceSltThumb)UIPackage.CreateObject("Lobby", "PieceSltThumb");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            tlSetCnt = GetTransition("tlSetCnt");
        }
    }
}
