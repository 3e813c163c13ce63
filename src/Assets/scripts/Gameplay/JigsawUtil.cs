/*
 * Moves the game between the lobby and the jigsaw stage, and answers grid questions about pieces.
 * JoinGame stores the picture, piece count and rotation choice in GlobalDef, loads the cut config
 * and masks for that count, disposes the lobby frame and builds the stage. The play UI is added
 * one frame later, once its package is loaded. ExistGame saves or clears the replay cache, records
 * the play, destroys the play UI and stage, and creates a new lobby frame. The geometry helpers
 * treat pieces as a row-major grid of HCnt rows by VCnt columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UI;
using UI.GamePlay;
using UI.Lobby;
using UnityEngine;

/// <summary>
/// 进出拼图舞台, 以及拼图块的几何: 块序号 idx = 行 * VCnt + 列 (第0行在图片顶部)
/// 邻居/朝向的方向序号 0上 1右 2下 3左 (顺时针)
/// </summary>
public static class JigsawUtil
{
    /// <summary>
    /// Invoked by CheckFixing when a fixed group is as large as the total piece count.
    /// </summary>
    public static Action calleeFinish;
    public static Action calleeFixUITopPos;

    private static GameObject _objStage;
    private static UIPlayFrame _frmPlay;
    /// <summary>
    /// The lobby frame created by ExistGame. JoinGame disposes it, so it is null during play.
    /// </summary>
    private static UIMainFrameHolder _frmLobby;

    #region Join/Exist

    public static void JoinGame(PictureInfo info, bool rotate, PIECE_CNT cnt, bool anm = false)
    {
        GlobalDef.CurPictureId = info.id;
        GlobalDef.CurPieceCnt = cnt;
        // LockOrent is true when rotation is off. ExistGame reads it back when it records the
        // play.
        GlobalDef.LockOrent = !rotate;

        //切块配置及遮罩: Resources/Jigsaw/<块数>/cfg, tile
        string dir = "Jigsaw/" + PieceCntUtil.Piece2String(cnt);
        JigsawModel.inst.InitCfg(Resources.Load<TextAsset>(dir + "/cfg").text);
        JigsawModel.inst.InitPictureInfo(info, anm);
        TexPool.inst.LoadMaskTex(dir);

        WindowManager.Open(WindowId.SCNENSWITCH);
        if (_frmLobby != null) {
            _frmLobby.Dispose();
            _frmLobby = null;
        }
        CreatePlayStage();
        UIStacker.OcclusionFullWinUpdate(true);
    }

    public static void ExistGame(bool finished = false)
    {
        JigsawModel mdl = JigsawModel.inst;
        int id = GlobalDef.CurPictureId;
        // The 1f factor forces float division. With 140 pieces, of which PieceCntInBrokerFixed
        // counts 35, progress is 0.25, where integer division would give 0.
        float progress = finished ? 1f : 1f * JigsawPool.inst.PieceCntInBrokerFixed() / GlobalDef.TotalCnt;
        if (finished) {
            mdl.ClearReplayCache();
            MyCareerModel.inst.OnCompletOnce();
            PictureSltOpWindow.Cache4PlayNewrecordEffect(id);
        } else if (mdl.NeedSave) {
            mdl.SaveReplayCache();
            mdl.NeedSave = false;
        }
        RecordModel.inst.SaveLastPlayRecord(id, GlobalDef.CurPieceCnt, !GlobalDef.LockOrent, progress, mdl.TotalDurationSec);
        GameModel.inst.Save4Continue(id, finished);

        GuideUtil.CloseAllGuide();
        GameSltInfo.BackFromGame = true;
        GameBackDefSltInfo.FromSettle = finished;
        GameBackDefSltInfo.SetSltCacheWhenBack();
        if (finished) {
            //结算幕布盖住切回大厅, 大厅建好后收起(GAME_CLOSE_SETTLE_CURTAIN)
            Message.Send(MsgType.GAME_SHOW_SETTLE_CURTAIN);
        }

        if (_frmPlay != null) {
            _frmPlay.Dispose();
            _frmPlay = null;
        }
        if (_objStage != null) {
            GameObject.Destroy(_objStage);
            _objStage = null;
        }

        //大厅场景的UI: 切回大厅时关闭切场景遮罩, 刷新窗口遮挡
        WindowManager.Open(WindowId.SCNENSWITCH);
        // Index 0 puts the lobby beneath every other child of GRoot, such as windows already open.
        _frmLobby = UIMainFrameHolder.CreateInstance();
        GRoot.inst.AddChildAt(_frmLobby, 0);
    }

    //游戏场景: 主相机, 拼图舞台(PlayStageManager, JigsawFinger, 背景 BackStageManager), Photographer
    private static void CreatePlayStage()
    {
        _objStage = new GameObject("GamePlay");
        // Unity defers Awake for components added to an inactive object. The stage's scripts
        // therefore wake only at SetActive(true), after the camera has been given to the manager
        // and all children exist.
        _objStage.SetActive(false);

        GameObject goCamera = new GameObject("Main Camera");
        goCamera.tag = "MainCamera";
        goCamera.transform.parent = _objStage.transform;
        Camera camera = goCamera.AddComponent<Camera>();
        camera.orthographic = true;

        GameObject goPhoto = new GameObject("Photographer");
        goPhoto.transform.parent = _objStage.transform;
        goPhoto.AddComponent<Camera>();
        goPhoto.AddComponent<Photographer>();

        GameObject goPlay = new GameObject("PlayStage");
        goPlay.transform.parent = _objStage.transform;
        PlayStageManager mgr = goPlay.AddComponent<PlayStageManager>();
        mgr.MainCamera = camera;
        goPlay.AddComponent<JigsawFinger>();

        GameObject goBack = new GameObject("BackStage");
        goBack.transform.parent = goPlay.transform;
        goBack.AddComponent<BackStageManager>();

        JigsawFinger.touchable = true;
        _objStage.SetActive(true);
        // The coroutine runs on the stage manager, so it stops if the stage is destroyed before it
        // resumes.
        mgr.StartCoroutine(ShowPlayFrame());
    }

    //拼图块在 PlayStageManager.Start 中生成, 之后才显示游戏UI
    private static IEnumerator ShowPlayFrame()
    {
        yield return null;
        UITool.LoadUIPackage("GamePlay", OnPlayPackLoaded);
    }

    private static void OnPlayPackLoaded()
    {
        _frmPlay = UIPlayFrame.CreateInstance();
        _frmPlay.MakeFullScreen();
        // The size relation keeps the frame matching GRoot when the screen size changes.
        _frmPlay.AddRelation(GRoot.inst, RelationType.Size);
        GRoot.inst.AddChild(_frmPlay);
    }

    #endregion

    #region Piece geometry

    public static bool IsBorderPiece(int idx)
    {
        // With VCnt 7 and HCnt 5, idx 13 is row 1, column 6. That is the last column, so it is a
        // border piece.
        int row = idx / GlobalDef.VCnt;
        int col = idx % GlobalDef.VCnt;
        return row == 0 || col == 0 || row == GlobalDef.HCnt - 1 || col == GlobalDef.VCnt - 1;
    }

    //上右下左的邻居序号, 没有为 -1
    public static int[] GenNeighborInfo(int idx)
    {
        // With VCnt 7 and HCnt 5, idx 0 gives {-1, 1, 7, -1}, since there is nothing above it or
        // to its left.
        int row = idx / GlobalDef.VCnt;
        int col = idx % GlobalDef.VCnt;
        return new int[] {
            row > 0 ? idx - GlobalDef.VCnt : -1,
            col < GlobalDef.VCnt - 1 ? idx + 1 : -1,
            row < GlobalDef.HCnt - 1 ? idx + GlobalDef.VCnt : -1,
            col > 0 ? idx - 1 : -1
        };
    }

    //世界方向 dir 上对应的、按 orient 顺时针转过的拼图块自身的方向
    public static int FixIdx4Orient(int dir, ORIENT orient)
    {
        // Adding 4 keeps the value non-negative before the %. dir 0 with orient LEFT (3) gives (0
        // - 3 + 4) % 4 = 1, and dir 1 with orient RIGHT gives 0.
        return (dir - (int)orient + 4) % 4;
    }

    //块在图片中的左下角(像素)
    public static Vector2Int CalPieceOffsetInPix(int idx)
    {
        Vector3 pos = JigsawModel.inst.curCfg.arrTexLBPos[idx];
        return new Vector2Int((int)pos.x, (int)pos.y);
    }

    //块在图片中的左下角(uv)
    public static Vector2 CalPieceOffset(int idx)
    {
        Vector3 pos = JigsawModel.inst.curCfg.arrTexLBPos[idx];
        // Dividing by the stage texture size turns pixels into 0..1 uv, so 256 of 1024 gives 0.25.
        return new Vector2(pos.x / GlobalDef.stageTexSize.x, pos.y / GlobalDef.stageTexSize.y);
    }

    //舞台坐标(原点在图片左上角, y 向下为负)所在的锚点; clamp 时图片外取最近的锚点, 否则为 -1
    public static int Pos2FitAnchorIdx(Vector3 pos, bool clamp)
    {
        // y is negated because rows grow downward while stage y is negative. With 100 x 100
        // pieces, (250, -130) is column 2, row 1. Flooring makes a point just left of 0 fall in
        // column -1, not 0.
        int col = Mathf.FloorToInt(pos.x / GlobalDef.sizePiece.x);
        int row = Mathf.FloorToInt(-pos.y / GlobalDef.sizePiece.y);
        if (clamp) {
            col = Mathf.Clamp(col, 0, GlobalDef.VCnt - 1);
            row = Mathf.Clamp(row, 0, GlobalDef.HCnt - 1);
        } else if (col < 0 || row < 0 || col >= GlobalDef.VCnt || row >= GlobalDef.HCnt) {
            return -1;
        }
        return row * GlobalDef.VCnt + col;
    }

    //块组中还有邻居在组外的块
    public static int[] SurveyBorderIdx(List<int> lstIdx)
    {
        // The break adds a piece only once, however many of its neighbours lie outside the group.
        // A piece whose neighbours all lie inside is left out.
        List<int> lstBorder = new List<int>();
        JigsawModel mdl = JigsawModel.inst;
        foreach (int idx in lstIdx) {
            foreach (int neighbor in mdl.GetNeighborIdx(idx)) {
                if (neighbor != -1 && !lstIdx.Contains(neighbor)) {
                    lstBorder.Add(idx);
                    break;
                }
            }
        }
        return lstBorder.ToArray();
    }

    //块组全部在自己的位置且朝上; 全图拼完时通关
    public static bool CheckFixing(List<int> lstIdx)
    {
        JigsawPiece[] arr = JigsawPool.inst.arrPiece;
        foreach (int idx in lstIdx) {
            if (arr[idx]._curAnchorIdx != idx || arr[idx]._curOrient != ORIENT.UP) {
                return false;
            }
        }
        // Finishing needs a fixed group as large as the total piece count, and calleeFinish may be
        // null. An empty list skips the loop and returns true.
        if (lstIdx.Count == GlobalDef.TotalCnt && calleeFinish != null) {
            calleeFinish();
        }
        return true;
    }

    public static float Orient2Angle(ORIENT orient)
    {
        return 90f * (int)orient;
    }

    public static ORIENT NextOrient(ORIENT orient)
    {
        return (ORIENT)(((int)orient + 1) % 4);
    }

    public static ORIENT RandomOrient()
    {
        // The int overload of Range excludes its upper bound, so only orientations 0 to 3 come
        // out.
        return (ORIENT)UnityEngine.Random.Range(0, 4);
    }

    //拿起的块放到最上层(z 越小越靠前)
    public static float Time2Order()
    {
        // Later pickups give a more negative z, so the newest piece lies in front. After 100 s, z
        // is -0.1.
        return -Time.realtimeSinceStartup * 0.001f;
    }

    #endregion
}
