/*
 * Singleton that tracks puzzle play per picture id in three dictionaries: the latest attempt, the
 * best finished attempt, and per-setting progress of unfinished attempts, plus a list of finished
 * (id, piece count, rotation) keys. InitRecord must run first: it loads everything from the
 * PlayerPrefs key "game_record", converts old piece-count values and registers HasPassed with
 * GameDataUtil. SaveLastPlayRecord updates these structures, rewrites the whole cache and sends
 * LOBBY_UPDATE_PICTURE_STATE; the query members read the dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RecordModel
{
	#region singleton

    private static readonly RecordModel _inst = new RecordModel();
	private RecordModel(){}
    static RecordModel()
    {
    }
    public static RecordModel inst
    {
        get {
            return _inst;
        }
    }
	#endregion

	private Dictionary<int, GamePlayRecordInfo> _dictLastPlay = new Dictionary<int, GamePlayRecordInfo>();
	/// <summary>
	/// A key here is what makes a picture count as passed for the id-only checks.
	/// </summary>
	private Dictionary<int, GamePlayRecordInfo> _dictHeighRecord = new Dictionary<int, GamePlayRecordInfo>();
	private Dictionary<int, GameContinueInfo> _dictContinueInfo = new Dictionary<int, GameContinueInfo>();
	/// <summary>
	/// Pass keys from FetchPassKey, one per finished combination of id, piece count and rotation,
	/// never duplicated.
	/// </summary>
	private List<string> _lstFinished = new List<string>();


	public void InitRecord()
	{
		string caches = PlayerPrefs.GetString( "game_record", string.Empty );
		if ( !string.IsNullOrEmpty( caches ) ) {

			RecordCaches cache = JsonUtility.FromJson<RecordCaches>( caches );

			// Piece counts go through PieceCntUtil.OldDateCvt before the records are indexed.
			FilterErrorData( cache ); //已经运行的用户需要清除错误数据

			_dictLastPlay.Clear();
			foreach ( var info in cache.lastPlay ) {
				// Dictionary.Add throws if the saved arrays hold a duplicate id.
				_dictLastPlay.Add( info.id, info );
			}

			_dictHeighRecord.Clear();
			foreach ( var info in cache.hightRecord ) {
				_dictHeighRecord.Add( info.id, info );
			}

			_dictContinueInfo.Clear();
			if ( cache.arrContinue != null ) {
				foreach ( var info in cache.arrContinue ) {
					_dictContinueInfo.Add( info.id, info );
				}
			}

			// Reuses the deserialized list; a missing one becomes empty so later Contains and Add
			// calls work.
			_lstFinished = cache.lstPass;
			if ( _lstFinished == null ) {
				_lstFinished = new List< string >();
			}
		}

        PreloadTracker.Log( "RecordModel InitRecord" );

		//逻辑层的注册
		GameDataUtil.calleeHasPassed = HasPassed;
	}

	/// <summary>
	/// Updates the latest attempt in place, then branches on progress: at 1 or more the setting's
	/// pass key is added, the best record is replaced when IsNewRecord allows, and that setting's
	/// saved progress is cleared; below 1 the progress is stored for that setting. Example: id 7 at
	/// 0.4 unrotated stores 0.4 in its continue entry; a later call at 1.0 adds the pass key and
	/// creates a best record if none existed.
	/// </summary>
	public void SaveLastPlayRecord( int id, PIECE_CNT cnt, bool rotated, float progress, float dur = 0 )
	{
		GamePlayRecordInfo info;
		if ( _dictLastPlay.ContainsKey( id ) ) {
			info = _dictLastPlay[id];
		} else {
			info = new GamePlayRecordInfo();
			info.id = id;
			_dictLastPlay.Add( id, info );
		}

		info.progress = progress;
		info.rotate = rotated;
		info.cnt = cnt;
		info.lastSaveUtc = TimeUtils.UtcSecond;

		if ( progress >= 1 ) {

			string passKey = FetchPassKey( id, cnt, rotated );
			if ( !_lstFinished.Contains( passKey ) ) {
				_lstFinished.Add( passKey );
			}

			// A clone is stored so later updates to the latest-attempt entry do not alter the best
			// record.
			GamePlayRecordInfo newRecord = GamePlayRecordInfo.Clone( info );
			if ( _dictHeighRecord.ContainsKey( id ) ) {
				GamePlayRecordInfo oldRecord = _dictHeighRecord[id];
				if ( GamePlayRecordInfo.IsNewRecord( oldRecord, newRecord ) ) {
					//no statistics necessary
					_dictHeighRecord[id] = newRecord;
				}
			} else {
				//new pass
				_dictHeighRecord.Add( id, newRecord );
			}

			if ( _dictContinueInfo.ContainsKey( id ) ) {
				GameContinueInfo cont = _dictContinueInfo[id];
				// Only the finished setting is cleared; continue entries for other counts or
				// rotations remain.
				GameContinueInfo.Clean( cont, cnt, rotated );
			}
		} else {

			GameContinueInfo continueInfo;
			if ( _dictContinueInfo.ContainsKey( id ) ) {
				continueInfo = _dictContinueInfo[id];
			} else {
				continueInfo = new GameContinueInfo();
				continueInfo.id = id;
				_dictContinueInfo.Add( id, continueInfo );
			}
			GameContinueInfo.Save( continueInfo, cnt, rotated, progress );
		}

		SaveRecord();

		//消息通知
		Message.Send( MsgType.LOBBY_UPDATE_PICTURE_STATE, id );
	}

	public GamePlayRecordInfo FetchNewRecordInfo( int id )
	{
		if ( _dictHeighRecord.ContainsKey( id ) ) {
			return _dictHeighRecord[id];
		}
		return null;
	}

	public GamePlayRecordInfo FetchLastRecordInfo( int id )
	{
		if ( _dictLastPlay.ContainsKey( id ) ) {
			return _dictLastPlay[id];
		}
		return null;
	}

	public List<int> LstPassedPicture {
		get
		{
			return _dictHeighRecord.Keys.ToList();
		}
	}


	public float GetLastPlayPg( int id )
	{
		if ( _dictLastPlay.ContainsKey( id ) ) {
			return _dictLastPlay[id].progress;
		}
		return 0;
	}

	/// <summary>
	/// Checks one setting; the id-only overload below asks whether any setting was passed.
	/// </summary>
	public bool HasPassed( int id, PIECE_CNT cnt, bool rotated )
	{
		if ( _lstFinished == null || _lstFinished.Count == 0 ) {
			return false;
		}

		string passKey = FetchPassKey( id, cnt, rotated );
		return _lstFinished.Contains( passKey );
	}

	public bool HasPassed( int id )
	{
		return _dictHeighRecord.ContainsKey( id );
	}

	private string FetchPassKey( int id, PIECE_CNT cnt, bool rotated )
	{
		// For id 12 and rotated true this gives "12_", the string form of cnt, then "_True", so
		// rotation variants count separately.
		return string.Format( "{0}_{1}_{2}", id, cnt, rotated );
	}

	/// <summary>
	/// Packs all three dictionaries into one RecordCaches; if all are empty nothing is written and
	/// the pass list is not saved on its own.
	/// </summary>
	private void SaveRecord()
	{
		RecordCaches cache = new RecordCaches();
		if ( _dictLastPlay.Count > 0 ) {
			cache.lastPlay = new GamePlayRecordInfo[_dictLastPlay.Count];
			_dictLastPlay.Values.CopyTo( cache.lastPlay, 0 );
		}

		if ( _dictHeighRecord.Count > 0 ) {
			cache.hightRecord = new GamePlayRecordInfo[_dictHeighRecord.Count];
			_dictHeighRecord.Values.CopyTo( cache.hightRecord, 0 );
		}

		if ( _dictContinueInfo.Count > 0 ) {
			cache.arrContinue = new GameContinueInfo[_dictContinueInfo.Count];
			_dictContinueInfo.Values.CopyTo( cache.arrContinue, 0 );
		}

		if ( cache.lastPlay == null && cache.hightRecord == null && cache.arrContinue == null ) {
			return;
		}

		cache.lstPass = _lstFinished;

		string data = JsonUtility.ToJson( cache );
		PlayerPrefs.SetString( "game_record", data );
	}

	//返回未通关的图片 filterCanContinue 为false时 也返回有进度可继续的
	public List<int> FilterMyPictruePlayed( List<int> lstRaw, bool filterCanContinue = true)
	{
		List<int> lstRet = null;
		if (filterCanContinue)
		{
			lstRet = lstRaw.Where(id => !_dictHeighRecord.ContainsKey(id)).ToList();
		}		
		else
		{
			// Also keeps passed ids whose latest attempt stopped below 1, such as an unfinished
			// replay.
			lstRet = lstRaw.Where(id => 
			{
				if (!_dictHeighRecord.ContainsKey(id))
				{
                    return true;
				}
				//玩过但是存的有进度的
				if (_dictLastPlay.ContainsKey(id) && _dictLastPlay[id].progress < 1)
				{
					return true;
				}
				return false;
			}).ToList();
		}

		return lstRet;
	}

	//是否可继续
	public bool CanContinue( int id )
	{
		//玩过但是存的有进度的
		if (_dictLastPlay.ContainsKey(id))
		{			
			//玩过有进度空间 继续
			return _dictLastPlay[id].progress < 1;
		}

		return false;
	}
	//依照时间操作顺序排列的玩过的图片
    public List<int> FetchPassList()
    {
        // Sorted by CompareLastSaveUtc, newest finished first.
        List<int> lstId = _dictHeighRecord.Keys.ToList();
        lstId.Sort( CompareLastSaveUtc );
        return lstId;
    }

    public bool HasPassedDataWithoutCustom
    {
        get
        {
            // Drops ids that GameModel.FilterMyCustomPicture removes before checking whether any
            // remain.
            var lstId = _dictHeighRecord.Keys.ToList();
            lstId = GameModel.inst.FilterMyCustomPicture(lstId);

            return lstId.Count > 0;
        }
    }

    public bool HasPassedData
    {
        get
        {
			return _dictHeighRecord.Count > 0;
        }
    }

	public bool HasContinueInfo
	{
		get
		{
			return _dictContinueInfo.Count > 0;
		}
	}

	private void FilterErrorData( RecordCaches cache )
	{
		foreach ( var info in cache.hightRecord ) {
			info.cnt = PieceCntUtil.OldDateCvt( info.cnt );
		}
		foreach ( var info in cache.lastPlay ) {
			info.cnt = PieceCntUtil.OldDateCvt( info.cnt );
		}
	}

    private int CompareLastSaveUtc( int key1, int key2 )
    {
        // Compares key2 against key1, giving descending order of the best record's save time.
        return _dictHeighRecord[key2].lastSaveUtc.CompareTo(_dictHeighRecord[key1].lastSaveUtc);
    }
}

[Serializable]
public class GamePlayRecordInfo
{
	public int id;
	public PIECE_CNT cnt;
	public bool rotate;
	public float progress;
	public uint lastSaveUtc;

	/// <summary>
	/// A finish beats the old best when PieceCntUtil.ABigThanB ranks its piece count above the old
	/// one, or when the count is equal and this run was rotated; an equal unrotated run never
	/// replaces it.
	/// </summary>
	public static bool IsNewRecord( GamePlayRecordInfo old, GamePlayRecordInfo cur )
	{
		return PieceCntUtil.ABigThanB( cur.cnt, old.cnt ) || ( cur.cnt == old.cnt && cur.rotate);
	}

	public static GamePlayRecordInfo Clone( GamePlayRecordInfo tmp )
	{
		GamePlayRecordInfo clone = new GamePlayRecordInfo();
		clone.id = tmp.id;
		clone.cnt = tmp.cnt;
		clone.rotate = tmp.rotate;
		clone.progress = tmp.progress;
        clone.lastSaveUtc = tmp.lastSaveUtc;
		return clone;
	}
}

[Serializable]
class RecordCaches
{
	public List<string> lstPass;
	public GamePlayRecordInfo[] hightRecord;
	public GamePlayRecordInfo[] lastPlay;
	public GameContinueInfo[] arrContinue;
}

[Serializable]
public class GameContinueInfo
{
	public int id;
	public int pieceRotByte;  //位标记 (cnt, rotate)
	public List<float> lstRatio;
	public List<uint> lstOpUtc;

	/// <summary>
	/// Passes bit index 1 for rotated or 0 for unrotated, plus cnt + 2 for the piece count, to
	/// BitUtil.SetBit, then stores progress and the UTC second at slot Cvt2Idx(cnt, rotate).
	/// Example: cnt 1 rotated uses bit indices 1 and 3 and slot 3, so lstRatio grows to four
	/// entries with unused slots at -1 and lstOpUtc padded with 0.
	/// </summary>
	public static void Save( GameContinueInfo info, PIECE_CNT cnt, bool rotate, float progress )
	{
		int flag = info.pieceRotByte;
		if ( rotate ) {
			flag = BitUtil.SetBit( flag, 1, true );
		} else {
			flag = BitUtil.SetBit( flag, 0, true );
		}
		int cntByte = ( int )cnt + 2;
		flag = BitUtil.SetBit( flag, cntByte, true );
		info.pieceRotByte = flag;

        if (info.lstRatio == null) {
            info.lstRatio = new List<float>();
        }
        int idx = Cvt2Idx(cnt, rotate);
        while (info.lstRatio.Count <= idx) {   //防止数组越界
            info.lstRatio.Add(-1);
        }
        info.lstRatio[idx] = progress;
        if(info.lstOpUtc == null) {
            info.lstOpUtc = new List<uint>();
        }
        while (info.lstOpUtc.Count <= idx) {    //防止数组越界
            info.lstOpUtc.Add(0);
        }
        info.lstOpUtc[idx] = TimeUtils.UtcSecond;
    }

	/// <summary>
	/// Reverses Save for one setting: clears its rotation and piece-count bit indices and resets
	/// its ratio slot to -1, leaving lstOpUtc untouched.
	/// </summary>
	public static void Clean( GameContinueInfo info, PIECE_CNT cnt, bool rotate )
	{
		if ( info == null ) {
			return;
		}

		int flag = info.pieceRotByte;
		if ( rotate ) {
			flag = BitUtil.SetBit( flag, 1, false );
		} else {
			flag = BitUtil.SetBit( flag, 0, false );
		}
		int cntByte = ( int )cnt + 2;
		flag = BitUtil.SetBit( flag, cntByte, false );
		info.pieceRotByte = flag;

		int idx = Cvt2Idx( cnt, rotate );
		if ( info.lstRatio == null || info.lstRatio.Count <= idx ) {
			return;
		}
		info.lstRatio[idx] = -1;
	}

	public static bool CanContinue( GameContinueInfo info )
	{
		return info != null && info.pieceRotByte > 0;
	}

	/// <summary>
	/// Interleaves settings: even slots unrotated, odd slots rotated; cnt 2 gives 4 or 5.
	/// </summary>
	private static int Cvt2Idx( PIECE_CNT cnt, bool rotate )
	{
		if ( rotate ) {
			return (int)cnt * 2 + 1;
		} else {
			return (int)cnt * 2;
		}
	}
}
