using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in is static and the client's login port is fixed: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The first job, in-process: the host's scenes and typed input on the engine stand-in, against
// the server stand-in on loopback, from the title screen to the HUD over the player's dungeon.
public class StartTests : IDisposable
{
	readonly string m_dir = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
	GameServer.Server m_server;

	public void Dispose()
	{
		EngineHost.Reset();
		if (m_server != null) m_server.Stop();
	}

	void StartServer(params string[] args)
	{
		m_server = HostLogin.Server("127.0.0.1", 18008, 19008, m_dir, args);
	}

	// The host's start: its scenes, then TitleScreen on a client whose files live in m_dir.
	Host.Commands LoadTitle()
	{
		HostLogin.Title(m_dir);
		return new Host.Commands();
	}

	[Fact]
	public void FirstJobReachesTheHudOverThePlayersDungeon()
	{
		StartServer();
		Host.Commands input = LoadTitle();
		Assert.True(RunUntil(() => LoadingScreen.GetState() == LoadingScreen.State.EULA), Host.Commands.Screen());
		input.Run("click EULAAcceptButton", 0);
		Assert.True(RunUntil(() => LoadingScreen.GetState() == LoadingScreen.State.ImpSlap), Host.Commands.Screen());
		Assert.Equal("BuildDungeon", Application.loadedLevelName);
		Assert.True(GameStateMachine.GameState is BuildModeState);
		Assert.True(GameManager.CoreData.HaveAllData());
		Assert.NotNull(GameManager.CurrentPlayer);
		input.Run("click BackgroundCollider", 0);
		input.Run("click BackgroundCollider", 0);
		Assert.True(RunUntil(() => LoadingScreen.GetState() == LoadingScreen.State.Null && BuildUIController.CurrentState == BuildUIController.State.Initial),
			Host.Commands.Screen());

		// The data set is kept for the next start, which sends its hash.
		Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "cache.jsf")));
	}

	[Fact]
	public void AClientVersionTheServerDoesNotTakeGetsTheUpdateDialog()
	{
		StartServer("--client-version", "9999.0.0");
		Host.Commands input = LoadTitle();
		Assert.True(RunUntil(() => LoadingScreen.GetState() == LoadingScreen.State.EULA), Host.Commands.Screen());
		input.Run("click EULAAcceptButton", 0);
		Assert.True(RunUntil(() => Host.Commands.Screen().Contains(LoadingScreen.PrepatchStrings["DIALOG_NEED_UPDATE_TITLE"])), Host.Commands.Screen());
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		// Its one button opens the store's page; the dialog stays, with no way on to the login.
		input.Run("click LoadingScreenDialogWindow/Window/Button1", 0);
		Assert.StartsWith("market://details?id=", Application.lastOpenedURL);
		Assert.False(HostLogin.Pump(() => !Host.Commands.Screen().Contains(LoadingScreen.PrepatchStrings["DIALOG_NEED_UPDATE_TITLE"]), 1));
	}

	// Frames on the real clock (the network runs on its own threads) until the condition holds or 60 s pass.
	static bool RunUntil(Func<bool> condition)
	{
		return HostLogin.Pump(condition, 60);
	}
}
