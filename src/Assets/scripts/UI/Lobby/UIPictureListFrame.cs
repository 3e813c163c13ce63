/*
 * Fills one picture list from one of several sources: hot pictures, a random recommendation set,
 * the player's own pictures, passed pictures, or the pictures of one package. Each Init method
 * records the current state, picks a ctrlPicture page, loads an id array into _lstPictures,
 * assigns the matching item renderer and sets numItems, so the renderer reads _lstPictures by item
 * index. The hot and own lists can be split across two instances: the top instance shows the first
 * N ids and the other shows the rest, its renderer adding N to the index. The recommendation path
 * may first wait for an async cache of theme details, and its callback checks that the list is
 * still in the recommendation state.
 */
using System;
using UnityEngine;

namespace UI.Lobby
{
	public class UIPictureListFrame : FairyGUI.GComponent
	{
		/// <summary>
		/// Number of hot ids shown by the top instance; the non-top instance starts rendering at
		/// this offset. Being static, it is shared by every instance.
		/// </summary>
		public static int _topCntInHot = 6;
		
		public FairyGUI.Controller ctrlPicture;
		public FairyGUI.GGraph gpAdapt;
		public FairyGUI.GList lstPackage;
		public FairyGUI.GTextField lblPackageName;
		public UIEditorTitleCom comEditorTitle;
		public FairyGUI.GImage imgIcon;

		public const string URL = "ui://37b09f24h0vz38";

		/// <summary>
		/// Which source the list shows; late callbacks and OnPictureAppend check it before touching
		/// the list.
		/// </summary>
		private PICTURE_LIST_STATE _curState;
		private PackageInfo _curPackInfo;
		/// <summary>
		/// Ids read by whichever renderer is active; each Init replaces the whole array.
		/// </summary>
		private int[] _lstPictures;

		private bool _topOfHot;
		private bool _topOfMine;
		/// <summary>
		/// Per-instance counterpart of _topCntInHot for the player's own pictures, used the same
		/// way by InitMyPackages and OnPictureRender.
		/// </summary>
		private int _topCntInMine = 6;

		public UIPictureListFrame() :base(){}

		public static UIPictureListFrame CreateInstance()
		{
			return (UIPictureListFrame)FairyGUI.UIPackage.CreateObject("Lobby", "PictureListFrame");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlPicture = GetController("ctrlPicture");
			gpAdapt = (FairyGUI.GGraph)GetChild("gpAdapt");
			lstPackage = (FairyGUI.GList)GetChild("lstPackage");
			lblPackageName = (FairyGUI.GTextField)GetChild("lblPackageName");
			comEditorTitle = (UIEditorTitleCom)GetChild("comEditorTitle");
			imgIcon = (FairyGUI.GImage)GetChild("imgIcon");
		}

		public override void ConstructFromResource()
		{
			// Both steps use child fields, so they run only after base construction has bound
			// them.
			base.ConstructFromResource();

			InitAdaptScreen();
			InitControl();
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		public void InitHot(bool top = false)
		{
			this._topOfHot = top;

			this._curState = PICTURE_LIST_STATE.HOT;
			this._curPackInfo = null;

			// The top instance uses page 5 and the remaining part uses page 6.
			if (this._topOfHot)
				this.ctrlPicture.SetSelectedIndex(5);
			else
				this.ctrlPicture.SetSelectedIndex(6);

			this._lstPictures = GameModel.inst.FetchHotPictureList();
			// The renderer is assigned before numItems, because setting numItems renders the items
			// through the current itemRenderer.
			this.lstPackage.itemRenderer = OnHotRender;

			// Example with 10 hot ids and a count of 6: the top instance shows 6, the other shows
			// 4 and renders ids 6 to 9 through the offset in OnHotRender; with only 4 ids the
			// other shows Max(0, -2) = 0.
			if (this._topOfHot)
				this.lstPackage.numItems = Math.Min(this._lstPictures.Length, _topCntInHot);
			else
				this.lstPackage.numItems = Math.Max(0, this._lstPictures.Length - _topCntInHot);

			this.lstPackage.ResizeToFit(this._lstPictures.Length);
		}

		public void InitRmdRcmd()
		{
			this._curState = PICTURE_LIST_STATE.RCMD;
			this._curPackInfo = null;
			UINativeAdItem.PeelItems(this.lstPackage);

			// A theme id of 0, or one whose full details are already cached, renders at once;
			// otherwise the details are fetched asynchronously and page 4 is shown meanwhile.
			if (GameModel.inst.rcmdThemeId != 0
				&& !GameDataUtil.HasFullThemeDetails(GameModel.inst.rcmdThemeId))
			{
				AsyncGameDataUtil.AsyncCacheThemeDetails(
					GameModel.inst.rcmdThemeId,
					OnRcmdPictureSetReFetched);

				this.ctrlPicture.SetSelectedIndex(4);
			}
			else
				OnRcmdPictureSetFetched(GameModel.inst.rcmdThemeId, true);
		}

		/// <summary>
		/// Completion of the async cache: AdjustCacheRdmRcmd runs before the shared path, and the
		/// cached flag is not used.
		/// </summary>
		private void OnRcmdPictureSetReFetched(int packId, bool cached)
		{
			GameModel.inst.AdjustCacheRdmRcmd();
			this.OnRcmdPictureSetFetched(packId, true);
		}

		private void OnRcmdPictureSetFetched(int packId, bool cached)
		{
			// The user may have opened another list while the fetch was pending; this guard keeps
			// a late callback from overwriting it.
			if (this._curState != PICTURE_LIST_STATE.RCMD)
				return;

			this.UpdateRcmd();
		}

		/// <summary>
		/// force is handed to RdmRcmdPictureId; the refresh button passes true, the first display
		/// passes false.
		/// </summary>
		private void UpdateRcmd(bool force = false)
		{
			this.ctrlPicture.SetSelectedIndex(3);

			this._lstPictures = GameModel.inst.RdmRcmdPictureId(force).ToArray();
			this.lstPackage.itemRenderer = OnRdmRcmdRender;
			this.lstPackage.numItems = this._lstPictures.Length;
			this.ctrlPicture.SetSelectedIndex(3);
			this.lstPackage.ResizeToFit(this._lstPictures.Length);
			this.lblPackageName.text = GameText.TIPS_16;

            // After the list is rebuilt, the home-page probes are re-sorted so their ScreenPos
            // follows the new layout.
            UIPictureScreenProbe.SortProbes();
		}

		public void InitMyPackages(bool top = false, bool all = false)
		{
			this._topOfMine = top;

			this._curState = PICTURE_LIST_STATE.MINE;
			this._curPackInfo = null;
			this.ctrlPicture.SetSelectedIndex(0);
			UINativeAdItem.PeelItems(this.lstPackage);

            this._lstPictures = GameModel.inst.FetchMyPictureList(false).ToArray();

			this.lstPackage.itemRenderer = OnPictureRender;

			// all overrides the top split. Example with 8 own pictures and a count of 6: top shows
			// 6, the rest shows 2, and all shows 8.
			if (all)
				this.lstPackage.numItems = this._lstPictures.Length;
			else if (this._topOfMine)
				this.lstPackage.numItems = Math.Min(this._lstPictures.Length, this._topCntInMine);
			else
				this.lstPackage.numItems = Math.Max(0, this._lstPictures.Length - this._topCntInMine);

			this.lstPackage.ResizeToFit(this._lstPictures.Length);
			// Only the top instance shows the title text and icon.
			this.lblPackageName.text = top ? GameText.TIPS_3 : string.Empty;
			this.imgIcon.visible = top;
		}

		public void InitMyPass()
		{
			this._curState = PICTURE_LIST_STATE.PASSED;
			UINativeAdItem.PeelItems(this.lstPackage);

			this.ctrlPicture.SetSelectedIndex(0);
			this._curPackInfo = null;
			this._lstPictures = RecordModel.inst.FetchPassList().ToArray();

			this.lstPackage.itemRenderer = OnPassRender;
			this.lstPackage.numItems = this._lstPictures.Length;
			this.lstPackage.ResizeToFit(this._lstPictures.Length);
			this.lblPackageName.text = GameText.TIPS_15;
			this.imgIcon.visible = true;
		}

		/// <summary>
		/// The package's ids are filtered with FilterMyAchieve and sorted, then the array overload
		/// fills the list, adds native ads and shows the package name; FetchPackageInfo's result is
		/// dereferenced, so it must not be null.
		/// </summary>
		public void InitPictures(int packId)
		{
			this._curState = PICTURE_LIST_STATE.LOCK;
			this._curPackInfo = GameModel.inst.FetchPackageInfo(packId);
			this._lstPictures = GameDataUtil.FilterMyAchieve(this._curPackInfo.arrPictureId);
			GameDataUtil.SortPictures(this._lstPictures);
			this.ctrlPicture.SetSelectedIndex(1);
			this.lstPackage.itemRenderer = OnNormalPictureRender;

			this.InitPictures(this._lstPictures);
			this.imgIcon.visible = true;
		}

		private void InitControl()
		{
			this.comEditorTitle.btnRefreshRcmd.onClick.Add(OnRefreshRcmd);
		}

		private void OnRefreshRcmd(FairyGUI.EventContext context)
		{
			AnalysticsUtil.CollectEvent("GUESS_LIKE");
			this.UpdateRcmd(true);
		}

		internal void OnBackClick()
		{
		}

		/// <summary>
		/// A null array falls back to the package's full id list; _curPackInfo is read either way,
		/// so it must be set first.
		/// </summary>
		private void InitPictures(int[] arrPicture = null)
		{
			this._lstPictures = arrPicture == null ? this._curPackInfo.arrPictureId : arrPicture;

			UINativeAdItem.PeelItems(this.lstPackage);
			this.lstPackage.numItems = this._lstPictures.Length;
			this.InsertNativeAd();

            // numItems is read after InsertNativeAd, so the size covers whatever items that call
            // leaves in the list.
            this.lstPackage.ResizeToFit(this.lstPackage.numItems);
			this.lblPackageName.text = this._curPackInfo.name;
			this.imgIcon.visible = true;
		}

		/// <summary>
		/// Loads the currently played pictures but keeps whichever renderer was assigned last.
		/// </summary>
		private void InitContinuePictures()
		{
			this._lstPictures = GameModel.inst.lstOnPlaying.ToArray();

			UINativeAdItem.PeelItems(this.lstPackage);
			this.lstPackage.numItems = this._lstPictures.Length;
			this.lblPackageName.text = GameText.TIPS_3;
		}

		/// <summary>
		/// Owned pictures show as mine; others show locked under the recommended package id with
		/// the true flag. Every item gets a blue border.
		/// </summary>
		private void OnRdmRcmdRender(int index, FairyGUI.GObject item)
		{
			var itemPicture = item as UIPictureItem;

			var pictureId = this._lstPictures[index];
			if (GameModel.inst.InMyPictures(pictureId))
                itemPicture.Switch2Mine(pictureId, index);
			else 
				itemPicture.Switch2Lock(
					pictureId, 
					index,
                    GameModel.inst.rcmdPackId,
                    true);

            itemPicture.BlueBorder = true;
		}

		private void OnNormalPictureRender(int index, FairyGUI.GObject item)
		{
			var itemPicture = item as UIPictureItem;

			var pictureId = this._lstPictures[index];
			// Without package info, items are bound to package id 0.
			var packId = this._curPackInfo == null ? 0 : this._curPackInfo.id;
			if (GameModel.inst.InMyPictures(pictureId))
                itemPicture.Switch2Mine(pictureId, index, packId);
			else itemPicture.Switch2Lock(
				pictureId, 
				index,
				packId,
                false);
		}

		private void OnHotRender(int index, FairyGUI.GObject item)
		{
			var itemPicture = item as UIPictureItem;

			// The non-top instance shows the ids after the first _topCntInHot, so the list index
			// is shifted; the shifted index is also passed to the item.
			if (!this._topOfHot)
				index += _topCntInHot;

			var pictureId = this._lstPictures[index];
			if (GameModel.inst.InMyPictures(pictureId))
                itemPicture.Switch2Mine(pictureId, index);
			else itemPicture.Switch2Lock(
				pictureId, 
				index, 0, false);
		}

		private void OnPictureRender(int index, FairyGUI.GObject item)
		{
			var itemPicture = item as UIPictureItem;

			// Indexes past the array end render special items: index equal to the length shows
			// Finish, any larger index shows More.
			if(!this._topOfMine)
				index += _topCntInMine;

			if(index < this._lstPictures.Length)
                itemPicture.Switch2Mine(this._lstPictures[index], index);
			else if(index == this._lstPictures.Length)
				itemPicture.Switch2Finish();
			else itemPicture.Switch2More();
		}

		private void OnPassRender(int index, FairyGUI.GObject item)
		{
			var itemPicture = item as UIPictureItem;
            itemPicture.Switch2Passed(this._lstPictures[index], index);
		}

		private void InsertNativeAd()
		{
			var cnt = lstPackage.numItems;
			AdLabor.InsertNativeAd(lstPackage, cnt);
		}

		/// <summary>
		/// Rebuilds the own list only when that list is showing, keeping the top split; the all
		/// flag falls back to false.
		/// </summary>
		void OnPictureAppend(object obj)
		{
			if(this._curState == PICTURE_LIST_STATE.MINE)
				this.InitMyPackages(this._topOfMine);
		}

		private void InitAdaptScreen()
		{
			// Only when item adaption is on: the left margin is set to the item border and the
			// container is moved to match. Margin is a struct, so the modified copy must be
			// assigned back.
			if (!GlobalDef.PictureItemAdapt)
				return;

			var margin = this.lstPackage.margin;
			margin.left = UIPictureItemAdaptProbe.BORDER_LEFT;

			this.lstPackage.margin = margin;
			this.lstPackage.container.SetXY(margin.left,margin.top);
		}
	}
}
