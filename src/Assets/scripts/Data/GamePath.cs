/*
 * Holds resource paths: compile-time folder constants, plus static properties that Init fills from
 * a single editor flag. Init must run before the local-path properties are read, since they are
 * null until then, and each derived path is built from one assigned just before it. Two helpers
 * format UI package and external resource references.
 */
using UnityEngine;

public static class GamePath
{
    #region 服务器上因的路径
    /// <summary>
    /// Not assigned anywhere in this class.
    /// </summary>
    public static string ILLUSTRATION_URL_ROOT;

    public static string IMG_RES_ROOT_URL;

    public static string STORY_TXT_ROOT_URL;

    //文本文件下载的路径
    public const string BRIEF_DIR = "Brief/";
    #endregion

    #region 插图路径
    //外部图片资源
    public const string ILLUSTRATION = "Illustrate/";
    #endregion

    #region 本地资源 
    public static string Release { get; private set;}

    public static string EditorGameResources { get; private set;}

    public static string ReleaseGameResources { get; private set;}

    public static string StremingAssets { get; private set;}

    //游戏资源根目录
    public static string Assets { get; private set;}

    //prefab根目录
    public static string Prefabs { get; private set;}

    //fx根目录
    public static string Fx { get; private set;}

    //ui根目录
    public static string UI { get; private set;}

    //bundle根目录
    public static string Bundle { get; private set;}

    //xml根目录
    public static string Xml { get; private set;}

    //pathdata根目录
    public static string PathData { get; private set;}

    #endregion

    #region 音频资源路径

    public const string SOUND = "Sound/";

    public const string LANGUE = "Langue/";

    #endregion

    #region 音频的绝对路径

    //连接点的绝对路径
    public const string SFX_LINK_POINT = SOUND + "OneLine/link_point";

    //游戏的路径
    public const string GAMEPLAY_SOUND_DIR = SOUND + "gameplay/";

    #endregion

    #region 资源的绝对路径

    /// <summary>
    /// Composed into SUDOKU_PREFABS_DIR and COMMON_EFFECT_DIR, and used by Init for Prefabs.
    /// </summary>
    public const string PREFAB_DIR = "Prefabs/";

    //UI相关
    public const string SUDOKU_PREFABS_DIR = PREFAB_DIR + "Sudoku/";

    //游戏中的特效
    public const string COMMON_EFFECT_DIR = PREFAB_DIR + "Common/";

    #endregion

    #region 云控路径
    //线上图库地址
    public const string LIVE = "Live/";
    public const string DATA_DIR = "RRFC/";
    public static string RMT_RES_ROOT = "https://res.example/jigsaw/Illustrate/";
    #endregion


    public static string API_ROOT_URL = "undefine";

    public const string BUNDLE_DIR = "Bundle/";

    public static string NAME_MY_PICTURE_FILE = "mjp"; //my jigsaw picture


    public static void Init(bool editor)
    {
        // Platform-dependent path supplied by Unity at run time.
        Release = Application.streamingAssetsPath;

        EditorGameResources = "Assets/Resources/";

        ReleaseGameResources = "assets/resources/";

        StremingAssets = "Assets/StreamingAssets/";

        // editor == true gives 'Assets/Resources/', otherwise the lower-case 'assets/resources/'.
        Assets = editor ? EditorGameResources : ReleaseGameResources;

        // Relative, unlike the paths below that start from Assets.
        UI = "Ui/";

        // Editor example: 'Assets/Resources/Prefabs/', to which Fx then appends 'fx/'.
        Prefabs = Assets + GamePath.PREFAB_DIR;

        Fx = Prefabs + "fx/";

        Bundle = Assets + "bundle/";

        // Release example: 'assets/resources/bundle/xmls/'.
        Xml = Bundle + "xmls/";

        PathData = Bundle + "pathdata/";
    }

    /// <summary>
    /// 获取Ui资源的路径
    /// </summary>
    public static string GetUiResUrl(string packageName, string resName)
    {
        return string.Format("ui://{0}/{1}", packageName, resName);
    }


    /// <summary>
    /// 获取外部的Ui资源
    /// </summary>
    public static string GetUiExternalUrl(string basePath, string resName)
    {
        // Joins with '#': 'a/b' and 'icon' give 'a/b#icon'.
        return string.Format("{0}#{1}", basePath, resName);
    }

}
