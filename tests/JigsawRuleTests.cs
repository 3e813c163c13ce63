/*
 * Checks the grid rules against each shipped piece-count config: every pivot position maps back to
 * its own anchor index; the 35 piece grid's border, neighbour, open-side and nearest-anchor
 * lookups; then how orientations turn and remap side indexes. A config loads into the JigsawModel
 * singleton, and the GlobalDef counts asserted afterwards follow the last one loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JigsawRuleTests
{
    static void NewEngine()
    {
        // a new Guid-named temp folder for each call, so every engine starts on an empty data
        // folder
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
            // the count's string parses as the number of pieces, e.g. CNT_35 gives 35
            Assert.Equal(int.Parse(PieceCntUtil.Piece2String(cnt)), GlobalDef.TotalCnt);
            for (int i = 0; i < GlobalDef.TotalCnt; i++) {
                Assert.Equal(i, JigsawUtil.Pos2FitAnchorIdx(JigsawModel.inst.curCfg.arrPivotPos[i], true));
            }
        }

        UseCfg(PIECE_CNT.CNT_35); // 7 columns, 5 rows
        Assert.Equal(7, GlobalDef.VCnt);
        Assert.Equal(5, GlobalDef.HCnt);
        List<int> border = Enumerable.Range(0, 35).Where(JigsawUtil.IsBorderPiece).ToList();
        // 35 pieces less the 5x3 inner block (15) leaves 20; 8 is column 1 of row 1 (inner), 13
        // ends row 1 (last column)
        Assert.Equal(20, border.Count);
        Assert.DoesNotContain(8, border);
        Assert.Contains(13, border);

        // up, right, down, left
        Assert.Equal(new[] { 1, 9, 15, 7 }, JigsawUtil.GenNeighborInfo(8));
        // up is index minus 7 and down plus 7; -1 marks a side off the grid, so corner 0 has no up
        // or left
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
            // each turn adds 90 degrees; four turns come back to UP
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
}
