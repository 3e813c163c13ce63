/*
 * Finds the first billboard theme that has at least one pack, then derives the picture ids, the
 * title and a random picture icon from that theme's first pack.
 */
using UnityEngine;

public class BillboardUtil
{
    public static ThemeInfo FetchBillboard1stThemeInfo {
        get {
            var m = GameModel.inst;
            // The first qualifying theme in the dictionary's enumeration order wins; themes
            // without packs are skipped.
            foreach( var val in m._dictTheme.Values ) {
                if( val.type != THEME_TYPE.BILLBOARD ) continue;
                if( null == val.arrPackId || val.arrPackId.Length <= 0 ) continue;
                return val;
            }
            return null;
        }
    }

    public static int FetchBillboard1stPackId {
        get {
            var info = FetchBillboard1stThemeInfo;
            // -1 when no billboard theme exists.
            return ( null == info ) ? -1 : info.arrPackId[0];
        }
    }

    public static int[] FetchBillboardPictures() {
        int packId = FetchBillboard1stPackId;
        PackageInfo info = GameModel.inst.FetchPackageInfo(packId);
        if( null != info ) return info.arrPictureId;
        return null;
    }

    public static string FetchBillboardTitleName() {
        int packId = FetchBillboard1stPackId;
        var info = GameModel.inst.FetchPackageInfo(packId);
        return null == info ? string.Empty : info.name;
    }

    public static string RdmFetchBillboardIcon() {
        int packId = FetchBillboard1stPackId;
        PackageInfo info = GameModel.inst.FetchPackageInfo(packId);
        if( null != info && null != info.arrPictureId && info.arrPictureId.Length > 0 ) {
            // Unity's integer Random.Range excludes the upper bound, so idx is always a valid
            // index.
            int idx = Random.Range(0, info.arrPictureId.Length);
            PictureInfo pic = GameModel.inst.FetchPictureInfo(info.arrPictureId[idx]);
            return GameDataUtil.IconPicker(pic);
        }
        return string.Empty;
    }

    public static void DevFetchAllData(DelegateDef.calleeVoid calleeComplete) {
    }

    public static void RandomNoAd() {

    }
}
