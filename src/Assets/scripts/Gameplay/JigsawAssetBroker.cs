/*
 * Loads puzzle textures and asset bundles from local storage through JigsawAssetUtil, then stores
 * them in TexPool.inst or passes them to a callback. Each public method is asynchronous: it hands
 * a lambda to a fetch call and reports its result only inside that lambda, so callers must wait
 * for their callback before reading TexPool. Icon textures are looked up in the local Brief folder
 * first and downloaded from the remote image root only on a miss. On pad devices the play image is
 * cropped to a centred pad-shaped region before it is pooled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class JigsawAssetBroker {
    private static DelegateDef.calleeAB2Void im;

    /// <summary>
    /// Reports false if the local texture can't be loaded; otherwise stores it as
    /// TexPool.inst.texIllumate and reports true.
    /// </summary>
    public static void GenerateIllumate4Play(string relativePath, DelegateDef.calleeBool2Void callee) {
        JigsawAssetUtil.FetchTexFromLocal(relativePath,
            (Texture2D tex) => {
                if (tex == null) {
                    callee(false);
                    return;
                }

                if (GlobalDef.isPad) {
                    // On pad devices the cropped copy is pooled instead of the raw texture, and
                    // the raw texture is then destroyed because only the copy is kept.
                    TexPool.inst.texIllumate = GenIllumate4Pad(tex);
                    GameObject.Destroy(tex);
                } else {
                    TexPool.inst.texIllumate = tex;
                }
                callee(true);
            });
    }
    /// <summary>
    /// On success the bundle becomes TexPool.inst.liveBundle; packWithApp is passed straight
    /// through to FetchABFromLocal.
    /// </summary>
    public static void GenerateBundle4Play(string relativePath, DelegateDef.calleeBool2Void callee, bool packWithApp = false) {
        JigsawAssetUtil.FetchABFromLocal(relativePath,
            (AssetBundle ab) => {
                if (ab == null) {
                    callee(false);
                    return;
                }
                TexPool.inst.liveBundle = ab;
                callee(true);
            }, packWithApp);
    }

    /// <summary>
    /// Always fetches with packWithApp set to true. There is no callback, so a failure only logs an
    /// error and leaves briefBundle unchanged.
    /// </summary>
    public static void InitBriefBundle(string relativePath) {
        JigsawAssetUtil.FetchABFromLocal(relativePath,
            (AssetBundle ab) => {
                if (ab == null) {
                    Debug.LogError("brief bundle no found");
                    return;
                }
                TexPool.inst.briefBundle = ab;
            }, true);
    }


    /// <summary>
    /// Tries the local Brief/name first. On a miss it downloads from IMG_RES_ROOT_URL unless
    /// loadFromRemote is false. calleeBack receives null when the texture can't be found locally
    /// and either no download is allowed or the download returns no bytes.
    /// </summary>
    public static void FetchIconTexAsync(string name, DelegateDef.calleeTex2Void calleeBack, bool loadFromRemote = true) {
        JigsawAssetUtil.FetchTexFromLocal(System.IO.Path.Combine("Brief/", name),
            (Texture2D tex) => {
                if (tex != null) {
                    calleeBack(tex);
                    return;
                }
                if (!loadFromRemote) {
                    calleeBack(null);
                    return;
                }

                JigsawAssetUtil.DownloadFile(
                    System.IO.Path.Combine(GamePath.IMG_RES_ROOT_URL, name),
                    (byte[] bytes) => {
                        if (bytes != null) {
                            calleeBack(JigsawAssetUtil.GenTex(bytes));
                        } else {
                            calleeBack(null);
                        }
                    },
                    System.IO.Path.Combine("Brief/", name)//need not iconSaveOriPath, direct store to pool
                );
            });
    }
    /// <summary>
    /// The crop is scaled by how wide the raw texture is compared with the standard size, then
    /// centred. Example: width 2048 against a standard width of 1024 gives rate 2; a pad size of
    /// 800x600 becomes a 1600x1200 target; with height 1536 the offset is ((2048-1600)/2,
    /// (1536-1200)/2) = (224,168).
    /// </summary>
    private static Texture2D GenIllumate4Pad(Texture2D texRaw) {
        float rate = texRaw.width * 1.0f / GlobalDef.SIZE_STAND_TEX.x;

        Vector2Int tgtTexSize = new Vector2Int(Mathf.FloorToInt(GlobalDef.sizePadTex.x * rate),
            Mathf.FloorToInt(GlobalDef.sizePadTex.y * rate));
        Vector2Int offset = new Vector2Int(Mathf.FloorToInt(0.5f * (texRaw.width - tgtTexSize.x)),
                                           Mathf.FloorToInt(0.5f * (texRaw.height - tgtTexSize.y)));

        RectInt readRect = new RectInt(offset, tgtTexSize);
        return PhotoUtil.CloneTex(texRaw, readRect);
    }
}
