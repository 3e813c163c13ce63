using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

// The player boots the game through the preload screen to the lobby.
public class StartTests
{
	/// <summary>
	/// The lobby gets 10 seconds here, more than the other test files allow.
	/// </summary>
	const string Script = "wait 5\ntap btnJoinGame\nwait 10\nscreen\nquit\n";

	static string Coins(string screen)
	{
		// Any widget type is accepted before the quoted count.
		Match m = Regex.Match(screen, "lblCoinCnt \\w+ \"(\\d+)\"");
		Assert.True(m.Success, "no coin count on the screen:\n" + screen);
		return m.Groups[1].Value;
	}

	[Fact]
	public void TheLobbyShowsTheServersThemesAndTheCoinsStay()
	{
		var catalog = JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "catalog.json")));
		// Only labels of type 0 are themes.
		var themes = catalog["label"].AsArray().Where(t => (int)t["type"] == 0).Select(t => (string)t["name"]).ToList();
		string data = PlayerRun.NewDataFolder();

		// the first install's 125 coins, not given again on the second run
		string first = PlayerRun.LastScreen(PlayerRun.Run(data, Script));
		foreach (string theme in themes) Assert.Contains("\"" + theme + "\"", first);
		string coins = Coins(first);
		Assert.Equal("125", coins);

		// the first run killed while it saved the server's answers: a cut api_cache
		string cache = Path.Combine(data, "api_cache");
		byte[] saved = File.ReadAllBytes(cache);
		// Keeping the first half of the bytes leaves a cut cache; the second run must still show
		// every theme with the coins unchanged.
		File.WriteAllBytes(cache, saved[..(saved.Length / 2)]);
		string second = PlayerRun.LastScreen(PlayerRun.Run(data, Script));
		Assert.Equal(coins, Coins(second));
		foreach (string theme in themes) Assert.Contains("\"" + theme + "\"", second);
	}
}
