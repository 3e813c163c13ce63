using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using Xunit;

// Runs the player program (Player.dll, built beside the tests) on a command script, with the content
// server stand-in answering on 127.0.0.1:8642 (started here from Server.dll if nothing answers there).
public static class PlayerRun
{
	static readonly string dotnet = Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet";
	static Process server;

	public static string NewDataFolder()
	{
		return Path.Combine(Path.GetTempPath(), "player-tests-" + Guid.NewGuid().ToString("N"));
	}

	// what the player printed (standard output, then standard error) for the commands, one a line; args: more player options (--screen WxH)
	public static string Run(string dataFolder, string script, params string[] args)
	{
		ProcessStartInfo psi = PlayerStart(dataFolder, args);
		psi.RedirectStandardError = true;
		using Process p = Process.Start(psi);
		// Both streams are read asynchronously before any input is written, so a full output or
		// error pipe cannot stall the player while the script is still being fed.
		var output = p.StandardOutput.ReadToEndAsync();
		var error = p.StandardError.ReadToEndAsync();
		p.StandardInput.Write(script);
		// Closing input marks the end of the script for the player.
		p.StandardInput.Close();
		// The player gets 300000 ms (five minutes); on timeout the whole process tree is killed,
		// which also ends both reads.
		if (!p.WaitForExit(300000)) p.Kill(true);
		return output.Result + error.Result;
	}

	// the player on a data folder, its standard input and output taken by the caller; the server stand-in answers first
	public static ProcessStartInfo PlayerStart(string dataFolder, params string[] args)
	{
		EnsureServer();
		var psi = new ProcessStartInfo(dotnet) { RedirectStandardInput = true, RedirectStandardOutput = true };
		psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
		psi.ArgumentList.Add("--data");
		psi.ArgumentList.Add(dataFolder);
		foreach (string a in args) psi.ArgumentList.Add(a);
		return psi;
	}

	// the last printed screen
	public static string LastScreen(string printed)
	{
		int start = printed.LastIndexOf("--- screen ---\n");
		Assert.True(start >= 0, "no screen printed:\n" + printed);
		start += "--- screen ---\n".Length;
		// The screen must be followed by an end marker, or Substring is given a negative length
		// and throws.
		return printed.Substring(start, printed.IndexOf("--- end ---", start) - start);
	}

	static bool Answers()
	{
		try
		{
			using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };
			// Any HTTP reply, even an error status, counts as answering; only a failed connection
			// or the two-second timeout gives false.
			client.GetAsync("http://127.0.0.1:8642/").Wait();
			return true;
		}
		catch (Exception) { return false; }
	}

	static void EnsureServer()
	{
		// A server already answering is used as it is; one started here is started once per test
		// process.
		if (server != null || Answers()) return;
		var psi = new ProcessStartInfo(dotnet);
		psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Server.dll"));
		psi.ArgumentList.Add("8642");
		server = Process.Start(psi);
		AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
		// Waits up to 100 × 100 ms, about ten seconds, and carries on even if the server never
		// answers.
		for (int i = 0; i < 100 && !Answers(); i++) Thread.Sleep(100);
	}
}
