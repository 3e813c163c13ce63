/**This is an automated file. DO NOT EDIT*/
using FairyGUI;
using UnityEngine;
using FairyGUI.Utils;
using UI.Common;

namespace UI.Lobby
{
	public class UIBillboardsCom: GComponent, IWrapperItem, ILobbyScrollItem
	{
		public GComponent comViewRect;
		public GList lstBillboard;
		public GList lstPage;
		public Transition tlFadeIn;
		public const string URL = "ui://37b09f24h0vz2z";
		public static Vector2Int STAND_SIZE = new Vector2Int(892, 284);
		
		private static UIBillboardsCom _inst = null;
		private int _idxCur;
		private int _totalCnt;
		private int[] _arrPictures;
		private GameModel _model;
		private int _themeId;
		private int _packId;
		
		public static UIBillboardsCom CreateInstance()
		{
			return (UIBillboardsCom)UIPackage.CreateObject("Lobby", "BillboardsCom");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			comViewRect = (GComponent)GetChild("comViewRect");
			lstBillboard = (GList)GetChild("lstBillboard");
			lstPage = (GList)GetChild("lstPage");
			tlFadeIn = GetTransition("tlFadeIn");
		}
		
		public static bool hasInst
		{
			get
			{
				return _inst != null;
			}
		}
		
		public static UIBillboardsCom inst
		{
			get
			{
				if (_inst == null)
				{
					_inst = CreateInstance();
				}
				
				return _inst;
			}
		}
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			
			InitControl();
			InitBillboards();
		}

		public override void Dispose ()
		{
			_model = null;
			_arrPictures = null;
			Timers.inst.Remove(OnAutoNext);
			_inst = null;
			ReleaseControl();

			base.Dispose ();
		}
		
		public GObject obj
		{
			get
			{
				return this;
			}
		}

		private void InitBillboards()
		{
			_model = GameModel.inst;
			lstBillboard.SetVirtualAndLoop();
			lstBillboard.itemRenderer = OnBillboardRender;
			RefreshBillboard();
			AsyncGameDataUtil.AsyncCacheBillboardDetail(OnBillboardCached);
			tlFadeIn.Play();
		}

		void OnBillboardCached(bool cached)
		{
			if (cached)
			{
				RefreshBillboard();
			}
		}

		void RefreshBillboard()
		{
			_packId = BillboardUtil.FetchBillboard1stPackId;
			_arrPictures = BillboardUtil.FetchBillboardPictures();
			_totalCnt = (_arrPictures == null) ? 0 : _arrPictures.Length;
			lstBillboard.numItems = _totalCnt;
			lstPage.numItems = _totalCnt;
			
			if (_totalCnt > 0)
			{
				SweepItem(0);
			}
			
			UIPictureScreenProbe.SortProbes();
		}

		void OnBillboardRender(int index, GObject item)
		{
			if (index < 0)
			{
				return;
			}

			int pictureId = _arrPictures[index];
			PictureInfo info = _model.FetchPictureInfo(pictureId);

			if (info != null)
			{
				UIBillboardsItem bi = ((UIBillboardsItem)item);
				bi.UpdateInfo(info, -1, _packId, index);
			}
		}

		void InitControl()
		{
			lstBillboard.scrollPane.onScrollEnd.Add(OnBillboardScrollEnd);
			lstBillboard.scrollPane.onScroll.Add(OnItemsScroll);
			lstBillboard.onClickItem.Add(OnPictureClick);
		}

		void ReleaseControl()
		{
			lstBillboard.onClickItem.Remove(OnPictureClick);
			lstBillboard.scrollPane.onScrollEnd.Remove(OnBillboardScrollEnd);
		}

		void OnPictureClick(EventContext context)
		{
			GameSltInfo.CurSltThemeInfo = BillboardUtil.FetchBillboard1stThemeInfo;
			UIBillboardsItem item = context.data as UIBillboardsItem;
			GameSltInfo.CurSltPackId = BillboardUtil.FetchBillboard1stPackId;
			WindowManager.Open(WindowId.PICTURE_OP, new object[]{_arrPictures, item.pictureId, BillboardUtil.FetchBillboardTitleName()});
		}

		void OnBillboardScrollEnd(EventContext context)
		{
			_idxCur = (lstBillboard.GetFirstChildInView() + 1) % lstBillboard.numItems;
			lstPage.selectedIndex = _idxCur;
		}

		void OnItemsScroll(EventContext context)
		{
			lstBillboard.InvalidateBatchingState(true);
		}

		public bool Active
		{
			set
			{
				if (value)
				{
					OnActive();
				}
				else
				{
					OnDisavtive();
				}
			}
		}

		void OnActive()
		{
			visible = true;
			Timers.inst.Remove(OnAutoNext);
			Timers.inst.Add(5f, 0, OnAutoNext);
		}

		void OnDisavtive()
		{
			visible = false;
			Timers.inst.Remove(OnAutoNext);
		}

		public void OnAdd2Wrapper()
		{
			OnActive();
		}

		public void OnRemovedWrapper()
		{
		}
		
		private void OnAutoNext(object param)
		{
			if (_totalCnt > 0)
			{
				SweepItem(1);
			}
		}
		
		private void SweepItem(int delta)
		{
			_idxCur += delta;

			while (_idxCur < 0)
			{
				_idxCur += _totalCnt;
			}

			_idxCur %= _totalCnt;
			int scrollIdxCur =  lstBillboard.GetFirstChildInView();
			int scrollIdxDst = _idxCur - 1;
			int deltaIdx = scrollIdxDst - scrollIdxCur;

			if (delta == 0)
			{
				scrollIdxDst = (_idxCur + _totalCnt - 1) % _totalCnt;
			}
			else if ((deltaIdx * delta) < 0)
			{
				scrollIdxDst += _totalCnt;

				if (delta > 0)
				{
					lstBillboard.ScrollToView(scrollIdxCur + _totalCnt);
				
				}

			}

			lstBillboard.ScrollToView(scrollIdxDst, delta != 0);
			lstPage.selectedIndex = _idxCur;
		}

		public Rect rectViewPort
		{
			get
			{
				return ((UIViewRectCom)comViewRect).rectViewPort;
			}
		}

		public int themeId
		{
			get
			{
				return -1;   // negative for billboard 
			}
		}
	}
}
