/*
 * Scene controller for the jigsaw play stage. Awake publishes the stage transform and places it
 * and the camera from the picture size. It also resets the model and subscribes to stage messages
 * and a 30-second autosave. Start fills the piece pool with HCnt times VCnt pieces and restores
 * saved piece positions. OnDestroy undoes each subscription and clears the pool and stage
 * textures.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayStageManager : MonoBehaviour {
    public Camera MainCamera;

    private bool _hasComplete;

    // Use this for initialization
    private void Awake() {
        // Published globally and cleared in OnDestroy, so other code can find the live stage.
        GlobalDef.playStage = transform;
        GlobalDef.ShowPreview = false;
        Init();
    }

    private void Start() {
        // Pieces are created in Start, after Init has reset JigsawModel, and replay data is
        // applied only once they exist.
        JigsawPool.inst.InitPiece(GlobalDef.HCnt * GlobalDef.VCnt);
        InitReplayPiece();
    }

    private void OnDestroy() {
        TimeManager.Remove(OnAutoSave);
        Message.RemoveListener(MsgType.GAME_PICTURE_BACK_TO_STAGE, OnPictureBack2Stage);
        Message.RemoveListener(MsgType.GAME_PLAY_POS_CHANGE, OnPlayPosChange);
        Message.RemoveListener(MsgType.GAME_PLAY_SIZE_CHANGE, OnPlaySizeChange);
        JigsawPool.inst.ClearPiece();
        TexPool.inst.ClearAssetInPlayStage();
        GlobalDef.playStage = null;
    }

    private void Init() {
        UIStacker.UpdateUIState(UI_STATE.GAME);
        // The finish callback may fire more than once; OnGameComplete guards against that.
        JigsawUtil.calleeFinish = OnGameComplete;
        JigsawModel.inst.Reset();

        Vector3 pos = transform.position;
        // Shifts the stage left by half the picture width and up by half its height (0.005 units
        // per pixel), so the picture is centred on the camera at the origin.
        pos.x = -GlobalDef.illuW * 0.005f;
        pos.y = +GlobalDef.illuH * 0.005f;
        transform.position = pos;

        MainCamera.orthographicSize = GlobalDef.illuH * 0.005f;
        MainCamera.transform.position = new Vector3(0, 0, -10f);
        // Transparent objects are sorted along z only, not by distance to the camera.
        MainCamera.transparencySortMode = TransparencySortMode.CustomAxis;
        MainCamera.transparencySortAxis = Vector3.forward;

        Message.AddListener(MsgType.GAME_PLAY_SIZE_CHANGE, OnPlaySizeChange);
        Message.AddListener(MsgType.GAME_PLAY_POS_CHANGE, OnPlayPosChange);
        Message.AddListener(MsgType.GAME_PICTURE_BACK_TO_STAGE, OnPictureBack2Stage);
        // OnAutoSave is registered with a 30-second interval and removed in OnDestroy.
        TimeManager.Add(30f, OnAutoSave, true);
    }

    //通关
    private void OnGameComplete() {
        // GAME_COMPLETE is sent only once for each stage instance.
        if (_hasComplete) {
            return;
        }
        _hasComplete = true;
        Message.Send(MsgType.GAME_COMPLETE, null);
    }

    //初始化玩家之前完成了一部分的拼图位置信息
    private void InitReplayPiece() {
        List<PieceReplayInfo> lstReplay = JigsawModel.inst.FetchReplayInfos();
        if (lstReplay == null) {
            return;
        }
        JigsawPiece[] arr = JigsawPool.inst.arrPiece;
        int len = lstReplay.Count;
        PieceReplayInfo info;
        JigsawPiece tgt;
        for (int i = 0; i < len; i++) {
            info = lstReplay[i];
            // Entries marked with anchorIdx -1 are skipped; others must have idx within the pool
            // array.
            if (info == null || info.anchorIdx == -1) {
                continue;
            }
            tgt = arr[info.idx];
            tgt.InitFromCache(info);
        }
    }

    //显隐 Preview
    private void OnPlaySizeChange(object obj) {
        // Scales the camera's half-height by fitUISizeRatio, which zooms the picture as the
        // preview is shown or hidden.
        MainCamera.orthographicSize = GlobalDef.illuH * 0.005f * GlobalDef.fitUISizeRatio;
    }

    //Preview偏移
    private void OnPlayPosChange(object obj) {
        transform.position = GlobalDef.posPictureInWorld;
    }

    private void OnPictureBack2Stage(object obj) {
        JigsawPool.inst.HideAll();
    }

    //自动保存
    private void OnAutoSave() {
        // Saves only when the model marks changes, then clears the flag.
        if (JigsawModel.inst.NeedSave) {
            JigsawModel.inst.SaveReplayCache();
            JigsawModel.inst.NeedSave = false;
        }
    }
}
