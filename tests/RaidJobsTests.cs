using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 28-46 (raids, combat, replays and visits): each through the game's own UI handler or
// controller, in-process on the engine stand-in (the host's scenes), against the server stand-in
// on loopback (its own address, 127.0.0.10, and save folder).
public class RaidJobsTests : IClassFixture<RaidJobsTests.Session>
{
    // One login for the class (the host's start against the server until the HUD shows); each test
    // starts from the player's dungeon.
    public class Session : IDisposable
    {
        public GameServer.Server Server;
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "J10-" + Guid.NewGuid().ToString("N"));

        public Session()
        {
            Server = new GameServer.Server(GameServer.Settings.FromArgs(new[] { "--host", "127.0.0.10", "--http-port", "18010",
                "--game-port", "19010", "--save-dir", Path.Combine(Dir, "saves"), "--log", "0",
                "--data-dir", Path.Combine(RepoRoot(), "stubs", "GameServer", "data") }));
            Server.Start();
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.10:18010");
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", Path.Combine(RepoRoot(), "Zalvazo", "StreamingAssets"));
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", Path.Combine(RepoRoot(), "Zalvazo", "Resources"));
            GameStateMachine.GameState = null;
            EngineHost.Reset();
            Application.persistentDataPath = Path.Combine(Dir, "client");
            Host.Scenes.RegisterAll();
            EngineHost.LoadSceneNow("TitleScreen");
            Host.Commands user = new Host.Commands();
            Assert.True(Pump(() => LoadingScreen.GetState() == LoadingScreen.State.EULA, 30), Host.Commands.Screen());
            user.Run("click EULAAcceptButton", 0);
            Assert.True(Pump(() => LoadingScreen.GetState() == LoadingScreen.State.ImpSlap, 30), Host.Commands.Screen());
            for (int i = 0; i < 10 && LoadingScreen.GetState() == LoadingScreen.State.ImpSlap; i++)
            {
                user.Run("drag 300 400 1000 420", 0);
                Pump(() => false, 0.3);
            }
            Assert.True(InDungeon(), "not logged in: " + Host.Commands.Screen());
        }

        static string RepoRoot([System.Runtime.CompilerServices.CallerFilePath] string file = "")
        {
            return Path.GetDirectoryName(Path.GetDirectoryName(file));
        }

        public void Dispose()
        {
            GameStateMachine.GameState = null;
            EngineHost.Reset();
            Server.Stop();
        }
    }

    readonly Session m_session;
    readonly GameServer.Server m_server;
    readonly string m_dir;

    public RaidJobsTests(Session session)
    {
        m_session = session;
        m_server = session.Server;
        m_dir = session.Dir;
        // The user's input keeps the connection from the idle drop, as the host's does.
        NetworkController.Instance.SetActive();
        if (!InDungeon())
        {
            // Back from the last test's raid, the way the game returns after one.
            GameStateMachine.GameState = new SyncState(SyncState.SyncType.Build_Mode);
            Assert.True(InDungeon(), "not in the dungeon: " + Host.Commands.Screen());
        }
    }

    static bool InDungeon()
    {
        return Pump(() => GameStateMachine.GameState is BuildModeState && Application.loadedLevelName == "BuildDungeon"
            && LoadingScreen.GetState() == LoadingScreen.State.Null, 40);
    }

    // Frames on the real clock until the condition holds or the time is up.
    static bool Pump(Func<bool> done, double seconds)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            try { EngineHost.Frame(); } catch (Exception) { }
            if (done()) return true;
            System.Threading.Thread.Sleep(10);
        }
        return done();
    }

    // Another account the server holds, with this dungeon name and gold.
    GameServer.Account Rival(string name, long gold)
    {
        GameServer.Account rival = m_server.Accounts.FindOrCreate("rival-" + name, null, null, GameServer.Server.NowMs());
        rival.Player["dungeon_name"] = name;
        rival.Player["gold"] = gold;
        // The closest match: the others are moved away from the player's rating.
        foreach (GameServer.Account a in m_server.Accounts.All())
            a.Player["power_rating"] = a == rival ? (long)Me.Player["elo_rating"] : 0;
        m_server.Accounts.Save(rival);
        return rival;
    }

    bool InRaidScene()
    {
        return Pump(() => GameStateMachine.GameState is PvpRaidState && Application.loadedLevelName == "RaidDungeon"
            && LoadingScreen.GetState() == LoadingScreen.State.Null, 30);
    }

    [Fact]
    public void Job28_FindMatchLoadsAnotherAccountsDungeonIntoTheRaidScene()
    {
        Rival("Rival Keep", 10000);
        RaidSelectUtils.StartRaid(new SelectedRaid(string.Empty, null, SelectedRaid.RaidMode.PVP_RAID));

        Assert.True(InRaidScene(), Host.Commands.Screen());
        Assert.Equal("Rival Keep", GameManager.PvpPlayer.dungeon_name);
        Assert.Equal(2000u, GameManager.PvpPlayer.gold);   // the raidable share the server offered
    }

    // The player logged in before any rival was made: the first account.
    GameServer.Account Me { get { return m_server.Accounts.All().OrderBy(a => a.AccountId).First(); } }

    [Fact]
    public void Job29_NextSkipsToAnotherOpponent()
    {
        Rival("Rival Keep", 10000);
        Rival("Second Keep", 500);
        RaidSelectUtils.StartRaid(new SelectedRaid(string.Empty, null, SelectedRaid.RaidMode.PVP_RAID));
        Assert.True(InRaidScene(), Host.Commands.Screen());
        string first = GameManager.PvpPlayer.dungeon_name;

        RaidUIController.NextRaidClicked();
        Assert.True(Pump(() => GameManager.PvpPlayer.dungeon_name != first, 10));
        Assert.True(InRaidScene(), Host.Commands.Screen());
    }

    [Fact]
    public void Job38_PveAttackFightsTheCampaignDungeon()
    {
        RaidSelectUtils.StartRaid(new SelectedRaid("pve_attack_01", RaidType.RAID_ATTACK, SelectedRaid.RaidMode.PVE_RAID));

        Assert.True(InRaidScene(), Host.Commands.Screen());
        Assert.True(GameManager.PvpPlayer.IsPVEAttackRaidPlayer);
        Assert.Equal("pve_attack_01", GameManager.PvpPlayer.dungeon_name);
    }

    [Fact]
    public void Job39_DefenseRaidSendsItsWavesAgainstTheOwnDungeon()
    {
        BuildUIController.FindDefenseRaidClicked("pve_defend_01");

        Assert.True(InRaidScene(), Host.Commands.Screen());
        Assert.Equal("pve_defend_01", GameManager.DefenseRaid.raid_name);
        Assert.False(GameManager.DefenseRaid.IsScheduleRaid);
        Assert.Equal(GameManager.CurrentPlayer.dungeon_name, GameManager.PvpPlayer.dungeon_name);
    }

    [Fact]
    public void Job41_ChallengeLoadsItsFixedDungeon()
    {
        DkUtil.RequestChallenge("challenge_01");

        Assert.True(InRaidScene(), Host.Commands.Screen());
        Assert.Equal("challenge_01", GameManager.ChallengeData.challenge_name);
        Assert.Equal(dkprotocol.CombatType.PVE_CHALLENGE, GameManager.CombatType);
    }

    [Fact]
    public void Job42_TestYourDungeonFightsTheOwnLayoutForGold()
    {
        long gold = (long)Me.Player["gold"];
        RaidSelectUtils.StartRaid(new SelectedRaid(string.Empty, null, SelectedRaid.RaidMode.TEST_SELF));

        Assert.True(InRaidScene(), Host.Commands.Screen());
        Assert.Same(GameManager.CurrentPlayer, GameManager.PvpPlayer);
        Assert.True(Pump(() => (long)Me.Player["gold"] == gold - (long)GameManager.CoreData.test_your_dungeon_gold_cost, 5));
    }

}
