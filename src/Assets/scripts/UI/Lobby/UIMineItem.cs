/*
 * Drives one lobby tile for a single MINE_THEME_ITEM category, which is set by Init and stored in
 * _type. RefreshInfo first resets the shared widgets, then fills the icon, title and badges for
 * that category. Once constructed, the tile subscribes to several lobby messages, and each handler
 * checks _type so that only the matching tile updates. On click it records the selection in
 * GameSltInfo, opens that category's window and, for most categories, logs the pick with idx.
 * Dispose removes exactly the listeners that ConstructFromResource added.
 */
using System; // Action
using System.Collections; //Queue
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

namespace UI.Lobby
{
	public class UIMineItem : GComponent, IGuideTgt
	{
		public Controller ctrlState;
		public GGraph pgGuidePos;
		public GComponent comPackIcon;
		public GImage imgMask;
		public GTextField lblPackName;
		public UIEditorIcon iconEditor;
		public UIPackItemMark comMark;
		public GLabel lblNewCnt;
		public UIPictureScreenProbe comProbe;
















		public const string URL = "ui://37b09f24ijwfwfl";
		/// <summary>
		/// Category chosen by Init; RefreshInfo, OnItemClick, guideType and every message handler
		/// branch on it.
		/// </summary>
		private MINE_THEME_ITEM _type;
		/// <summary>
		/// Tile position set from outside; OnItemClick passes it to analytics in two argument
		/// slots.
		/// </summary>
		public int idx;

		/// <summary>
		/// The cast throws if the "Lobby" package does not bind "MineItem" to this class.
		/// </summary>
		public static UIMineItem CreateInstance()
		{
			return (UIMineItem)UIPackage.CreateObject("Lobby","MineItem");
		}
		/// <summary>
		/// Binds child references by name after the base build; a child of another type makes its
		/// cast throw, and a missing name leaves the field null.
		/// </summary>
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlState = GetController("ctrlState");
			pgGuidePos = (GGraph)GetChild("pgGuidePos");
			comPackIcon = (GComponent)GetChild("comPackIcon");
			imgMask = (GImage)GetChild("imgMask");
			lblPackName = (GTextField)GetChild("lblPackName");
			iconEditor = (UIEditorIcon)GetChild("iconEditor");
			comMark = (UIPackItemMark)GetChild("comMark");
			lblNewCnt = (GLabel)GetChild("lblNewCnt");
			comProbe = (UIPictureScreenProbe)GetChild("comProbe");




		}

        /// <summary>
        /// Runs after ConstructFromXML, so comProbe is already bound when it is switched to
        /// home-page mode before ResetMine. Both new-pack events share one handler, and both
        /// my-picture events share another.
        /// </summary>
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
			onClick.Add(OnItemClick);
			
			comProbe.InHomePage = true;
			comProbe.ResetMine();
			
			Message.AddListener(MsgType.LOBBY_BRIEF_ICON_REFRESH, OnIconRefresh);
			Message.AddListener(MsgType.LOBBY_NEW_PACKS_UPDATE, OnNewPackUpdate);
			Message.AddListener(MsgType.LOBBY_NEW_PACKS_VIEWED, OnNewPackUpdate);
			Message.AddListener(MsgType.LOBBY_LIKE_INFO_UPDATE, OnLikeInfoUpdate);
			Message.AddListener(MsgType.LOBBY_LIKE_INFO_VIEWED, OnLikeViewed);
			Message.AddListener(MsgType.LOBBY_MY_PICTURE_APPEND, OnCustomUpdate);
			Message.AddListener(MsgType.LOBBY_MY_PICTURE_RM, OnCustomUpdate);
        }
		
		/// <summary>
		/// Unsubscribes the same seven handlers before the base dispose, so the message bus stops
		/// calling into a disposed tile.
		/// </summary>
		public override void Dispose()
		{
			Message.RemoveListener(MsgType.LOBBY_MY_PICTURE_APPEND, OnCustomUpdate);
			Message.RemoveListener(MsgType.LOBBY_MY_PICTURE_RM, OnCustomUpdate);
			Message.RemoveListener(MsgType.LOBBY_LIKE_INFO_VIEWED, OnLikeViewed);
			Message.RemoveListener(MsgType.LOBBY_LIKE_INFO_UPDATE, OnLikeInfoUpdate);
			Message.RemoveListener(MsgType.LOBBY_NEW_PACKS_VIEWED, OnNewPackUpdate);
			Message.RemoveListener(MsgType.LOBBY_NEW_PACKS_UPDATE, OnNewPackUpdate);
			Message.RemoveListener(MsgType.LOBBY_BRIEF_ICON_REFRESH, OnIconRefresh);
			base.Dispose();
		}


	#region IGuideTgt
	public FairyGUI.GObject objGuidePos { get {return pgGuidePos;}}
	/// <summary>
	/// Only a FREE tile reports a guide type, so a guide step looking for FREE_PACK_CLICK can find
	/// only that tile.
	/// </summary>
	public GUIDE_TYPE guideType
	{
		get
		{
			if(_type == MINE_THEME_ITEM.FREE)
				return GUIDE_TYPE.FREE_PACK_CLICK;
			return GUIDE_TYPE.NONE;
		}
	}
	#endregion IGuideTgt

        /// <summary>
        /// The payload is cast to MINE_THEME_ITEM, so a payload of another type throws. One
        /// broadcast refreshes only the tile whose category matches.
        /// </summary>
        private void OnIconRefresh(object obj)
        {
            MINE_THEME_ITEM type = (MINE_THEME_ITEM)obj;
            if (_type == type)
                RefreshInfo();
        }
        /// <summary>
        /// Refreshes only the icon and the counter; the title and comMark keep what RefreshInfo
        /// set.
        /// </summary>
        private void OnNewPackUpdate(object obj)
        {
            if (_type == MINE_THEME_ITEM.NEW)
            {
                comPackIcon.icon = FetchNewPackIcon(GameModel.inst.CfgJsw.newIcon);
                UndateNewPackTips();
            }
        }

        private void OnLikeInfoUpdate(object obj)
        {
            if (_type == MINE_THEME_ITEM.LIKE)
                UpdateLikeInfo();
        }
        /// <summary>
        /// Only the badge changes here, whereas OnLikeInfoUpdate also reloads the icon and the
        /// title.
        /// </summary>
        private void OnLikeViewed(object obj)
        {
            if (_type == MINE_THEME_ITEM.LIKE)
                UpdateLikeTips();
        }

        /// <summary>
        /// The payload is read as an int picture id; ids that are not custom pictures leave the
        /// tile unchanged.
        /// </summary>
        private void OnCustomUpdate(object obj)
        {
            if (_type != MINE_THEME_ITEM.CUSTOM)
                return;
            int picId = (int)obj;
            if (!GameDataUtil.IsCustomPicture(picId))
                return;
            UpdateCustomIcon();
        }

        /// <summary>
        /// This is the only place _type is set; it must run before the tile can show or react
        /// correctly.
        /// </summary>
        internal void Init(MINE_THEME_ITEM type)
        {
            _type = type;
            RefreshInfo();
        }

        /// <summary>
        /// The reset comes first because a tile can be re-initialised with another category; each
        /// case then sets only what it needs. VIP and CLT switch ctrlState to pages 1 and 2 and
        /// leave the icon as it was. An unknown category keeps the reset state and leaves the old
        /// icon and title.
        /// </summary>
        private void RefreshInfo()
        {
            comMark.ctrlState.selectedIndex = 0;
            iconEditor.visible = false;
            lblNewCnt.visible = false;

            ctrlState.SetSelectedIndex(0);

            switch (_type)
            {
                case MINE_THEME_ITEM.GOING:
                    comPackIcon.icon = FetchLastGoingIcon();
                    lblPackName.text = GameText.TIPS_25;
                    break;
                case MINE_THEME_ITEM.FREE:
                    comPackIcon.icon = FetchFreeIcon();
                    lblPackName.text = GameText.TIPS_26;
                    // The FREE tile shows comMark page 3, while the other cases keep the reset
                    // page 0.
                    comMark.ctrlState.selectedIndex = 3;
                    break;
                case MINE_THEME_ITEM.NEW:
                    comPackIcon.icon = FetchNewPackIcon(GameModel.inst.CfgJsw.newIcon);
                    comMark.InitInfo(VirtualPackId.NEW_PACK);
                    lblPackName.text = GameText.TIPS_27;
                    UndateNewPackTips();
                    break;
                case MINE_THEME_ITEM.EDITOR:
                    comPackIcon.icon = FetchVirtualIcon(VirtualPackId.EDITOR_PACK, GameModel.inst.CfgJsw.rcmdIcon);
                    iconEditor.visible = true;
                    lblPackName.text = GameText.TIPS_28;
                    break;
                case MINE_THEME_ITEM.FINISHED:
                    comPackIcon.icon = FetchFinishedIcon();
                    lblPackName.text = GameText.TIPS_29;
                    break;
		        case MINE_THEME_ITEM.VIP:
				    ctrlState.SetSelectedIndex(1);
				    lblPackName.text = GameText.TIPS_32;
				    break;
                case MINE_THEME_ITEM.BILLBOARD:
                    // The billboard icon is picked at random, so each refresh can show a different
                    // picture.
                    comPackIcon.icon = BillboardUtil.RdmFetchBillboardIcon();
                    lblPackName.text = BillboardUtil.FetchBillboardTitleName();
                    break;    
                case MINE_THEME_ITEM.LIKE:
                    UpdateLikeInfo();
                    break;
                case MINE_THEME_ITEM.CLT:
                    ctrlState.selectedIndex = 2;
                    lblPackName.text = GameText.TIPS_52;
                    break;
                case MINE_THEME_ITEM.CUSTOM:
                    // UpdateCustomIcon may move ctrlState to page 3 when there is no custom
                    // picture.
                    UpdateCustomIcon();
                    lblPackName.text = GameText.TIPS_66;
                    break;
				default:
					break;
			}
		}

		/// <summary>
		/// CurSltThemeInfo is cleared first, so only the BILLBOARD case leaves a theme selected.
		/// Cases that end in break reach the analytics call below; VIP, BILLBOARD and unknown types
		/// return before it. LIKE, CLT and CUSTOM do not set CurSltPackId, so whatever value was
		/// there before is logged.
		/// </summary>
		private void OnItemClick(EventContext context)
		{
			GameSltInfo.CurSltThemeInfo = null;
			SoundCache.Play(SoundCache.click);

			switch (_type)
			{
				case MINE_THEME_ITEM.FREE:
					GameSltInfo.CurSltPackId = VirtualPackId.FREE_INIT_PACK;
					WindowManager.Open(WindowId.PICTURE_OP, GameModel.inst.lstFreeInitPictures, lblPackName.text);
					break;
				case MINE_THEME_ITEM.GOING:
					GameSltInfo.CurSltPackId = VirtualPackId.GOING_PACK;
					WindowManager.Open(WindowId.PICTURE_WALL, _type);
					break;
				case MINE_THEME_ITEM.FINISHED:
					GameSltInfo.CurSltPackId = VirtualPackId.FINISHED_PACK;
					WindowManager.Open(WindowId.PICTURE_WALL, _type);
					break;
                case MINE_THEME_ITEM.NEW:
                    GameSltInfo.CurSltPackId = VirtualPackId.NEW_PACK;
					WindowManager.Open(WindowId.PACK_DETAIL);
					break;
				case MINE_THEME_ITEM.EDITOR:
					GameSltInfo.CurSltPackId = VirtualPackId.EDITOR_PACK;
					WindowManager.Open(WindowId.PICTURE_WALL, _type);
					break;
                case MINE_THEME_ITEM.VIP:
                        WindowManager.Open(WindowId.SUBSCRIPTION, SUB_OP_TYPE.MINE);
                        return;
                case MINE_THEME_ITEM.BILLBOARD:
                    GameSltInfo.CurSltThemeInfo = BillboardUtil.FetchBillboard1stThemeInfo;
                    GameSltInfo.CurSltPackId = BillboardUtil.FetchBillboard1stPackId;
                    WindowManager.Open(WindowId.PICTURE_OP, BillboardUtil.FetchBillboardPictures(), lblPackName.text);
                    return;  
                case MINE_THEME_ITEM.LIKE:
                    GameUtil.OpenGuessLikePicture(false);
                    // Re-reads the like badge right after opening, so the counter can drop as soon
                    // as the view is opened.
                    UpdateLikeTips();
                    break;
                case MINE_THEME_ITEM.CLT:
                    AnalysticsUtil.OnUIClick(UI_CLICK_NAME.COLLECTION, -1);
                    GameUtil.OpenMyCollectPictureWall();
                    break;
                case MINE_THEME_ITEM.CUSTOM:
                    GameUtil.OpenMyCustomPictures();
                    break;    
				default:
					return;
			}
			AnalysticsUtil.CollectPackSlt(GameSltInfo.CurSltPackId, 0, idx, GameSltInfo.CurScreenName, idx);
		}
		
        /// <summary>
        /// The counter shows cntPictureUnimpedInNewPack only while NeedTipNewPack holds; otherwise
        /// it is hidden.
        /// </summary>
        private void UndateNewPackTips()
        {
            if (GameDataUtil.NeedTipNewPack)
            {
                lblNewCnt.visible = true;
                lblNewCnt.text = GameModel.inst.cntPictureUnimpedInNewPack.ToString();
            }
            else
                lblNewCnt.visible = false;
        }
        
        private void UpdateLikeInfo()
        {
            comPackIcon.icon = FetchLikeIcon();
            lblPackName.text = GameText.TIPS_49;
            UpdateLikeTips();
        }
        /// <summary>
        /// The badge is hidden when the count is 0 even if NeedTipLike is true; for example,
        /// cntLikeNew 3 shows "3", while 0 shows nothing.
        /// </summary>
        private void UpdateLikeTips()
        {
            if (MyCareerModel.inst.NeedTipLike)
            {
                int cntTips = MyCareerModel.inst.cntLikeNew;
                lblNewCnt.text = cntTips.ToString();
                lblNewCnt.visible = (cntTips > 0);
            }
            else
            {
                lblNewCnt.visible = false;
            }
        }

        /// <summary>
        /// An empty URL switches to page 3 and leaves comPackIcon.icon unchanged. Otherwise page 0
        /// is selected and the icon is set.
        /// </summary>
        private void UpdateCustomIcon()
        {
            string url = FetchCustomIcon();
            if (string.IsNullOrEmpty(url))
            {
                ctrlState.selectedIndex = 3;
            }
            else
            {
                ctrlState.selectedIndex = 0;
                comPackIcon.icon = url;
            }
        }

        /// <summary>
        /// Picks a random free picture; the int overload of Random.Range excludes its upper bound,
        /// so the index lies between 0 and Count-1. A null or empty list is reported to analytics
        /// and yields an empty string.
        /// </summary>
        private static string FetchFreeIcon()
        {
            GameModel gamedata = GameModel.inst;
            if (gamedata.lstFreeInitPictures == null || gamedata.lstFreeInitPictures.Count < 1)
            {
                AnalysticsUtil.OnCodeException("FetchFreeIcon while the lst count is 0");
                return string.Empty;
            }

            int idxRdm = UnityEngine.Random.Range(0, gamedata.lstFreeInitPictures.Count);
            int picId = gamedata.lstFreeInitPictures[idxRdm];
            PictureInfo info = gamedata.FetchPictureInfo(picId);
            return GameDataUtil.IconPicker(info);
        }

        /// <summary>
        /// Uses the first going picture. With no going pictures, id -1 is looked up and whatever
        /// FetchPictureInfo returns is passed to IconPicker unchanged.
        /// </summary>
        private static string FetchLastGoingIcon()
        {
            GameModel gamedata = GameModel.inst;
            List<int> lstprogress = gamedata.FetchGoingPictures();
            int picId = -1;
            if (lstprogress != null && lstprogress.Count > 0)
                picId = lstprogress[0];
            PictureInfo info = gamedata.FetchPictureInfo(picId);

            return GameDataUtil.IconPicker(info);
        }

        /// <summary>
        /// Picks a random element of arrPictureId and looks it up as a picture id. It falls back to
        /// defValue when the package, its array or the picture info is missing, or when the array
        /// is empty.
        /// </summary>
        private static string FetchVirtualIcon(int virtualId, string defValue)
        {
            GameModel gamedata = GameModel.inst;

            PackageInfo packInfo = gamedata.FetchPackageInfo(virtualId);
            PictureInfo picInfo = null;
            if(packInfo != null && packInfo.arrPictureId != null && packInfo.arrPictureId.Length > 0)
            {
                int idxPic = packInfo.arrPictureId[UnityEngine.Random.Range(0, packInfo.arrPictureId.Length)];
                picInfo = gamedata.FetchPictureInfo(idxPic);
            }
            if (picInfo == null)
                return defValue;
            return GameDataUtil.IconPicker(picInfo);
        }
        
        /// <summary>
        /// Returns the first new pack's own icon rather than a picture icon, and defValue when
        /// there is no new pack or no info for it.
        /// </summary>
        private static string FetchNewPackIcon(string defValue)
        {
            GameModel gamedata = GameModel.inst;
            List<int> lst = gamedata.lstNewPackId;
            if (lst == null || lst.Count < 1)
                return defValue;
            PackageInfo packInfo = gamedata.FetchPackageInfo(lst[0]);
            if (packInfo == null)
                return defValue;
            return packInfo.icon;
        }

        /// <summary>
        /// Scans the pass list in order and returns the icon of the first entry that is not a
        /// custom picture and has info. It uses pInfo.icon directly, without IconPicker, and
        /// returns null when nothing qualifies.
        /// </summary>
        private static string FetchFinishedIcon()
        {
            RecordModel gameRecord = RecordModel.inst;

            List<int> lst = gameRecord.FetchPassList();
            if (lst == null || lst.Count == 0)
            {
                return null;
            }
            else
            {
                foreach (int picId in lst)
                {
                    if (GameDataUtil.IsCustomPicture(picId))
                        continue;
                    PictureInfo pInfo = GameModel.inst.FetchPictureInfo(picId);
                    if (pInfo != null)
                        return pInfo.icon;
                }
                return null;
            }
        }

		/// <summary>
		/// Uses the first liked picture, and an empty string when there are none or when the lookup
		/// returns null.
		/// </summary>
		private static string FetchLikeIcon()
		{
			List<int> lstId = MyCareerModel.inst.FetchLikePictures();
			if(lstId == null || lstId.Count < 1)
				return string.Empty;
			int picId = lstId[0];
			PictureInfo info = GameModel.inst.FetchPictureInfo(picId);
			if (info == null)
				return string.Empty;
			return GameDataUtil.IconPicker(info);
		}

        /// <summary>
        /// An empty result here is what makes UpdateCustomIcon select page 3.
        /// </summary>
        private static string FetchCustomIcon()
        {
            List<int> lstId = GameModel.inst.FetchMyCustomPictureList();
            if (lstId == null || lstId.Count < 1)
                return string.Empty;
            int picId = lstId[0];
            PictureInfo info = GameModel.inst.FetchPictureInfo(picId);
            if (info == null)
                return string.Empty;
            return GameDataUtil.IconPicker(info);
        }
	}
}
