/*
 * Holds shared static state and singleton models for a jigsaw game: lobby selections, animation
 * timings, board geometry, sign-in status and the player's saved career data. JigsawModel.InitCfg
 * turns a JSON board config into GlobalDef geometry and sizes the anchor and neighbour arrays.
 * JigsawModel.InitPictureInfo loads the saved replay of placed pieces for the current picture;
 * that must happen before Cache4Replay or ClearInCache touch the replay dictionary.
 * MyCareerModel.Init loads or creates career data, binds its handlers to GameDataUtil callbacks
 * and registers a periodic auto-save that writes dirty data to PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PictureWallLastSlt
{
    /// <summary>
    /// Maps pack id to the last selected picture id; it is static, so every instance shares it, and
    /// it lives only in memory.
    /// </summary>
    private static Dictionary<int, int> _dictPackLastSlt = new Dictionary<int, int>();
    public PictureWallLastSlt() { }

    public static bool HasLastSlt(int packId) 
    {
        return _dictPackLastSlt.ContainsKey(packId);
    }

    /// <summary>
    /// Returns -1 when the pack has no entry, so callers get a usable value without calling
    /// HasLastSlt first.
    /// </summary>
    public static int FetchLastSlt(int packId)
    {
        if (_dictPackLastSlt.ContainsKey(packId))
        {
            return _dictPackLastSlt[packId];
        }

        return -1;
    }

    /// <summary>
    /// Overwrites any existing entry, so caching pack 5 with picture 12 and then with 20 leaves 20.
    /// </summary>
    public static void CacheLastSlt(int packId, int pictureId)
    {
        if (_dictPackLastSlt.ContainsKey(packId))
        {
            _dictPackLastSlt[packId] = pictureId;
        }
        else
        {
            _dictPackLastSlt.Add(packId, pictureId);
        }
    }
}

public class UIAnmCfg 
{
    public static float coinChangeDur = 0.5f;
    public static float billboardAnmDelay = 0f;
    public static float mineItemAnmDelay;
    public static float pictureUnlockDelay = 0.59f;
    public static bool themeItemAnm = false;
    public static bool packItemAnm = false;
    public static bool pictureItemAnm = false;
    public static float fullPackUnlockClumpDur;
}
/// <summary>
/// 签到管理
/// </summary>
public class SignInUtil
{
    /// <summary>
    /// Three-state cache: -1 means not yet read, 1 means signed in today, 0 means not. It spares
    /// repeated reads of DailyResetModel.
    /// </summary>
    private static int _cacheToday = -1;
    public SignInUtil() { }
    /// <summary>
    /// 当日是否签到过了？
    /// </summary>
    public static bool HasSignToday {
        get {
            // The value is filled lazily on the first read after start-up or after SignIn resets
            // it.
            if (_cacheToday == -1) {
                _cacheToday = DailyResetModel.inst.HasSignIn ? 1 : 0;
            }

            return _cacheToday == 1;
        }
    }

    /// <summary>
    /// 去签到
    /// </summary>
    public static void SignIn() {
        // The cache is cleared before the models record the sign-in, so the next HasSignToday
        // re-reads DailyResetModel and sees the new state.
        _cacheToday = -1;
        DailyResetModel.inst.OnSignIn();
        GameModel.inst.OnSignIn();
    }

    /// <summary>
    /// 检测是否可以签到
    /// </summary>
    public static void CheckAutoPopUp() {
        // The checks run cheapest-first and each one can stop the popup. Subscribers never see it,
        // and neither does a player who has already signed in today.
        if (StoreModel.inst.subscribed) {
            return;
        }

        if (HasSignToday) {
            return;
        }

        // The window also needs passed record data and an available login video ad.
        if (!RecordModel.inst.HasPassedData || !ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_LOGIN)) {
            return;
        }

        // The window stack must accept the sign window, otherwise nothing opens.
        if (!UIStacker.CanWinOpen(WindowId.SIGN)) {
            return;
        }

        WindowManager.Open(WindowId.SIGN);
    }
}
public class GameSltInfo
{
    /// <summary>
    /// Static selection context kept while moving between the lobby and a game; nothing here resets
    /// it.
    /// </summary>
    public static bool IsJoinFromDaily = false;
    public static bool BackFromGame = false;
    public static bool JoinMinePicturesFromeTheme = false;
    public static bool IsTry2JoinNoCached = false;
    public static int CurSltPackId;
    public static PictureInfo CurSltPictureInfo;
    public static ThemeInfo CurSltThemeInfo;
    public static ThemeInfo CurSltDailyTheme;
    public static ThemeInfo NearDailyTheme;
    public static string CurScreenName;
    public static int CurPictureScreenPos;

    private static PictureInfo _lastPictrueTry2JoinButNoCached;

    public GameSltInfo() { }

    public static int CurSltPictureId {
        get {
            // Yields 0 when no picture is selected, so 0 stands for "none" in callers such as
            // GameBackDefSltInfo.
            return CurSltPictureInfo == null ? 0 : CurSltPictureInfo.id;
        }
    }

    public static int CurSltThemeId {
        get {
            return CurSltThemeInfo == null ? 0 : CurSltThemeInfo.id;
        }
    }

    public static int pictureIdx;
    public static LobbyType lastLobbytype;
    public static FREE_PICTURE_TYPE CurFreeType;
    public static PictureInfo LastInfoTry2JoinButNoCached
    {
        get { return _lastPictrueTry2JoinButNoCached; }
        // Any assignment, including null, also sets IsTry2JoinNoCached to true.
        set {
            IsTry2JoinNoCached = true;
            _lastPictrueTry2JoinButNoCached = value;
        }
    }
}
public class LobbySltInfo
{
    public LobbySltInfo() { }
}

public class GameBackDefSltInfo
{
    public static bool FromSettle = false;
    public static int themeId;
    public static int packId;
    public static int pictureId;
    public static LobbyType type;
    /// <summary>
    /// Snapshots the current selection through the id properties, so a missing theme or picture is
    /// stored as 0.
    /// </summary>
    public static void SetSltCacheWhenBack()
    {
        themeId = GameSltInfo.CurSltThemeId;
        packId = GameSltInfo.CurSltPackId;
        pictureId = GameSltInfo.CurSltPictureId;
        type = GameSltInfo.lastLobbytype;
    }
}

/// <summary>
/// Board geometry here is filled by JigsawModel.InitCfg for each puzzle; the remaining fields are
/// shared settings and flags.
/// </summary>
public class GlobalDef
{
    //拼图方向
    public static string Jigsaw;
    //拼图块宽高
    public static int PieceW;
    public static int PieceH;
    //横竖拼图块数量
    public static int HCnt;
    public static int VCnt;

    //拼图宽高
    public static int illuW;
    public static int illuH;

    //拼图块总数
    public static int TotalCnt;

    //每次做滑动修正的角度偏移（匹配帧动画90度偏移）
    public static float DELTA_ANGLE = -90f;

    //判定接近的拼图块数量（4个）
    public static int NeighborCount = 4;
    
    //接收玩家操作时候的灵敏度
    public static float FingerMoveSensitivity = 0.1f;

    //适配UI时候的缩放
    public static float fitUISizeRatio = 1f;

    //原始偏移
    public static Vector3 orignalOffset;

    public const float MOVE_DURATION = 0.25f;

    public const float ROTATE_DURATION = 0.15f;

    //逻辑上拼图块大小（横向x，纵向y）
    public static Vector2 sizePiece;

    //拼图块渲染的区域大小
    public static Vector2 sizeOnUI;

    //拼图的范围
    public static Rect rectRange;

    //是否锁定方向
    public static bool LockOrent = false;

    //逻辑层开始位置
    public static Vector2 posPictureInWorld = Vector2.zero;
    public static float PieceSizeOnUI = 140;
    public static float PieceHolderSize = 100;
    public static bool PictureItemAdapt = false;
    public static bool BatchSweepSound = false;
    public static bool BatchSweepSoundPlayed = false;
    public static int ScreenCutoutSize = 0;
    public static float ResolutionRatio = 1f;
    public static Rect RectPictureInMiddle = Rect.zero;
    public static Vector2Int sizePadTex = new Vector2Int(1647, 1440);
    public static readonly Vector2Int SIZE_STAND_TEX = new Vector2Int(2000, 1440);
    public static readonly Vector2Int SIZE_HD_ICON = new Vector2Int(1000, 750);
    public static Vector2Int stageTexSize;
    public static PIECE_CNT CurPieceCnt = PIECE_CNT.CNT_35;
    public static int CurPictureId;
    public static bool FreePicture = false;
    public static bool IgnoreGameSpin = false;
    public static float LastAutoPopVipSec = 0f;
    public const float SHADOW_NORM_Z = 800f;

    //播放舞台（及挂接的背景）
    public static Transform playStage;

    public static Vector3 scale4UI;
    public static Vector3 posFirstPiece;

    /// <summary>
    /// -1 means no picture is pending; MyCareerModel.Try2InsterNtfy inserts any other value at the
    /// front of the like list.
    /// </summary>
    public static int Picture4NtfyClick = -1;
    public static int idxLastStyle;
    public static bool ShowPreview = false; //Preference
    public const int SIGN_MAX_DAY = 7;
    public static bool isPad;
    public static bool useAliyun;
    public static uint PackNewMarkStartUtc = 0;
    public static string strLikeTags;

    public const float MIN_DUR_IN_SCREEN_CHANGE_PACK_ICON = 4f;
    public const float CHANGE_PACK_ICON_IVT = 10f;
}

public class UISoundCache
{
    /// <summary>
    /// Wrapped clips are cached by resource path and shared by all instances.
    /// </summary>
    private static Dictionary<string, FairyGUI.NAudioClip> _dictCache = new Dictionary<string, FairyGUI.NAudioClip>();

    public UISoundCache() { }

    /// <summary>
    /// The first request for a path loads the clip from Resources and wraps it; later requests
    /// return the same wrapper.
    /// </summary>
    public FairyGUI.NAudioClip FetchSound(string path)
    {
        if (_dictCache.ContainsKey(path))
        {
            return _dictCache[path];
        }

        AudioClip clipTarget = Resources.Load<AudioClip>(path);
        FairyGUI.NAudioClip clp = new FairyGUI.NAudioClip(clipTarget);
        _dictCache[path] = clp;

        return clp;
    }
}
public sealed class JigsawModel
{
    /// <summary>
    /// Single instance, created in the static constructor and reached through inst.
    /// </summary>
    private static readonly JigsawModel _inst;
    public JigsawCfg curCfg;
    public string strCurImgName;
    public int curPictureId;
    public bool isAnm;

    /// <summary>
    /// lstAnchorHeap holds, for each anchor index, the piece indices resting there.
    /// arrNeighborCache holds each piece's neighbour indices, filled on demand. Reset sizes both to
    /// TotalCnt.
    /// </summary>
    private List<int>[] lstAnchorHeap;
    private int[][] arrNeighborCache;
    private float _beginSec;
    /// <summary>
    /// Play time saved by an earlier session; it is added to the current session's time so duration
    /// accumulates across visits.
    /// </summary>
    private float _lastDurSec;

    public bool LockFilterBorder;

    /// <summary>
    /// Maps piece index to its last anchor and orientation; it is created by InitReplayCache and
    /// persisted by SaveReplayCache.
    /// </summary>
    private Dictionary<int, PieceReplayInfo> _dictReplay;
    public bool NeedSave;

    static JigsawModel() {
        _inst = new JigsawModel();
    }

    private JigsawModel() { }

    public static JigsawModel inst {
        get {
            return _inst;
        }
    }

    public bool IsFilterBorder { get; private set; }

    public void InitCfg(string cfg)
    {
        // Runs first so the pad value of PieceSizeOnUI is in place before the UI scale below is
        // computed.
        AdaptPadPiece();
        curCfg = JsonUtility.FromJson<JigsawCfg>(cfg);
        GlobalDef.HCnt = curCfg.hCnt;
        GlobalDef.VCnt = curCfg.vCnt;
        // Worked example: w=700, h=500, hCnt=5, vCnt=7 gives PieceW = 700/7 = 100, PieceH = 500/5
        // = 100 and TotalCnt = 35. The integer division drops any remainder.
        GlobalDef.PieceW = curCfg.w / curCfg.vCnt;
        GlobalDef.PieceH = curCfg.h / curCfg.hCnt;
        GlobalDef.illuW = curCfg.w;
        GlobalDef.illuH = curCfg.h;
        GlobalDef.TotalCnt = curCfg.hCnt * curCfg.vCnt;
        // Pixels are scaled by 0.01 into world units, so a 100-pixel piece becomes 1 unit.
        GlobalDef.sizePiece = new Vector2(GlobalDef.PieceW * 0.01f, GlobalDef.PieceH * 0.01f);
        GlobalDef.sizeOnUI = GlobalDef.sizePiece*1f;
        // The height is negative, so the rect spans downward from the origin, from 0 to -h*0.01.
        GlobalDef.rectRange = new Rect(0, 0, curCfg.w * 0.01f, curCfg.h * -0.01f);
        // For example, 140 / 100 gives a UI scale of 1.4; on a pad, 90 / 100 gives 0.9.
        float scale = GlobalDef.PieceSizeOnUI / GlobalDef.PieceW;
        GlobalDef.scale4UI = new Vector3(scale, scale, 1);
        GlobalDef.stageTexSize = new Vector2Int(GlobalDef.illuW, GlobalDef.illuH);
        // Discards anchor and neighbour data from any previous board and clears both border-filter
        // flags.
        Reset();
    }

    public void Reset()
    {
        lstAnchorHeap = new List<int>[GlobalDef.TotalCnt];
        arrNeighborCache = new int[GlobalDef.TotalCnt][];
        IsFilterBorder = false;
        LockFilterBorder = false;
    }

    /// <summary>
    /// idxAnchor must lie in 0..TotalCnt-1. The list is created on first use, and a piece already
    /// in the list is not added again.
    /// </summary>
    public void AddToAnchor(int idxPiece, int idxAnchor)
    {
        List<int> oneHeap = lstAnchorHeap[idxAnchor];
        if (oneHeap == null)
        {
            oneHeap = new List<int>();
            oneHeap.Add(idxPiece);
            lstAnchorHeap[idxAnchor] = oneHeap;
        }
        else if (!oneHeap.Contains(idxPiece))
        {
            oneHeap.Add(idxPiece);
        }
    }

    /// <summary>
    /// Removing from an anchor that was never used does nothing.
    /// </summary>
    public void RmFromAnchor(int idxPiece, int idxAnchor)
    {
        List<int> oneHeap = lstAnchorHeap[idxAnchor];
        if (oneHeap != null)
        {
            oneHeap.Remove(idxPiece);
        }
    }

    /// <summary>
    /// -1 means the piece has no anchor, so null is returned. An anchor that was never used also
    /// yields null.
    /// </summary>
    public List<int> GetHeapInAnchor(int idxAnchor)
    {
        if (idxAnchor == -1)
        {
            return null;
        }

        return lstAnchorHeap[idxAnchor];
    }

    /// <summary>
    /// Neighbours are computed once per piece by JigsawUtil.GenNeighborInfo and reused until Reset
    /// replaces the cache.
    /// </summary>
    public int[] GetNeighborIdx(int idx)
    {
        int[] arrIdx = arrNeighborCache[idx];
        if (arrIdx == null)
        {
            arrIdx = JigsawUtil.GenNeighborInfo(idx);
            arrNeighborCache[idx] = arrIdx;
        }

        return arrIdx;
    }

    /// <summary>
    /// Starts the session timer and loads any saved replay for this picture, so call it before
    /// recording piece moves.
    /// </summary>
    public void InitPictureInfo(PictureInfo info, bool anm)
    {
        curPictureId = info.id;
        strCurImgName = info.file;
        isAnm = anm;
        _beginSec = Time.realtimeSinceStartup;
        InitReplayCache();
    }

    private void InitReplayCache()
    {
        // The dictionary is reused across pictures; clearing it drops the previous picture's
        // entries.
        if (_dictReplay == null) {
            _dictReplay = new Dictionary<int, PieceReplayInfo>();
        } else {
            _dictReplay.Clear();
        }

        // Each picture, piece count and orientation-lock combination keeps its own save, for
        // example "Replay_12_CNT_35_False".
        string keyName = string.Format("Replay_{0}_{1}_{2}", curPictureId, GlobalDef.CurPieceCnt, GlobalDef.LockOrent);
        string cache = PlayerPrefs.GetString(keyName);
        PieceReplayCache rc = null;
        _lastDurSec = 0;
        if (!string.IsNullOrEmpty(cache)) {
            rc = JsonUtility.FromJson<PieceReplayCache>(cache);
        }

        // The saved duration is restored only when at least one piece was stored. Two saved
        // entries with the same idx would make Dictionary.Add throw.
        if (rc != null && rc.infos.Length > 0) {
            _lastDurSec = rc.dur;
            for(int i = 0, iMax = rc.infos.Length; i < iMax; ++i) {
                _dictReplay.Add(rc.infos[i].idx, rc.infos[i]);
            }
        }
    }

    /// <summary>
    /// Returns without saving if InitPictureInfo has never run.
    /// </summary>
    public void SaveReplayCache()
    {
        if (_dictReplay == null) {
            return;
        }

        PieceReplayCache cache = new PieceReplayCache();
        cache.cnt = GlobalDef.CurPieceCnt;
        cache.isRotated = GlobalDef.LockOrent;
        cache.infos = new PieceReplayInfo[_dictReplay.Count];
        // Saved time is the prior duration plus this session's time. For example, 120 + (500 -
        // 440) = 180 seconds. _beginSec is not moved, so saving again recomputes from the same
        // base without double counting.
        cache.dur = _lastDurSec + Time.realtimeSinceStartup - _beginSec;
        _dictReplay.Values.CopyTo(cache.infos, 0);
        string jsonCache = JsonUtility.ToJson(cache);
        CLog.Log("the save value is : " + jsonCache);
        string keyName = string.Format("Replay_{0}_{1}_{2}", curPictureId, GlobalDef.CurPieceCnt, GlobalDef.LockOrent);
        PlayerPrefs.SetString(keyName, jsonCache);
    }

    /// <summary>
    /// Uses the same key format as load and save, so it removes only the current picture's save for
    /// the current count and lock setting.
    /// </summary>
    public void ClearReplayCache()
    {
        string keyName = string.Format("Replay_{0}_{1}_{2}", curPictureId, GlobalDef.CurPieceCnt, GlobalDef.LockOrent);
        PlayerPrefs.DeleteKey(keyName);
    }

    /// <summary>
    /// -1 means no anchor and is ignored. An existing entry is updated in place, because
    /// PieceReplayInfo is a class held by reference.
    /// </summary>
    public void Cache4Replay(int idx, int anchorIdx, ORIENT ort)
    {
        if (anchorIdx == -1)
        {
            return;
        }

        // Marks unsaved changes; this class never clears NeedSave.
        NeedSave = true;

        PieceReplayInfo item;
        if (_dictReplay.ContainsKey(idx)) {
            item = _dictReplay[idx];
        } else {
            item = new PieceReplayInfo();
            _dictReplay.Add(idx, item);
        }

        item.idx = idx;
        item.anchorIdx = anchorIdx;
        item.ort = ort;
    }

    /// <summary>
    /// Needs the dictionary created by InitPictureInfo. NeedSave is set only when an entry was
    /// actually removed.
    /// </summary>
    public void ClearInCache(int idx)
    {
        if (_dictReplay.ContainsKey(idx)) {
            _dictReplay.Remove(idx);
            NeedSave = true;
        }
    }

    /// <summary>
    /// An entry counts only when it holds a real anchor, not -1; the method returns false before
    /// any picture is initialised.
    /// </summary>
    public bool HasInReplayCache(int idx)
    {
        return _dictReplay != null &&
            _dictReplay.ContainsKey(idx) &&
            _dictReplay[idx].anchorIdx != -1;
    }

    /// <summary>
    /// Returns a new list, so callers can reorder or shrink it without touching the dictionary,
    /// though the items are the same objects.
    /// </summary>
    public List<PieceReplayInfo> FetchReplayInfos()
    {
        if (_dictReplay == null) {
            return null;
        }

        return new List<PieceReplayInfo>(_dictReplay.Values);
    }

    public float TotalDurationSec {
        get {
            return _lastDurSec + Time.realtimeSinceStartup - _beginSec;
        }
    }

    public void FilterBorder(bool filter)
    {
        // While LockFilterBorder is set, the filter is forced off whatever the request.
        if (LockFilterBorder) {
            IsFilterBorder = false;
        }
        else {
            IsFilterBorder = filter;
        }

        // Broadcasts the effective value rather than the requested one.
        Message.Send(MsgType.GAME_BORDER_FILTER, IsFilterBorder);
    }

    private void AdaptPadPiece() {
        // Only lowers the sizes for pads; nothing here restores the defaults.
        if (GlobalDef.isPad) {
            GlobalDef.PieceSizeOnUI = 90;
            GlobalDef.PieceHolderSize = 80;
        }
    }
}

/// <summary>
/// JsonUtility fills these fields by name from the config string passed to InitCfg.
/// </summary>
[Serializable]
public class JigsawCfg
{
    public int w;
    public int h;
    public int hCnt;
    public int vCnt;
    public Vector3[] arrPivotOffset;
    public Vector3[] arrPivotPos;
    public Vector3[] arrTexLBPos;
}

/// <summary>
/// JSON shape of one picture's saved progress, stored in PlayerPrefs under the Replay_ key.
/// </summary>
[Serializable]
public class PieceReplayCache
{
    public PIECE_CNT cnt;
    public bool isRotated;
    public float dur;
    public PieceReplayInfo[] infos;
}

[Serializable]
public class PieceReplayInfo
{
    public int idx;
    public int anchorIdx;
    public ORIENT ort;
}
public class PieceCntUtil
{
    /// <summary>
    /// Piece2String and ABigThanB index this array by the enum's integer value, so each position
    /// must match the corresponding PIECE_CNT value.
    /// </summary>
    private static int[] NUM = new int[] { 35, 70, 140, 288, 550, 56, 110, 195 };
    public PieceCntUtil() { }

    public static PIECE_CNT defCnt
    {
        get
        {
            return GlobalDef.isPad ? PIECE_CNT.CNT_56 : PIECE_CNT.CNT_35;
        }
    }

    /// <summary>
    /// Maps a saved count to the set used on this device. On a pad, 35→56, 70→110 and 140→195. On a
    /// phone, 288, 550 and 195→140, 56→35 and 110→70. Any other value passes through unchanged.
    /// </summary>
    public static PIECE_CNT OldDateCvt(PIECE_CNT piece)
    {
        PIECE_CNT ret = PIECE_CNT.CNT_35;

        if (GlobalDef.isPad) {
            switch (piece) {
                case PIECE_CNT.CNT_35: ret = PIECE_CNT.CNT_56; break;
                case PIECE_CNT.CNT_70: ret = PIECE_CNT.CNT_110; break;
                case PIECE_CNT.CNT_140: ret = PIECE_CNT.CNT_195; break;
                default: ret = piece; break;
            }

            return ret;
        }

        switch (piece) {
            case PIECE_CNT.CNT_288:
            case PIECE_CNT.CNT_550:
            case PIECE_CNT.CNT_195: {
                    ret = PIECE_CNT.CNT_140;
                    break;
                }
            case PIECE_CNT.CNT_56: {
                    ret = PIECE_CNT.CNT_35;
                    break;
                }
            case PIECE_CNT.CNT_110: {
                    ret = PIECE_CNT.CNT_70;
                    break;
                }
            default: ret = piece; break;
        }

        return ret;
    }

    public static string Piece2String(PIECE_CNT cnt)
    {
        return NUM[(int)cnt].ToString();
    }

    /// <summary>
    /// Compares the real piece numbers taken from NUM, not the enum values.
    /// </summary>
    public static bool ABigThanB(PIECE_CNT a, PIECE_CNT b)
    {
        int na = NUM[(int)a];
        int nb = NUM[(int)b];
        return na > nb;
    }
}
public class MyCareerModel
{
    private static readonly MyCareerModel _inst;
    public int cntLikeNew { get; private set; }
    MyCareerData _dataCache;
    MyCltData _dataColt;
    PictureInfoCache _dataPictureCache;
    MyPackClick _dataPackClick;
    PackIconCache _dataPackIcon;

    /// <summary>
    /// Single instance, created in the static constructor; Init must run before any other member
    /// that reads _dataCache.
    /// </summary>
    static MyCareerModel() {
        _inst = new MyCareerModel();
    }

    private MyCareerModel() { }

    public static MyCareerModel inst {
        get {
            return _inst;
        }
    }

    public void Init()
    {
        _dataCache = MyCareerData.FetchCache();
        if (_dataCache == null) {
            _dataCache = new MyCareerData();
        }
        // Validate runs even on freshly created data, so the lists used below are never null.
        _dataCache.Validate();

        _dataColt = MyCltData.FetchCache(true);
        _dataPictureCache = PictureInfoCache.FetchCache(true);
        _dataPackClick = CacheUtil.FetchInPrefsCache<MyPackClick>("pack_click_info_cache", true);
        _dataPackIcon = new PackIconCache();
        // Puts any pending notification picture at the front of the restored like list; Validate
        // guarantees that lstLikes exists.
        Try2InsterNtfy();

        InitQuickAccess();
        // Registers OnAutoSave with TimeManager, so dirty career data is written periodically
        // rather than on every change.
        TimeManager.Add(2, OnAutoSave, true);
    }

    /// <summary>
    /// Several callbacks are bound to the instances loaded in Init, so this must run after they
    /// exist. Calling Init again rebinds the callbacks to the new objects.
    /// </summary>
    void InitQuickAccess()
    {
        GameDataUtil.calleePictureImpression = OnPictureImpression;
        GameDataUtil.calleePictureHasImped = HasPictureImpressioned;
        GameDataUtil.calleePackageImpression = OnPackageImpression;
        GameDataUtil.calleePackageHasImped = HasPackImpd;
        GameDataUtil.calleePackageNewExpired = HasPackNewExpired;
        GameDataUtil.calleeCltPicture = CltPicture;
        GameDataUtil.calleeUnCltPicture = _dataColt.Uncollect;
        GameDataUtil.calleeHasCltPicture = _dataColt.HasClt;
        GameDataUtil.calleeCltCnt = _dataColt.FetchCltCnt;
        GameDataUtil.calleeCachePicture = _dataPictureCache.Cache;
        GameDataUtil.calleePackClick = _dataPackClick.OnClick;
        GameDataUtil.calleePackClickTimes = _dataPackClick.FetchClickTimes;
        GameDataUtil.calleeCachePackIcon = _dataPackIcon.CacheIcon;
        GameDataUtil.calleeFetchPackIcon = _dataPackIcon.FetchIcon;
    }

    public int CompletCnt {
        get {
            return _dataCache == null ? 0 : _dataCache.completCnt;
        }
    }

    /// <summary>
    /// Saves immediately instead of waiting for the auto-save.
    /// </summary>
    public void OnCompletOnce()
    {
        _dataCache.completCnt++;
        MyCareerData.Save(_dataCache);
    }

    void OnPictureImpression(int pictureId)
    {
        if (_dataCache == null) {
            return;
        }

        // Moves an id that is already present to the end, so the last entry is the most recent.
        // For example, [3,7,9] becomes [3,9,7] after impressing 7.
        int idx = _dataCache.lstPictureImpression.IndexOf(pictureId);
        if (idx >= 0)
        {
            _dataCache.lstPictureImpression.RemoveAt(idx);
        }

        _dataCache.lstPictureImpression.Add(pictureId);
        // Marks the data dirty so the next OnAutoSave writes it.
        _cacheInvalid = true;
    }

    void OnPackageImpression(int packId)
    {
        // Ids of 0 or below are ignored.
        if (packId <= 0 || _dataCache == null) {
            return;
        }

        _dataCache.OnPackImpd(packId);
        _cacheInvalid = true;
    }

    bool HasPackImpd(int packId)
    {
        return _dataCache != null && _dataCache.HasPackImpd(packId);
    }

    bool HasPackNewExpired(int packId)
    {
        // uint.MaxValue means the pack was never impressed, so its "new" mark has not expired.
        // Otherwise the mark expires once more than 86400 seconds (one day) have passed since the
        // first impression.
        uint utc = _dataCache.FetchPackImpdUtc(packId);
        if (utc == uint.MaxValue) {
            return false;
        }

        return TimeUtils.UtcSecond - utc > 86400u;
    }

    void CltPicture(int pictureId)
    {
        // Collects only pictures that GameModel knows, and caches their info for later lookup.
        PictureInfo info = GameModel.inst.FetchPictureInfo(pictureId);
        if (_dataColt == null || info == null) {
            return;
        }

        _dataColt.Collect(pictureId);
        _dataPictureCache.Cache(info);
    }

    public void OnAppQuit()
    {
        OnAutoSave();
    }

    public void OnNewPackClick(string uploadTime)
    {
        _dataCache.strLastViewNewPackTime = uploadTime;
        Message.Send(MsgType.LOBBY_NEW_PACKS_VIEWED);
        _cacheInvalid = true;
    }

    public string NewPackViewedTime {
        get {
            return _dataCache.strLastViewNewPackTime;
        }
    }

    /// <summary>
    /// Filters each remote list, caches the picture infos, stores the converted data and rebuilds
    /// lstLikes. Clearing strLastTipsTime makes NeedTipLike true again.
    /// </summary>
    public void UpdateLikeInfo(RmtLikeInfo info)
    {
        info.like1 = GameDataUtil.FilterMyAchieve(info.like1);
        info.like2 = GameDataUtil.FilterMyAchieve(info.like2);
        info.like3 = GameDataUtil.FilterMyAchieve(info.like3);
        info.likeRdm = GameDataUtil.FilterMyAchieve(info.likeRdm);

        _dataPictureCache.Cache(info.like1 as IList<PictureInfo>);
        _dataPictureCache.Cache(info.like2 as IList<PictureInfo>);
        _dataPictureCache.Cache(info.like3 as IList<PictureInfo>);
        _dataPictureCache.Cache(info.likeRdm as IList<PictureInfo>);
        _dataCache.likeInfos = LikeInfo.GenFromRmt(info);
        GenLikeList();
        _dataCache.strLastTipsTime = string.Empty;
        Message.Send(MsgType.LOBBY_LIKE_INFO_UPDATE);
        _cacheInvalid = true;
    }

    /// <summary>
    /// True when there is no like data or it was cached on a day other than today.
    /// </summary>
    public bool NeedUpdateLikeInfo {
        get {
            return _dataCache.likeInfos == null || !TimeTool.IsSameDay(TimeUtils.FromEpochSeconds(_dataCache.likeInfos.utcCache), System.DateTime.Today);
        }
    }

    private bool HasPictureImpressioned(int pictureId)
    {
        return !(_dataCache.lstPictureImpression.IndexOf(pictureId) == -1);
    }

    /// <summary>
    /// Aims for nine ids: three from like1, two from like2, one from like3, then from shuffled
    /// likeRdm. For example, with all lists present, 9 - 6 = 3 come from likeRdm; if like1 is null,
    /// 9 - 3 = 6 come from likeRdm. Any remaining shortfall is filled from all the lists pooled
    /// together.
    /// </summary>
    void GenLikeList()
    {
        int PICTURE_CNT = 9;
        if (_dataCache.lstLikes == null) {
            _dataCache.lstLikes = new List<int>();
        } else {
            _dataCache.lstLikes.Clear();
        }

        if (_dataCache.likeInfos == null) {
            return;
        }

        List<int> lstPic;
        List<int> lstAllPic = new List<int>();
        if (_dataCache.likeInfos.like1 != null) {
            lstPic = GameDataUtil.Pickup4Like(_dataCache.likeInfos.like1, 3);
            _dataCache.lstLikes.AddRange(lstPic);
            lstAllPic.AddRange(_dataCache.likeInfos.like1);
        }

        if (_dataCache.likeInfos.like2 != null) {
            lstPic = GameDataUtil.Pickup4Like(_dataCache.likeInfos.like2, 2);
            _dataCache.lstLikes.AddRange(lstPic);
            lstAllPic.AddRange(_dataCache.likeInfos.like2);
        }

        if (_dataCache.likeInfos.like3 != null) {
            lstPic = GameDataUtil.Pickup4Like(_dataCache.likeInfos.like3, 1);
            _dataCache.lstLikes.AddRange(lstPic);
            lstAllPic.AddRange(_dataCache.likeInfos.like3);
        }

        if (_dataCache.likeInfos.likeRdm != null) {
            // A comparer that returns a random sign is used to shuffle the random list before
            // picking.
            Array.Sort(_dataCache.likeInfos.likeRdm, (a, b) => { return UnityEngine.Random.Range(0, 1.0f) > 0.5f ? -1 : 1; });
            int remain4Rdm = PICTURE_CNT - _dataCache.lstLikes.Count;
            // At least three random pictures are requested even when the earlier lists already
            // gave more than six.
            if (remain4Rdm < 3) {
                remain4Rdm = 3;
            }
            lstPic = GameDataUtil.Pickup4Like(_dataCache.likeInfos.likeRdm, remain4Rdm);
            _dataCache.lstLikes.AddRange(lstPic);
            lstAllPic.AddRange(_dataCache.likeInfos.likeRdm);
        }

        // If the picks came up short, the shortfall is drawn from every list combined and
        // shuffled, with the current picks passed to Pickup4Like.
        int lack = PICTURE_CNT - _dataCache.lstLikes.Count;
        if (lack > 0) {
            lstAllPic.Sort((a, b) => { return UnityEngine.Random.Range(0, 1.0f) > 0.5f ? -1 : 1; });
            lstPic = GameDataUtil.Pickup4Like(lstAllPic, lack, _dataCache.lstLikes);
            _dataCache.lstLikes.AddRange(lstPic);
        }

        // The notification picture is added after the nine are chosen, so the list can hold ten.
        Try2InsterNtfy();

        // Counts listed pictures that have not yet been impressed, through the callback bound to
        // HasPictureImpressioned.
        cntLikeNew = 0;
        foreach (int picId in _dataCache.lstLikes) {
            if (!GameDataUtil.calleePictureHasImped(picId)) {
                ++cntLikeNew;
            }
        }
	}

    private void Try2InsterNtfy()
    {
        // Inserts only when a picture is pending and not already in the list.
        if (GlobalDef.Picture4NtfyClick != -1 && _dataCache.lstLikes.IndexOf(GlobalDef.Picture4NtfyClick) == -1) {
            _dataCache.lstLikes.Insert(0, GlobalDef.Picture4NtfyClick);
        }
    }

    public List<int> FetchLikePictures()
    {
        if (_dataCache == null) {
            return new List<int>();
        }

        if (_dataCache.lstLikes == null) {
            return new List<int>();
        }

        // Returns the live saved list, not a copy.
        return _dataCache.lstLikes;
    }

    public bool NeedTipLike {
        get {
            if (_dataCache == null) {
                return false;
            }

            if (_dataCache.lstLikes == null) {
                return false;
            }

            // The date is stored as month name and day, for example "March 05", and compared as
            // text with today's date.
            return _dataCache.strLastTipsTime != System.DateTime.Today.ToString("MMMM dd");
        }
    }

    public void OnLikeViewed()
    {
        _dataCache.strLastTipsTime = System.DateTime.Today.ToString("MMMM dd");
        _cacheInvalid = true;
    }
    
    private bool _cacheInvalid = false;
    /// <summary>
    /// Career data is written only when marked dirty. The other caches have Save called on every
    /// tick.
    /// </summary>
    private void OnAutoSave()
    {
        if (_cacheInvalid) {
            MyCareerData.Save(_dataCache);
            _cacheInvalid = false;
        }

        if (_dataPictureCache != null) {
            _dataPictureCache.Save();
        }

        if (_dataPackClick != null) {
            _dataPackClick.Save();
        }

        if (_dataPackIcon != null) {
            _dataPackIcon.Save();
        }
    }

    public List<PictureInfo> FetchPictureInfoInCache()
    {
        return _dataPictureCache.lstPictureCache;
    }

    public List<int> FetchMyCltPicture()
    {
        if (_dataColt == null) {
            return null;
        }

        return _dataColt.FetchIdList();
    }

    /// <summary>
    /// Searches lstLikes first, then like1, like2, like3 and likeRdm. It returns the first picture
    /// not in GameModel's own pictures, or -1.
    /// </summary>
    public int FetchOneLikeNotAchieve()
    {
        int res = -1;
        if (_dataCache == null) {
            return res;
        }

        res = FetchOneNotAchieve(_dataCache.lstLikes);
        if (res != -1) {
            return res;
        }

        if (_dataCache.likeInfos == null) {
            return res;
        }

        res = FetchOneNotAchieve(_dataCache.likeInfos.like1);
        if (res != -1) {
            return res;
        }

        res = FetchOneNotAchieve(_dataCache.likeInfos.like2);
        if (res != -1) {
            return res;
        }

        res = FetchOneNotAchieve(_dataCache.likeInfos.like3);
        if (res != -1) {
            return res;
        }

        res = FetchOneNotAchieve(_dataCache.likeInfos.likeRdm);
        if (res != -1) {
            return res;
        }

        return res;
    }

    /// <summary>
    /// An empty or null list yields -1.
    /// </summary>
    private int FetchOneNotAchieve(IList<int> lstPictureId)
    {
        if (lstPictureId == null || lstPictureId.Count == 0) {
            return -1;
        }

        GameModel mdl = GameModel.inst;
        foreach (int pictureId in lstPictureId) {
            if (!mdl._dictMyPictures.ContainsKey(pictureId)) {
                return pictureId;
            }
        }

        return -1;
    }
}

/// <summary>
/// Serialized with JsonUtility and stored in PlayerPrefs under "jigsaw_career".
/// </summary>
[Serializable]
class MyCareerData
{
    /// <summary>
    /// 累计完成过拼图数量
    /// </summary>
    public int completCnt;
    public LikeInfo likeInfos;
    public List<int> lstPictureImpression;
    public List<PackImpdInfo> lstPackImpdInfo;
    public string strLastViewNewPackTime; //上次点击最新主题包的时间
    public List<int> lstLikes; //最终用于客户端显示的图片Id列表
    public string strLastTipsTime; //上次点击图标的日期

    public static void Save(MyCareerData data)
    {
        string strInfo = JsonUtility.ToJson(data);
        PlayerPrefs.SetString("jigsaw_career", strInfo);
    }

    /// <summary>
    /// Returns null when nothing is stored; MyCareerModel.Init then creates fresh data.
    /// </summary>
    public static MyCareerData FetchCache()
    {
        string strInfo = PlayerPrefs.GetString("jigsaw_career", string.Empty);
        if (string.IsNullOrEmpty(strInfo)) {
            return null;
        }

        return JsonUtility.FromJson<MyCareerData>(strInfo);
    }

    /// <summary>
    /// Each pack is recorded once, with the entry built by PackImpdInfo.GenInfo.
    /// </summary>
    public void OnPackImpd(int packId)
    {
        if (HasPackImpd(packId)) {
            return;
        }

        lstPackImpdInfo.Add(PackImpdInfo.GenInfo(packId));
    }

    public bool HasPackImpd(int packId)
    {
        // Null entries in the list are skipped.
        foreach (PackImpdInfo info in lstPackImpdInfo) {
            if (info != null && info.packId == packId) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// uint.MaxValue is the sentinel for a pack that was never impressed; HasPackNewExpired relies
    /// on it.
    /// </summary>
    public uint FetchPackImpdUtc(int packId)
    {
        foreach (PackImpdInfo info in lstPackImpdInfo) {
            if (info != null && info.packId == packId) {
                return info.utc;
            }
        }

        return uint.MaxValue;
    }

    /// <summary>
    /// Makes the three lists non-null, so the methods above can iterate without null checks.
    /// </summary>
    public void Validate()
    {
        if (lstPictureImpression == null) {
            lstPictureImpression = new List<int>();
        }

        if (lstLikes == null) {
            lstLikes = new List<int>();
        }

        if (lstPackImpdInfo == null) {
            lstPackImpdInfo = new List<PackImpdInfo>();
        }
    }
}

/// <summary>
/// Raw remote like data. MyCareerModel.UpdateLikeInfo filters it, caches its pictures and converts
/// it into LikeInfo.
/// </summary>
[Serializable]
public class RmtLikeInfo
{
    public uint utcCache;
    public PictureInfo[] like1;
    public PictureInfo[] like2;
    public PictureInfo[] like3;
    public PictureInfo[] likeRdm;
}
