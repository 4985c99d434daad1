using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;

// The start the job test classes share, as the README's start runs it: the server stand-in on the class's own
// loopback address, a client with its files in a folder of its own, the host's scenes from TitleScreen, and the
// user's typed input (the EULA accepted, the imp slapped) until the HUD shows over the dungeon.
public static class HostLogin
{
	// The environment settings the start sets, as they were before it; Stop puts them back.
	static readonly string[] s_env = { "UNITY_STREAMING_ASSETS_PATH", "UNITY_RESOURCES_PATH", "http_proxy" };
	static string[] s_saved;

	static void SaveEnvironment()
	{
		if (s_saved == null) s_saved = s_env.Select(Environment.GetEnvironmentVariable).ToArray();
	}

	// The server stand-in on this address and ports, saving under dir, with the game's data and these options.
	public static GameServer.Server Server(string address, int httpPort, int gamePort, string dir, params string[] options)
	{
		string[] args = { "--host", address, "--http-port", httpPort.ToString(), "--game-port", gamePort.ToString(), "--log", "0",
			"--save-dir", Path.Combine(dir, "saves"), "--data-dir", Path.Combine(RepoRoot(), "stubs", "GameServer", "data") };
		GameServer.Server server = new GameServer.Server(GameServer.Settings.FromArgs(args.Concat(options).ToArray()));
		server.Start();
		SaveEnvironment();
		Environment.SetEnvironmentVariable("http_proxy", "http://" + address + ":" + httpPort);
		return server;
	}

	// A fresh client in dir: the host's scenes, then TitleScreen (setUp runs just before it loads).
	public static void Title(string dir, Action setUp = null)
	{
		SaveEnvironment();
		Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", Path.Combine(RepoRoot(), "Zalvazo", "StreamingAssets"));
		Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", Path.Combine(RepoRoot(), "Zalvazo", "Resources"));
		EngineHost.Reset();
		EngineHost.LogToConsole = false;
		Application.persistentDataPath = Path.Combine(dir, "client");
		Host.Scenes.RegisterAll();
		if (setUp != null) setUp();
		EngineHost.LoadSceneNow("TitleScreen");
		// This version's news counts as seen: the what's-new window does not come up by itself over the jobs.
		PlayerPrefs.SetString(WhatsNewWindow.c_WHATS_NEW_SHOWN_VERSION_KEY, ((TextAsset)Resources.Load("version", typeof(TextAsset))).text);
	}

	// The user accepts the EULA and slaps the imp, until done holds (by default: the HUD over the dungeon).
	public static bool Login(Host.Commands user, Func<bool> done = null, double seconds = 60)
	{
		return Pump(delegate
		{
			if (LoadingScreen.GetState() == LoadingScreen.State.EULA)
				user.Run("click EULAAcceptButton", 0);
			if (LoadingScreen.GetState() == LoadingScreen.State.ImpSlap)
				user.Run("click BackgroundCollider", 0);
			return (done ?? InDungeon)();
		}, seconds);
	}

	// Each test starts in the player's dungeon: the user's input keeps the connection from the idle drop, as the
	// host's does; after a raid, the game is given wait seconds to come back, then returns the way it does after one.
	public static bool Home(double wait)
	{
		NetworkController.Instance.SetActive();
		if (Pump(InDungeon, wait))
			return true;
		GameStateMachine.GameState = new SyncState(SyncState.SyncType.Build_Mode);
		return Pump(InDungeon, 40);
	}

	// The exceptions the game's scripts raise from now on (the engine logs each and goes on), with their stacks.
	public static System.Collections.Generic.List<string> Thrown()
	{
		var thrown = new System.Collections.Generic.List<string>();
		Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception) thrown.Add(text + "\n" + stack); });
		return thrown;
	}

	public static bool InDungeon()
	{
		return GameStateMachine.GameState is BuildModeState && Application.loadedLevelName == "BuildDungeon"
			&& LoadingScreen.GetState() == LoadingScreen.State.Null;
	}

	// The class's end: no game state left, the server down, the environment as it was.
	public static void Stop(GameServer.Server server)
	{
		GameStateMachine.GameState = null;
		EngineHost.Reset();
		server.Stop();
		for (int i = 0; s_saved != null && i < s_env.Length; i++) Environment.SetEnvironmentVariable(s_env[i], s_saved[i]);
		s_saved = null;
	}

	public static bool InRaidScene()
	{
		return Pump(() => GameStateMachine.GameState is PvpRaidState && Application.loadedLevelName == "RaidDungeon"
			&& LoadingScreen.GetState() == LoadingScreen.State.Null, 30);
	}

	// Frames on the real clock until the condition holds or the time is up; as the engine does, an exception
	// in one frame's scripts does not stop the next.
	public static bool Pump(Func<bool> done, double seconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < seconds)
		{
			try { EngineHost.Frame(); } catch (Exception) { }
			if (done()) return true;
			System.Threading.Thread.Sleep(5);
		}
		return done();
	}

	// The active object at the path (as `click` finds it), or null.
	public static GameObject Shown(string path)
	{
		return UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.activeInHierarchy && PathOf(g).EndsWith(path));
	}

	public static string PathOf(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent)
			path = t.name + "/" + path;
		return path;
	}

	public static string RepoRoot([System.Runtime.CompilerServices.CallerFilePath] string file = "")
	{
		return Path.GetDirectoryName(Path.GetDirectoryName(file));
	}
}

// One login for a test class: the server stand-in on the class's own address, the host's start until the HUD shows.
public class HostSession : IDisposable
{
	public readonly GameServer.Server Server;
	// The player logged in first (before any other account the tests make): the first account.
	public GameServer.Account Me { get { return Server.Accounts.All().OrderBy(a => a.AccountId).First(); } }
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "jobs-" + Guid.NewGuid().ToString("N"));

	protected HostSession(string address, int httpPort, int gamePort)
	{
		Server = HostLogin.Server(address, httpPort, gamePort, Dir);
		HostLogin.Title(Dir);
		if (!HostLogin.Login(new Host.Commands()))
			throw new InvalidOperationException("not logged in: " + Host.Commands.Screen());
	}

	public void Dispose()
	{
		HostLogin.Stop(Server);
	}
}
