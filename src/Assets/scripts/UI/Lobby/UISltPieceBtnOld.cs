/*
 * Lobby button that holds a PIECE_CNT value and displays it in lblText, built through UIPackage
 * and bound in ConstructFromXML.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
    public class UISltPieceBtnOld : GButton
    {
        public Controller ctrlOutlook;
        public GTextField lblText;
        public const string URL = "ui://37b09f24ua4awa0";

        private PIECE_CNT _cnt;

        public UISltPieceBtnOld() : base()
        {
        }

        public static UISltPieceBtnOld CreateInstance()
        {
            return (UISltPieceBtnOld)UIPackage.CreateObject("Lobby", "SltPieceBtnOld");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlOutlook = GetController("ctrlOutlook");
            lblText = (GTextField)GetChild("lblText");
        }

        public PIECE_CNT PieceCnt
        {
            get { return _cnt; }
            // Setting the count updates the label first, as "x" plus PieceCntUtil's text, so
            // lblText must be bound before this setter runs.
            set {
                lblText.text = "x" + PieceCntUtil.Piece2String(value);
                _cnt = value;
            }
        }
    }
}
