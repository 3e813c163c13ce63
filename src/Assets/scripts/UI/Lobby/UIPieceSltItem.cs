/*
 * One entry in the piece-count picker. InitPiece stores the count, which UIPieceSltSlider reads
 * back on click to find its index, and shows it as "x" plus PieceCntUtil's text. InitEmpty only
 * blanks the label.
 */
using FairyGUI;

namespace UI.Lobby
{
    public class UIPieceSltItem : GComponent
    {
        public GTextField title;
        public PIECE_CNT piece { get; private set; }

        public const string URL = "ui://37b09f24qf31wi1";

        public static UIPieceSltItem CreateInstance()
        {
            return (UIPieceSltItem)UIPackage.CreateObject("Lobby", "PieceSltItem");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            title = (GTextField)GetChild("title");
        }

        public void InitEmpty()
        {
            title.text = string.Empty;
        }

        public void InitPiece(PIECE_CNT cnt)
        {
			piece = cnt;
            title.text = "x" + PieceCntUtil.Piece2String(cnt);
        }
    }
}
