/*
 * Piece-count selector. Init picks the option set for the pad or phone layout, fills the list and
 * selects the default without reporting it. A click on a different item moves the selection and
 * sends the chosen count's integer value through OnSltChange, and the thumb label and ctrlPiece
 * follow the selected index.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;

namespace UI.Lobby
{
    public class UIPieceSltSlider : FairyGUI.GComponent
    {
        public Controller ctrlAdapt;
        public Controller ctrlPiece;
        public GList lstPieceCnt;
        public UIPieceSltThumb lblSltCnt;
		public DelegateDef.calleeInt2Void OnSltChange;

        /// <summary>
        /// Options in display order. Their positions match the list items and ctrlPiece's pages.
        /// </summary>
        List<PIECE_CNT> _lstPiece;
		int _curIdx;

        public const string URL = "ui://37b09f24qf31wi0";

        public static UIPieceSltSlider CreateInstance()
        {
            return (UIPieceSltSlider)UIPackage.CreateObject("Lobby", "PieceSltSlider");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlAdapt = GetController("ctrlAdapt");
            ctrlPiece = GetController("ctrlPiece");
            lstPieceCnt = (GList)GetChild("lstPieceCnt");
            lblSltCnt = (UIPieceSltThumb)GetChild("lblSltCnt");
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            InitView();
            InitControl();
        }
			
		public override void Dispose()
		{
            // Clears the callback so that no handler is called on a disposed selector.
            OnSltChange = null;
			base.Dispose();
		}

        public void Init(PIECE_CNT defCnt, bool pad = false)
        {
			if (pad)
			{
				ctrlAdapt.selectedIndex = 1;
				_lstPiece = new List<PIECE_CNT> ();
                _lstPiece.Add(PIECE_CNT.CNT_56);
                _lstPiece.Add(PIECE_CNT.CNT_110);
                _lstPiece.Add(PIECE_CNT.CNT_195);
                _lstPiece.Add(PIECE_CNT.CNT_288);
                _lstPiece.Add(PIECE_CNT.CNT_550);
			}
			else
			{
				ctrlAdapt.selectedIndex = 0;
				_lstPiece = new List<PIECE_CNT> ();
                _lstPiece.Add(PIECE_CNT.CNT_35);
                _lstPiece.Add(PIECE_CNT.CNT_70);
                _lstPiece.Add(PIECE_CNT.CNT_140);
			}
			// Sets the item count, which calls OnPieceRender for each entry.
			lstPieceCnt.numItems = _lstPiece.Count;
            // defCnt must be one of the listed counts, because OnUpdateSlt indexes _lstPiece with
            // this result.
            _curIdx = _lstPiece.IndexOf(defCnt);
            // true skips OnSltChange, so setting the default is not reported as a user choice.
            OnUpdateSlt(true);
        }

        private void InitView()
        {
            lstPieceCnt.itemRenderer = OnPieceRender;
        }

        private void OnPieceRender(int index, GObject item)
        {
            UIPieceSltItem holder = item as UIPieceSltItem;
            holder.InitPiece(_lstPiece[index]);
        }

        private void InitControl()
        {
            lstPieceCnt.onClickItem.Add(OnItemClick);
        }

        private void OnItemClick(EventContext context)
        {
            UIPieceSltItem item = context.data as UIPieceSltItem;
            // Finds the index by value, which relies on each count being listed once.
            int idx = _lstPiece.IndexOf(item.piece);
            if (idx != _curIdx)
            {
                _curIdx = idx;
                OnUpdateSlt();
            }
        }

        private void OnUpdateSlt(bool ignoreCallee = false)
        {
            lblSltCnt.text = "x" + PieceCntUtil.Piece2String(_lstPiece[_curIdx]);
			// Stop then Play restarts the transition even if it is still playing.
			lblSltCnt.tlSetCnt.Stop ();
			lblSltCnt.tlSetCnt.Play ();
            // The page equals the list position: CNT_110 on pad selects page 1.
            ctrlPiece.selectedIndex = _curIdx;

            if (!ignoreCallee && null != OnSltChange)
                OnSltChange((int)_lstPiece[_curIdx]);
        }
    }
}
