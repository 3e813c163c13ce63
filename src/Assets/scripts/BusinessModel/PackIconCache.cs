/*
 * Maps pack ids to icon address strings with two index-aligned lists; caching an id again
 * overwrites its icon.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 图集图标缓存
/// </summary>
[Serializable]
public class PackIconCache
{
	public List<string> lstIcon;//图标地址
	public List<int> lstPackId;

	private bool _invalid = false;
    /// <summary>
    /// Marks the cache dirty on every call, even when the icon is unchanged.
    /// </summary>
    public void CacheIcon(int id, string icon)
    {
        if (lstPackId == null) {
            lstPackId = new List<int>() { id };
            lstIcon = new List<string>() { icon };
        } else {
            int idx = lstPackId.IndexOf(id);
            if (idx == -1) {
                lstPackId.Add(id);
                lstIcon.Add(icon);
            } else {
                lstIcon[idx] = icon;
            }
        }
        _invalid = true;
    }

    /// <summary>
    /// Returns null when nothing is cached or the id is absent.
    /// </summary>
    public string FetchIcon( int packId )
    {
        if (lstPackId == null) {
            return null;
        }
        int metIdx = lstPackId.IndexOf( packId );
        return metIdx == -1 ? null : lstIcon[metIdx];
    }

    public void Save()
    {
    }
}
