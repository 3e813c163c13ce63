/*
 * Manages the player's owned pictures in _dictMyPictures, keyed by picture id, together with the
 * list of initially free pictures, and saves both as one JSON file. Pictures enter through
 * AddPicture2Mine, either one at a time or in batches from AddPack2Mine and AddAllFree2Mine. The
 * batch callers turn off per-picture messages and saving, then save and broadcast once at the end.
 * InitMyPictures loads the file at startup; with no usable file it seeds the free list from the
 * first configured picture set. The query methods build sorted id lists by combining ownership
 * with play records from RecordModel, and a separate region rotates through the recommended pack
 * four pictures at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using LitJson;

public partial class GameModel {

	/// <summary>
	/// A non-NONE free type overrides the sale type through GameDataUtil; otherwise an INIT sale
	/// obtained outside initialization becomes INIT_SALE. info.sale is changed on the caller's
	/// object before it is copied into the entry. opUtc takes info.sort during init and the current
	/// UTC second otherwise.
	/// </summary>
	public void AddPicture2Mine(PictureInfo info, ACHIEVE_TYPE from, int packId, bool silence = false, int spos = 0, int idxPack = -1, bool cache = true, FREE_PICTURE_TYPE ftype = FREE_PICTURE_TYPE.NONE, bool fromInit = false){
		if (ftype != FREE_PICTURE_TYPE.NONE) {
			info.sale = GameDataUtil.CvtFreeType(info.sale, ftype);
		} else if (info.sale == SALE_TYPE.INIT && !fromInit){
			info.sale = SALE_TYPE.INIT_SALE;
		}

		MyPictureInfo cmp;
		// An existing entry is overwritten field by field instead of being replaced with a new
		// object.
		if (_dictMyPictures.ContainsKey(info.id)) {
			cmp = _dictMyPictures[info.id];
			cmp.id 			= info.id;
			cmp.fromPackId 	= packId;
			cmp.opUtc     	= (uint)(fromInit ? info.sort : (int)TimeUtils.UtcSecond);
			cmp.spos  		= spos;
			cmp.idx  		= idxPack;
			cmp.from  		= from;
			cmp.sale  		= info.sale;
		} else {
			cmp 		= new MyPictureInfo(){
	                    	id 			= info.id, 
	                    	fromPackId 	= packId, 
	                    	opUtc 		= (uint)(fromInit ? info.sort : (int)TimeUtils.UtcSecond), 
	                    	spos 		= spos,
	                    	idx			= idxPack,
	                    	from  		= from,
	                    	sale 		= info.sale
	                    };

			_dictMyPictures[info.id] = cmp;
		}

		GameDataUtil.calleeCachePicture(info);
		// Batch callers pass cache=false and save once after their loop, so the file is not
		// rewritten for every picture.
		if (cache) {
			SaveMyPictureInfo2Cache();
		}

		// silence suppresses the per-picture append message; the batch adders send one pack-level
		// message instead.
		if (!silence)
			Message.Send(MsgType.LOBBY_MY_PICTURE_APPEND, info.id);
	}

	/// <summary>
	/// Ignores ids that are not owned. Nothing is saved here; the new time is only written by a
	/// later SaveMyPictureInfo2Cache.
	/// </summary>
	public void UpdateMyPictureUtc(int id) {
		if (_dictMyPictures.ContainsKey(id)) {
			MyPictureInfo info = _dictMyPictures[id];
			info.opUtc = TimeUtils.UtcSecond;
		}
	}

	/// <summary>
	/// Does nothing unless GameDataUtil reports full details for the pack. A picture is added when
	/// it is not owned, or when it is owned with source SUB so that it takes the new source;
	/// pictures owned by any other means keep their entry.
	/// </summary>
	public void AddPack2Mine(int packId, ACHIEVE_TYPE type) {
		if (!GameDataUtil.HasFullPackDetails(packId)) return;
		PackageInfo pi = FetchPackageInfo(packId);
		PictureInfo pic;
		foreach(int pid in pi.arrPictureId) {
			if (_dictMyPictures.ContainsKey(pid) && _dictMyPictures[pid].from != ACHIEVE_TYPE.SUB)
				continue;
			
			pic 			= FetchPictureInfo(pid);
			// Silent and uncached: the single save and the LOBBY_FULL_PACK_APPEND message below
			// cover the whole pack.
			AddPicture2Mine(pic, type, packId, true, 0, -1, false);
		}

		SaveMyPictureInfo2Cache();
		Message.Send(MsgType.LOBBY_FULL_PACK_APPEND, packId);
	}

	/// <summary>
	/// Adds each free-initial picture that is not yet owned under the virtual FREE_INIT_PACK id,
	/// skipping ids whose PictureInfo is not loaded.
	/// </summary>
	public void AddAllFree2Mine() {
		IList<int> lst = _lstFreeInitPicture;
		PictureInfo pic;
		foreach(int pid in lst) {
			if (_dictMyPictures.ContainsKey(pid)) continue;
			pic = FetchPictureInfo(pid);
			if (pic == null) continue;
			AddPicture2Mine(pic, ACHIEVE_TYPE.INIT, VirtualPackId.FREE_INIT_PACK, true, 0, -1, false);
		}

		SaveMyPictureInfo2Cache();
		Message.Send(MsgType.LOBBY_FULL_PACK_APPEND, VirtualPackId.FREE_INIT_PACK);
	}

	/// <summary>
	/// Returns the pack id the picture came from, or 0 when it is not owned.
	/// </summary>
	public int MyPictureFrom(int id) {
		if (_dictMyPictures.ContainsKey(id)) {
			return _dictMyPictures[id].fromPackId;
		}
		return 0;
	}

	/// <summary>
	/// On a successful load, free-initial ids are first collected from entries with sale INIT and
	/// then replaced wholesale by the file's lstFreeInit if that list is non-empty. If the file is
	/// empty or parses to null, the free list is seeded from INIT pictures in the first configured
	/// picture set.
	/// </summary>
	private void InitMyPictures() {
		_dictMyPictures.Clear();
		_lstFreeInitPicture.Clear();
		string content = JigsawAssetUtil.ReadFromLocal("RRFC/" + GamePath.NAME_MY_PICTURE_FILE, false);
		if (content != string.Empty) {
			MyPictureInfoData data = null;
			try{
				// A parse failure triggers one repair pass through GameDataUtil.FixMyErrorData and
				// a second parse; an exception from that second parse is not caught.
				data = JsonMapper.ToObject<MyPictureInfoData>(content);
			}catch{
				//fix error data
				content = GameDataUtil.FixMyErrorData(content);
				data = JsonMapper.ToObject<MyPictureInfoData>(content);
			}
			
			if (data != null) {
				foreach(MyPictureInfo info in data.data) {
					// Each entry is normalized by MyPictureInfo.CvtOldData before it is indexed.
					MyPictureInfo.CvtOldData(info);
					_dictMyPictures[info.id] = info;
					if (info.sale == SALE_TYPE.INIT){
						_lstFreeInitPicture.Add(info.id);
					}
				}
				if (data.lstFreeInit != null && data.lstFreeInit.Count > 0)
					_lstFreeInitPicture = data.lstFreeInit;
				return;
			}
		}

		//init mine
		PictureSet movingPic = _cfgJigsaws.pictures[0];
		if (movingPic == null) return;
		foreach(PictureInfo pc in movingPic.data) {
			if (pc.sale == SALE_TYPE.INIT) {
				_lstFreeInitPicture.Add(pc.id);
			}
		}
		// No pictures are owned at this point, so SaveMyPictureInfo2Cache returns early and the
		// seeded free list is not written yet.
		SaveMyPictureInfo2Cache();
	}

	public void SaveMyPictureInfo2Cache() {
		// An empty collection is never written, so an existing file is never overwritten with
		// empty data.
		if (_dictMyPictures.Count == 0) return;
		MyPictureInfoData cache = new MyPictureInfoData(){
			data = _dictMyPictures.Values.ToList(),
			lstFreeInit = _lstFreeInitPicture
		};
		string content = JsonMapper.ToJson(cache);
		JigsawAssetUtil.Save2Local("RRFC/" + GamePath.NAME_MY_PICTURE_FILE, content, false);
	}

	/// <summary>
	/// Sorts in three tiers: continuable pictures first, then pictures not in the passed list, then
	/// passed ones, each tier newest opUtc first. Example: A continuable, B passed, C neither gives
	/// A, C, B. filterFinished first narrows the ids through RecordModel.
	/// </summary>
	public List<int> FetchMyPictureList(bool filterFinished = false) {
		List<int> ret = _dictMyPictures.Keys.ToList();
		if (filterFinished) {
			ret = RecordModel.inst.FilterMyPictruePlayed(ret, true);
		}
		RecordModel _rcd  = RecordModel.inst;
		List<int> lstPass = _rcd.LstPassedPicture;
		ret.Sort((key1, key2)=>{
			if (_rcd.CanContinue(key1) && !_rcd.CanContinue(key2)) {
				return -1;
			}
			if (!_rcd.CanContinue(key1) && _rcd.CanContinue(key2)) {
				return 1;
			}
			if (_rcd.CanContinue(key1) && _rcd.CanContinue(key2)) {
				// Comparing key2 against key1 gives descending opUtc, so the most recent picture
				// comes first.
				return _dictMyPictures[key2].opUtc.CompareTo(_dictMyPictures[key1].opUtc);
			}
			
			if (lstPass.Contains(key1) && !lstPass.Contains(key2)) {
				return 1;
			}
			if (!lstPass.Contains(key1) && lstPass.Contains(key2)) {
				return -1;
			}
			return _dictMyPictures[key2].opUtc.CompareTo(_dictMyPictures[key1].opUtc);
		});
		return ret;
	}

	/// <summary>
	/// Returns the owned ids whose source is CUSTOM, newest opUtc first.
	/// </summary>
	public List<int> FetchMyCustomPictureList() {
		List<int> ret = _dictMyPictures.Keys.ToList();

		//filter custom pictures
		ret = ret.Where(id => _dictMyPictures[id].from == ACHIEVE_TYPE.CUSTOM).ToList();
		ret.Sort((key1, key2)=>{
			return _dictMyPictures[key2].opUtc.CompareTo(_dictMyPictures[key1].opUtc);
		});
		return ret;
	}

	/// <summary>
	/// Returns null when no picture sets are configured; otherwise returns the first set's ids
	/// passed through GameDataUtil.FilterMyAchieve.
	/// </summary>
	public int[] FetchHotPictureList() {
		if (_cfgJigsaws.pictures.Length < 1) return null;
		return GameDataUtil.FilterMyAchieve(_cfgJigsaws.pictures[0].arrPictureId);
	}

	public bool InMyPictures(int id) {
		return _dictMyPictures.ContainsKey(id);
	}

	public bool InFreeInit(int id) {
		return _lstFreeInitPicture.IndexOf(id) != -1;
	}

	#region Convert old data to new ones

	private void CvtOldMyPack2MyPicture() {
	}
	#endregion

	/// <summary>
	/// Runs the same two filters as FetchGoingPictures: drop custom pictures, then apply
	/// RecordModel's played filter with false.
	/// </summary>
	public bool HasPictureInGoing() {
		List<int> ret = _dictMyPictures.Keys.ToList();
		ret = FilterMyCustomPicture(ret);
		ret = RecordModel.inst.FilterMyPictruePlayed(ret, false);
		return ret.Count > 0;
	}

	/// <summary>
	/// Sorts continuable pictures first, then by newest opUtc; unlike FetchMyPictureList it has no
	/// passed tier.
	/// </summary>
	public List<int> FetchGoingPictures() {
		List<int> ret = _dictMyPictures.Keys.ToList();
		ret = FilterMyCustomPicture(ret);
		ret = RecordModel.inst.FilterMyPictruePlayed(ret, false);
		RecordModel _rcd  = RecordModel.inst;
		List<int> lstPass = _rcd.LstPassedPicture;
		ret.Sort((key1, key2)=>{
			if (_rcd.CanContinue(key1) && !_rcd.CanContinue(key2)) {
				return -1;
			}
			if (!_rcd.CanContinue(key1) && _rcd.CanContinue(key2)) {
				return 1;
			}
			return _dictMyPictures[key2].opUtc.CompareTo(_dictMyPictures[key1].opUtc);
		});
		return ret;
	}

	#region Editor Rcmd...
	/// <summary>
	/// Returns the cached ids unless force is set or the cache is empty. Otherwise it advances the
	/// stored offset by four and takes four consecutive ids from the recommended pack, wrapping by
	/// modulo. Example: offset 0 and a pack of 6 ids give indices 4, 5, 0, 1, and 4 is stored as
	/// the new offset.
	/// </summary>
	public List<int> RdmRcmdPictureId(bool force = false) {
		int RMD_CNT = 4;
		if (!force && _lstCurRdmRcmdId.Count > 0) {
			return _lstCurRdmRcmdId;
		}
		lastRdmTime = Time.realtimeSinceStartup;

		PackageInfo pi = FetchPackageInfo(rcmdPackId);
		// A missing pack returns the current list, possibly empty, unchanged.
		if (pi == null) return _lstCurRdmRcmdId;

		int idx 	= PlayerPrefs.GetInt("editor_rcmd_idx", 0);
		List<int> ci = new List<int>();
		foreach(int id in pi.arrPictureId) {
			ci.Add(id);
		}

		int len = ci.Count;

		idx = idx + RMD_CNT;

		_lstCurRdmRcmdId.Clear();
		for(var i = 0; i < RMD_CNT; i++) {
			_lstCurRdmRcmdId.Add(ci[FixRollIdx(idx + i , len)]);
		}
		//cache
		DailyResetModel.inst.SaveEditorRcmd(_lstCurRdmRcmdId);
		PlayerPrefs.SetInt("editor_rcmd_idx", idx);

		return _lstCurRdmRcmdId;
	}

	private int FixRollIdx(int idx, int len) {
		return idx % len;
	}

	/// <summary>
	/// Restores the last recommendation from DailyResetModel and makes sure the list is non-null.
	/// </summary>
	private void InitDefRdmRcmdList() {
		_lstCurRdmRcmdId = DailyResetModel.inst.LstEditorRcmd;
		if (_lstCurRdmRcmdId == null) {
			_lstCurRdmRcmdId = new List<int>();
		}
	}

	/// <summary>
	/// Clears the cached recommendation if any id no longer belongs to the recommended pack, so the
	/// next RdmRcmdPictureId call rebuilds it. Returning right after Clear avoids changing the list
	/// while iterating over it.
	/// </summary>
	public void AdjustCacheRdmRcmd() {
		PackageInfo pi = FetchPackageInfo(rcmdPackId);
		if (pi == null) return;

		foreach(int cId in _lstCurRdmRcmdId) {
			if (Array.IndexOf(pi.arrPictureId, cId) == -1) {
				_lstCurRdmRcmdId.Clear();
				return;
			}
		}
	}
	#endregion
}
