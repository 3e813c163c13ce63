/*
 * Piece-count selector button from the Lobby package that stores a PIECE_CNT value and shows it in
 * lblText.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
    public class UISltPieceBtn : GButton
    {
        public Controller ctrlOutlook;
        public GTextField lblText;
        public const string URL = "ui://37b09f24u68o2d";

        private PIECE_CNT _cnt;

        public UISltPieceBtn() : base()
        {
        }

        public static UISltPieceBtn CreateInstance()
        {
            return (UISltPieceBtn)UIPackage.CreateObject("Lobby", "SltPieceBtn");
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
            // The label is written before the field, as "x" followed by PieceCntUtil's text for
            // the count, so ConstructFromXML must already have bound lblText.
            set {
                lblText.text = "x" + PieceCntUtil.Piece2String(value);
                _cnt = value;
            }
        }
    }
}
