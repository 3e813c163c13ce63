using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using FairyGUI;
using UnityEngine;
using Xunit;

// Play a jigsaw through the player with touches, the in-game menu, saving and resuming, completion, roulette.
public class PlayJobTests
{
	// the lobby, the pack "Cats & Dogs", its first picture (Kitten, free)
	const string ToPicture = "wait 5\ntap btnJoinGame\nwait 8\nitem lstPack 1\nwait 3\nitem lstPictures 3\nwait 3\n";

	// a piece as the game camera shows it (the player's "stage" print): screen centre, rotation, grid cell of the picture region it shows
	record Piece(int x, int y, int rot, int col, int row)
	{
		/// <summary>
		/// The tray is the 200 px right of x 1720. A piece scrolled partly out of its 100 to 980
		/// band does not count.
		/// </summary>
		public bool InTray => x >= 1720 && y >= 100 && y <= 980;
		public bool IsBorder => col == 0 || row == 0 || col == Cfg.vCnt - 1 || row == Cfg.hCnt - 1;
		/// <summary>
		/// Side by side only: a diagonal is distance 2.
		/// </summary>
		public bool Neighbours(Piece o) => Math.Abs(col - o.col) + Math.Abs(row - o.row) == 1;
		// its place: the picture fills the screen height left of the 200 px tray (UIPlayFrame.AdapateBorder, 888x640 board)
		public (int x, int y) Target => ((int)Math.Round(Cfg.left + (col + 0.5f) * (Cfg.w / Cfg.vCnt) * Cfg.scale), (int)Math.Round((row + 0.5f) * (Cfg.h / Cfg.hCnt) * Cfg.scale));
		/// <summary>
		/// 2 px of slack for rounding.
		/// </summary>
		public bool AtTarget => Math.Abs(x - Target.x) <= 2 && Math.Abs(y - Target.y) <= 2;
	}

	// the grid of a 35 piece jigsaw as the game ships it (rows counted from the bottom, as the uv)
	static class Cfg
	{
		/// <summary>
		/// The shipped cfg, copied beside the tests.
		/// </summary>
		static readonly JsonNode cfg = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Jigsaw/35/cfg.json")));
		public static readonly int w = (int)cfg["w"], h = (int)cfg["h"], vCnt = (int)cfg["vCnt"], hCnt = (int)cfg["hCnt"];
		public static readonly float scale = 1080f / h, left = (1720 - 1080 * 888f / 640) / 2;
	}

	// the player, fed one command at a time; each call ends with a "stage" print
	sealed class Session : IDisposable
	{
		readonly Process p;
		public readonly StringBuilder all = new StringBuilder();
		public List<Piece> pieces;
		// the piece grid the stage print is read with (columns, rows)
		public (int v, int h) grid = (Cfg.vCnt, Cfg.hCnt);

		public Session(string data, string script, params string[] args)
		{
			p = Process.Start(PlayerRun.PlayerStart(data, args));
			// The script ends with a stage print, so pieces are filled from the start.
			Do(script);
		}

		public string Do(string commands)
		{
			// The stage print ends each batch. The reader stops there instead of blocking on a
			// player that waits for input.
			p.StandardInput.Write(commands + "stage\n");
			p.StandardInput.Flush();
			var sb = new StringBuilder();
			bool inStage = false;
			pieces = new List<Piece>();
			// A null line means the player exited before the stage ended.
			for (string line; (line = p.StandardOutput.ReadLine()) != null;)
			{
				sb.Append(line).Append('\n');
				// Only lines between the stage markers are pieces. Logs and screens are only kept.
				if (line == "--- stage ---") inStage = true;
				else if (inStage && line == "--- end ---") break;
				else if (inStage)
				{
					// Fields 1 to 5 are x, y, rotation and the u, v of the region shown. The
					// invariant culture reads a decimal point on any locale.
					string[] a = line.Split(' ');
					float u = float.Parse(a[4], System.Globalization.CultureInfo.InvariantCulture), v = float.Parse(a[5], System.Globalization.CultureInfo.InvariantCulture);
					// u and v are fractions of the picture. Times the grid, rounded, they give the
					// cell, so the grid must match the game's piece count.
					pieces.Add(new Piece(int.Parse(a[1]), int.Parse(a[2]), int.Parse(a[3]), (int)Math.Round(u * grid.v), (int)Math.Round(v * grid.h)));
				}
			}
			all.Append(sb);
			Assert.True(inStage, "the player stopped:\n" + all);
			return sb.ToString();
		}

		/// <summary>
		/// The highest piece of the tray: y grows upward, as rows counted from the bottom.
		/// </summary>
		public Piece Top => pieces.Where(q => q.InTray).OrderByDescending(q => q.y).First();
		/// <summary>
		/// One piece per cell. Null once the cell prints no piece.
		/// </summary>
		public Piece Find(Piece q) => pieces.SingleOrDefault(o => o.col == q.col && o.row == q.row);

		// a finger takes the piece (out of the tray: leftwards first), drags it to (x, y) and lets go
		public Piece Drag(Piece q, int x, int y)
		{
			// The wait lets the piece settle before the stage print.
			Do($"down {q.x} {q.y}\nmove {q.x - 40} {q.y}\nmove {q.x - 80} {q.y}\nmove {x} {y}\nup\nwait 0.5\n");
			return Find(q);
		}

		public Piece Place(Piece q) => Drag(q, q.Target.x, q.Target.y);

		// a piece of the tray that shows whole: the tray is swiped up until one does, and down from its end
		public Piece Shown(Func<Piece, bool> which)
		{
			// The tray's pieces share the rightmost x. Scrolling starts upward.
			int x = pieces.Max(o => o.x), up = 1;
			// A centre between 40 and 1040 keeps the whole piece on the 1080 px screen.
			Func<Piece, bool> shown = o => o.x == x && o.y > 40 && o.y < 1040 && which(o);
			for (int i = 0; i < 80 && !pieces.Any(shown); i++)
			{
				string before = string.Join(",", pieces);
				Do(up > 0 ? $"swipe {x} 200 {x} 900\nwait 1\n" : $"swipe {x} 900 {x} 200\nwait 1\n");
				// A swipe that moved nothing means the tray is at its end: turn round.
				if (before == string.Join(",", pieces)) up = -up;
			}
			// Throws if no piece showed within 80 swipes.
			return pieces.First(shown);
		}

		public void Dispose()
		{
			p.StandardInput.Write("quit\n");
			p.StandardInput.Close();
			// The output is drained so the player is not held writing. After 60 s it is killed
			// with its children.
			p.StandardOutput.ReadToEnd();
			if (!p.WaitForExit(60000)) p.Kill(true);
		}
	}

	// the top left cell of the board, or the one beside it for the piece that belongs there
	static (int x, int y) WrongPlace(Piece q) => new Piece(0, 0, 0, q.col == 0 && q.row == Cfg.hCnt - 1 ? 1 : 0, Cfg.hCnt - 1).Target;

	/// <summary>
	/// The last count on the last screen.
	/// </summary>
	static int Coins(string printed) => int.Parse(Regex.Matches(PlayerRun.LastScreen(printed), "lblCoinCnt \\w+ \"(\\d+)\"").Last().Groups[1].Value);

	static int Holders(string printed) => Regex.Matches(PlayerRun.LastScreen(printed), "PieceHolder UIPieceHolder").Count;

	// every piece from the top of the tray to its place (the last one makes them all fade), then the exit button
	static void PlayToTheEnd(Session s)
	{
		// The 35th piece fades with the others, so it may be gone or off its place.
		for (int n = 0; n < 35 && s.pieces.Any(q => q.InTray); n++)
			Assert.True(s.Place(s.Top)?.AtTarget ?? n == 34);
		// 8 s for the fade.
		string end = PlayerRun.LastScreen(s.Do("wait 8\nscreen\n"));
		Assert.Contains("btnSettle GButton", end);
		Assert.Contains("frmPieceList UIPlayOpBar ctrlState=2", end);
	}

	[Fact]
	public void PiecesGoFromTheTrayToTheirPlace_TapRotates_NeighboursJoin_AWrongPlaceStaysLoose()
	{
		// btnRotate turns rotation on, so pieces come turned.
		using var s = new Session(PlayerRun.NewDataFolder(), ToPicture + "tap btnRotate\ntap btnJoinPuzzle\nwait 5\n");
		Assert.Equal(35, Holders(s.Do("screen\n")));

		// each piece to its place, turned up by taps (a quarter turn clockwise each), until two neighbours lie there
		var placed = new List<Piece>();
		// Place pieces until two placed ones are neighbours.
		while (!placed.Any(a => placed.Any(a.Neighbours)))
		{
			Piece q = s.Place(s.Top);
			// Three quarter turns reach up from any of the four orients.
			for (int i = 0; i < 3 && q.rot != 0; i++)
			{
				s.Do($"down {q.x} {q.y}\nup\nwait 0.5\n");
				Piece turned = s.Find(q);
				// Each tap takes 90 off: 180 becomes 90.
				Assert.Equal((q.rot + 270) % 360, turned.rot);
				q = turned;
			}
			Assert.True(q.AtTarget && q.rot == 0, q.ToString());
			placed.Add(q);
		}
		Assert.DoesNotContain("FullGuideWindow", PlayerRun.LastScreen(s.Do("screen\n")));

		// the neighbours make one block: dragging one moves the other
		Piece a = placed.First(p => placed.Any(p.Neighbours)), b = placed.First(a.Neighbours);
		// 300 px toward the middle, so the block stays on the board.
		Piece a2 = s.Drag(a, a.col < Cfg.vCnt / 2 ? a.x + 300 : a.x - 300, a.y), b2 = s.Find(b);
		Assert.False(a2.AtTarget);
		// Both moved by the same offset.
		Assert.Equal((a2.x - a.x, a2.y - a.y), (b2.x - b.x, b2.y - b.y));

		// a piece dropped where it does not belong stays there, loose, and can be taken again
		Piece c = s.Top;
		Piece c2 = s.Drag(c, WrongPlace(c).x, WrongPlace(c).y);
		Assert.False(c2.InTray || c2.AtTarget);
		s.Do("wait 2\n");
		// After 2 s it has not moved.
		Assert.Equal(c2, s.Find(c));
		Assert.NotEqual(c2, s.Drag(c2, c2.x, c2.y - 400));
	}

	// the rule of the trays: a player without ads (here by the game's developer switch) gets a second tray with a fifth of the pieces
	[Fact]
	public void APlayerWithoutAdsGetsASecondTrayWithAFifthOfThePieces()
	{
		// Engine, UI folder, windows, models and records, in this order, before JoinGame.
		EngineHost.Init(PlayerRun.NewDataFolder());
		UI.UITool.UI_DIR = "UI/";
		WinTool.RegisterWindows();
		MyCareerModel.inst.Init();
		GameModel.inst.InitCfgInfo();
		RecordModel.inst.InitRecord();
		try
		{
			// The switch is a static: finally turns it off even when an assertion fails, or later
			// tests would play without ads.
			IAPCenter.inst.DevSetNoAd(true);
			TexPool.inst.texIllumate = new Texture2D(200, 144, TextureFormat.RGBA32, false);
			JigsawUtil.JoinGame(new PictureInfo { id = 987002, file = "tray.jpg" }, false, PIECE_CNT.CNT_35);
			EngineHost.Frames(3);
			var bar = (UI.GamePlay.UIPlayOpBar)UIHost.Find("frmPieceList");
			Assert.Equal(1, bar.ctrlState.selectedIndex);
			Assert.True(bar.comDeputyList.visible);
			// 35 / 5 = 7 in the second tray; 28 stay in the main one.
			Assert.Equal(7, bar.comDeputyList.lstHolder.numChildren);
			Assert.Equal(28, bar.comMainList.lstHolder.numChildren);

			// a piece of the second tray taken by a finger over the main tray to the board: each tray keeps its other pieces
			Func<UI.GamePlay.UIPieceListCom, int[]> idxs = l => l.lstHolder.GetChildren().Select(h => ((UI.GamePlay.UIPieceHolder)h).PieceIdx).ToArray();
			int[] deputy = idxs(bar.comDeputyList), main = idxs(bar.comMainList);
			// 2 s for the trays to settle before the piece's place is read.
			EngineHost.Seconds(2);
			Vector3 at = Camera.main.WorldToScreenPoint(JigsawPool.inst.arrPiece[deputy[0]].transform.position);
			EngineHost.TouchDown(at);
			EngineHost.Frame();
			// 16 moves of 20 px: 320 px left, over the main tray onto the board.
			for (int i = 1; i <= 16; i++, EngineHost.Frame()) EngineHost.TouchMove(new Vector2(at.x - 20 * i, at.y));
			EngineHost.TouchUp();
			EngineHost.Seconds(1);
			// The taken piece was the second tray's first; the others keep their order.
			Assert.Equal(deputy.Skip(1), idxs(bar.comDeputyList));
			// The main tray is compared as a set: its order may change.
			Assert.Equal(main.OrderBy(i => i), idxs(bar.comMainList).OrderBy(i => i));
			JigsawUtil.ExistGame();
			EngineHost.Frames(2);
		}
		finally
		{
			IAPCenter.inst.DevSetNoAd(false);
		}
	}

	// With no video ready (nothing loads ads here) a tap on the roulette's spin button leaves it to be tapped again
	[Fact]
	public void WithNoVideoTheRouletteSpinCanBeTappedAgain()
	{
		EngineHost.Init(PlayerRun.NewDataFolder());
		UI.UITool.UI_DIR = "UI/";
		WinTool.RegisterWindows();
		WindowManager.Open(WindowId.ROULETTE);
		EngineHost.Frames(3);
		Assert.True(UIHost.Tap("btnStartRoulette"));
		EngineHost.Frames(3);
		// The spin button still answers.
		Assert.True(UIHost.Tap("btnStartRoulette"));
		Assert.True(UIHost.Tap("RouletteWindow/btnBack"));
		EngineHost.Frames(2);
	}

	// On a tablet (4:3) the tray keeps to the right edge of the screen: a 288 piece game (a tablet's count, needing no video) shows its tray pieces, and one goes to its place; a piece of the last column goes on the board left of the tray
	[Fact]
	public void OnATablet288PiecesNeedNoVideo_TheTrayIsOnTheScreen_AndAPieceGoesToItsPlace()
	{
		// 4:3: the tray takes x 1240 to 1440.
		using var s = new Session(PlayerRun.NewDataFolder(), "", "--screen", "1440x1080");
		// 288 = 18 columns × 16 rows.
		s.grid = (18, 16);
		Assert.Equal(288, Holders(s.Do(ToPicture + "item lstPieceCnt 3\nwait 1\ntap btnJoinPuzzle\nwait 5\nscreen\n")));
		Assert.NotEmpty(s.pieces);
		Assert.All(s.pieces, o => Assert.InRange(o.x, 1240, 1440));

		// a piece of the last column (from the tray, swiped until one shows) to its place: the tablet's 1647x1440 picture at 1080/1440 from the left of the board (732x640 at 1080/640, centred left of the tray)
		Piece q = s.Shown(o => o.col == 17);
		(int x, int y) target = ((int)Math.Round(2.375 + (q.col + 0.5) * (1647 / 18) * 0.75), (int)Math.Round((q.row + 0.5) * 1440 / 16 * 0.75));
		// 1080 / 1440 = 0.75, left = (1240 − 732 × 1080 / 640) / 2 = 2.375, and 1647 / 18 is 91 in
		// whole numbers. Column 17, row 0 give (2.375 + 17.5 × 91 × 0.75, 0.5 × 90 × 0.75) =
		// (1196.75, 33.75), rounded to (1197, 34), left of the tray.
		Piece placed = s.Drag(q, target.x, target.y);
		Assert.Equal(target, (placed.x, placed.y));
		Assert.InRange(placed.x, 0, 1240);
	}

	[Fact]
	public void TheMenuFiltersBorders_SweepsBack_Previews_AndGoesBackToTheLobby()
	{
		using var s = new Session(PlayerRun.NewDataFolder(), ToPicture + "tap btnJoinPuzzle\nwait 5\n");
		// One piece at its place and one loose, so 33 stay in the tray.
		Piece placed = s.Place(s.Top), top = s.Top, loose = s.Drag(top, WrongPlace(top).x, WrongPlace(top).y);
		Assert.True(placed.AtTarget);
		Assert.False(loose.InTray || loose.AtTarget);

		string menu = s.Do("tap btnMenu\nscreen\n");
		Assert.Contains("frmMenus UIInGameMenuFrame", PlayerRun.LastScreen(menu));
		Assert.Equal(33, Holders(menu));

		// border pieces only, then all again
		int borderOnBoard = new[] { placed, loose }.Count(q => q.IsBorder);
		// Only border pieces still in the tray show: 20 less those on the board.
		string border = s.Do("tap btnBorder\nwait 1\nscreen\n");
		Assert.Equal(20 - borderOnBoard, Holders(border));
		Assert.All(s.pieces.Where(q => q.InTray), q => Assert.True(q.IsBorder));
		// A second tap on btnBorder shows all pieces again.
		Assert.Equal(33, Holders(s.Do("tap btnMenu\ntap btnBorder\nwait 1\nscreen\n")));

		// loose pieces on the board fly back to the tray
		Assert.Equal(35, Holders(s.Do("tap btnMenu\ntap btnSweep\nwait 3\nscreen\n")));
		// 35: the placed piece flies back too.
		Assert.All(s.pieces, q => Assert.True(q.x >= 1720));

		// the piece swept back from its own cell goes there again and joins a neighbour put beside it: a finger on the neighbour takes both
		Piece putBack = s.Place(s.Shown(q => q.col == placed.col && q.row == placed.row)), beside = s.Place(s.Shown(putBack.Neighbours));
		Assert.True(putBack.AtTarget && beside.AtTarget);
		// Dragging the neighbour takes the piece joined to it.
		s.Drag(beside, beside.col < Cfg.vCnt / 2 ? beside.x + 300 : beside.x - 300, beside.y);
		Assert.False(s.Find(putBack).AtTarget);

		string preview = PlayerRun.LastScreen(s.Do("tap btnMenu\ntap btnPreview\nscreen\n"));
		Assert.Contains("imgPreview GLoader", preview);

		// back to the lobby's picture list; the guide is gone, the picture is marked to continue
		string lobby = PlayerRun.LastScreen(s.Do("tap btnMenu\ntap btnBack\nwait 3\nscreen\n"));
		Assert.StartsWith("MainFrameHolder", lobby);
		Assert.Contains("PictureSltOpWindow", lobby);
		Assert.DoesNotContain("FullGuideWindow", lobby);
		Assert.Matches("comContinue UIContinueMark\n +lblPieceCnt GTextField \"35\"", lobby);
		// No pieces after leaving the game.
		Assert.Empty(s.pieces);

		// the game-start interstitial, loaded when the ads start, showed as this game started; loaded again as it closed, it shows as the next game starts
		Assert.Single(Regex.Matches(s.all.ToString(), "HandleInterstitialOpened"));
		string again = s.Do("item lstPictures 3\nwait 3\ntap btnJoinPuzzle\nwait 5\n");
		Assert.Contains("[log] HandleInterstitialOpened event received", again);
		Assert.Contains("[log] HandleInterstitialClosed event received", again);
	}

	[Fact]
	public void TheGameSavesEvery30sAndOnLeaving_AndResumingRestoresThePlacedPieces()
	{
		string data = PlayerRun.NewDataFolder();
		var placed = new List<Piece>();
		// a piece before the first auto-save, one after it; the player is then stopped without leaving the game
		using (var s = new Session(data, ToPicture + "tap btnJoinPuzzle\nwait 5\n"))
		{
			placed.Add(s.Place(s.Top));
			// One auto-save interval. The second wait covers another save, since disposing quits
			// without leaving the game.
			s.Do("wait 30\n");
			placed.Add(s.Place(s.Top));
			s.Do("wait 30\n");
		}
		// resumed: both where they were; a third piece, then back to the lobby
		using (var s = new Session(data, ToPicture + "tap btnJoinPuzzle\nwait 5\n"))
		{
			Assert.All(placed, q => Assert.Equal(q, s.Find(q)));
			// 35 − 2.
			Assert.Equal(33, Holders(s.Do("screen\n")));
			placed.Add(s.Place(s.Top));
			s.Do("tap btnMenu\ntap btnBack\nwait 3\n");
		}
		using (var s = new Session(data, ToPicture + "tap btnJoinPuzzle\nwait 5\n"))
		{
			Assert.All(placed, q => Assert.Equal(q, s.Find(q)));
			// 35 − 3.
			Assert.Equal(32, Holders(s.Do("screen\n")));
			// a restored piece is on the board, and a finger takes it from there
			Piece restored = placed[0];
			// 300 px toward the middle of the 1080 px height.
			Assert.NotEqual(restored, s.Drag(restored, restored.x, restored.y > 540 ? restored.y - 300 : restored.y + 300));
		}
	}

	[Fact]
	public void CompletionSettlesWithCoinsAndVideo_KeepsTheRecord_AndMarksThePictureFinished()
	{
		string data = PlayerRun.NewDataFolder();
		using (var s = new Session(data, ToPicture + "tap btnJoinPuzzle\nwait 5\n"))
		{
			PlayToTheEnd(s);
			string settle = PlayerRun.LastScreen(s.Do("tap btnSettle\nwait 1\nscreen\n"));
			Assert.Contains("SettleCurtainWindow", settle);
			// 5 coins for a 35 piece jigsaw.
			Assert.Contains("lblCoin GTextField \"5\"", settle);
			Assert.Contains("SettleFrame UISettleFrame ctrlState=1", PlayerRun.LastScreen(s.Do("wait 4\nscreen\n")));

			// the settle video adds 25; the curtain covers the way back to the picture list, which marks the new record
			string curtain = s.Do("tap btnMore\nwait 2\nscreen\n");
			Assert.Contains("HandleRewardBasedVideoRewarded", curtain);
			Assert.Matches("^MainFrameHolder(.|\n)*\nSettleCurtainWindow SettleCurtainWindow\n  SettleCurtainFrame", PlayerRun.LastScreen(curtain));
			string back = s.Do("wait 2\nscreen\n"), list = PlayerRun.LastScreen(back);
			Assert.Matches("comNewRecord UINewRecordIcon ctrlRotate=1\n +lblPieceCnt GTextField \"[^\"]*35[^\"]*\"", list);
			// 125 at the start + 5 + 25.
			Assert.Equal(125 + 5 + 25, Coins(back));
			Assert.DoesNotContain("SettleWindow", list);
			Assert.DoesNotContain("SettleCurtainWindow", list);
			// the first return to the lobby after a finished jigsaw: the sign-in pops
			Assert.Contains("SignWindow SignWindow", PlayerRun.LastScreen(s.Do("tap btnBack\nwait 3\nscreen\n")));
		}
		// after a restart (past the subscription offer a player with a finished jigsaw gets, and the sign-in, which the back key closes without its coins): the coins, the "Finished" tile in the lobby, the record mark
		string again = PlayerRun.Run(data, "wait 5\ntap btnJoinGame\nwait 8\ntap SubscriptionWindow/btnClose\nwait 1\nback\nwait 1\nscreen\nitem lstPack 1\nwait 3\nscreen\nquit\n");
		Assert.Contains("lblPackName GTextField \"Finished\"", again);
		// The back key closed the sign-in without its coins, so 155 stays.
		Assert.Equal(155, Coins(again));
		Assert.Matches("comNewRecord UINewRecordIcon ctrlRotate=1\n +lblPieceCnt GTextField \"[^\"]*35", PlayerRun.LastScreen(again));
	}

	[Fact]
	public void AfterCompletionTheRouletteSpinGrantsAWeightedReward()
	{
		using var s = new Session(PlayerRun.NewDataFolder(), ToPicture + "tap btnJoinPuzzle\nwait 5\n");
		PlayToTheEnd(s);
		Assert.Contains("btnSpinCom UIRouletteEnterCom", PlayerRun.LastScreen(s.Do("screen\n")));
		Assert.Contains("RouletteWindow", PlayerRun.LastScreen(s.Do("tap btnSpinCom\nwait 1\nscreen\n")));
		string spun = s.Do("tap btnStartRoulette\nwait 5\nscreen\n");
		Assert.Contains("HandleRewardBasedVideoRewarded", spun);
		Assert.DoesNotContain("RouletteWindow", PlayerRun.LastScreen(spun));
		int coins = Coins(s.Do("tap btnSettle\nwait 5\ntap btnNoThinks\nwait 3\nscreen\n"));
		// What is left after the 125 at the start and the 5 for finishing must be one of the
		// wheel's rewards.
		Assert.Contains(coins - 125 - 5, new[] { 10, 15, 25, 30, 50, 100 });
	}

	// Once the story picture is finished, choosing it again shows its story as the server tells it
	[Fact]
	public void AFinishedStoryPictureShowsItsStoryFromTheServer()
	{
		using var s = new Session(PlayerRun.NewDataFolder(), "wait 5\ntap btnJoinGame\nwait 8\ntap ThemeDetailItem/PackItem\nwait 2\nitem lstPictures 3\nwait 2\n"
			+ "tap UnlockPictureWindow/btnBuy\nwait 4\ntap btnJoinPuzzle\nwait 5\n");
		PlayToTheEnd(s);
		string story = PlayerRun.LastScreen(s.Do("tap btnSettle\nwait 5\ntap btnNoThinks\nwait 6\nitem lstPictures 3\nwait 2\nitem lstPictures 3\nwait 3\nscreen\n"));
		Assert.Contains("StoryFrame UIStoryFrame ctrlState=0", story);
		Assert.Contains("lblStory GLabel \"Once upon a time a clever fox lived at the edge of the wood.\"", story);
	}
}
