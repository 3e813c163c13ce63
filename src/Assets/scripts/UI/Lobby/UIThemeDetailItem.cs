/*
 * Renders one theme row in the lobby: the theme name, a short list of pack items and a more
 * button. UpdateTheme loads ThemeInfo through GameModel. RefreshInfo fetches the brief pack id
 * list and sets the item count, and OnPackRender fills each UIPackItem by index from that list.
 * Clicks record the theme in GameSltInfo, and the more button also opens the pack window. The row
 * disposes itself when its wrapper removes it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.Lobby
{
	public class UIThemeDetailItem : FairyGUI.GComponent, IWrapperItem, ILobbyScrollItem
	{
		public FairyGUI.GComponent comViewRect;
		public FairyGUI.GImage imgBg;
		public FairyGUI.GTextField lblThemeName;
		public FairyGUI.GButton btnMorePack;
		public FairyGUI.GList lstPack;
		public const string URL = "ui://37b09f24z0c4wf3";

		public UIThemeDetailItem()
			: base ()
        {
		}

		public static UIThemeDetailItem CreateInstance()
		{
			return (UIThemeDetailItem)FairyGUI.UIPackage.CreateObject("Lobby", "ThemeDetailItem");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			comViewRect = (FairyGUI.GComponent)GetChild("comViewRect");
			imgBg = (FairyGUI.GImage)GetChild("imgBg");
			lblThemeName = (FairyGUI.GTextField)GetChild("lblThemeName");
			btnMorePack = (FairyGUI.GButton)GetChild("btnMorePack");
			lstPack = (FairyGUI.GList)GetChild("lstPack");
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			InitView ();
			btnMorePack.onClick.Add (OnMoreClick);
			lstPack.onClickItem.Add (OnItemClick);
		}

		public override void Dispose()
		{
			_arrBriefPackId = null;
			_info = null;
			base.Dispose();
		}

		public FairyGUI.GObject obj {
			get{ return this; }
		}

		public Rect rectViewPort {
			// This needs comViewRect to be a UIViewRectCom, since the as-cast otherwise gives
			// null.
			get{ return (comViewRect as UI.Common.UIViewRectCom).rectViewPort; }
		}

		public int themeId {
			// 0 stands for no theme loaded yet.
			get {return _info == null ? 0 : _info.id; }
		}

		public void OnAdd2Wrapper()
		{

		}

		public void OnRemovedWrapper()
		{
			// Removal from the wrapper ends this row's life, so it must not be used afterwards.
			this.Dispose ();
		}

		/// <summary>
		/// 提取子件列表
		/// </summary>
		/// <returns></returns>
		public List<UIPackItem> FetchItemList()
		{
			List<UIPackItem> arrItem = new List<UIPackItem> ();
			FairyGUI.GObject[] arrChild = lstPack.GetChildren();
			foreach (FairyGUI.GObject item in arrChild) {
				// Only UIPackItem children are collected; other child types in lstPack are
				// skipped.
				if (item is UIPackItem) {
					arrItem.Add (item as UIPackItem);
				}
			}
			return arrItem;
		}

		public static Vector2Int ONE_LINE = new Vector2Int(892, 304);
		public static Vector2Int TWO_LINE = new Vector2Int(892, 539);
		ThemeInfo _info;
		System.Collections.Generic.IList<int> _arrBriefPackId;

		internal void UpdateTheme(int themeID)
		{
			// When the same theme is already shown, the fetch and rebuild are skipped.
			if (_info != null && _info.id == themeID) {
				return;
			}
			_info = GameModel.inst.FetchThemeInfo (themeID);
			RefreshInfo ();
		}

		void InitView()
		{
			lstPack.itemRenderer = OnPackRender;
		}

		void RefreshInfo()
		{
			if (_info == null) {
				return;
			}
			lblThemeName.text = _info.name;
			_arrBriefPackId = GameDataUtil.FetchThemePackBriefList (_info);

			int cnt = _arrBriefPackId.Count;
			// Rounds the count down to whole rows of three, capped at two rows: 7 gives 6 and 4
			// gives 3, while 0 to 2 stay as they are.
			if (cnt >= 6) {
				cnt = 6;
			} else if (cnt >= 3) {
				cnt = 3;
			}
			// The test uses the full pack array, not the brief list, so the more button shows
			// whenever the theme has packs beyond those displayed.
			btnMorePack.visible = _info.arrPackId.Length > cnt;
			lstPack.numItems = cnt;
			// Sizing the list to exactly cnt items makes the row height match the packs shown.
			lstPack.ResizeToFit (cnt);

			UIPictureScreenProbe.SortProbes ();
		}

		void OnPackRender(int index, FairyGUI.GObject item)
		{
            (item as UIPackItem).comProbe.InHomePage = true;
			(item as UIPackItem).InitPackInfo (_arrBriefPackId[index] ,_info.id, index, -1);
		}

		void OnMoreClick(FairyGUI.EventContext context)
		{
			GameSltInfo.CurSltThemeInfo = _info;
			WindowManager.Open (WindowId.PACK, _info.id);
		}

		void OnItemClick(FairyGUI.EventContext context)
		{
			GameSltInfo.CurSltThemeInfo = _info;
		}
	}
}
