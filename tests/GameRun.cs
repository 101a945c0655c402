using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;

// The engine stand-in and the preferences are static: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The program as a person starts it: the server stand-in and the host, each its own process, on a free
/// port of 127.0.0.1 that a cfg_override.txt in the host's data folder points the config at.
/// </summary>
public sealed class GameRun : IDisposable
{
	public static readonly string Root = FindRoot();
	readonly Process _server;
	Process _host;
	readonly BlockingCollection<string> _out = new BlockingCollection<string>();
	readonly string _dir = Path.Combine(Path.GetTempPath(), "game-run-" + Guid.NewGuid().ToString("N"));
	public readonly int Port;
	readonly StringBuilder _log = new StringBuilder();
	/// <summary>The game's output so far, read under the lock its writers take (a read beside an append throws).</summary>
	public string Log { get { lock (_log) return _log.ToString(); } }

	/// <param name="state">A file under Assets/Server laid over the player state that the server ships (GAME_SERVER_STATE).</param>
	/// <param name="assets">The server's data folder (its Server/gamedata.json is the player state); Assets by default.</param>
	public GameRun(bool withServer = true, string state = null, string assets = null)
	{
		Port = FreePort();
		Directory.CreateDirectory(Path.Combine(_dir, "data"));
		string url = "http://127.0.0.1:" + Port + "/";
		File.WriteAllText(Path.Combine(_dir, "data", "cfg_override.txt"),
			"{\"connections\":{\"local\":\"" + url + "status\"},\"app_url\":\"" + url + "\",\"manifest_url\":\"" + url + "manifest\",\"assets_url\":\"" + url + "assets/\",\"guildChat\":{\"host\":\"127.0.0.1\",\"port\":" + Port + ",\"zone\":\"guild_chat\"}}");
		if (withServer)
		{
			_server = Start(Path.Combine(Root, "stubs/GameServer/bin/Debug/net10.0/GameServer.dll"), Port + " " + (assets ?? Path.Combine(Root, "Assets")));
			_server.StartInfo.Environment["GAME_SERVER_LOGS"] = Path.Combine(_dir, "server");
			if (state != null)
				_server.StartInfo.Environment["GAME_SERVER_STATE"] = state;
			_server.Start();
			_server.BeginOutputReadLine();
			_server.BeginErrorReadLine();
			for (int i = 0; i < 100 && Get("status") == null; i++)
				Thread.Sleep(100);
		}
		StartHost();
	}

	void StartHost()
	{
		_host = Start(Path.Combine(Root, "host/bin/Debug/net10.0/Host.dll"), "");
		_host.StartInfo.Environment["UNITY_PERSISTENT_DATA_PATH"] = Path.Combine(_dir, "data");
		_host.StartInfo.Environment["UNITY_PROJECT_ROOT"] = Root;
		_host.StartInfo.RedirectStandardInput = true;
		_host.OutputDataReceived += (s, e) => { if (e.Data != null) _out.Add(e.Data); };
		_host.Start();
		_host.BeginOutputReadLine();
		_host.BeginErrorReadLine();
	}

	Process Start(string dll, string args)
	{
		var p = new Process { StartInfo = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + args)
		{
			RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false, WorkingDirectory = Root
		} };
		p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (_log) _log.AppendLine(e.Data); };
		if (dll.Contains("GameServer"))
			p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (_log) _log.AppendLine(e.Data); };
		return p;
	}

	public void Send(string command)
	{
		_host.StandardInput.WriteLine(command);
		_host.StandardInput.Flush();
	}

	/// <summary>The host's screen: the active GUI objects with their label texts.</summary>
	public string Screen()
	{
		return Ask("screen");
	}

	/// <summary>A command that prints lines up to an empty one (screen, world); returns them.</summary>
	public string Ask(string command)
	{
		Send(command);
		var text = new StringBuilder();
		while (_out.TryTake(out string line, 30000) && line.Length > 0)
			text.AppendLine(line);
		return text.ToString();
	}

	/// <summary>Runs the game until the screen holds the text, or the time is up; returns the last screen.</summary>
	public string WaitForScreen(string text, int seconds = 90)
	{
		string screen = "";
		for (var clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < seconds; )
		{
			screen = Screen();
			if (screen.Contains(text))
				break;
			Send("wait 1");
		}
		return screen;
	}

	/// <summary>A player past the tutorial meets the daily rewards at start: they are closed.</summary>
	public void CloseDailyRewards()
	{
		WaitForScreen("DialogAchievements(Clone)");
		Send("click GuiManager/Dialogs/DialogAchievements(Clone)/mCloseButton");
	}

	/// <summary>A route of the server stand-in, e.g. "_debug/actions"; null when it doesn't answer.</summary>
	public string Get(string route)
	{
		try
		{
			using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
				return client.GetStringAsync("http://127.0.0.1:" + Port + "/" + route).Result;
		}
		catch (Exception)
		{
			return null;
		}
	}

	/// <summary>The server's actions once they hold the text (the client sends its batches a moment later).</summary>
	public string WaitForAction(string text, int seconds = 30)
	{
		string actions = "";
		for (int i = 0; i < seconds && !(actions = Get("_debug/actions") ?? "").Contains(text); i++)
		{
			Send("wait 1");
			Screen();
		}
		return actions;
	}

	/// <summary>The player quits the game and starts it again: a new host on the same data folder and server.</summary>
	public void Restart()
	{
		Send("quit");
		_host.WaitForExit();
		_host.Dispose();
		StartHost();
	}

	/// <summary>The server goes away in the middle of the game.</summary>
	public void StopServer()
	{
		_server.Kill(true);
		_server.WaitForExit();
	}

	public void Dispose()
	{
		foreach (var p in new[] { _host, _server })
		{
			if (p == null) continue;
			try { if (!p.HasExited) p.Kill(true); } catch (InvalidOperationException) { }
			p.Dispose();
		}
		try { Directory.Delete(_dir, true); } catch (IOException) { }
	}

	static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	static string FindRoot()
	{
		for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (File.Exists(Path.Combine(dir.FullName, "DragonsClient.sln")))
				return dir.FullName;
		throw new DirectoryNotFoundException("DragonsClient.sln");
	}
}

static class TestData
{
	/// <summary>Each test run keeps its preferences in a folder of its own.</summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void FreshDataFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
	}
}
