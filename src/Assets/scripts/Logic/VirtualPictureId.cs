/// <summary>
/// Reserved negative picture ids for the gallery, camera and URI entries. Any id below -100 counts
/// as virtual, and only the gallery and camera ids have display names; other ids get an empty
/// string.
/// </summary>
public class VirtualPictureId {
    private const int MIN = -100;

    /// <summary>
    /// 打开图库
    /// </summary>
    public const int PICTURE_GALLERY = -30320;

    /// <summary>
    /// 摄像
    /// </summary>
    public const int PICTURE_CAMERA = -50301;
    /// <summary>
    /// 图片链接
    /// </summary>
    public const int PICTURE_URI = -50302;

    public static bool IsVirtual(int pictureId) {
        return pictureId < MIN;
    }

    public static string FetchVirtualName(int pictureId) {
        if( pictureId == PICTURE_GALLERY ) return GameText.TIPS_72;
        if( pictureId == PICTURE_CAMERA ) return GameText.TIPS_71;
        return string.Empty;
    }
}
