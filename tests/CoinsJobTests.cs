using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

// Sign-in, coins by video, the shop, the subscription, the daily free picture, the daily packs.
public class CoinsJobTests
{
	const string Lobby = "wait 5\ntap btnJoinGame\nwait 8\n";
	// the lobby comes back into view (the VIP window of the title bar closes): the sign-in and the daily free picture pop then
	const string BackToLobby = "tap btnVip\nwait 1\ntap SubscriptionWindow/btnClose\nwait 1\n";

	/// <summary>
	/// Only digits may follow the quote, so a reward label such as "+30" is never taken for the
	/// count.
	/// </summary>
	static int Coins(string screen)
	{
		Match m = Regex.Match(screen, "lblCoinCnt \\w+ \"(\\d+)\"");
		Assert.True(m.Success, "no coin count on the screen:\n" + screen);
		return int.Parse(m.Groups[1].Value);
	}

	/// <summary>
	/// Every run ends by printing its last screen and quitting.
	/// </summary>
	static string Run(string data, string script) => PlayerRun.Run(data, script + "screen\nquit\n");

	// every screen printed, in order
	static string[] Screens(string printed) =>
		printed.Split("--- screen ---\n").Skip(1).Select(s => s.Substring(0, s.IndexOf("--- end ---"))).ToArray();

	static string Screen(string data, string script) => Screens(Run(data, script)).Last();

	// the data folder's PlayerPrefs file (values "s:<string>" / "i:<int>"), changed between runs
	static void EditPrefs(string data, Action<Dictionary<string, string>> edit)
	{
		// Edited only between runs, while no player holds the file.
		string file = Path.Combine(data, "playerprefs.json");
		// Every value is a string with its type prefix, so a string-to-string dictionary reads and
		// writes the whole file.
		var prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
		edit(prefs);
		File.WriteAllText(file, JsonSerializer.Serialize(prefs));
	}

	[Fact]
	public void SignInGivesTheDaysReward_DoubledByVideo_OnceADay_NextDayAfterADayChange()
	{
		string data = PlayerRun.NewDataFolder();
		// a first start left at the preload screen already records the day of login
		PlayerRun.Run(data, "wait 5\nquit\n");
		// Written before the lobby is ever reached.
		Assert.Contains("\"daily_reset\"", File.ReadAllText(Path.Combine(data, "playerprefs.json")));
		PlayerRun.Run(data, Lobby + "quit\n");
		// one finished jigsaw, as RecordModel.SaveLastPlayRecord stores it
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		// Progress 1.0 marks the jigsaw finished. The save time is now.
		string rec = "{\"id\":1001,\"cnt\":0,\"rotate\":false,\"progress\":1.0,\"lastSaveUtc\":" + now + "}";
		EditPrefs(data, p => p["game_record"] = "s:{\"lstPass\":[\"1001_CNT_35_False\"],\"hightRecord\":[" + rec + "],\"lastPlay\":[" + rec + "],\"arrContinue\":null}");

		// the VIP offer pops first; back in the lobby the sign-in pops at day 1 (10 coins), the video doubles it
		string signPops = "tap SubscriptionWindow/btnClose\nwait 1\nscreen\n";
		string[] screens = Screens(Run(data, Lobby + signPops + "tap SignWindow/btnViewAd\nwait 3\n"));
		Assert.Contains("day1 UISignItem ctrlState=1", screens[0]);
		// The sign-in shows before its reward: 125 coins to start, then 125 + 2 × 10 = 145 once
		// the video has played.
		Assert.Equal(125, Coins(screens[0]));
		Assert.Equal(145, Coins(screens[1]));

		// the same day: not again
		Assert.DoesNotContain("SignWindow", Screen(data, Lobby + BackToLobby + "tap DailyFreeWindow/btnClose\nwait 1\n" + BackToLobby));

		// a day later (the save's last login a day back): day 2, closing still grants its 15 coins once
		EditPrefs(data, p =>
		{
			// Substring(2) drops the "s:" prefix.
			var daily = JsonNode.Parse(p["daily_reset"].Substring(2));
			// 86400 s is one day.
			daily["LastLoginUtc"] = (uint)daily["LastLoginUtc"] - 86400;
			p["daily_reset"] = "s:" + daily.ToJsonString();
		});
		// Cancel still grants day 2's coins: 145 + 15 = 160.
		screens = Screens(Run(data, Lobby + signPops + "tap SignWindow/btnCancel\nwait 3\n"));
		// Day 1 is no longer current; day 2 is.
		Assert.Contains("day1 UISignItem ctrlState=0", screens[0]);
		Assert.Contains("day2 UISignItem ctrlState=1", screens[0]);
		Assert.Equal(160, Coins(screens[1]));
	}

	[Fact]
	public void CoinVideosRaiseTheCountByTheirReward()
	{
		// 125 at the start, + 25 + 30 = 180.
		string data = PlayerRun.NewDataFolder();
		// shop video: +25 offered again; watched again: +30 (CoinAchieveWindow, then CoinFlyInWindow)
		string[] screens = Screens(Run(data, Lobby + "tap comCoin\nwait 2\ntap btnFreeCoin/BuyCoinBtn\nwait 1\nscreen\n"
			+ "tap btnConfirm\nwait 1\nscreen\ntap CoinAchieveWindow/btnClose\nwait 3\n"));
		// The first video's reward offers one more.
		Assert.Contains("OneMoreTimeAchieveWindow", screens[0]);
		Assert.Contains("CoinAchieveWindow", screens[1]);
		Assert.Contains("lblCoinCnt GTextField \"+30\"", screens[1]);
		Assert.Equal(180, Coins(screens[2]));

		// the video offered when the shop closes: +25
		string screen = Screen(data, Lobby + "tap comCoin\nwait 2\ntap BuyCoinWindow/btnBack\nwait 2\ntap AutoPopVideoCoinWindow/btnConfirm\nwait 1\ntap btnClose\nwait 3\n");
		// This is the same folder, so the count carries on from 180.
		Assert.Equal(180 + 25, Coins(screen));
	}

	[Fact]
	public void ShopFreeVideoGrantsCoins()
	{
		string screen = Screen(PlayerRun.NewDataFolder(), Lobby + "tap comCoin\nwait 2\ntap btnFreeCoin/BuyCoinBtn\nwait 1\ntap btnClose\nwait 3\n");
		// 125 + 25.
		Assert.Equal(150, Coins(screen));
	}

	[Fact]
	public void SubscriptionOffersThreePlansWithTrial()
	{
		string screen = Screen(PlayerRun.NewDataFolder(), Lobby + "tap btnVip\nwait 2\ntap itemMonth\n");
		// All three plans, index 0 to 2, carry the free trial.
		for (int i = 0; i < 3; i++) Assert.Contains("ctrlIap=" + i + " ctrlFree=1", screen);
		Assert.Contains("btnConfirm GButton \"3-day free trial\"", screen);
		Assert.Matches("lblSltTips GTextField \"[^\"]*/month", screen);
	}

	[Fact]
	public void DailyFreePictureIsOfferedOnce_TheVideoGivesIt_ItOpensInThePictureList()
	{
		// The catalog beside the tests lists the daily free ids. The names of those pictures are
		// the ones allowed.
		var catalog = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalog.json")));
		var freeIds = catalog["dailyFreeId"].AsArray().Select(n => (int)n).ToList();
		var names = catalog["pictures"].AsArray().Where(p => freeIds.Contains((int)p["id"])).Select(p => (string)p["name"]);
		string data = PlayerRun.NewDataFolder();

		string[] screens = Screens(Run(data, Lobby + BackToLobby + "screen\ntap btnVideoGet\nwait 2\n"));
		Assert.Contains("DailyFreeWindow", screens[0]);
		Assert.Contains("PictureSltOpWindow", screens[1]);
		Match m = Regex.Match(screens[1], "comPictureName \\w+.*\\n\\s+lblPictureName \\w+ \"([^\"]+)\"");
		// The picture given is one of the daily free ones.
		Assert.Contains(m.Groups[1].Value, names);

		// it is the player's now: not offered again
		Assert.DoesNotContain("DailyFreeWindow", Screen(data, Lobby + BackToLobby + BackToLobby));
	}

	[Fact]
	public void OldDailyPacksConvertToCoinsOnce()
	{
		string data = PlayerRun.NewDataFolder();
		PlayerRun.Run(data, Lobby + "quit\n");
		// two daily packs unlocked by an older version, as GameModel.AddNewPack2Daily stores them
		EditPrefs(data, p => p["my_daily"] = "s:201,202");

		// Two packs give +20 together: 125 + 20 = 145.
		string[] screens = Screens(Run(data, Lobby + "tap btnDailyCvt\nwait 1\nscreen\ntap btnDelete\nwait 3\n"));
		Assert.Contains("lblCoinCnt GTextField \"+20\"", screens[0]);
		Assert.Equal(145, Coins(screens[1]));
		string screen = Screen(data, Lobby);
		// The conversion is offered only once, and the count stays.
		Assert.DoesNotContain("btnDailyCvt", screen);
		Assert.Equal(145, Coins(screen));
	}
}
