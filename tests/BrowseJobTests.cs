using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Browsing the lobby, packs and pictures, run through the player by a new player.
public class BrowseJobTests
{
	/// <summary>
	/// The lobby as a new player reaches it: the preload screen, then the join button.
	/// </summary>
	const string Lobby = "wait 5\ntap btnJoinGame\nwait 5\n";
	// a new player's first pick: the free pictures become theirs and the piece choice opens; then back to the lobby, past the daily free picture that pops there
	const string PickFree = "tap MineItem\nwait 2\nitem lstPictures 3\nwait 4\ntap JoinSelectWindow/btnClose\nwait 1\ntap PictureSltOpWindow/btnBack\nwait 1\ntap DailyFreeWindow/btnClose\nwait 1\n";

	/// <summary>
	/// The text of every screen printed, in order. Singleline lets the match run over lines, and
	/// the lazy match makes each block stop at its own end marker.
	/// </summary>
	static string[] Screens(string printed)
	{
		return Regex.Matches(printed, "--- screen ---\n(.*?)--- end ---", RegexOptions.Singleline).Select(m => m.Groups[1].Value).ToArray();
	}

	/// <summary>
	/// The failure message carries the whole screen, so a missing line can be looked for in it.
	/// </summary>
	static void Shows(string screen, params string[] lines)
	{
		foreach (string line in lines) Assert.True(screen.Contains(line), "missing " + line + " in:\n" + screen);
	}

	/// <summary>
	/// A text field prints as name, type and quoted text. The closing quote is part of the match,
	/// so "Water" does not match a longer name that starts with it.
	/// </summary>
	static string Title(string text) { return "lblSltTitle GTextField \"" + text + "\""; }
	static string Picture(string name) { return "lblPictureName GTextField \"" + name + "\""; }
	static string Pack(string name) { return "lblPackName GTextField \"" + name + "\""; }

	[Fact]
	public void ThemesAndPacksOpenTheirPictures()
	{
		string[] s = Screens(PlayerRun.Run(PlayerRun.NewDataFolder(), Lobby
			+ "item lstTheme 2\nwait 1\nscreen\ntap btnMorePack\nwait 2\nscreen\nitem lstPack 2\nwait 2\nscreen\nquit\n"));
		// One block for each "screen" command in the script.
		Assert.Equal(3, s.Length);
		// The tapped theme (index 2) is Landscapes and is the one marked button=1. Its name lies
		// at most six lines below the item.
		Assert.Matches("ThemeItem UIThemeItem button=1\n(.*\n){0,6}?\\s+lblName GTextField \"Landscapes\"", s[0]);
		Shows(s[0], "lblThemeName GTextField \"Animals\"", Pack("Wild"), Pack("Cats & Dogs"), Pack("Water"), Pack("Hills"));
		// The lobby shows only a theme's first packs: Coast shows only on the pack wall, in the
		// next screen.
		Assert.DoesNotContain(Pack("Coast"), s[0]);
		Shows(s[1], "PackWallWindow PackWallWindow", Title("Landscapes"), Pack("Water"), Pack("Hills"), Pack("Coast"));
		Shows(s[2], "PictureSltOpWindow PictureSltOpWindow", Title("Coast"), Picture("Lighthouse"));
	}

	[Fact]
	public void PickALockedPictureGoesToUnlocking()
	{
		// a pack's first picture is the one of its icon, which the icon slider changes after 10 s in the lobby: open it first
		string printed = PlayerRun.Run(PlayerRun.NewDataFolder(), Lobby
			+ "tap ThemeDetailItem/PackItem\nwait 2\nscreen\nitem lstPictures 4\nwait 1\nitem lstPictures 4\nwait 2\nscreen\nquit\n");
		Assert.DoesNotContain("Exception", printed); // the picture's name bar uses JigsawKeyboard, a root of the scene
		string[] s = Screens(printed);
		Assert.Equal(2, s.Length);
		Shows(s[0], Title("Wild"), Picture("The Fox Story"), "imgStory GImage");
		// A locked picture opens the unlocking window, not the piece choice.
		Shows(s[1], Picture("Parrot"), "UnlockPictureWindow UnlockPictureWindow");
		Assert.DoesNotContain("JoinSelectWindow", s[1]);
	}

	[Fact]
	public void MyJigsawTilesOpenTheirPictures()
	{
		// Each tile's window has its own back button: tiles 1 and 4 open a picture wall, the
		// others a picture list.
		string back = "tap PictureSltOpWindow/btnBack\nwait 1\n", wallBack = "tap PictureWallWindow/btnBack\nwait 1\n";
		string[] s = Screens(PlayerRun.Run(PlayerRun.NewDataFolder(), Lobby + PickFree + "screen\n"
			+ "item lstEnters 0\nwait 2\nscreen\n" + back
			+ "item lstEnters 1\nwait 2\nscreen\n" + wallBack
			+ "item lstEnters 2\nwait 2\nscreen\n" + back
			+ "item lstEnters 3\nwait 2\nscreen\ndown 160 522\nup\nwait 2\nscreen\n" + back + "tap PacksDetailWindow/btnBack\nwait 1\n"
			+ "item lstEnters 4\nwait 3\nscreen\nquit\n"));
		// The lobby, the five tiles, and the pack Wild opened from the New jigsaws tile.
		Assert.Equal(7, s.Length);
		Shows(s[0], Pack("My Photos"), Pack("In progress"), Pack("You may like"), Pack("New jigsaws"), Pack("Editor's Picks"));
		// Once the free pictures are the player's, there is no Free jigsaws tile.
		Assert.DoesNotContain(Pack("Free jigsaws"), s[0]);
		Shows(s[1], "PictureSltOpWindow PictureSltOpWindow", Title("My Photos"), Picture("Camera"));
		Shows(s[2], "PictureWallWindow PictureWallWindow", Title("In progress"));
		Assert.Equal(2, Regex.Matches(s[2], "PictureItemAnm UIPictureItemAnm").Count);
		Shows(s[3], "PictureSltOpWindow PictureSltOpWindow", Title("You may like"));
		Shows(s[4], "PacksDetailWindow PacksDetailWindow", Title("New jigsaws"), Pack("Wild"), Pack("Cats & Dogs"));
		// a finger on Wild's second row (Owl, below the pack's first two pictures) opens it: the pack's item grows with its two rows
		Shows(s[5], Title("Wild"), Picture("Owl"));
		Shows(s[6], "PictureWallWindow PictureWallWindow", Title("Editor's Picks"));
		Assert.Equal(2, Regex.Matches(s[6], "PictureItemAnm UIPictureItemAnm").Count);
	}

	// The pack wall fills the height under the title bar; with two lines of "My Jigsaws" tiles a swipe up
	// scrolls it, and the last theme's first pack (Water) lies well inside the screen for a finger
	[Fact]
	public void ASwipeUpScrollsThePackWallToTheLastThemesPacks()
	{
		string screen = PlayerRun.LastScreen(PlayerRun.Run(PlayerRun.NewDataFolder(), Lobby + PickFree
			+ "swipe 600 200 600 600\nwait 2\ndown 300 150\nup\nwait 2\nscreen\nquit\n"));
		Shows(screen, "PictureSltOpWindow PictureSltOpWindow", Title("Water"));
	}

	[Fact]
	public void ACollectedPictureStaysInTheCollection()
	{
		// The same folder serves both runs, so the second run reads what the first one saved.
		string data = PlayerRun.NewDataFolder();
		// No free pick here: the first picture of the list (Kitten) is collected with btnClt.
		string[] s = Screens(PlayerRun.Run(data, Lobby + "tap MineItem\nwait 2\ntap btnClt\nwait 1\nscreen\n"
			+ "tap PictureSltOpWindow/btnBack\nwait 1\ntap DailyFreeWindow/btnClose\nwait 1\ntap MainWindow/btnCollect\nwait 2\nscreen\nquit\n"));
		Shows(s[0], Picture("Kitten"), "btnClt GButton selected");
		Shows(s[1], "PictureWallWindow PictureWallWindow", Title("My Collection"));
		Assert.Single(Regex.Matches(s[1], "PictureItemAnm UIPictureItemAnm"));

		// A new run: the collection comes from the saved data, not from memory.
		string again = PlayerRun.LastScreen(PlayerRun.Run(data, Lobby + "tap MainWindow/btnCollect\nwait 2\nitem lstPack 0\nwait 2\nscreen\nquit\n"));
		Shows(again, Title("My Collection"), Picture("Kitten"), "btnClt GButton selected");
	}

	[Fact]
	public void AnOwnedStoryPictureShowsItsStoryAndStartBeginsTheJigsaw()
	{
		// The first tap opens the unlocking window. Once bought, the same item opens the story
		// instead.
		string[] s = Screens(PlayerRun.Run(PlayerRun.NewDataFolder(), Lobby
			+ "tap ThemeDetailItem/PackItem\nwait 2\nitem lstPictures 3\nwait 2\nscreen\ntap UnlockPictureWindow/btnBuy\nwait 4\n"
			+ "tap JoinSelectWindow/btnClose\nwait 1\nitem lstPictures 3\nwait 2\nscreen\ntap StoryWindow/btnStartJigsaw\nwait 2\nscreen\nquit\n"));
		Shows(s[0], Picture("The Fox Story"), "UnlockPictureWindow UnlockPictureWindow");
		Shows(s[1], "StoryWindow StoryWindow", "StoryFrame UIStoryFrame ctrlState=1");
		Shows(s[2], "JoinSelectWindow JoinSelectWindow");
		// Starting from the story leaves the story window behind.
		Assert.DoesNotContain("StoryWindow", s[2]);
	}
}
