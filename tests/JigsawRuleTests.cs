using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FairyGUI;
using UnityEngine;
using Xunit;

public class JigsawRuleTests
{
    static void NewEngine()
    {
        EngineHost.Init(Path.Combine(Path.GetTempPath(), "jigsaw-rules-" + Guid.NewGuid().ToString("N")));
    }

    static void UseCfg(PIECE_CNT cnt)
    {
        JigsawModel.inst.InitCfg(Resources.Load<TextAsset>("Jigsaw/" + PieceCntUtil.Piece2String(cnt) + "/cfg").text);
    }

    [Fact]
    public void GridBordersNeighboursAndAnchors()
    {
        NewEngine();
        foreach (PIECE_CNT cnt in Enum.GetValues(typeof(PIECE_CNT))) {
            UseCfg(cnt);
            Assert.Equal(int.Parse(PieceCntUtil.Piece2String(cnt)), GlobalDef.TotalCnt);
            for (int i = 0; i < GlobalDef.TotalCnt; i++) {
                Assert.Equal(i, JigsawUtil.Pos2FitAnchorIdx(JigsawModel.inst.curCfg.arrPivotPos[i], true));
            }
        }

        UseCfg(PIECE_CNT.CNT_35); // 7 columns, 5 rows
        Assert.Equal(7, GlobalDef.VCnt);
        Assert.Equal(5, GlobalDef.HCnt);
        List<int> border = Enumerable.Range(0, 35).Where(JigsawUtil.IsBorderPiece).ToList();
        Assert.Equal(20, border.Count);
        Assert.DoesNotContain(8, border);
        Assert.Contains(13, border);

        // up, right, down, left
        Assert.Equal(new[] { 1, 9, 15, 7 }, JigsawUtil.GenNeighborInfo(8));
        Assert.Equal(new[] { -1, 1, 7, -1 }, JigsawUtil.GenNeighborInfo(0));
        Assert.Equal(new[] { 27, -1, -1, 33 }, JigsawUtil.GenNeighborInfo(34));

        // a block of the two top rows still has open sides on its second row only
        Assert.Equal(Enumerable.Range(7, 7), JigsawUtil.SurveyBorderIdx(Enumerable.Range(0, 14).ToList()));
        Assert.Empty(JigsawUtil.SurveyBorderIdx(Enumerable.Range(0, 35).ToList()));

        // off the picture (top right): the nearest anchor, or none
        Assert.Equal(6, JigsawUtil.Pos2FitAnchorIdx(new Vector3(100, 5, 0), true));
        Assert.Equal(-1, JigsawUtil.Pos2FitAnchorIdx(new Vector3(100, 5, 0), false));
    }

    [Fact]
    public void OrientsTurnClockwiseAndMapSides()
    {
        ORIENT o = ORIENT.UP;
        for (int i = 0; i < 4; i++) {
            Assert.Equal(90f * i, JigsawUtil.Orient2Angle(o));
            o = JigsawUtil.NextOrient(o);
        }
        Assert.Equal(ORIENT.UP, o);

        for (int dir = 0; dir < 4; dir++) {
            Assert.Equal(dir, JigsawUtil.FixIdx4Orient(dir, ORIENT.UP));
        }
        // turned once clockwise, the piece shows its left side on top and its top side on the right
        Assert.Equal(3, JigsawUtil.FixIdx4Orient(0, ORIENT.RIGHT));
        Assert.Equal(0, JigsawUtil.FixIdx4Orient(1, ORIENT.RIGHT));
        Assert.Equal(2, JigsawUtil.FixIdx4Orient(0, ORIENT.DOWN));
    }

    [Fact]
    public void CachedFilesAreServedWithoutTheNetwork()
    {
        NewEngine();
        byte[] png = new Texture2D(4, 3, TextureFormat.RGBA32, false).EncodeToPNG();

        bool called = false;
        Texture2D got = null;
        JigsawAssetUtil.FetchTexFromLocal("Illustrate/p1.png", t => { called = true; got = t; });
        Assert.True(called);
        Assert.Null(got);
        Assert.False(JigsawAssetUtil.HasCachedImage("Illustrate/p1.png"));

        JigsawAssetUtil.Save2Local("Illustrate/p1.png", png, false);
        JigsawAssetUtil.Save2Local("Brief/p1.png", png);
        Assert.True(JigsawAssetUtil.HasCachedImage("Illustrate/p1.png"));
        Assert.True(JigsawAssetUtil.HasIconCached("p1.png"));
        JigsawAssetUtil.FetchTexFromLocal("Illustrate/p1.png", t => got = t);
        Assert.Equal(4, got.width);
        Assert.Equal(3, got.height);
        Assert.Equal(4, JigsawAssetUtil.GenTex(Path.Combine(Application.persistentDataPath, "Brief/p1.png")).width);

        JigsawAssetUtil.Save2Local("RRFC/mjp", "{\"data\":[]}", false);
        Assert.Equal("{\"data\":[]}", JigsawAssetUtil.ReadFromLocal("RRFC/mjp", false));
        JigsawAssetUtil.DelLocalFile("RRFC/mjp", false);
        Assert.Equal(string.Empty, JigsawAssetUtil.ReadFromLocal("RRFC/mjp", false));

        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", JigsawAssetUtil.FetchMd5(Encoding.ASCII.GetBytes("abc")));
    }

    [Fact]
    public void JoinThenExistLeavesTheLobbyModel()
    {
        NewEngine();
        UI.UITool.UI_DIR = "UI/";
        WinTool.RegisterWindows();
        MyCareerModel.inst.Init();
        GameModel.inst.InitCfgInfo();
        RecordModel.inst.InitRecord();
        int completed = MyCareerModel.inst.CompletCnt;
        PictureInfo info = new PictureInfo { id = 987001, file = "rule.jpg" };

        TexPool.inst.texIllumate = new Texture2D(200, 144, TextureFormat.RGBA32, false);
        JigsawUtil.JoinGame(info, true, PIECE_CNT.CNT_35);
        EngineHost.Frames(3);
        Assert.False(GlobalDef.LockOrent);
        Assert.Equal(35, JigsawPool.inst.arrPiece.Length);
        Assert.NotNull(GlobalDef.playStage);
        Assert.NotNull(UIHost.Find("frmPieceList"));

        // a piece is fixed only at its own place, turned up
        JigsawPiece piece = JigsawPool.inst.arrPiece[8];
        piece.InitFromCache(new PieceReplayInfo { idx = 8, anchorIdx = 9, ort = ORIENT.UP });
        Assert.False(JigsawUtil.CheckFixing(new List<int> { 8 }));
        piece.InitFromCache(new PieceReplayInfo { idx = 8, anchorIdx = 8, ort = ORIENT.RIGHT });
        Assert.False(JigsawUtil.CheckFixing(new List<int> { 8 }));
        piece.InitFromCache(new PieceReplayInfo { idx = 8, anchorIdx = 8, ort = ORIENT.UP });
        Assert.True(JigsawUtil.CheckFixing(new List<int> { 8 }));
        JigsawModel.inst.Cache4Replay(8, 8, ORIENT.UP);

        // back to the lobby mid-game: a continue record
        JigsawUtil.ExistGame();
        EngineHost.Frames(2);
        Assert.Null(GlobalDef.playStage);
        Assert.Null(UIHost.Find("frmPieceList"));
        Assert.True(GameSltInfo.BackFromGame);
        Assert.True(RecordUtil.HasContinueRecord(info.id, PIECE_CNT.CNT_35, false));
        Assert.True(RecordModel.inst.CanContinue(info.id));
        Assert.Contains(info.id, GameModel.inst.lstOnPlaying);

        // continue, then leave from the settle screen: passed, no continue
        TexPool.inst.texIllumate = new Texture2D(200, 144, TextureFormat.RGBA32, false);
        JigsawUtil.JoinGame(info, true, PIECE_CNT.CNT_35);
        EngineHost.Frames(3);
        Assert.Equal(Vector3.zero, JigsawPool.inst.arrPiece[8].DeltaPos2Dis);
        JigsawUtil.ExistGame(true);
        EngineHost.Frames(2);
        Assert.False(RecordUtil.HasContinueRecord(info.id, PIECE_CNT.CNT_35, false));
        Assert.True(RecordModel.inst.HasPassed(info.id, PIECE_CNT.CNT_35, true));
        Assert.DoesNotContain(info.id, GameModel.inst.lstOnPlaying);
        Assert.Equal(completed + 1, MyCareerModel.inst.CompletCnt);
    }
}
