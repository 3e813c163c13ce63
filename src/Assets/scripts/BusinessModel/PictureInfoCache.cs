/*
 * Holds PictureInfo objects keyed by id in two index-aligned lists and persists them under
 * "picture_local_cache" through CacheUtil.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PictureInfoCache
{
	public List<PictureInfo> lstPictureCache; //本地化存储
	public List<int> lstIdx;//图片id列表

	private bool _invalid = false;

    public void Cache( PictureInfo info )
	{
		if ( info == null ) {
			return;
		}
		if ( lstPictureCache == null ) {
			lstPictureCache = new List<PictureInfo>() { info };
            lstIdx = new List<int>() { info.id };
        } else {
            // A repeated id replaces the stored info in place, keeping both lists the same length.
            int metIdx = lstIdx.IndexOf( info.id );
            if ( metIdx == -1 ) {
                lstPictureCache.Add( info );
                lstIdx.Add( info.id );
            } else {
                lstPictureCache[metIdx] = info;
            }
        }
		_invalid = true;
	}

	/// <summary>
	/// A null list is ignored, and null entries are skipped by the single-item overload.
	/// </summary>
	public void Cache( IList<PictureInfo> lstInfo )
	{
		if ( lstInfo == null ) {
			return;
		}
		foreach ( PictureInfo info in lstInfo ) {
			Cache( info );
		}
	}

	public void Save()
	{
		// Nothing is written for an empty cache, and the dirty flag is cleared either way.
		if ( _invalid && lstPictureCache != null && lstPictureCache.Count > 0 ) {
			CacheUtil.Save2PrefsCache( "picture_local_cache", this );
		}
		_invalid = false;
	}

	public static PictureInfoCache FetchCache( bool forceInst )
	{
		return CacheUtil.FetchInPrefsCache<PictureInfoCache>( "picture_local_cache", forceInst );
	}
}
