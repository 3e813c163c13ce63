using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

// Unlock a picture (coins, video, free) and start a jigsaw (pieces, rotation, video, download, continue), run through the player.
public class UnlockJobTests
{
	const string Lobby = "wait 5\ntap btnJoinGame\nwait 5\n";
	// Cats & Dogs (the second pack of the first theme): Kitten, Puppy (free at start), Lion, Tiger; after 3 empty slots in the list
	const string CatsAndDogs = "item lstPack 1\nwait 2\n";
	// the first tap brings the picture to the middle, the second picks it
	static string Pick(int slot) => "item lstPictures " + slot + "\nwait 1\nitem lstPictures " + slot + "\nwait 2\n";
	/// <summary>
	/// After the three empty slots come Kitten at 3, Puppy at 4, Lion at 5 and Tiger at 6.
	/// </summary>
	static readonly string Lion = Pick(5), Tiger = Pick(6);

	/// <summary>
	/// Singleline lets the pattern span lines, and the lazy match stops at the first end marker, so
	/// each screen is captured on its own.
	/// </summary>
	static string[] Screens(string printed) =>
		Regex.Matches(printed, "--- screen ---\n(.*?)--- end ---", RegexOptions.Singleline).Select(m => m.Groups[1].Value).ToArray();

	/// <summary>
	/// A screen without a coin count leaves an empty group, and int.Parse throws.
	/// </summary>
	static int Coins(string screen) => int.Parse(Regex.Match(screen, "lblCoinCnt GTextField \"(\\d+)\"").Groups[1].Value);

	static int Price(string name) =>
		(int)JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalog.json")))["pictures"].AsArray().First(p => (string)p["name"] == name)["coin"];

	static int Pieces(string screen) => Regex.Matches(screen, "PieceHolder UIPieceHolder").Count;

	// the part of the screen from a window on (it and the windows above it)
	static string From(string screen, string window) => screen.Substring(Math.Max(0, screen.IndexOf(window + " ")));

	static string MyPictures(string data) => File.ReadAllText(Path.Combine(data, "RRFC", "mjp"));

	[Fact]
	public void CoinsBuyAPictureForGood_TooFewCoinsOfferTheShopAndTakeNothing()
	{
		int lion = Price("Lion"), tiger = Price("Tiger");
		// Setup check: after Lion is bought from the starting 125, Tiger must be out of reach.
		Assert.True(tiger > 125 - lion);
		string data = PlayerRun.NewDataFolder();
		string[] s = Screens(PlayerRun.Run(data, Lobby + CatsAndDogs + Lion + "screen\ntap btnBuy\nwait 4\nscreen\n"
			+ "tap JoinSelectWindow/btnClose\nwait 1\n" + Tiger + "screen\ntap btnShop\nwait 2\nscreen\nquit\n"));
		Assert.Contains("UnlockPictureFrame UIUnlockPictureFrame ctrlState=0", s[0]);
		Assert.Equal(125, Coins(s[0]));
		Assert.Equal(125 - lion, Coins(s[1]));
		Assert.Contains("JoinSelectWindow", s[1]);
		// Tiger costs more than is left: no buy button, the shop instead
		Assert.Contains("UnlockPictureFrame UIUnlockPictureFrame ctrlState=1", s[2]);
		Assert.DoesNotContain("btnBuy", From(s[2], "UnlockPictureWindow"));
		Assert.Contains("btnShop", From(s[2], "UnlockPictureWindow"));
		Assert.Contains("BuyCoinWindow", s[3]);
		Assert.Equal(125 - lion, Coins(s[3]));
		Assert.Contains("\"id\":1003", MyPictures(data));
		Assert.DoesNotContain("\"id\":1017", MyPictures(data));

		// after a restart Lion is still the player's: straight to the piece choice, coins unchanged
		string again = PlayerRun.LastScreen(PlayerRun.Run(data, Lobby + CatsAndDogs + Lion + "screen\nquit\n"));
		Assert.Contains("JoinSelectWindow", again);
		Assert.DoesNotContain("UnlockPictureWindow", again);
		Assert.Equal(125 - lion, Coins(again));

		// The Fox Story (in the middle of its list at once: one tap picks it) bought too: for Tiger even two videos are too few, so the first one offers the second for its coins, not "unlock now"
		int fox = Price("The Fox Story");
		// Even with both video rewards, 25 and then 30, the coins left after Lion and The Fox
		// Story stay below Tiger's price.
		Assert.True(125 - lion - fox + 25 + 30 < tiger);
		string video = PlayerRun.LastScreen(PlayerRun.Run(data, Lobby + "item lstPack 0\nwait 2\nitem lstPictures 3\nwait 2\ntap btnBuy\nwait 4\ntap JoinSelectWindow/btnClose\nwait 1\n"
			+ "tap btnBack\nwait 2\ntap DailyFreeWindow/btnClose\nwait 1\n" + CatsAndDogs + Tiger + "tap btnVideo\nwait 2\nscreen\nquit\n"));
		Assert.Contains("lblUnlockTips GTextField \"Watch again for 30 coins\"", video);
		// The coins on this screen are still those left after the two purchases.
		Assert.Equal(125 - lion - fox, Coins(video));
	}

	[Fact]
	public void AFreshPlayerStarts140PiecesByVideoAtOnce()
	{
		string screen = PlayerRun.LastScreen(PlayerRun.Run(PlayerRun.NewDataFolder(), Lobby + CatsAndDogs
			+ "item lstPictures 3\nwait 4\nitem lstPieceCnt 2\ntap btnVideoStart\nwait 3\nscreen\nquit\n"));
		// lstPieceCnt item 2 is the 140-piece choice, and a new player can start it by video at
		// once.
		Assert.Equal(140, Pieces(screen));
	}

	[Fact]
	public void VideoCoinsUnlockThePicture()
	{
		int tiger = Price("Tiger");
		string data = PlayerRun.NewDataFolder();
		string[] s = Screens(PlayerRun.Run(data, Lobby + CatsAndDogs + Tiger + "screen\n"
			+ "tap btnVideo\nwait 2\ntap CoinAchieveWindow/btnClose\nwait 3\nscreen\ntap btnBuy\nwait 4\nscreen\nquit\n"));
		// 125 coins are too few for Tiger
		Assert.Contains("UnlockPictureFrame UIUnlockPictureFrame ctrlState=1", s[0]);
		// the video's coins landed, then the unlock came back with enough coins
		Assert.Contains("UnlockPictureFrame UIUnlockPictureFrame ctrlState=0", s[1]);
		// The video adds 25 coins.
		Assert.Equal(125 + 25, Coins(s[1]));
		Assert.Equal(125 + 25 - tiger, Coins(s[2]));
		Assert.Contains("JoinSelectWindow", s[2]);
		Assert.Contains("\"id\":1017", MyPictures(data));
	}

	[Fact]
	public void FreePicturesAllBecomeMineOnTheFirstPick()
	{
		string data = PlayerRun.NewDataFolder();
		string[] s = Screens(PlayerRun.Run(data, Lobby + CatsAndDogs + "item lstPictures 3\nwait 4\nscreen\nquit\n"));
		Assert.Contains("JoinSelectWindow", s[0]);
		Assert.Equal(125, Coins(s[0]));

		// Puppy, never picked, is the player's too, after a restart
		string again = PlayerRun.LastScreen(PlayerRun.Run(data, Lobby + CatsAndDogs + Pick(4) + "screen\nquit\n"));
		Assert.Contains("lblPictureName GTextField \"Puppy\"", again);
		Assert.Contains("JoinSelectWindow", again);
		Assert.DoesNotContain("UnlockPictureWindow", again);
	}

	[Fact]
	public void StartAsksAVideoFor140_DownloadsThePicture_OpensThatManyPieces()
	{
		string data = PlayerRun.NewDataFolder();
		// Setup check: the picture is not shipped, so only a download can put it in the data
		// folder.
		Assert.False(File.Exists(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "Illustrate", "p1007.png")));
		// Lake (Landscapes, Water) is not shipped with the game
		string[] s = Screens(PlayerRun.Run(data, Lobby + "item lstTheme 2\nwait 1\ntap btnMorePack\nwait 2\nitem lstPack 0\nwait 2\n"
			+ "item lstPictures 3\nwait 1\ntap btnBuy\nwait 4\nitem lstPieceCnt 2\ntap btnRotate\nscreen\ntap btnVideoStart\nwait 2\nscreen\nquit\n"));
		Assert.Contains("lblSltCnt UIPieceSltThumb \"x140\"", s[0]);
		Assert.Contains("comSplit UISplitPictureCom ctrlState=5", s[0]);
		Assert.Contains("btnVideoStart", s[0]);
		Assert.DoesNotContain("btnJoinPuzzle", s[0]);
		Assert.Contains("PlayFrame UIPlayFrame", s[1]);
		Assert.Equal(140, Pieces(s[1]));
		Assert.True(File.Exists(Path.Combine(data, "Illustrate", "p1007.png")));
	}

	[Fact]
	public void ContinueRestoresTheCountTheRotationAndThePlacedPieces()
	{
		string data = PlayerRun.NewDataFolder();
		// lstPieceCnt item 1 is 70 pieces; one holder is dragged 400 to the left before leaving.
		string printed = PlayerRun.Run(data, Lobby + CatsAndDogs + "item lstPictures 3\nwait 4\nitem lstPieceCnt 1\ntap btnRotate\ntap btnJoinPuzzle\nwait 2\n"
			+ "screen\ndrag PieceHolder -400 0\nwait 1\ntap btnMenu\ntap frmMenus/btnBack\nwait 3\nquit\n");
		Assert.Equal(70, Pieces(PlayerRun.LastScreen(printed)));
		Assert.Contains("Replay_1001_CNT_70_False", File.ReadAllText(Path.Combine(data, "playerprefs.json")));

		// after a restart: Continue for 70 rotated pieces (not for unrotated ones); one piece is still on the board
		string[] s = Screens(PlayerRun.Run(data, Lobby + CatsAndDogs + "item lstPictures 3\nwait 2\nscreen\n"
			+ "tap btnNormal\nscreen\ntap btnRotate\ntap btnJoinPuzzle\nwait 2\nscreen\nquit\n"));
		// With rotation selected, the split shows state 1 (Continue); after btnNormal it shows 0.
		Assert.Contains("comSplit UISplitPictureCom ctrlState=1", s[0]);
		Assert.Contains("lblSltCnt UIPieceSltThumb \"x70\"", s[0]);
		Assert.Contains("btnRotate UISltPieceBtn selected", s[0]);
		Assert.Contains("comSplit UISplitPictureCom ctrlState=0", s[1]);
		// One holder fewer than 70, because the dragged piece stayed on the board.
		Assert.Equal(69, Pieces(s[2]));
	}
}
