/*
 * Counts clicks per pack id in two index-aligned lists and writes them to PlayerPrefs through
 * CacheUtil only after a change.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MyPackClick
{
	public List<int> lstClickTimes;
	public List<int> lstIdx;

	/// <summary>
	/// Private, so JsonUtility does not serialize it and a loaded instance starts clean; OnClick
	/// sets it and Save clears it.
	/// </summary>
	private bool _invalid = false;

	public void OnClick( int packId )
	{
		if ( lstIdx == null ) {
			lstIdx = new List<int>() { packId };
			lstClickTimes = new List<int>() { 1 };
		} else {
			int idx = lstIdx.IndexOf( packId );
			if ( idx == -1 ) {
				lstIdx.Add( packId );
				lstClickTimes.Add( 1 );
			} else {
				++lstClickTimes[idx];
			}
		}
		_invalid = true;
	}

	public int FetchClickTimes( int packId )
	{
		if ( lstIdx == null ) {
			return 0;
		}
		int idx = lstIdx.IndexOf( packId );
		return idx == -1 ? 0 : lstClickTimes[idx];
	}

	public void Save()
	{
		if ( _invalid && lstClickTimes != null && lstClickTimes.Count > 0 ) {
			CacheUtil.Save2PrefsCache( "pack_click_info_cache", this );
		}
		_invalid = false;
	}
}
