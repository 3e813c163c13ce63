/*
 * Keeps the player's collected picture ids with collection timestamps as JSON under the
 * PlayerPrefs key "my_colt". Collect and Uncollect change the list, report to analytics, save at
 * once and broadcast LOBBY_CLT_CHANGE with the picture id; list order doubles as recency, newest
 * at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal class MyCltData
{
	public List<PictureCltInfo> lstPictureClt;

	private bool _invalid = false;

	public static MyCltData FetchCache( bool forceInst )
	{
		string caches = PlayerPrefs.GetString( "my_colt", string.Empty );
		if ( string.IsNullOrEmpty( caches ) ) {
			return forceInst ? new MyCltData() : null;
		}

		return JsonUtility.FromJson<MyCltData>( caches );
	}

	/// <summary>
	/// Collecting an already collected id removes its entry and appends a new one, so it moves to
	/// the end with a fresh timestamp.
	/// </summary>
	public void Collect( int pictureId )
	{
		if ( lstPictureClt == null ) {
			lstPictureClt = new List<PictureCltInfo> { PictureCltInfo.GenInfo( pictureId ) };
		} else {
			int foundIdx = -1;
			for ( int i = 0; i < lstPictureClt.Count; i++ ) {
				if ( lstPictureClt[i].id == pictureId ) {
					foundIdx = i;
					break;
				}
			}
			if ( foundIdx != -1 ) {
				lstPictureClt.RemoveAt( foundIdx );
			}
			lstPictureClt.Add( PictureCltInfo.GenInfo( pictureId ) );
		}

		AnalysticsUtil.OnCollectOp( true, pictureId );
		_invalid = true;
		Save();

		//消息通知
		Message.Send( MsgType.LOBBY_CLT_CHANGE, pictureId );
	}

	public bool HasClt( int pictureId )
	{
		if ( lstPictureClt == null || lstPictureClt.Count == 0 ) {
			return false;
		}

		foreach ( PictureCltInfo info in lstPictureClt ) {
			if ( info.id == pictureId ) {
				return true;
			}
		}
		return false;
	}

	public void Uncollect( int pictureId )
	{
		// With no collection this returns without analytics, save or message; otherwise the event
		// and message fire even if the id was not found.
		if ( lstPictureClt == null || lstPictureClt.Count == 0 ) {
			return;
		}

		int foundIdx = -1;
		for ( int i = 0; i < lstPictureClt.Count; i++ ) {
			if ( lstPictureClt[i].id == pictureId ) {
				foundIdx = i;
				break;
			}
		}
		if ( foundIdx != -1 ) {
			lstPictureClt.RemoveAt( foundIdx );
		}

		AnalysticsUtil.OnCollectOp( false, pictureId );
		_invalid = true;
		Save();

		//消息通知
		Message.Send( MsgType.LOBBY_CLT_CHANGE, pictureId );
	}

	public void Save()
	{
		// An empty but non-null list is still written, so removing the last collected picture is
		// persisted.
		if ( _invalid && lstPictureClt != null ) {
			string jdata = JsonUtility.ToJson( this );
			PlayerPrefs.SetString( "my_colt", jdata );
		}
		_invalid = false;
	}

	public int FetchCltCnt()
	{
		return lstPictureClt == null ? 0 : lstPictureClt.Count;
	}

	public List<int> FetchIdList()
	{
		List<int> lstRet = new List<int>();
		// Walks backwards so the most recently collected id comes first.
		for ( int i = FetchCltCnt() - 1; i >= 0; i-- ) {
			lstRet.Add( lstPictureClt[i].id );
		}
		return lstRet;
	}
}

[Serializable]
public class PictureCltInfo
{
	public int id;
	public uint utc;

	public static PictureCltInfo GenInfo( int pictureId )
	{
		var inst = new PictureCltInfo();
		inst.id = pictureId;
		inst.utc = TimeUtils.UtcSecond;

		return inst;
	}
}
