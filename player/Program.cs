// The player: does Unity's part (data folder, the Preload scene, the frame loop) and feeds the game commands read one a line from standard input.
using System;
using System.Globalization;
using FairyGUI;
using NativeMedia;
using UnityEngine;
using UnityEngine.SceneManagement;

string data = "player-data";
int width = 1920, height = 1080;
// Flags are read as name-value pairs, so a flag given as the last argument is ignored. --screen
// takes a size such as 1280x720, which is split at 'x' into width 1280 and height 720.
for (int i = 0; i + 1 < args.Length; i++)
	if (args[i] == "--data") data = args[i + 1];
	else if (args[i] == "--screen") { string[] wh = args[i + 1].Split('x'); width = int.Parse(wh[0]); height = int.Parse(wh[1]); }

// Every line of a multi-line message keeps its own [log] prefix, because each newline inside it is
// followed by the prefix.
EngineHost.Log = line => Console.WriteLine("[log] " + line.Replace("\n", "\n[log] "));
EngineHost.Init(data, width, height);
// The builder is registered before LoadScene, so loading Preload creates the objects that carry
// PreloadInit and JigsawKeyboard.
EngineHost.RegisterScene("Preload", () => { new GameObject("PreloadInit").AddComponent<PreloadInit>(); new GameObject("JigsawKeyboard").AddComponent<JigsawKeyboard>(); });
SceneManager.LoadScene("Preload");

string cmd;
int urls = 0;
while ((cmd = Console.ReadLine()) != null)
{
	cmd = cmd.Trim();
	// Blank lines and lines starting with # are skipped with no echo and no game time run.
	if (cmd.Length == 0 || cmd.StartsWith("#")) continue;
	Console.WriteLine("> " + cmd);
	string[] a = cmd.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (a[0] == "quit") break;
	string error;
	// A thrown exception, such as one from a missing argument or a number that will not parse,
	// becomes an error line, and the loop goes on.
	try { error = Run(a); }
	catch (Exception e) { error = "error: " + e.Message; }
	if (error != null) Console.WriteLine("! " + error);
	// Half a second of game time runs after every command, failed ones included, so the command's
	// effects play out before the next line is read.
	EngineHost.Seconds(0.5f);
	// urls counts the opened URLs already printed, so each URL is printed once, after the command
	// that opened it.
	for (; urls < EngineHost.openedUrls.Count; urls++) Console.WriteLine("[url] " + EngineHost.openedUrls[urls]);
	if (EngineHost.quitRequested) { Console.WriteLine("[quit]"); break; }
}

static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

// Returns null on success, or else the message printed after "! ".
static string Run(string[] a)
{
	switch (a[0])
	{
		case "tap": return UIHost.Tap(a[1]) ? null : "not found: " + a[1];
		case "item": return UIHost.TapItem(a[1], int.Parse(a[2])) ? null : "not found: " + a[1] + " item " + a[2];
		case "drag": return UIHost.Drag(a[1], F(a[2]), F(a[3])) ? null : "not found: " + a[1];
		case "down": EngineHost.TouchDown(new Vector2(F(a[1]), F(a[2]))); return null;
		case "move": EngineHost.TouchMove(new Vector2(F(a[1]), F(a[2]))); return null;
		case "up": EngineHost.TouchUp(); return null;
		case "swipe":
			Vector2 from = new Vector2(F(a[1]), F(a[2])), to = new Vector2(F(a[3]), F(a[4]));
			// a finger moves at most 20 px a frame (a faster one leaves a tray slot before the game sees it move)
			int steps = Math.Max(10, (int)Math.Ceiling(Vector2.Distance(from, to) / 20f));
			EngineHost.TouchDown(from);
			EngineHost.Frame();
			// For example, a 300 px swipe takes 15 moves of 20 px, and a 50 px swipe still takes
			// the minimum of 10.
			for (int i = 1; i <= steps; i++)
			{
				EngineHost.TouchMove(Vector2.Lerp(from, to, (float)i / steps));
				EngineHost.Frame();
			}
			EngineHost.TouchUp();
			return null;
		case "back": EngineHost.KeyPress(KeyCode.Escape); return null;
		case "wait": EngineHost.Seconds(F(a[1])); return null;
		case "screen": Console.Write("--- screen ---\n" + UIHost.Dump() + "--- end ---\n"); return null;
		case "stage": Console.Write("--- stage ---\n" + EngineHost.CameraView() + "--- end ---\n"); return null;
		// With no path given, both photos are reset to null.
		case "photo": PhotoDevice.cameraPhoto = PhotoDevice.galleryPhoto = a.Length > 1 ? System.IO.Path.GetFullPath(a[1]) : null; return null;
		case "share": PhotoDevice.sharedPhoto = System.IO.Path.GetFullPath(a[1]); return null;
		case "notifications":
			foreach (var n in UTNotifications.Manager.scheduled) Console.WriteLine("[notification] " + n.id + " " + n.triggerDateTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + " " + n.text);
			return null;
		case "notify": return UTNotifications.Manager.Click(int.Parse(a[1])) ? null : "no notification " + a[1];
		// The words after "type" are joined again with single spaces, so runs of spaces in the
		// input become one space.
		case "type": TouchScreenKeyboard.typed = string.Join(" ", a, 1, a.Length - 1); return null;
		default: return "unknown command: " + a[0];
	}
}
