/*
 * Fetches JSON from remote endpoints, parses it into the model classes below, and stores the
 * result in GameModel before reporting to a caller-supplied delegate. Most methods share one flow:
 * build a URL with RmtJsonNameUtil, download it with JigsawAssetUtil.DownloadText, save a
 * non-empty reply in APICache under that URL, and fall back to the saved text when the reply is
 * null or empty. Because the full URL is the cache key, the language, PID and access token inside
 * it are part of the key, so changing any of them misses earlier entries. AsyncCachePictureInfo
 * has no cache fallback, AsyncCachePictureStory reads the cache before downloading, and
 * AsyncCacheDailyThemeInfo first checks GameModel. The HasCached* members only test whether a key
 * exists in APICache.
 */
using UnityEngine;
using System;

public class GameDlgtDef
{
	/// <summary>
	/// Reports the requested id and whether data was stored in GameModel; false means neither the
	/// download nor APICache produced text.
	/// </summary>
	public delegate void calleeAsyncCache(int id, bool cached) ;
	public delegate void calleeAsyncCacheDailyTheme(bool cached) ;
	public delegate void calleeAsyncPackSet( PackageSet info) ;
	public delegate void calleeAsyncPictureSet( PictureSet info) ;
	public delegate void calleeAsyncThemeSet( ThemeSet info) ;
	/// <summary>
	/// Delivers story text for an id; string.Empty stands for "no text" rather than null.
	/// </summary>
	public delegate void calleeAsyncTxtCache(int id, string t) ;
public delegate void calleeCachePicture( PictureInfo info);
}

public class AsyncGameDataUtil
{

	/// <summary>
	/// Sorts the theme array by descending sort value, then reverses it for daily sets, so daily
	/// themes end up ascending: sort values 3,1,2 become 3,2,1 and then 1,2,3. The reversal tests
	/// the type parsed from the JSON, but the set is stored under the type argument.
	/// </summary>
	public static void AsyncFetchThemeSet( THEME_TYPE type, GameDlgtDef.calleeAsyncCacheDailyTheme callee)
	{
		string url = RmtJsonNameUtil.GenThemeSetUrl ( type);

		JigsawAssetUtil.DownloadText (url, (string param)=>{
			// Empty reply: use the text saved for this URL; if there is no key or the saved text
			// is empty, report failure without touching GameModel.
			if (param == null  || param.Length == 0) {
				if (!APICache.inst.HasKey(url))
				{ callee(false); return;}

				string str = APICache.inst.GetString(url);
				if (string.IsNullOrEmpty(str))
				{ callee(false); return;}
				
				param = str;
			}
			else
			{
				// Overwrites the saved copy so a later offline call can rebuild the same data from
				// this URL.
				APICache.inst.SetString(url, param);
			}

			ThemeSet data = JsonUtility.FromJson<ThemeSet> (param);
			System.Array.Sort(data.data, (ThemeInfo a, ThemeInfo b)=>{ return b.sort.CompareTo(a.sort); });
			if (data.type == THEME_TYPE.DAILY )
			{
				System.Array.Reverse(data.data);
			}
				GameModel.inst.CacheThemeSet( type, data);
				callee(true);
			});	
	}

	/// <summary>
	/// Both outcomes pass packId back, so a caller can match replies when several packs load at
	/// once.
	/// </summary>
	public static void AsyncFetchPictureSet( int packId, GameDlgtDef.calleeAsyncCache callee)
	{
		string url = RmtJsonNameUtil.GenPictureSetUrl ( packId);

		JigsawAssetUtil.DownloadText (url, (string param)=>{
			if (param == null || param.Length == 0) {
					if (!APICache.inst.HasKey(url))
					{ callee(packId, false); return;}
						
				string str = APICache.inst.GetString(url);
				if (string.IsNullOrEmpty(str))
				{ callee(packId, false); return;}
						
					param = str;
				}
				else
				{
					APICache.inst.SetString(url, param);
				}

				PictureSet data = JsonUtility.FromJson<PictureSet> (param);
				
				GameModel.inst.CachePictureSet(packId, data);
				callee(packId, true);
			});
	}

	public static void AsyncCacheDailyThemeInfo( int themeId, GameDlgtDef.calleeAsyncCache callee)
	{
		string url = RmtJsonNameUtil.GenThemeDetailsUrl ( themeId);

		// Returns at once, with no download and no cache access, when GameModel already has this
		// theme.
		if (GameModel.inst.HasDailyThemeCached (themeId)) {
			callee (themeId, true);
			return;
		}

		JigsawAssetUtil.DownloadText (url, (string param)=>{
			if (param == null || param.Length == 0) {
				if (!APICache.inst.HasKey(url))
				{ callee(themeId, false); return;}
				
				string str = APICache.inst.GetString(url);
				if (string.IsNullOrEmpty(str))
				{ callee(themeId, false); return;}
				
				param = str;
			}
			else
			{
				APICache.inst.SetString(url, param);
			}

			ThemeEntire data = JsonUtility.FromJson<ThemeEntire>(""+param);

				// Stored under the id parsed from the reply, while the callback reports the
				// requested themeId.
				GameModel.inst.CacheDailyThemeInfo( data.id, data);
				callee(themeId, true);
			});
	}

	/// <summary>
	/// Uses the same URL and cache entry as AsyncCacheDailyThemeInfo but has no GameModel pre-check
	/// and stores through CacheThemeDetails.
	/// </summary>
	public static void AsyncCacheThemeDetails( int themeId, GameDlgtDef.calleeAsyncCache callee)
	{
		string url = RmtJsonNameUtil.GenThemeDetailsUrl ( themeId);

		JigsawAssetUtil.DownloadText (url, (string param)=>{
			if (param == null || param.Length == 0) {
				if (!APICache.inst.HasKey(url))
				{ callee(themeId, false); return;}
				
				string str = APICache.inst.GetString(url);
				if (string.IsNullOrEmpty(str))
				{ callee(themeId, false); return;}
				
				param = str;
			}
			else
			{
				APICache.inst.SetString(url, param);
			}

			ThemeEntire data = JsonUtility.FromJson<ThemeEntire>(""+param);

				GameModel.inst.CacheThemeDetails( data.id, data);
				callee(themeId, true);
			});
	}

	public static void AsyncCacheHomePageInfo( GameDlgtDef.calleeAsyncCacheDailyTheme callee)
	{
		string url = RmtJsonNameUtil.GenHomeListUrl ();

		JigsawAssetUtil.DownloadText (url, (string param)=>{
			if (param == null || param.Length == 0) {
				if (!APICache.inst.HasKey(url))
				{ callee(false); return;}
				
				string str = APICache.inst.GetString(url);
				if (string.IsNullOrEmpty(str))
				{ callee(false); return;}
				
				param = str;
			}
			else
			{
				APICache.inst.SetString(url, param);
			}

			HomePageInfo data = JsonUtility.FromJson<HomePageInfo>(""+param);

				GameModel.inst.CacheHomePageInfo( data);
				callee(true);
			});
	}

	public static void AsyncCacheThemesBrief( GameDlgtDef.calleeAsyncCacheDailyTheme callee)
	{
		string url = RmtJsonNameUtil.GenThemesBriefUrl ();

		JigsawAssetUtil.DownloadText (url, (string param)=>{

			if (param == null || param.Length == 0) {
				if (!APICache.inst.HasKey(url))
				{ callee(false); return;}
				
				string str = APICache.inst.GetString(url);
				if (string.IsNullOrEmpty(str))
				{ callee(false); return;}
				
				param = str;
			}
			else
			{
				APICache.inst.SetString(url, param);
			}

			ThemesBrief data = JsonUtility.FromJson<ThemesBrief>(""+param);

				GameModel.inst.CacheThemesBrief( data);
				callee(true);
			});
	}

	/// <summary>
	/// The URL comes from VirtualId2Url, so any id other than the new-pack id downloads the editor
	/// list; the result is stored under the virtualId given.
	/// </summary>
	public static void AsyncCacheVitrualPackDetail( int virtualId, GameDlgtDef.calleeAsyncCacheDailyTheme callee)
	{
		string url = RmtJsonNameUtil.VirtualId2Url ( virtualId);

		JigsawAssetUtil.DownloadText (url, (string param)=>{
			if (param == null || param.Length == 0) {
				if (!APICache.inst.HasKey(url))
				{ callee(false); return;}
				
				string str = APICache.inst.GetString(url);
				if (string.IsNullOrEmpty(str))
				{ callee(false); return;}
				
				param = str;
			}
			else
			{
				APICache.inst.SetString(url, param);
			}

			PictureSet data = JsonUtility.FromJson<PictureSet>(""+param);

				GameModel.inst.CacheVitrualPack( virtualId, data);
				callee(true);
			});
	}

	/// <summary>
	/// The billboard reply is parsed as a ThemeEntire and stored like theme details, under the id
	/// it carries.
	/// </summary>
	public static void AsyncCacheBillboardDetail(  GameDlgtDef.calleeAsyncCacheDailyTheme callee)
	{
		string url = RmtJsonNameUtil.GenBillboardDetailUrl ();

		JigsawAssetUtil.DownloadText (url, (string param)=>{
			if (param == null || param.Length == 0) {
				if (!APICache.inst.HasKey(url))
				{ callee(false); return;}
				
				string str = APICache.inst.GetString(url);
				if (string.IsNullOrEmpty(str))
				{ callee(false); return;}
				
				param = str;
			}
			else
			{
				APICache.inst.SetString(url, param);
			}

			ThemeEntire data = JsonUtility.FromJson<ThemeEntire>(""+param);

				GameModel.inst.CacheThemeDetails( data.id, data);
				callee(true);
			});
	}

	/// <summary>
	/// Has no APICache fallback and never saves the reply, so it fails whenever the download
	/// returns nothing.
	/// </summary>
	public static void AsyncCachePictureInfo( int pictureId, GameDlgtDef.calleeAsyncCacheDailyTheme callee)
	{
		string url = RmtJsonNameUtil.GenPictureInfoUrl ( pictureId);

		JigsawAssetUtil.DownloadText (url, (string param)=>{
			if (param == null || param.Length == 0) {
				callee(false); 
				return;
			}

			PictureInfo data = JsonUtility.FromJson<PictureInfo>(""+param);

				GameModel.inst.CachePictureInfo(data);
				callee(true);
			});
	}

	/// <summary>
	/// Downloads the billboard URL and stores the result through CacheThemeDetails, the same steps
	/// as AsyncCacheBillboardDetail.
	/// </summary>
	public static void AsyncCacheDailyFreeLst(  GameDlgtDef.calleeAsyncCacheDailyTheme callee)
	{
		string url = RmtJsonNameUtil.GenBillboardDetailUrl ();

		JigsawAssetUtil.DownloadText (url, (string param)=>{
			if (param == null || param.Length == 0) {
				if (!APICache.inst.HasKey(url))
				{ callee(false); return;}
				
				string str = APICache.inst.GetString(url);
				if (string.IsNullOrEmpty(str))
				{ callee(false); return;}
				
				param = str;
			}
			else
			{
				APICache.inst.SetString(url, param);
			}
			
			ThemeEntire data = JsonUtility.FromJson<ThemeEntire>(""+param);
			
				GameModel.inst.CacheThemeDetails( data.id, data);
				callee(true);
			});
	}

	/// <summary>
	/// Reads the cache first: if the key exists, the callback runs synchronously before this method
	/// returns, with no download. Otherwise the downloaded text is saved only when non-empty, so an
	/// empty reply is fetched again next time.
	/// </summary>
	public static void AsyncCachePictureStory( int pictureId, GameDlgtDef.calleeAsyncTxtCache callee)
	{
		string url = RmtJsonNameUtil.GenPictureStoryUrl ( pictureId);

		if (APICache.inst.HasKey(url))
		{
			string str = APICache.inst.GetString(url);
			if (string.IsNullOrEmpty(str))
			{
				callee(pictureId, string.Empty); 
			}
			else
			{
				callee(pictureId, str); 
			}
			return;
			
		}
		else
		{
			JigsawAssetUtil.DownloadText (url, (string param)=>{
				if (param == null || param.Length == 0) {
					callee(pictureId, string.Empty); 
					return;
				}
				else
				{
					APICache.inst.SetString(url, param);
				}	

			callee(pictureId, param); 
			});

		}

	}

	public static void AsyncCacheNewPacksInfo(  GameDlgtDef.calleeAsyncCacheDailyTheme callee)
	{
		string url = RmtJsonNameUtil.GenNewPacksInfoUrl ();
		
		JigsawAssetUtil.DownloadText (url, (string param)=>{
			if (param == null || param.Length == 0) {
				if (!APICache.inst.HasKey(url))
				{ callee(false); return;}
				
				string str = APICache.inst.GetString(url);
				if (string.IsNullOrEmpty(str))
				{ callee(false); return;}
				
				param = str;
			}
			else
			{
				APICache.inst.SetString(url, param);
			}

			// Here a deserialization or storage exception reports false. callee(true) is inside
			// the try, so an exception it throws is also caught and is followed by callee(false).
			try{
			NewPacksData data = JsonUtility.FromJson<NewPacksData>(""+param);
			
				GameModel.inst.CacheNewPacksInfo( data);
				callee(true);
			}
			catch{ callee( false);}
			});
	}

	public static void AsyncCacheLikeInfo( string strTags, GameDlgtDef.calleeAsyncCacheDailyTheme callee)
	{
		string url = RmtJsonNameUtil.GenLikeInfoUrl( strTags);

		JigsawAssetUtil.DownloadText( url, (string param)=>{
			if (param == null || param.Length == 0) {
				if (!APICache.inst.HasKey(url))
				{ callee(false); return;}
				
				string str = APICache.inst.GetString(url);
				if (string.IsNullOrEmpty(str))
				{ callee(false); return;}
				
				param = str;
			}
			else
			{
				APICache.inst.SetString(url, param);
			}
			
			RmtLikeInfo data = JsonUtility.FromJson<RmtLikeInfo>(""+param);


			GameModel.inst.CacheLikeInfo( data, false);
			callee(true);
		});
	
	}
	/// <summary>
	/// True once the NORMAL theme set URL has a cached entry for the current language and token.
	/// </summary>
	public static bool HasCachedMore
	{
		get{
			string url = RmtJsonNameUtil.GenThemeSetUrl ( THEME_TYPE.NORMAL);
			return APICache.inst.HasKey(url);
		}
	}

	public static bool HasCachedPack(int packId)
	{
		string url = RmtJsonNameUtil.GenPictureSetUrl ( packId);
		return APICache.inst.HasKey(url);
	}

	public static bool HasCachedTheme( int themeId)
	{
		string url = RmtJsonNameUtil.GenThemeDetailsUrl ( themeId);
		return APICache.inst.HasKey(url);
	}
}

/// <summary>
/// Builds endpoint URLs from GamePath.API_ROOT_URL plus a query with a fixed "android" platform,
/// the current language ISO code, PID and the user token. These strings also serve as APICache
/// keys, so editing a format string or parameter order makes previously cached data unreachable.
/// </summary>
public class RmtJsonNameUtil
{
	/// <summary>
	/// Yields an empty string when the SDK has no token, so URLs then end the parameter with
	/// "access_token=" and nothing after it.
	/// </summary>
	private static string GetUserToken()
	{
		string token = ThirdSdk.ThirdSDK.inst.GetUserToken();
		if (string.IsNullOrEmpty(token))
		{
			return string.Empty;
		}
		else
		{
			return token;
		}
	}

	/// <summary>
	/// Falls back to "0" when the SDK has no user id.
	/// </summary>
	private static string GetUserID()
	{
		string uid = ThirdSdk.ThirdSDK.inst.GetUserId();
		if (string.IsNullOrEmpty(uid))
		{
			return "0";
		}
		else
		{
			return uid;
		}
	}

	public static string GenThemeSetUrl(THEME_TYPE type)
	{
		// With language "en", a type whose int value is 1 and an empty token, this produces
		// API_ROOT_URL +
		// "/v1/fetch_themes?pf=android&lang=en&type=1&pid=4&access_token=&size=100".
		const string formatUrl = "/v1/fetch_themes?pf={0}&lang={1}&type={2}&pid={3}&access_token={4}&size=100";

		string strPlatform = "android";
		string strLang = LangueModel.inst.isoCode;
	
		return GamePath.API_ROOT_URL + string.Format (formatUrl, strPlatform, strLang, (int)type, PID, GetUserToken());
	}

	public static string GenThemeDetailsUrl(int themeId)
	{
		const string formatUrl = "/v1/fetch_theme_detail?pf={0}&lang={1}&lid={2}&pid={3}&access_token={4}";
		
		string strPlatform = "android";
		string strLang = LangueModel.inst.isoCode;
		
		return GamePath.API_ROOT_URL + string.Format (formatUrl, strPlatform, strLang, themeId, PID, GetUserToken());
	}

	public static string GenPictureSetUrl(int packageId, int page = 1)
	{
		const string formatUrl = "/v1/fetch_pictures?pf={0}&lang={1}&aid={2}&pid={3}&access_token={4}&page=1&size=200";

		string strPlatform = "android";
		string strLang = LangueModel.inst.isoCode;
		
		return GamePath.API_ROOT_URL + string.Format (formatUrl, strPlatform, strLang, packageId, PID, GetUserToken());
	}

	public static string GenHomeListUrl(  )
	{
		const string formatUrl = "/v1/fetch_homepage?pf={0}&lang={1}&pid={2}&access_token={3}";
		
		string strPlatform = "android";
		string strLang = LangueModel.inst.isoCode;
		
		return GamePath.API_ROOT_URL + string.Format (formatUrl, strPlatform, strLang, PID, GetUserToken());
	}

	public static string GenPackSetUrl(int themeId, int page =1)
	{
		// The placeholder order differs from the other builders: pid is {2} and the theme id goes
		// into lid as {3}.
		const string formatUrl = "/v1/fetch_packs?pf={0}&lang={1}&pid={2}&lid={3}&access_token={4}&page=1&size=200";

		string strPlatform = "android";
		string strLang = LangueModel.inst.isoCode;
		
		return GamePath.API_ROOT_URL + string.Format (formatUrl, strPlatform, strLang, PID, themeId, GetUserToken());
	}
		
	public static string GenThemesBriefUrl( )
	{
		const string formatUrl = "/v1/fetch_all_themesbrief?pf={0}&lang={1}&pid={2}&access_token={3}";
		
		string strPlatform = "android";
		string strLang = LangueModel.inst.isoCode;
		
		return GamePath.API_ROOT_URL + string.Format (formatUrl, strPlatform, strLang, PID, GetUserToken());
	}


	public static string GenVirtualNewUrl(  )
	{
		const string formatUrl = "/v1/fetch_new_pictures?pf={0}&lang={1}&pid={2}&access_token={3}";

		string strPlatform = "android";
		string strLang = LangueModel.inst.isoCode;
		
		return GamePath.API_ROOT_URL + string.Format (formatUrl, strPlatform, strLang, PID, GetUserToken());
	}

	public static string GenVirtualEditorUrl(  )
	{
		const string formatUrl = "/v1/fetch_editor_recommend_pictures?pf={0}&lang={1}&pid={2}&access_token={3}";
		
		string strPlatform = "android";
		string strLang = LangueModel.inst.isoCode;
		
		return GamePath.API_ROOT_URL + string.Format (formatUrl, strPlatform, strLang, PID, GetUserToken());
	}

	public static string VirtualId2Url( int id)
	{
		// Unknown ids fall through to the editor-recommend URL, the same as EDITOR_PACK.
		switch( id)
		{
		case VirtualPackId.EDITOR_PACK: return GenVirtualEditorUrl();
		case VirtualPackId.NEW_PACK: return GenVirtualNewUrl();

		default: return GenVirtualEditorUrl();
		}
	}

	public static string GenBillboardDetailUrl(  )
	{
		const string formatUrl = "/v1/fetch_billboard_theme_pictures?pf={0}&lang={1}&pid={2}&access_token={3}";

		string strPlatform = "android";
		string strLang = LangueModel.inst.isoCode;
		
		return GamePath.API_ROOT_URL + string.Format (formatUrl, strPlatform, strLang, PID, GetUserToken());
	}
		
	public static string GenPictureInfoUrl( int pictureId)
	{
		// The picture id is the last placeholder, {4}, after the token.
		const string formatUrl = "/v1/fetch_one_picture?pf={0}&lang={1}&pid={2}&access_token={3}&picId={4}";

		string strPlatform = "android";
		string strLang = LangueModel.inst.isoCode;
		
		return GamePath.API_ROOT_URL + string.Format (formatUrl, strPlatform, strLang, PID, GetUserToken(), pictureId);
	}

	/// <summary>
	/// Builds under STORY_TXT_ROOT_URL instead of the API root, with no platform, PID or token, so
	/// the cache key is stable across logins; id 42 in "en" appends "en/42" directly to the root.
	/// </summary>
	public static string GenPictureStoryUrl(int pictureId)
	{
		const string formatUrl = "{0}/{1}";

		string strLang = LangueModel.inst.isoCode;
		
		return GamePath.STORY_TXT_ROOT_URL + string.Format (formatUrl, strLang, pictureId);
	}
		
	public static string GenNewPacksInfoUrl( )
	{
		// Requests at most five new packs on the first page.
		const string formatUrl = "/v1/fetch_new_packs?pf={0}&lang={1}&pid={2}&access_token={3}&page=1&size=5";
		
		string strPlatform = "android";
		string strLang = LangueModel.inst.isoCode;
		
		return GamePath.API_ROOT_URL + string.Format (formatUrl, strPlatform, strLang, PID, GetUserToken());
	}

	public static string GenLikeInfoUrl( string tags)
	{
		const string formatUrl = "/v1/fetch_like?pf={0}&lang={1}&pid={2}&access_token={3}&page=1&tc={4}&uid={5}";

		string strPlatform = "android";
		string strLang = LangueModel.inst.isoCode;
		
		// tc carries the tags string unchanged and uid the user id, or "0" without a login.
		return GamePath.API_ROOT_URL + string.Format (formatUrl, strPlatform, strLang, PID, GetUserToken(), tags, GetUserID());
	}

	/// <summary>
	/// Shared by every API URL builder; because it is mutable, changing it at runtime changes every
	/// URL and with it every APICache key.
	/// </summary>
	internal static int PID = 4;
}
