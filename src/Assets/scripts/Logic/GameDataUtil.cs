/*
 * Static helpers that answer questions about the jigsaw catalogue and the player's owned pictures.
 * They read GameModel.inst, mainly its catalogue lookups and the _dictMyPictures ownership map,
 * along with StoreModel, RecordModel and DailyResetModel. Callers pass ids or info objects and get
 * back filtered arrays, sorted ids, flags or icon names. The only things changed are the arrays
 * and lists handed to the sort methods, a few static caches and, in DelPictureInMine, the
 * ownership map itself. The caches hold the parsed localized config, themes known to have full
 * details, and today's new-picture list. Several methods invoke the static callee delegates, so
 * those must be assigned before the methods run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameDataUtil
{
    #region 单体数据缓存

    /// <summary>
    /// Filled by the first FetchJigsawInfosCfg call; once set, it is returned for every later call
    /// whatever the current language code is.
    /// </summary>
    private static JigsawInfos _infoDefault;

    #endregion

    #region 缓存数据

    /// <summary>
    /// 今日之新(每天初始化一次, 默认为空)
    /// </summary>
    private static List<int> _lstTodayNewPicture;
    #endregion

    /// <summary>
    /// Builds the resource path from the current language ISO code, e.g. code "en" gives
    /// cfg/en/patch_data_android, then loads that TextAsset through Resources and deserializes it
    /// with JsonUtility.
    /// </summary>
    public static JigsawInfos FetchJigsawInfosCfg() {
        if( null != _infoDefault ) return _infoDefault;

        var strLang = LangueModel.inst.isoCode;
        var strFmtCfgPath = "cfg/{0}/patch_data_android";
        var strFileTxt = string.Format(strFmtCfgPath, strLang);
        var objJson = Resources.Load(strFileTxt) as TextAsset;
        _infoDefault = JsonUtility.FromJson<JigsawInfos>(objJson.text);

        return _infoDefault;
    }

    /// <summary>
    /// 独立批量过滤器(根据已拥有的图片过滤)
    /// </summary>
    /// <param name="arrRaw"></param>
    /// <returns></returns>
    public static int[] FilterMyAchieve(int[] arrRaw) {
        // Keeps only ids not yet in the ownership map and preserves input order, e.g. [5,6,7] with
        // 6 owned gives [5,7]; a new array is returned and the input is left as it was.
        var inst = GameModel.inst;
        return arrRaw.Where(id => !inst._dictMyPictures.ContainsKey(id)).ToArray();
    }

    /// <summary>
    /// Same ownership filter over info objects, keyed on each info's id.
    /// </summary>
    public static PictureInfo[] FilterMyAchieve(PictureInfo[] arrRaw) {
        var inst = GameModel.inst;
        return arrRaw.Where(info => !inst._dictMyPictures.ContainsKey(info.id)).ToArray();
    }

    /// <summary>
    /// Projects infos to their ids in the same order; an empty input gives an empty array.
    /// </summary>
    public static int[] PictureInfo2Id(PictureInfo[] arrRaw) {
        int[] arr = new int[arrRaw.Length];
        for( var i = 0; i < arrRaw.Length; ++i ) {
            arr[i] = arrRaw[i].id;
        }
        return arr;
    }

    /// <summary>
    /// 根据图包 sort 降序排序(sort 相同时按 id 升序)
    /// </summary>
    /// <param name="arrRaw"></param>
    public static void SortPackId(int[] arrRaw) {
        var inst = GameModel.inst;
        // Sorts in place with higher pack sort first; when either pack is unknown or both sorts
        // match, the lower id comes first. E.g. pack 3 (sort 5) and pack 7 (sort 9) end up ordered
        // 7, 3.
        Array.Sort(arrRaw, (a, b) => {
            var packA = inst.FetchPackageInfo(a);
            var packB = inst.FetchPackageInfo(b);
            if( null == packA || null == packB || packA.sort == packB.sort ) {
                return a.CompareTo(b);
            } else {
                return packB.sort.CompareTo(packA.sort);
            }
        });
    }

    /// <summary>
    /// Plain descending id order, so larger ids come first.
    /// </summary>
    public static void SortPictureId(int[] arrRaw) {
        Array.Sort(arrRaw, (a, b) => {
            return b.CompareTo(a);
        });
    }

    public static void SortPictures(int[] arrId) {
        var inst = GameModel.inst;
        // Like SortPackId but on picture sort, and ties or unknown pictures fall back to
        // descending id instead of ascending.
        Array.Sort(arrId, (a, b) => {
            var pictureA = inst.FetchPictureInfo(a);
            var pictureB = inst.FetchPictureInfo(b);
            if( null == pictureA || null == pictureB || pictureA.sort == pictureB.sort ) {
                return b.CompareTo(a);
            } else {
                return pictureB.sort.CompareTo(pictureA.sort);
            }
        });
    }

    public static void SortThemeIdList(List<int> lstThemeId) {
        var inst = GameModel.inst;
        // Sorts the list in place by theme sort descending, falling back to ascending id for ties
        // or unknown themes.
        lstThemeId.Sort((key1, key2) => {
            ThemeInfo val1 = inst.FetchThemeInfo(key1);
            ThemeInfo val2 = inst.FetchThemeInfo(key2);
            if( null == val1 || null == val2 || val1.sort == val2.sort ) {
                return key1.CompareTo(key2);
            } else {
                return val2.sort.CompareTo(val1.sort);
            }
        });
    }

    /// <summary>
    /// 是否免费图
    /// </summary>
    /// <param name="pictureId"></param>
    /// <returns></returns>
    public static bool IsFreePicture(int pictureId) {
        // An unknown picture counts as not free; a known picture with any sale type other than
        // SALE counts as free.
        var info = GameModel.inst.FetchPictureInfo(pictureId);
        if( null == info ) {
            return false;
        }
        return info.sale != SALE_TYPE.SALE;
    }

    /// <summary>
    /// Themes confirmed to have every pack and picture info loaded; ids are added by
    /// MarkThemeDetailsCached or by a successful HasFullThemeDetails walk.
    /// </summary>
    private static List<int> _lstFullDetailsTheme = new List<int>();
    public static void MarkThemeDetailsCached(int themeId) {
        // The Contains check keeps each theme id in the list at most once.
        if( !_lstFullDetailsTheme.Contains(themeId) ) {
            _lstFullDetailsTheme.Add(themeId);
        }
    }
    /// <summary>
    /// 是否拥有了主题图包所有数据
    /// </summary>
    /// <param name="themeId"></param>
    /// <returns></returns>
    public static bool HasFullThemeDetails(int themeId) {
        // A cached hit skips the walk; only positive results are cached, so a theme still missing
        // data is rechecked on every call.
        if( _lstFullDetailsTheme.Contains(themeId) ) {
            return true;
        }

        var inst = GameModel.inst;
        var infoTheme = inst.FetchThemeInfo(themeId);
        if( null == infoTheme ) return false;

        // 遍历 pack
        foreach( var packId in infoTheme.arrPackId ) {
            var infoPack = inst.FetchPackageInfo(packId);
            // A missing pack or picture info ends the check with false at once; a theme with no
            // packs passes and gets cached.
            if( null == infoPack ) return false;
            // 遍历 picture
            foreach( int pictureId in infoPack.arrPictureId ) {
                var infoPic = inst.FetchPictureInfo(pictureId);
                if( null == infoPic ) return false;
            }
        }

        // Reached only when every lookup succeeded, so the theme is remembered as complete.
        _lstFullDetailsTheme.Add(themeId);
        return true;
    }
    /// <summary>
    /// Same completeness walk for one pack, but without caching; a pack with no pictures counts as
    /// complete.
    /// </summary>
    public static bool HasFullPackDetails(int packId) {
        var inst = GameModel.inst;
        var infoPack = inst.FetchPackageInfo(packId);
        if( null == infoPack ) return false;

        // 遍历 picture
        foreach( int pictureId in infoPack.arrPictureId ) {
            var infoPic = inst.FetchPictureInfo(pictureId);
            if( null == infoPic ) return false;
        }

        return true;
    }

    /// <summary>
    /// 是否拥有指定图片
    /// </summary>
    /// <param name="pictureId"></param>
    /// <returns></returns>
    public static bool HasAchievePicture(int pictureId) {
        var inst = GameModel.inst;
        // Ownership here includes pictures unlocked through a subscription, whatever the current
        // subscription state is.
        return inst._dictMyPictures.ContainsKey(pictureId);
    }
    /// <summary>
    /// 是否公开图片
    /// </summary>
    /// <param name="pictureId"></param>
    /// <returns></returns>
    public static bool CanPlayDirectly(int pictureId) {
        var inst = GameModel.inst;
        // An owned picture is playable unless it came from a subscription, in which case the
        // subscription must still be active; an unowned picture is never playable here.
        if( inst._dictMyPictures.ContainsKey(pictureId) ) {
            var myInfo = inst._dictMyPictures[pictureId];
            return ACHIEVE_TYPE.SUB != myInfo.from || StoreModel.inst.subscribed;
        }
        return false;
    }
    /// <summary>
    /// 订阅解锁的图片
    /// </summary>
    /// <param name="pictureId"></param>
    /// <returns></returns>
    public static bool AchieveFromSub(int pictureId) {
        var inst = GameModel.inst;
        if( inst._dictMyPictures.ContainsKey(pictureId) ) {
            var myInfo = inst._dictMyPictures[pictureId];
            return myInfo.from == ACHIEVE_TYPE.SUB;
        }
        return false;
    }

    /// <summary>
    /// 是否需要在新图标签上打上标记
    /// </summary>
    /// <param name="id">图包或主题 id</param>
    /// <param name="type">主题或图包</param>
    /// <returns></returns>
    public static bool NeedInsertRcmd(int id, HOME_ITEM_TYPE type) {
        // Linear scan of the home page items for an entry that matches both id and type and has
        // showRcmd set; a null list or null entries are skipped.
        var lst = GameModel.inst.lstHomePageItems;
        if( null == lst ) return false;

        foreach( var info in lst ) {
            if( null == info ) continue;
            if( info.id == id && info.type == type && info.showRcmd ) {
                return true;
            }
        }
        return false;
    }

    public static SALE_TYPE CvtFreeType(SALE_TYPE old, FREE_PICTURE_TYPE type) {
        // GUESS maps to EDITOR_FREE and SUB maps to SUB_FREE; every other free type keeps the
        // given sale type.
        switch( type ) {
            case FREE_PICTURE_TYPE.GUESS: return SALE_TYPE.EDITOR_FREE;
            case FREE_PICTURE_TYPE.SUB: return SALE_TYPE.SUB_FREE;
            default: return old;
        }
    }

    /// <summary>
    /// 是否还可用 vip 免费体验卷
    /// </summary>
    public static bool CanUseVipFree {
        get {
            // True only while subscribed and with at least one VIP free use left in the daily
            // counter.
            return StoreModel.inst.subscribed
                    && DailyResetModel.inst.VIPFreeCnt > 0
                    ;
        }
    }
    /// <summary>
    /// 获取静态的销售类型(如果解锁过，不会下载消费处理, 主要用于 UI)
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public static SALE_TYPE FetchStaticSaleType(PictureInfo info) {
        if( null == info ) return SALE_TYPE.NONE;
        MyPictureInfo objMyInfo;
        // TryGetValue leaves objMyInfo null for an unowned picture, so the catalogue sale type is
        // used; an owned picture reports the sale type stored with its ownership record.
        GameModel.inst._dictMyPictures.TryGetValue(info.id, out objMyInfo);
        return null == objMyInfo ? info.sale : objMyInfo.sale;
    }
    /// <summary>
    /// 是否通过支付解锁的初始图片
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool IsPayInitPicture(int id) {
        MyPictureInfo objMyInfo;
        GameModel.inst._dictMyPictures.TryGetValue(id, out objMyInfo);
        return null != objMyInfo && objMyInfo.sale == SALE_TYPE.INIT_SALE;
    }

    /// <summary>
    /// 是否有某种非初始解锁图片, 巨潮、奖励之类的
    /// </summary>
    /// <returns></returns>
    public static bool HasUnlockPictures() {
        // Returns true on the first owned picture whose sale type is not INIT; with no owned
        // pictures it returns false.
        foreach( var info in GameModel.inst._dictMyPictures.Values ) {
            if( info.sale != SALE_TYPE.INIT ) { 
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 0x10000 * 0x1000 equals 2^28, i.e. 268435456; every id at or above it is treated as a custom
    /// picture id.
    /// </summary>
    private const int CUSTOM_PICTURE_ID_MIN = 0x10000 * 0x1000; // (1 << 0x1C)
    /// <summary>
    /// Static hooks assigned from outside this class; IconPicker's callers, PackIconPicker,
    /// NeedShowNewMark and Pickup4Like invoke them directly, so the ones they use must be set
    /// first.
    /// </summary>
    public static DelegateDef.calleeInt2Bool calleeHasPassed;
    public static DelegateDef.calleeInt2Void calleePictureImpression;
    public static DelegateDef.calleeInt2Bool calleePictureHasImped;
    public static DelegateDef.calleeInt2Void calleePackageImpression;
    public static DelegateDef.calleeInt2Bool calleePackageHasImped;
    public static DelegateDef.calleeInt2Bool calleePackageNewExpired;

    public static DelegateDef.calleeInt2Void calleeCltPicture;
    public static DelegateDef.calleeInt2Void calleeUnCltPicture;
    public static DelegateDef.calleeInt2Bool calleeHasCltPicture;
    public static DelegateDef.calleeInt calleeCltCnt;

    public static DelegateDef.calleeInt2Void calleePackClick;
    public static DelegateDef.calleeInt2Int calleePackClickTimes;

    public static DelegateDef.calleeIntStr2Void calleeCachePackIcon;
    public static DelegateDef.calleeInt2Str calleeFetchPackIcon;
    /// <summary>
    /// 针对指定编辑图探索拼装，是否在一推荐集合中
    /// </summary>
    /// <param name="pictureId"></param>
    /// <returns></returns>
    public static bool IsInEditorRcmdPack(int pictureId) {
        // Looks up the virtual editor pack; if the pack or its picture list is missing, no picture
        // counts as a member.
        var info = GameModel.inst.FetchPackageInfo(VirtualPackId.EDITOR_PACK);
        if( null == info || null == info.arrPictureId ) return false;

        return -1 != Array.IndexOf(info.arrPictureId, pictureId);
    }
    /// <summary>
    /// 获取已完成且已拥有的图
    /// </summary>
    /// <returns></returns>
    public static List<int> FetchFinishedPicture() {
        // Keeps the passed pictures that are still owned, in pass-list order, then hands the
        // result to GameModel.FilterMyCustomPicture for a further pass.
        var lstPassed = RecordModel.inst.LstPassedPicture;
        var lstIsPassed = new List<int>();

        var modelGame = GameModel.inst;
        foreach( int pictureId in lstPassed ) {
            if( modelGame._dictMyPictures.ContainsKey(pictureId) ) {
                lstIsPassed.Add(pictureId);
            }
        }
        lstIsPassed = modelGame.FilterMyCustomPicture(lstIsPassed);
        return lstIsPassed;
    }


    /// <summary>
    /// 优先选择高清 icon
    /// 配置强制使用高清 icon
    /// </summary>
    /// <param name="info"></param>
    /// <param name="priHD"></param>
    /// <returns></returns>
    public static string IconPicker(PictureInfo info, bool priHD = false) {
        if( null == info ) return string.Empty;
        // With the cache flag on, HD is returned only when it was requested and is non-empty;
        // otherwise the normal icon is chosen.
        if( NetworkUtil.IsAvaiableCache ) {
            if( priHD && !string.IsNullOrEmpty(info.iconHD) ) {
                return info.iconHD;
            } else {
                return info.icon;
            }
        } else {
            // Otherwise the icon already cached locally is preferred, trying the requested quality
            // first; if neither is cached, the requested quality's name is returned anyway. E.g.
            // with priHD false and only iconHD cached, iconHD is returned.
            if( priHD ) {
                if( JigsawAssetUtil.HasIconCached(info.iconHD) ) {
                    return info.iconHD;
                } else if( JigsawAssetUtil.HasIconCached(info.icon) ) {
                    return info.icon;
                }
                return info.iconHD;
            } else {
                if( JigsawAssetUtil.HasIconCached(info.icon) ) {
                    return info.icon;
                } else if( JigsawAssetUtil.HasIconCached(info.iconHD) ) {
                    return info.iconHD;
                } else {
                    return info.icon;
                }
            }
        }
    }
    public static string PackIconPicker(PackageInfo info) {
        if( null == info ) return string.Empty;
        // A non-empty name from the calleeFetchPackIcon hook overrides the configured pack icon.
        var strIcon = calleeFetchPackIcon(info.id);
        return string.IsNullOrEmpty(strIcon) ? info.icon : strIcon;
    }

    /// <summary>
    /// 已拥有的图片数量是否为非零
    /// </summary>
    public static bool HasPicturesInMine { get { return GameModel.inst._dictMyPictures.Count > 0; } }

    public static GameDlgtDef.calleeCachePicture calleeCachePicture;

    public static string UrlRootPicker(string strTest, string strFirebase, string strAli) {
        // The test flag wins over the Aliyun flag; the Firebase root is the fallback when neither
        // is set.
        if( AnalysticsUtil.isTest ) {
            return strTest;
        } else if( GlobalDef.useAliyun ) {
            return strAli;
        } else {
            return strFirebase;
        }
    }

    /// <summary>
    /// 获取今日新图的 ID
    /// </summary>
    /// <param name="infoNew"></param>
    /// <param name="useCache"></param>
    /// <returns></returns>
    public static List<int> FetchTodayNewPicture(PackageInfo infoNew, bool useCache = true) {
        // The cache is reused only when it is non-empty, so a day with no new pictures rescans on
        // every call; on reuse infoNew is ignored, and useCache false forces a rebuild.
        if( useCache && null != _lstTodayNewPicture && _lstTodayNewPicture.Count != 0 ) {
            return _lstTodayNewPicture;
        }

        var modelGame = GameModel.inst;
        _lstTodayNewPicture = new List<int>();
        PictureInfo info;
        // Unknown pictures are skipped; a picture is kept when TimeUtils finds today within its
        // NewStart to NewEnd range.
        foreach( var id in infoNew.arrPictureId ) {
            info = modelGame.FetchPictureInfo(id);
            if( null == info ) continue;
            if( TimeUtils.TodayInRange(info.NewStart, info.NewEnd) ) {
                _lstTodayNewPicture.Add(id);
            }
        }
        return _lstTodayNewPicture;
    }

    public static void InitVirtualPackInfo() {
    }

    public static bool NeedTipNewPack {
        get {
            // No reveal time means there is nothing to tip; otherwise a tip is due until the
            // viewed time stored in MyCareerModel equals the reveal time string exactly.
            string strRevealTime = GameModel.inst.strNewPackUpTime;
            if( string.IsNullOrEmpty(strRevealTime) )
                return false;
            return strRevealTime != MyCareerModel.inst.NewPackViewedTime;
        }
    }

    /// <summary>
    /// 挑选最多 cnt 个未曝光且不在忽略列表中的图片 ID
    /// </summary>
    /// <param name="raw"></param>
    /// <param name="cnt"></param>
    /// <param name="lstIgnores"></param>
    /// <returns></returns>
    public static List<int> Pickup4Like(IList<PictureInfo> raw, int cnt, IList<int> lstIgnores = null) {
        var lst = new List<int>();
        // Both branches skip pictures already impressed or listed in lstIgnores and keep input
        // order. Only the second stops at cnt, which the first branch never needs because raw
        // holds fewer than cnt. E.g. 5 infos, cnt 3 and the second one impressed gives the ids of
        // the 1st, 3rd and 4th.
        if( raw.Count < cnt ) {
            foreach( var info in raw ) {
                if( calleePictureHasImped(info.id) ) continue;
                if( null != lstIgnores && -1 != lstIgnores.IndexOf(info.id) ) continue;
                lst.Add(info.id);
            }
        } else {
            for( var i = 0; i < raw.Count; ++i ) {
                if( lst.Count >= cnt ) break;
                if( calleePictureHasImped(raw[i].id) ) continue;
                if( null != lstIgnores && -1 != lstIgnores.IndexOf(raw[i].id) ) continue;
                lst.Add(raw[i].id);
            }
        }

        return lst;
    }

    /// <summary>
    /// Same selection as the overload above, over raw ids instead of infos.
    /// </summary>
    public static List<int> Pickup4Like(IList<int> raw, int cnt, IList<int> lstIgnores = null) {
        var lst = new List<int>();
        if( raw.Count < cnt ) {
            foreach( var id in raw ) {
                if( calleePictureHasImped(id) ) continue;
                if( null != lstIgnores && -1 != lstIgnores.IndexOf(id) ) continue;
                lst.Add(id);
            }
        } else {
            for( var i = 0; i < raw.Count; ++i ) {
                if( lst.Count >= cnt ) break;
                if( calleePictureHasImped(raw[i]) ) continue;
                if( null != lstIgnores && -1 != lstIgnores.IndexOf(raw[i]) ) continue;
                lst.Add(raw[i]);
            }
        }

        return lst;
    }
    /// <summary>
    /// 计算最近20张图片的 3个标签
    /// </summary>
    /// <returns></returns>
    public static string FetchLikeTags() {
        var dictTag = new Dictionary<string, float>();
        // Weights start at 100 and each is 0.9 times the previous one, so the i-th pass-list entry
        // weighs 100*0.9^i; there are exactly 20, matching the loop's cap.
        List<float> lstDecaying = new List<float>() {
            100,
            90,
            81,
            72.9f,
            65.61f,
            59.049f,
            53.1441f,
            47.82969f,
            43.046722f,
            38.74205f,
            34.867844f,
            31.38106f,
            28.242954f,
            25.41866f,
            22.876793f,
            20.589113f,
            18.530201f,
            16.677181f,
            15.009463f,
            13.508517f,
        };

        var lstPass = RecordModel.inst.FetchPassList();
        // At most 20 passed pictures are scored, taken from the start of the pass list.
        var cnt = Math.Min(20, lstPass.Count);
        string[] arrTags;
        PictureInfo info;
        var modelGame = GameModel.inst;
        for( var i = 0; i < cnt; ++i ) {
            info = modelGame.FetchPictureInfo(lstPass[i]);
            if( null == info || string.IsNullOrEmpty(info.category) ) continue;
            // A category is a comma-separated tag list, and each tag adds the entry's weight; e.g.
            // entry 0 "cat,dog" and entry 1 "dog" give dog 190 and cat 100. Tags are not trimmed,
            // so spacing produces distinct keys.
            arrTags = info.category.Split(',');
            foreach( var tag in arrTags ) {
                if( dictTag.ContainsKey(tag) ) {
                    dictTag[tag] += lstDecaying[i];
                } else {
                    dictTag.Add(tag, lstDecaying[i]);
                }
            }
        }

        var lstTag = dictTag.Keys.ToList();
        // Orders tags by total weight, highest first.
        lstTag.Sort((key1, key2) => {
            return dictTag[key2].CompareTo(dictTag[key1]);
        });

        var strTags = string.Empty;
        // Joins the top three tags, each followed by a comma, so the example above yields
        // "dog,cat,"; with no tags the result is an empty string.
        int takeNum = Math.Min(lstTag.Count, 3);
        for( int i = 0; i < takeNum; ++i ) {
            strTags += lstTag[i];
            strTags += ",";
        }
        return strTags;
    }


    /// <summary>
    /// 主题简要图包列表: 优先放入最多 2 个需显示新标记的图包，再补上简要图包
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public static IList<int> FetchThemePackBriefList(ThemeInfo info) {
        // Sorts a copy of the theme's pack ids newest upload first. With fewer than two packs, the
        // brief list is returned as is, or all packs when the brief list is null.
        var lstResult = SortPackByUpload(info.arrPackId.ToList());
        if( lstResult.Count < 2 ) return null != info.arrBriefPackId ? info.arrBriefPackId : info.arrPackId;

        // New-marked packs keep upload order, so the two front slots take the newest new-marked
        // packs. Missing slots are padded from the newest packs overall without repeats; e.g.
        // sorted [9,4,2] with only 4 new-marked gives [4,9].
        var lstHighScore = lstResult.Where(Filter4NewPack).ToList();
        List<int> lstSample = new List<int>();

        if( lstHighScore.Count < 1 ) {
            lstSample.Add(lstResult[0]);
            lstSample.Add(lstResult[1]);
        } else if( lstHighScore.Count < 2 ) {
            lstSample.Add(lstHighScore[0]);
            if( lstResult[0] == lstHighScore[0] ) {
                lstSample.Add(lstResult[1]);
            } else {
                lstSample.Add(lstResult[0]);
            }
        } else {
            lstSample.Add(lstHighScore[0]);
            lstSample.Add(lstHighScore[1]);
        }

        // The brief list, or all packs when it is null, is then appended, skipping ids already
        // placed.
        foreach( var id in info.arrBriefPackId ?? info.arrPackId ) {
            if( -1 == lstSample.IndexOf(id) ) {
                lstSample.Add(id);
            }
        }
        return lstSample;
    }

    /// <summary>
    /// 是否需要显示图包的新标记
    /// </summary>
    /// <param name="info">图包信息</param>
    /// <returns></returns>
    public static bool NeedShowNewMark(PackageInfo info) {
        // An explicit isNew flag always wins. Otherwise the upload time must be present and not
        // earlier than GlobalDef.PackNewMarkStartUtc, and the mark shows while the pack has not
        // been impressed or its new period has not expired, as the hooks report.
        if( info.isNew ) return true;
        if( string.IsNullOrEmpty(info.upload) ) return false;

        if( TimeUtils.ToUtcSecond(info.upload) < GlobalDef.PackNewMarkStartUtc ) return false;

        return !calleePackageHasImped(info.id) || !calleePackageNewExpired(info.id);
    }

    /// <summary>
    /// 按上传时间降序排序图包(时间相同按 sort 降序)
    /// </summary>
    /// <param name="packId">图包 id 列表</param>
    /// <returns></returns>
    private static List<int> SortPackByUpload(List<int> packId) {
        var model = GameModel.inst;

        // Unknown packs go to the end; known packs are ordered by upload string descending, then
        // by sort descending. Upload is compared as text, so chronological order relies on a
        // fixed-width date format.
        packId.Sort(delegate (int a, int b) {
            var info1 = model.FetchPackageInfo(a);
            var info2 = model.FetchPackageInfo(b);
            if( null == info1 && null == info2 ) return 0;
            if( null == info1 && null != info2 ) return 1;
            if( null != info1 && null == info2 ) return -1;
            if( info1.upload == info2.upload ) {
                return info2.sort.CompareTo(info1.sort); // descending sort
            } else {
                return info2.upload.CompareTo(info1.upload); // descending sort
            }
        });

        // The list passed in is sorted in place and returned itself.
        return packId;
    }

    /// <summary>
    /// 筛选需要显示新标记的图包
    /// </summary>
    /// <param name="packId">图包 id</param>
    /// <returns></returns>
    private static bool Filter4NewPack(int packId) {
        var info = GameModel.inst.FetchPackageInfo(packId);
        if( null == info ) return false;
        return NeedShowNewMark(info);
    }

    #region 关于背包数据

    /// <summary>
    /// 是否已经拥有完整的图包集合
    /// </summary>
    /// <param name="packId"></param>
    /// <returns></returns>
    public static bool HasAchievedPack(int packId) {
        var inst = GameModel.inst;
        var infoPack = inst.FetchPackageInfo(packId);
        if( null == infoPack ) return false;

        // A pack counts as achieved only when every picture is owned and none came from a
        // subscription; an empty pack counts as achieved, an unknown one does not.
        foreach( var pictureId in infoPack.arrPictureId ) {
            if( !inst._dictMyPictures.ContainsKey(pictureId) ) return false;
            if( inst._dictMyPictures[pictureId].from == ACHIEVE_TYPE.SUB ) return false;
        }
        return true;
    }
    /// <summary>
    /// 获取图包已锁图片数量
    /// </summary>
    /// <param name="packId"></param>
    /// <returns></returns>
    public static int LockedPictureCnt(int packId) {
        var inst = GameModel.inst;
        var infoPack = inst.FetchPackageInfo(packId);
        if( null == infoPack ) return 0;

        int num = 0;
        // Counts pictures that are unowned or owned via subscription, so for a known pack the
        // count is zero exactly when HasAchievedPack is true; an unknown pack gives 0.
        foreach( var pictureId in infoPack.arrPictureId ) {
            if( !inst._dictMyPictures.ContainsKey(pictureId) ) {
                ++num;
                continue;
            }

            if( inst._dictMyPictures[pictureId].from == ACHIEVE_TYPE.SUB ) {
                ++num;
                continue;
            }
        }
        return num;
    }
    /// <summary>
    /// 是否已经拥有完整免费初始图片集
    /// </summary>
    /// <returns></returns>
    public static bool IsFreeAllAchieved() {
        var inst = GameModel.inst;
        var lstIds = inst.lstFreeInitPictures;
        // An empty free-init list counts as fully achieved.
        foreach( var id in lstIds ) {
            if( !inst._dictMyPictures.ContainsKey(id) ) return false;
        }
        return true;
    }

    #endregion

    /// <summary>
    /// 生成自定义图片 info
    /// </summary>
    /// <param name="nameFile"></param>
    /// <param name="nameIcon"></param>
    /// <returns></returns>
    public static PictureInfo GenCustomPicture(string nameFile, string nameIcon, string name) {
        var info = new PictureInfo();

        // 1. icon
        info.file = nameFile;
        // Both icon fields share one file name, and NewStart is stamped with local time.
        info.icon = info.iconHD = nameIcon;
        info.NewStart = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        // A persistent PlayerPrefs counter, starting at 1, is read and advanced before use, so
        // each call gets a fresh suffix across sessions. E.g. the first call gets counter 1, the
        // default name MyJigsaw1 and id 268435457.
        var cntLocalLowNum = PlayerPrefs.GetInt("local_picture_increase_id", 1);
        PlayerPrefs.SetInt("local_picture_increase_id", cntLocalLowNum + 1);
        info.name = string.IsNullOrEmpty(name) ? "MyJigsaw" + cntLocalLowNum : name;
        info.id = GenCustomPictureID(cntLocalLowNum);
        return info;
    }

    private static int GenCustomPictureID(int lowNum) {
        return CUSTOM_PICTURE_ID_MIN + lowNum;
    }

    /// <summary>
    /// Cuts the raw text right after the first "lstFreeInit":[...]} match, dropping anything that
    /// trails it; text without a match is returned unchanged. E.g. {"a":1,"lstFreeInit":[1]}}x
    /// becomes {"a":1,"lstFreeInit":[1]}.
    /// </summary>
    public static string FixMyErrorData(string strRaw) {
        // "lstFreeInit":[10000,10001,10002,10003,10004,10005]}
        var strPat = @"""lstFreeInit"":\[[^\]]*\]\}";
        var poss = -1;
        var strSub = string.Empty;
        var ms = System.Text.RegularExpressions.Regex.Matches(strRaw, strPat);
        foreach( System.Text.RegularExpressions.Match m in ms ) {
            strSub = m.Value;
            poss = strRaw.IndexOf(strSub);
            break;
        }
        if( -1 == poss ) return strRaw;
        return strRaw.Substring(0, poss + strSub.Length);
    }

    public static void DelPictureInMine(int pictureId) {
        var inst = GameModel.inst;
        if( !inst._dictMyPictures.ContainsKey(pictureId) ) return;

        var infoMy = inst._dictMyPictures[pictureId];
        var infoPic = inst.FetchPictureInfo(pictureId);
        // Local icon and illustration files are deleted only when catalogue info is known; the
        // ownership entry is still removed, saved and announced either way.
        if( null != infoPic ) {
            JigsawAssetUtil.DelLocalFile("Brief/" + infoPic.icon, false);
            JigsawAssetUtil.DelLocalFile("Brief/" + infoPic.iconHD, false);
            JigsawAssetUtil.DelLocalFile("Illustrate/" + infoPic.file, false);
        }
        inst._dictMyPictures.Remove(pictureId);
        inst.SaveMyPictureInfo2Cache();
        Message.Send(MsgType.LOBBY_MY_PICTURE_RM, pictureId);
    }
    /// <summary>
    /// 判断是否自定义图片(只是 ID 在自定义图范围内，并非用户已经自定义生成)
    /// </summary>
    /// <param name="pictureId"></param>
    /// <returns></returns>
    public static bool IsCustomPicture(int pictureId) {
        // Pure range test: any id at or above 2^28 qualifies.
        return pictureId >= CUSTOM_PICTURE_ID_MIN;
    }
}
