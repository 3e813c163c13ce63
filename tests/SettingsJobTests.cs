/*
 * Each test makes a fresh data folder, runs the player through PlayerRun.Run with a script that
 * starts from Lobby, and checks the printed screens or the files the player left in that folder.
 * Running the player again on the same folder checks what was saved across a restart. The rate-us
 * test edits playerprefs.json between runs to set up a player just before a third finished
 * picture, then copies that folder so two runs start from the same saved state.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

// Settings, rate us, the guide, notifications, own photo to jigsaw, through the player.
public class SettingsJobTests
{
	/// <summary>
	/// Every run boots the game from the preload screen, so each script starts with this wait, join
	/// and wait to reach the lobby.
	/// </summary>
	const string Lobby = "wait 5\ntap btnJoinGame\nwait 8\n";
	// the free pack's first picture makes the free pictures the player's own ("My Photos" tile comes first then)
	const string FreePicture = "item lstEnters 0\nwait 3\nitem lstPictures 3\nwait 3\n";

	[Fact]
	public void SettingsSwitchSoundHdAndLanguageAndKeepThemAfterTheRestart()
	{
		string data = PlayerRun.NewDataFolder();
		// Sound off, anti off and Chinese are chosen, then confirmed; the script ends without
		// quit, so the trailing "[quit]" shows the restart question's confirm ended the run.
		string first = PlayerRun.Run(data, Lobby + "tap btnSetting\nwait 1\ntap btnSoundOff\ntap btnAntiOff\ntap btnChinese\nscreen\ntap btnConfirm\nwait 1\nscreen\n");
		Assert.Contains("\"The language takes effect after a restart. Restart now?\"", PlayerRun.LastScreen(first));
		Assert.EndsWith("[quit]\n", first);

		// The second run on the same folder shows lobby and settings in Chinese with all three
		// switches still selected, so the choices were saved before the first run quit.
		string screen = PlayerRun.LastScreen(PlayerRun.Run(data, Lobby + "screen\ntap btnSetting\nwait 1\nscreen\nquit\n"));
		Assert.Contains("lblSltTitle GTextField \"我的拼图\"", screen);
		Assert.Contains("lblThemeName GTextField \"动物\"", screen);
		Assert.Contains("btnSoundOff UISSBtnPurpleLite selected", screen);
		Assert.Contains("btnAntiOff UISSBtnPurpleLite selected", screen);
		Assert.Contains("btnChinese UISSBtnPurpleLite \"简体中文\" selected", screen);
		Assert.DoesNotContain("btnSoundOn UISSBtnPurpleLite selected", screen);

		// HD off: on the 1280x720 screen the tray, scrolled to its end, shows its last piece inside the screen, and a finger drags it out
		string tray = PlayerRun.Run(data, Lobby + FreePicture + "tap btnJoinPuzzle\nwait 5\n" + string.Concat(Enumerable.Repeat("swipe 1180 150 1180 600\nwait 1\n", 5))
			+ "stage\ndown 1180 150\nmove 1140 150\nmove 1100 150\nmove 600 400\nup\nwait 0.5\nstage\nquit\n");
		// Finds, in the first stage dump, the piece drawn at 1180 150 with 0 after it, and keeps
		// its two last fields to recognise the same piece later.
		Match last = Regex.Match(tray, "\ntailor 1180 150 0 (\\S+ \\S+)\n");
		Assert.True(last.Success, tray);
		// Looks after that match for a tailor line with the same two fields and reads its x, which
		// must now lie between 0 and 1080, left of the 1180 where the drag started.
		Assert.InRange(int.Parse(Regex.Match(tray.Substring(last.Index + last.Length), "\ntailor (\\d+) \\d+ 0 " + last.Groups[1].Value + "\n").Groups[1].Value), 0, 1080);
	}

	// Rate us pops after a finished picture once 3 are finished. Prepared: a player who started the free Kitten
	// (35 pieces, no rotation) and left; then, in their saved data, 2 pictures finished and 34 of its pieces in place.
	static string PlayerBeforeTheThirdFinish()
	{
		string data = PlayerRun.NewDataFolder();
		// This run only starts the Kitten and leaves through the menu, so the player writes
		// playerprefs.json and a replay entry that the following lines overwrite.
		PlayerRun.Run(data, Lobby + FreePicture + "tap btnJoinPuzzle\nwait 4\ntap btnMenu\ntap frmMenus/btnBack\nwait 3\nquit\n");
		string file = Path.Combine(data, "playerprefs.json");
		var prefs = JsonNode.Parse(File.ReadAllText(file));
		// Stored strings carry a two-character "s:" prefix, cut here before parsing and put back
		// when writing.
		var career = JsonNode.Parse(((string)prefs["jigsaw_career"]).Substring(2));
		// With 2 finished, the Kitten finished in FinishKitten is the third, the count at which
		// rate us pops.
		career["completCnt"] = 2;
		prefs["jigsaw_career"] = "s:" + career.ToJsonString();
		// 34 entries whose idx equals anchorIdx and ort is 0: each of pieces 0 to 33 sits unturned
		// in its own place, leaving one of the 35 in the tray.
		var placed = Enumerable.Range(0, 34).Select(i => new { idx = i, anchorIdx = i, ort = 0 });
		prefs["Replay_1001_CNT_35_True"] = "s:" + JsonSerializer.Serialize(new { cnt = 0, isRotated = true, dur = 60f, infos = placed });
		File.WriteAllText(file, prefs.ToJsonString());
		return data;
	}

	// continue the Kitten ("In progress"), bring the last piece from the tray to its place (bottom right), settle, back to the pictures
	const string FinishKitten = "item lstEnters 1\nwait 3\nitem lstPack 0\nwait 3\nitem lstPictures 3\nwait 3\ntap btnJoinPuzzle\nwait 6\n"
		+ "swipe 1820 930 1500 930\nswipe 1500 972 1500 108\nwait 3\ntap btnSettle\nwait 5\ntap btnExit\nwait 8\n";

	[Fact]
	public void RateUsAfterTheThirdFinishedPictureOpensTheStoreOrTheFeedbackMail()
	{
		string data = PlayerBeforeTheThirdFinish(), other = PlayerRun.NewDataFolder();
		// Both runs need the same saved state, and the first run changes its folder, so the copy
		// is made before either runs.
		CopyFolder(data, other);

		string five = PlayerRun.Run(data, Lobby + FinishKitten + "screen\nitem lstStar 4\ntap btnRate\nwait 1\nscreen\nquit\n");
		// Index 1 of the split is the first printed screen, the one after finishing; item lstStar
		// 4 picks the fifth star.
		Assert.Contains("RateUsWindow RateUsWindow", five.Split("--- screen ---")[1]);
		Assert.Contains("[url] market://details?id=com.jigsaw.puzzle\n", five);
		Assert.DoesNotContain("RateUsWindow", PlayerRun.LastScreen(five));

		// Picking the third star (index 2) leads to the feedback state and the mail link instead
		// of the store.
		string three = PlayerRun.Run(other, Lobby + FinishKitten + "item lstStar 2\ntap btnRate\nwait 1\nscreen\ntap btnSendMail\nwait 1\nquit\n");
		Assert.Contains("RateUsFrame UIRateUsFrame ctrlState=1", PlayerRun.LastScreen(three));
		Assert.DoesNotContain("[url] market:", three);
		Assert.Contains("[url] mailto:feedback@puzzle-support.example?subject=Jigsaw%20Puzzle%20Feedback", three);
	}

	static void CopyFolder(string from, string to)
	{
		Directory.CreateDirectory(to);
		// Directories are made before files are copied into them; every occurrence of from in a
		// path is replaced, so from must appear in paths only as their start.
		foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories)) Directory.CreateDirectory(dir.Replace(from, to));
		foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) File.Copy(f, f.Replace(from, to));
	}

	[Fact]
	public void TheGuideLeadsANewPlayerOnceFromThePackToTheFirstDragAndRotation()
	{
		string data = PlayerRun.NewDataFolder();
		// rotation on; a piece dragged from the tray's first slot onto the board, then tapped there (turns it)
		string first = PlayerRun.Run(data, Lobby + "screen\nitem lstEnters 0\nwait 3\nscreen\nitem lstPictures 3\nwait 3\nscreen\n"
			+ "tap btnRotate\ntap btnJoinPuzzle\nwait 6\nscreen\nswipe 1820 930 444 760\nwait 1\nscreen\ndown 444 760\nup\nwait 1\nscreen\nquit\n");
		// Skip(1) drops the text printed before the first screen, so screens[i] is the i-th screen
		// command's output.
		string[] screens = first.Split("--- screen ---").Skip(1).ToArray();
		Assert.Contains("\"Tap to open the pack\"", screens[0]);
		Assert.Contains("\"Tap a picture to start\"", screens[1]);
		Assert.Contains("\"Tap to start\"", screens[2]);
		Assert.Contains("PlayFrame UIPlayFrame", screens[3]);
		Assert.Contains("GuidePieceOp UIGuidePieceOp ctrlType=0", screens[3]);
		Assert.Contains("GuidePieceOp UIGuidePieceOp ctrlType=1", screens[4]);
		Assert.DoesNotContain("FullGuideWindow", screens[5]);
		string prefs = File.ReadAllText(Path.Combine(data, "playerprefs.json"));
		// Each guide step stores "i:1" in the prefs once done, which keeps the guide from showing
		// again on the next run.
		foreach (string key in new[] { "guide_pack_click", "guide_picture_click", "guide_start_click", "guide_drag", "guide_rotate" })
			Assert.Contains("\"" + key + "\":\"i:1\"", prefs);

		string again = PlayerRun.Run(data, Lobby + "screen\nitem lstEnters 1\nwait 3\nscreen\nquit\n");
		// Two pieces after the split, minus the text before them, means both screen commands
		// printed and nothing cut the run short.
		Assert.Equal(2, again.Split("--- screen ---").Length - 1);
		Assert.DoesNotContain("FullGuideWindow", again);
		Assert.Contains("PictureWallWindow", PlayerRun.LastScreen(again)); // "In progress"
	}

	[Fact]
	public void ANewPlayerGetsTheThreeInstallNotifications_TappingOneOpensThePicturesTheyMayLike()
	{
		string data = PlayerRun.NewDataFolder();
		string printed = PlayerRun.Run(data, Lobby + FreePicture + "notifications\nquit\n");
		// Notification ids 2, 3 and 4 fall due 1, 3 and 5 days after the run's date, each at
		// 13:30.
		foreach (var (id, days) in new[] { (2, 1), (3, 3), (4, 5) })
			Assert.Contains("[notification] " + id + " " + DateTime.Today.AddDays(days).ToString("yyyy-MM-dd") + " 13:30 ", printed);

		// the next day the player, who owns pictures now, opens the game from the first notification
		string tapped = PlayerRun.LastScreen(PlayerRun.Run(data, "notify 2\n" + Lobby + "screen\nquit\n"));
		Assert.Contains("lblSltTitle GTextField \"You may like\"", tapped);
	}

	[Fact]
	public void APhotoBecomesAnOwnJigsawThatCanBeRenamedAndDeletedAndNeedsTheSubscription()
	{
		string data = PlayerRun.NewDataFolder();
		string photo = Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "Illustrate", "p1001.png");
		// Closing the piece choice, the picture list and the daily free window brings the lobby
		// back so item lstEnters 0 can open "My Photos", first now that the free pictures are
		// owned.
		string first = PlayerRun.Run(data, Lobby + FreePicture
			+ "tap JoinSelectWindow/btnClose\nwait 1\ntap PictureSltOpWindow/btnBack\nwait 2\ntap DailyFreeWindow/btnClose\nwait 1\nitem lstEnters 0\nwait 3\nscreen\n"
			+ "photo " + photo + "\nitem lstPictures 3\nwait 3\nitem lstFilters 2\ntap btnRotate\nscreen\ntap btnGenMyPicture\nwait 2\n"
			+ "type Our Cat\ntap comPictureName/btnEditor\nscreen\nitem lstPictures 5\nwait 2\nscreen\nquit\n");
		string[] screens = first.Split("--- screen ---").Skip(1).ToArray();
		Assert.Contains("lblSltTitle GTextField \"My Photos\"", screens[0]);
		Assert.Contains("lblPictureName GTextField \"Camera\"", screens[0]);
		Assert.Contains("PictureEditorFrame UIPictureEditorFrame ctrlState=1", screens[1]);
		Assert.Contains("CustomFilterItem UICustomFilterItem selected\n          imgDefault GImage\n          lblName GTextField \"Cubicle\"", screens[1]);
		Assert.Contains("lblPictureName GTextField \"Our Cat\"", screens[2]);
		Assert.Contains("SubscriptionWindow", screens[3]);
		// Making the jigsaw writes exactly one jpg into each of Illustrate and Brief in the data
		// folder.
		Assert.Single(Directory.GetFiles(Path.Combine(data, "Illustrate"), "*.jpg"));
		Assert.Single(Directory.GetFiles(Path.Combine(data, "Brief"), "*.jpg"));

		string again = PlayerRun.Run(data, Lobby + "item lstEnters 0\nwait 3\nscreen\ntap comPictureName/btnDelete\nwait 1\ntap btnConfirm\nwait 2\nscreen\nquit\n");
		Assert.Contains("lblPictureName GTextField \"Our Cat\"", again.Split("--- screen ---")[1]);
		Assert.Contains("lblPictureName GTextField \"Camera\"", PlayerRun.LastScreen(again));
		Assert.DoesNotContain("Our Cat", PlayerRun.LastScreen(again));
		// Deleting the renamed picture removes its jpg from Illustrate, and the list falls back to
		// showing "Camera".
		Assert.Empty(Directory.GetFiles(Path.Combine(data, "Illustrate"), "*.jpg"));
	}
}
