/*
 * Serializable data classes that Unity's JsonUtility fills from server replies and saved data.
 * JsonUtility maps public fields by name, so field names such as label, album, aids and pids must
 * match the JSON keys, while properties like isNew, lstTheme or arrPackId are read-only aliases
 * that are not serialized. The Fill* helpers derive id arrays after parsing, and
 * MyPictureInfo.CvtOldData moves an older saved layout onto the newer fields.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds three URL sets for the picture, API and description roots: the default set, a test_ set
/// and a _cn set.
/// </summary>
[System.Serializable]
public class JigsawInfos
{
	public string pictureurl; // icon url
	public string apiurl;	// api url

	public string descriptionurl;	

	public string test_pictureurl; // icon url
	public string test_apiurl;	// api url	
	public string test_descriptionurl;

	public string pictureurl_cn; // icon url
	public string apiurl_cn;	// api url
	public string descriptionurl_cn;

	public ThemeInfo[] label;
	public PackageInfo[] album;
	public PictureSet[] pictures;

	public string[] openPages;

	public string newIcon;

	public string rcmdIcon;
    
    
	/// <summary>
	/// Field initializers run before JsonUtility fills the object, so 4 remains when the JSON omits
	/// ProductID.
	/// </summary>
	public int ProductID = 4;

}

[System.Serializable]
public class HomePageInfo
{
	public List<HomePageLstItem>	ids;
	public ThemeInfo[]	labels;
	public PackageInfo[]	albums;

	/// <summary>
	/// Properties are not serialized; these only rename the server's labels and albums arrays.
	/// </summary>
	public ThemeInfo[] lstTheme{ get{return this.labels;}}
	public PackageInfo[] lstPackage{ get{return this.albums;}}
}

[System.Serializable]
public class HomePageLstItem
{
	public int				id;
	public bool				showRcmd;
	public HOME_ITEM_TYPE	type;
}

[System.Serializable]
public class ThemeEntire
{
	public int					id;
	public ThemeInfo	label;
	public PackageInfo[] album;
	public PictureSet[]	pictures;
}

[System.Serializable]
public class ThemesBrief
{
	public ThemeInfo[] label;
	public PackageInfo[] album;
	public string newIcon;
	public string rcmdIcon;
	public int[] dailyFreeId;
}

[System.Serializable]
public class ThemeSet
{
	public THEME_TYPE	type;
	public ThemeInfo[] data;
	public int[] arrThemesId;

	/// <summary>
	/// Sorts data in place by descending sort and records the ids in that order: entries with ids
	/// 10 and 11 and sort values 5 and 9 give arrThemesId [11, 10].
	/// </summary>
	internal static void FillThemeId( ThemeSet info)
	{
		System.Array.Sort(info.data, (ThemeInfo a, ThemeInfo b)=>{ return b.sort.CompareTo(a.sort); });
		info.arrThemesId = new int[info.data.Length];
		for (int i=0; i<info.data.Length;++i)
		{
			info.arrThemesId[i] = info.data[i].id;
		}

	}
}

[System.Serializable]
public class ThemeInfo
{
	public int id;
	public bool New;
public bool isNew{ get{ return this.New;} }
	public float offSaleValue;
	public string name;
	public string icon;
	public int sort;

	public int[] aids;
	public int[] arrPackId{ get{return this.aids;} }

	public bool inDefault;
	// theme brief
	public int[] bfAids;
public int[] arrBriefPackId {get{ return this.bfAids;}}
	public int[] newAids;
public int[] arrNewPackId{ get{return this.newAids;}}

	public THEME_TYPE type;
}

[System.Serializable]
public class PackageSet
{
	public int	 lid;
	public PackageInfo[] data;
	public int[] arrPackageId;

	internal static void FillPackageId( PackageSet info)
	{
		// Same descending sort as FillThemeId, so arrPackageId follows the sorted order.
		System.Array.Sort(info.data, (PackageInfo a, PackageInfo b)=>{ return b.sort.CompareTo(a.sort); });
		info.arrPackageId = new int[info.data.Length];
		for (int i=0; i<info.data.Length;++i)
		{
			info.arrPackageId[i] = info.data[i].id;
		}
	}

	/// <summary>
	/// Uses the given array itself as data, so the sort in FillPackageId also reorders the caller's
	/// array.
	/// </summary>
	internal static PackageSet CvtInfoList( PackageInfo[] lst, int themeId)
	{
		PackageSet ret = new PackageSet ();
		ret.lid = themeId;
		ret.data = lst;
		FillPackageId (ret);

		return ret;
	}
}

[System.Serializable]
public class PackageInfo
{
	public int id;

	public bool New;
	public bool isNew{get{ return this.New; }}

	public float offSaleValue;
	public string name;
	public string icon;
	public int coin;

	public int cash;

	public int[] pids;

/// <summary>
/// Returns a shared empty array when pids is null, so callers can loop without a null check.
/// </summary>
public int[] arrPictureId { get{ return this.pids == null ? arrError : this.pids; } } 

	public int sort;

	public bool inDefault;

    public string upload;


	public SALE_TYPE sale;

	private static int[] arrError = new int[]{}; // "pids" field error or empty
}

[System.Serializable]
public class PictureSet
{
	public int aid;
	public PictureInfo[] data;
	public int[] arrPictureId;

	/// <summary>
	/// Unlike the theme and package helpers, keeps the server order without sorting.
	/// </summary>
	internal static void FillPictureId( PictureSet info)
	{
		info.arrPictureId = new int[info.data.Length];
		for (int i=0; i<info.data.Length;++i)
		{
			info.arrPictureId[i] = info.data[i].id;
		}
	}
}

[System.Serializable]
public class MyPictureInfo
{
	public PictureInfo info; //deprecated
public int	id;
	public int fromPackId;
	public uint opUtc;

	//---- puzzle pieces
	public int spos;
	public int idx;
	public ACHIEVE_TYPE from;
	public SALE_TYPE sale;

	/// <summary>
	/// Migrates a record saved with an embedded PictureInfo: a nonzero info id is copied along with
	/// sale and handed to GameDataUtil.calleeCachePicture, then info is cleared in every case where
	/// it was set. A second call therefore does nothing, and an embedded info with id 0 is dropped
	/// without copying.
	/// </summary>
	public static void CvtOldData( MyPictureInfo oldData)
	{
		if (oldData.info != null)
		{
			if (oldData.info.id != 0)
			{
				oldData.sale = oldData.info.sale;
				oldData.id = oldData.info.id;
				GameDataUtil.calleeCachePicture( oldData.info);
			}
			oldData.info = null;
		}
	}
}
[System.Serializable]
public class MyPictureInfoData
{
	public List<MyPictureInfo> data;
	public List<int> lstFreeInit;
}

[System.Serializable]
public class PictureInfo
{
	public int id;

	public bool New;
public bool isNew{get{ return this.New; }}
	public string NewStart;
	public string NewEnd;
	public string category;

	public string icon;
	public string iconHD;
	public string file;
	public bool live;

    public string tags;
    public int likes;
    public string name;

	public int coin;

	public bool hasDesc;

	public SALE_TYPE sale;

	public int sort;
}

[System.Serializable]
public class MyPackageInfo
{
	public PackageInfo info;
	public PictureSet	pictures;
}

[System.Serializable]
public class PackageOpUtc
{
	public int	packId;
	public uint	utcOp;
}

[System.Serializable]
public class PackageOpUtcData
{
	public List<PackageOpUtc>	data;
}

[System.Serializable]
public class NewPacksData
{
	public PackFullInfo[]	albums;
}
	
[System.Serializable]
public class PackFullInfo
{
	public PackageInfo	album;
	public PictureInfo[] pictures;
}
