/*
 * Singleton model for the jigsaw catalog and player state. InitCfgInfo runs once: it loads the
 * bundled config and picks root URLs, then restores install time, coins and sign day. It also
 * fills id-keyed dictionaries of themes, packs and pictures and restores daily packs, the playing
 * list, op times and owned pictures. Network and cache responses later merge into the same
 * dictionaries through the Cache* and Append* methods; some of these replace an entry with an
 * existing id and others keep it. Coins, daily packs, in-progress ids and op times are stored in
 * PlayerPrefs as plain values, comma-joined ids or JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using LitJson;

public partial class GameModel {
	/// <summary>
	/// Created eagerly; the private constructor leaves inst as the only way in.
	/// </summary>
	private static readonly GameModel _inst = new GameModel();

	/// <summary>
	/// Guards InitCfgInfo so configuration loads only once.
	/// </summary>
	private bool _hasInit = false;

	private int _coinCnt;
	public float startSec = 0f;

	private uint _installUtc = 0;
	public int rcmdPackId = 0;
	public int rcmdThemeId = 0;

	public int freeGuessCnt = 0;

	#region Cfg
	private JigsawInfos _cfgJigsaws = null;

	//Unlock, then loaded to page
	private Dictionary<int, PictureInfo> 	_dictPicture 	= new Dictionary<int, PictureInfo>();
	private Dictionary<int, PackageInfo> 	_dictPackage 	= new Dictionary<int, PackageInfo>();
	internal Dictionary<int, ThemeInfo> 	_dictTheme  	= new Dictionary<int, ThemeInfo>();
	//Unlock but not cached in client
	internal Dictionary<int, MyPictureInfo> _dictMyPictures = new Dictionary<int, MyPictureInfo>();

	//Req, Parsed and cached
	private Dictionary<THEME_TYPE, ThemeSet>  _dictThemeSet   = new Dictionary<THEME_TYPE, ThemeSet >();
	private Dictionary<int, PackageSet>  _dictPackageSet  = new Dictionary<int, PackageSet>(); //key = lid
	private Dictionary<int, PictureSet>  _dictPictureSet  = new Dictionary<int, PictureSet>(); //key = pid
	private Dictionary<int, PackageOpUtc>  _dictPackOpUtc  = new Dictionary<int, PackageOpUtc>(); //key = pid

	private List<string> _lstDefaultMiniPictureName = new List<string>();

	private List<int> _lstNormalThemes        = new List<int>();
	private List<int> _lstDailyPackages       = new List<int>();
	private List<int> _lstDailyThemeCached    = new List<int>();
	private List<int> _lstNewPackId           = new List<int>();
	private List<int> _lstFreeInitPicture     = new List<int>();
	/// <summary>
	/// Ids that are owned but have no loaded PictureInfo; filled by InitMyMissData.
	/// </summary>
	private List<int> _lstMyPictureMissData   = new List<int>();
	/// <summary>
	/// The current recommended picture ids; see RdmRcmdPictureId.
	/// </summary>
	private List<int> _lstCurRdmRcmdId        = new List<int>();

	private string _strExistFileNames;
	private float lastRdmTime;

	public int      signDay { get; private set; }

	public int coin {
		get{ return _coinCnt; }
	}
	public int[] arrDailyFreeId { get; private set; }

	public JigsawInfos CfgJsw{ get{ return _cfgJigsaws; } }

	public List<HomePageLstItem> lstHomePageItems { get; private set; }

	public List<int> lstNormalThemes {
		// Returns a copy, whereas the other list properties here return the live internal lists.
		get{ return new List<int>(_lstNormalThemes); }
	}

	public List<int> lstDailyPackages {
		get{ return _lstDailyPackages; }
	}

	private List<int> _lstOnPlaying = null;
	public List<int> lstOnPlaying {
		get{ return _lstOnPlaying; }
	}

	public string strNewPackUpTime { get; private set; }
	public int cntPictureUnimpedInNewPack{ get; private set; }

	public List<int> lstNewPackId {
		get{ return _lstNewPackId; }
	}
	public List<int> lstFreeInitPictures {
		get{ return _lstFreeInitPicture; }
	}

	public bool Is1stInstall {
		get { return _firstInstall; }
	}
	#endregion

	public static GameModel inst{
		get{ return _inst; }
	}

	private GameModel() {

	}

	#region APIs
	/// <summary>
	/// Marks every bundled theme and pack as default, then sets each root URL from three candidates
	/// (test, normal, _cn) chosen by GameDataUtil.UrlRootPicker, and only then builds the
	/// dictionaries.
	/// </summary>
	public void InitCfgInfo() {
		if (_hasInit) return;
		_hasInit = true;
		CLog.FireLog = false;
		AnalysticsUtil.isTest = false;
		_cfgJigsaws = GameDataUtil.FetchJigsawInfosCfg();
		DevMarkDef();

		GamePath.IMG_RES_ROOT_URL    = GameDataUtil.UrlRootPicker(_cfgJigsaws.test_pictureurl, 	 _cfgJigsaws.pictureurl, 	   _cfgJigsaws.pictureurl_cn);
		GamePath.API_ROOT_URL        = GameDataUtil.UrlRootPicker(_cfgJigsaws.test_apiurl,       	 _cfgJigsaws.apiurl, 	  	   _cfgJigsaws.apiurl_cn);
		GamePath.STORY_TXT_ROOT_URL  = GameDataUtil.UrlRootPicker(_cfgJigsaws.test_descriptionurl,   _cfgJigsaws.descriptionurl,   _cfgJigsaws.descriptionurl_cn);
		RmtJsonNameUtil.PID = _cfgJigsaws.ProductID;
		InitDefaultInfo();
	}

	public ThemeInfo FetchThemeInfo(int id) {
		if (_dictTheme.ContainsKey(id)) return _dictTheme[id];
		return null;
	}

	public ThemeInfo Fetch1stThemeInfo(THEME_TYPE type) {
		ThemeSet ts = FetchThemeSet(type);
		if (ts != null && ts.data != null && ts.data.Length > 0)
			return ts.data[0];
		return null;
	}

	public PackageInfo FetchPackageInfo(int id) {
		if (_dictPackage.ContainsKey(id)) return _dictPackage[id];
		return null;
	}

	public bool HasPackageInfo(int id) {
		return _dictPackage.ContainsKey(id);
	}

	public PictureInfo FetchPictureInfo(int id) {
		if (_dictPicture.ContainsKey(id)) return _dictPicture[id];
		return null;
	}

	/// <summary>
	/// Decrements the free guess count, never going below zero, and saves it.
	/// </summary>
	public void GetGuessFreeOnce() {
		if (freeGuessCnt > 0) freeGuessCnt--;
		else freeGuessCnt = 0;
		PlayerPrefs.SetInt("free_guess_cnt", freeGuessCnt);
	}

	#endregion

	#region Cfg related
	/// <summary>
	/// InitInstallUtc must come before InitCoin because the first-install flag it sets decides the
	/// starting coin bonus. InitPicturesInfoFromLocal must come before InitMyMissData so that
	/// pictures restored from cache are not recorded as missing.
	/// </summary>
	private void InitDefaultInfo() {
		InitInstallUtc();
		InitCoin();
		InitSignInfo();
		freeGuessCnt = 0;

		foreach(ThemeInfo ti in _cfgJigsaws.label) {
			// Dictionary.Add throws on duplicate ids, so bundled labels and albums need unique
			// ids.
			_dictTheme.Add(ti.id, ti);
		}

		foreach(PackageInfo pi in _cfgJigsaws.album) {
			_dictPackage.Add(pi.id, pi);
		}

		foreach(PictureSet ps in _cfgJigsaws.pictures) {
			AppendPictures(ps);
		}

		InitDailyPack();
		InitOnPlayingInfo();

		InitOpUtc();
		InitMyPictures();

		InitPicturesInfoFromLocal();
		InitMyMissData();
	}

	private void DevMarkDef() {
		foreach(ThemeInfo ti in _cfgJigsaws.label) {
			ti.inDefault = true;
		}
		foreach(PackageInfo pi in _cfgJigsaws.album) {
			pi.inDefault = true;
		}
	}

	/// <summary>
	/// Only appends NORMAL theme ids not already listed; no id is ever removed from the list.
	/// </summary>
	private void UpdateNormalList() {
		foreach(ThemeInfo ti in _dictTheme.Values) {
			if (ti.type == THEME_TYPE.NORMAL && !_lstNormalThemes.Contains(ti.id))
				_lstNormalThemes.Add(ti.id);
		}
	}
	#endregion

	#region Res

	public bool HasFileLoaded(string name) {
		return JigsawAssetUtil.HasCachedImage("Illustrate/" + name);
	}

	public void MarkFileLoaded(string name, bool silence = false, bool cache = true) {
		if (!silence) Message.Send(MsgType.LOBBY_PACTURE_CACHED, name );
	}
	#endregion

	#region Game UID
	/// <summary>
	/// Adds an unfinished id or removes a finished one, then saves the whole list as
	/// comma-separated ids, for example [3,8] becomes "3,8".
	/// </summary>
	public void Save4Continue(int id, bool finished) {
		if (_lstOnPlaying.Contains(id) && finished)  {
			_lstOnPlaying.Remove(id);
		}
		if (!_lstOnPlaying.Contains(id) && !finished) {
			_lstOnPlaying.Add(id);
		}

		string strPlayingId = string.Join(",", _lstOnPlaying.Select(x => x.ToString()).ToArray());
		PlayerPrefs.SetString("jigsaw_on_playing", strPlayingId);
	}

	private void InitOnPlayingInfo() {
		string strPlayingId = PlayerPrefs.GetString("jigsaw_on_playing");
		if (string.IsNullOrEmpty(strPlayingId)) {
			_lstOnPlaying = new List<int>();
		}
		else {
			// int.Parse throws on any non-numeric entry in the stored string.
			_lstOnPlaying = strPlayingId.Split(new char[]{','}).Select(int.Parse).ToList();
		}
	}
	#endregion

	#region Net Resp Infos
	/// <summary>
	/// Replaces any set cached for this type and merges its themes, overwriting existing ids. For
	/// DAILY sets it also records the nearest month's theme from DailyPackageUtil.
	/// </summary>
	public void CacheThemeSet(THEME_TYPE type, ThemeSet info) {
		if (_dictThemeSet.ContainsKey(type)) {
			_dictThemeSet[type] = info;
		} else {
			_dictThemeSet.Add(type, info);
		}

		AppendThemes(info.data);

		if (info.type == THEME_TYPE.DAILY) {
			GameSltInfo.NearDailyTheme = DailyPackageUtil.FetchNearMonthTheme(info);
		}
	}

	public ThemeSet FetchThemeSet(THEME_TYPE type) {
		if (_dictThemeSet.ContainsKey(type)) {
			return _dictThemeSet[type];
		}
		return null;
	}

	public bool hasCachedThemes(THEME_TYPE type) {
		return _dictThemeSet.ContainsKey(type);
	}

	/// <summary>
	/// Packs already known by id keep their existing PackageInfo; only new ids are added.
	/// </summary>
	public void CachePackageSet(int themeId, PackageSet info) {
		if (_dictPackageSet.ContainsKey(themeId)) {
			_dictPackageSet[themeId] = info;
		} else {
			_dictPackageSet.Add(themeId, info);
		}

		//Cast to PackageInfo
		AppendPackages(info);
	}

	public PackageSet FetchPackageSet(int themeId) {
		if (_dictPackageSet.ContainsKey(themeId)) {
			return _dictPackageSet[themeId];
		}
		return null;
	}

	public void CachePictureSet(int packId, PictureSet info) {
		if (_dictPictureSet.ContainsKey(packId)) {
			_dictPictureSet[packId] = info;
		} else {
			_dictPictureSet.Add(packId, info);
		}

		//Cast to PictureInfo
		AppendPictures(info);
	}

	public PictureSet FetchPictureSet(int packId) {
		if (_dictPictureSet.ContainsKey(packId)) {
			return _dictPictureSet[packId];
		}
		return null;
	}

	/// <summary>
	/// Rebuilds the new-pack id list and counts the pictures for which
	/// GameDataUtil.calleePictureHasImped is false. The upload time comes from the first album
	/// only. Pictures are cached first-write-wins.
	/// </summary>
	public void CacheNewPacksInfo (NewPacksData data) {
		if (data == null) return;

		this._lstNewPackId.Clear();
		cntPictureUnimpedInNewPack = 0;
		for(int i = 0; i < data.albums.Length; i++){
			PackFullInfo info = data.albums[i];
			if (i == 0) {
				strNewPackUpTime = info.album.upload;
			}
			this._lstNewPackId.Add(info.album.id);
			//Cast
			if (!_dictPackage.ContainsKey(info.album.id)) {
				_dictPackage.Add(info.album.id, info.album);
			}
			
			foreach(PictureInfo picInfo in info.pictures){
				if (picInfo == null) continue;
				CachePictureInfo(picInfo);
				if (!GameDataUtil.calleePictureHasImped(picInfo.id)) {
					cntPictureUnimpedInNewPack++;
				}
			}
		}

		Message.Send(MsgType.LOBBY_NEW_PACKS_UPDATE);
	}
	#endregion

	#region Load From Local
	/// <summary>
	/// Merges the four like lists, replacing existing pictures. The info is passed to MyCareerModel
	/// unless it was loaded from that cache, so cached data is not written back.
	/// </summary>
	public void CacheLikeInfo(RmtLikeInfo infoLike, bool fromCache = false) {
		if(infoLike == null) return;
		AppendPictures(infoLike.like1);
		AppendPictures(infoLike.like2);
		AppendPictures(infoLike.like3);
		AppendPictures(infoLike.likeRdm);

		//cache
		if (!fromCache) {
			MyCareerModel.inst.UpdateLikeInfo(infoLike);
		}
	}

	private void InitPicturesInfoFromLocal() {
		List<PictureInfo> lstPic = MyCareerModel.inst.FetchPictureInfoInCache();
		if (lstPic == null) return;
		AppendPictures(lstPic);
	}
	#endregion END -------------------

	#region Daily
	/// <summary>
	/// Runs after every picture source has been appended, so only ids still unknown are recorded.
	/// </summary>
	private void InitMyMissData() {
		//1st, scan my pictures, sort pictures Missed to MyPack
		foreach(int pid in _dictMyPictures.Keys) {
			if (!_dictPicture.ContainsKey(pid)) {
				_lstMyPictureMissData.Add (pid);
			}
		}
	}

	private void InitDailyPack() {
		string strDaily = PlayerPrefs.GetString("my_daily", string.Empty);
		if (!string.IsNullOrEmpty(strDaily)) {
			// Like the playing list, any non-numeric entry makes int.Parse throw.
			_lstDailyPackages = strDaily.Split(new char[]{','}).Select(int.Parse).ToList<int>();
		}
	}

	/// <summary>
	/// Ignores duplicates; otherwise saves the list and sends LOBBY_UNLOCK_ONE_DAILY.
	/// </summary>
	public void AddNewPack2Daily(int packId) {
		if (_lstDailyPackages.Contains(packId)) return;
		_lstDailyPackages.Add(packId);

		//final...
		string strPlayingId = string.Join(",", _lstDailyPackages.Select(x => x.ToString()).ToArray());
		PlayerPrefs.SetString("my_daily", strPlayingId);
		Message.Send(MsgType.LOBBY_UNLOCK_ONE_DAILY, packId);
	}

	/// <summary>
	/// Adds every pack of the theme that is not yet present and saves the list without sending a
	/// message, unlike AddNewPack2Daily.
	/// </summary>
	public void AddWholeMonth2Daily(ThemeInfo info) {
		foreach(int pid in info.arrPackId) {
			if (_lstDailyPackages.Contains(pid)) continue;
			_lstDailyPackages.Add(pid);
		}

		//final...
		string strPlayingId = string.Join(",", _lstDailyPackages.Select(x => x.ToString()).ToArray());
		PlayerPrefs.SetString("my_daily", strPlayingId);
		return;
	}

	public void AppendFromMyCache(MyPackageInfo cache) {
		// Add throws if the pack id is already in _dictPackage.
		_dictPackage.Add(cache.info.id, cache.info);
		AppendPictures(cache.pictures);
	}
	#endregion END ------------

	#region Append Data
	/// <summary>
	/// The first write wins here, while AppendPictures(IList) replaces an existing picture.
	/// </summary>
	public void CachePictureInfo(PictureInfo info) {
		if (_dictPicture.ContainsKey(info.id)) return;
		_dictPicture.Add(info.id, info);
	}

	/// <summary>
	/// Fills ids through ThemeSet.FillThemeId, replaces themes with matching ids, then refreshes
	/// the normal-theme list.
	/// </summary>
	private void AppendThemes(ThemeSet info) {
		ThemeSet.FillThemeId(info);
		foreach(ThemeInfo ti in info.data) {
			if (_dictTheme.ContainsKey(ti.id)) {
				_dictTheme[ti.id] = ti;
			} else {
				_dictTheme.Add(ti.id, ti);
			}
		}
		UpdateNormalList();
	}

	private void AppendThemes(ThemeInfo[] lstThemes) {
		foreach(ThemeInfo ti in lstThemes) {
			if (_dictTheme.ContainsKey(ti.id)) {
				_dictTheme[ti.id] = ti;
			} else {
				_dictTheme.Add(ti.id, ti);
			}
		}
		UpdateNormalList();
	}

	/// <summary>
	/// Keeps existing packs, then points the parent theme's aids at this set's pack ids when the
	/// theme info.lid is known.
	/// </summary>
	private void AppendPackages(PackageSet info) {
		PackageSet.FillPackageId(info);
		foreach(PackageInfo pi in info.data) {
			if (!_dictPackage.ContainsKey(pi.id)) {
				_dictPackage.Add(pi.id, pi);
			}
		}
		//map again
		ThemeInfo ti = FetchThemeInfo(info.lid);
		if (ti != null) {
			ti.aids = info.arrPackageId;
		}
	}

	private void AppendPackages(PackageInfo[] lstInfo) {
		foreach(PackageInfo pi in lstInfo) {
			if (!_dictPackage.ContainsKey(pi.id)) {
				_dictPackage.Add(pi.id, pi);
			}
		}
	}

	/// <summary>
	/// Keeps existing pictures; the IList overload below replaces them instead.
	/// </summary>
	private void AppendPictures(PictureSet info) {
		PictureSet.FillPictureId(info);
		foreach(PictureInfo pi in info.data) {
			if (!_dictPicture.ContainsKey(pi.id)) {
				_dictPicture.Add(pi.id, pi);
			}
		}
	}

	private void AppendPictures(IList<PictureInfo> lstPictures) {
		if (lstPictures == null)
			return;
		foreach(PictureInfo pi in lstPictures) {
			if (!_dictPicture.ContainsKey(pi.id)) {
				_dictPicture.Add(pi.id, pi);
			} else {
				_dictPicture[pi.id] = pi;
			}
		}
	}
	#endregion

	#region Charge
	public bool HasDailyThemeCached(int themeId) {
		return _lstDailyThemeCached.IndexOf(themeId) >= 0;
	}
	public void MarkDailyThemeCached(int themeId) {
		if (!_lstDailyThemeCached.Contains(themeId))
			_lstDailyThemeCached.Add(themeId);
	}
	/// <summary>
	/// Converts the albums into a PackageSet under the label id, merges packs and every picture
	/// set, then marks the theme so HasDailyThemeCached returns true.
	/// </summary>
	public void CacheDailyThemeInfo(int themeId, ThemeEntire info) {
		PackageSet ps = PackageSet.CvtInfoList(info.album, info.label.id);
		AppendPackages(ps);
		for(int i = 0; i < info.pictures.Length; i++) {
			AppendPictures(info.pictures[i]);
		}
		MarkDailyThemeCached(themeId);
	}

	/// <summary>
	/// Marks the theme through GameDataUtil rather than in _lstDailyThemeCached.
	/// </summary>
	public void CacheThemeDetails(int themeId, ThemeEntire info) {
		AppendPackages(info.album);
		foreach(PictureSet ps in info.pictures) {
			AppendPictures(ps);
		}
		GameDataUtil.MarkThemeDetailsCached(themeId);
	}

	public bool HasCacheThemesBriefInfo {
		get; private set;
	}
	
	/// <summary>
	/// Themes overwrite existing entries, while packs are only added. The icon overrides apply only
	/// for non-empty strings. Both refresh messages are sent after the data is merged.
	/// </summary>
	public void CacheThemesBrief(ThemesBrief info) {
		HasCacheThemesBriefInfo = true;
		AppendThemes(info.label);
		AppendPackages(info.album);
		if (!string.IsNullOrEmpty(info.newIcon)) _cfgJigsaws.newIcon = info.newIcon;
		if (!string.IsNullOrEmpty(info.rcmdIcon)) _cfgJigsaws.rcmdIcon = info.rcmdIcon;
		arrDailyFreeId = info.dailyFreeId;

		Message.Send(MsgType.LOBBY_BRIEF_ICON_REFRESH, MINE_THEME_ITEM.NEW);
		Message.Send(MsgType.LOBBY_BRIEF_ICON_REFRESH, MINE_THEME_ITEM.EDITOR);
	}

	/// <summary>
	/// Creates or updates a PackageInfo under the virtual id whose pids lists the set's pictures,
	/// then merges those pictures.
	/// </summary>
	public void CacheVitrualPack(int virtualId, PictureSet info) {
		PictureSet.FillPictureId(info);
		PackageInfo pci = FetchPackageInfo(virtualId);
		if (pci == null) {
			pci = new PackageInfo();
			pci.id = virtualId;
			pci.pids = info.arrPictureId;
			_dictPackage.Add(virtualId, pci);
		} else {
			pci.pids = info.arrPictureId;
		}
		AppendPictures(info);
	}
	#endregion

	#region Player Settlement...
	/// <summary>
	/// Takes the first RECOMMEND theme and its first pack as the recommendation source, and removes
	/// the first THEME item with that id from the home list. lstHomePageItems is the same list
	/// object as info.ids, so that list changes too. If no RECOMMEND theme is present, the previous
	/// rcmdThemeId and rcmdPackId stay in place.
	/// </summary>
	public void CacheHomePageInfo(HomePageInfo info) {
		//cache rcmd pack id
		foreach(ThemeInfo ti in info.lstTheme) {
			if (ti.type == THEME_TYPE.RECOMMEND){
				rcmdThemeId 	= ti.id;
				rcmdPackId  	= ti.arrPackId[0];
				break;
			}
		}

		lstHomePageItems = info.ids;
		//remove editor recommend
		for (int i = lstHomePageItems.Count - 1; i >= 0; i--) {
			if (lstHomePageItems[i].type == HOME_ITEM_TYPE.THEME && lstHomePageItems[i].id == rcmdThemeId) {
				lstHomePageItems.RemoveAt(i);
				break;
			}
		}

		AppendThemes(info.lstTheme);
		AppendPackages(info.lstPackage);
		AdjustCacheRdmRcmd();
	}
	#endregion

	#region Coin relative...
	/// <summary>
	/// Saves the balance and broadcasts the delta; there is no range check, so a negative value
	/// also lowers the balance.
	/// </summary>
	public void AddCoin(int value) {
		_coinCnt += value;
		//save
		PlayerPrefs.SetInt("coin_cnt", _coinCnt);

		Message.Send(MsgType.COIN_CHANGE, value);
	}

	/// <summary>
	/// A spend that would make the balance negative is undone, logged and neither saved nor sent.
	/// Example: balance 5 and value 8 give -3, which is restored to 5.
	/// </summary>
	public void ConsumeCoin(int value) {
		_coinCnt -= value;
		if (_coinCnt < 0) {
			_coinCnt += value;
			UnityEngine.Debug.LogError("Consume Coin Error!!!");
			return;
		}
		//save
		PlayerPrefs.SetInt("coin_cnt", _coinCnt);

		Message.Send(MsgType.COIN_CHANGE, -1 * value);
	}

	private bool _firstInstall = false;
	/// <summary>
	/// Depends on _firstInstall from InitInstallUtc; the starting bonus is added only on first
	/// install and saved right away.
	/// </summary>
	private void InitCoin(){
		_coinCnt = PlayerPrefs.GetInt("coin_cnt", 0);
		if (_firstInstall) {
			_coinCnt += ABConfig.INIT_COIN_CNT;
		}
		PlayerPrefs.SetInt("coin_cnt", _coinCnt);
		Message.Send(MsgType.COIN_CHANGE , 0);
	}

	/// <summary>
	/// On first launch, stores the current UTC second as a string. PackNewMarkStartUtc is set
	/// 604800 seconds, which is seven days, before install.
	/// </summary>
	private void InitInstallUtc() {
		if (PlayerPrefs.HasKey("installation_utc")) {
			_installUtc = uint.Parse(PlayerPrefs.GetString("installation_utc"));
			_firstInstall = false;
		} else {
			_installUtc = TimeUtils.UtcSecond;
			PlayerPrefs.SetString("installation_utc", _installUtc.ToString());
			_firstInstall = true;
		}

		GlobalDef.PackNewMarkStartUtc = _installUtc - 604800u;
	}

	public int InstallDay { get {
			// Counts days starting at 1. Example: 100000 seconds after install gives floor(1.157)
			// + 1 = 2.
			return (int)(System.Math.Floor(Math.Abs((long)TimeUtils.UtcSecond - _installUtc)/86400.0f))+1;
	}}
	
	public DateTime InstallDate {get {
		return  TimeUtils.FromEpochSeconds(_installUtc);
	}}
	#endregion END -------------

	#region Sorting Relative*****

	//< should put at top
	//> should put below
	//bigger should put at top

	public int SortUtc(int pack1, int pack2) {
		// Comparer that puts the latest op time first; ids never stamped count as 0 and sort last.
		uint utc1 = GetOpUtc(pack1);
		uint utc2 = GetOpUtc(pack2);
		return utc2.CompareTo(utc1);
	}
	#endregion



	#region  Pic Op UTC

	/// <summary>
	/// Missing or empty data leaves the dictionary empty.
	/// </summary>
	private void InitOpUtc() {
		_dictPackOpUtc.Clear();
		string data = PlayerPrefs.GetString("pack_op_utc");
		if (string.IsNullOrEmpty(data)) return;
		PackageOpUtcData cache = JsonUtility.FromJson<PackageOpUtcData>(data);
		if (cache == null) return;
		foreach(PackageOpUtc item in cache.data) {
			_dictPackOpUtc.Add(item.packId, item);
		}
	}

	/// <summary>
	/// Stamps the id with the current UTC second and saves the whole map to PlayerPrefs as JSON
	/// through JsonUtility.
	/// </summary>
	public void UpdateOpUtc(int pictureId) {
		if (_dictPackOpUtc.ContainsKey(pictureId)) {
			_dictPackOpUtc[pictureId].utcOp = TimeUtils.UtcSecond;
		} else {
			_dictPackOpUtc.Add(pictureId, new PackageOpUtc() {
				packId = pictureId,
				utcOp = TimeUtils.UtcSecond
			});
		}
		string data = JsonUtility.ToJson(new PackageOpUtcData() {
			data = _dictPackOpUtc.Values.ToList()
		});
		PlayerPrefs.SetString("pack_op_utc", data);
	}

	/// <summary>
	/// Returns 0 for ids that were never stamped.
	/// </summary>
	public uint GetOpUtc(int packId) {
		return _dictPackOpUtc.ContainsKey(packId) ? _dictPackOpUtc[packId].utcOp : 0;
	}

	#endregion
}
