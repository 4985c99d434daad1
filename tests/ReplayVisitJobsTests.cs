using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Replays, revenge and visits by typed input on the host's scenes, in-process on the engine
// stand-in, against the server stand-in on loopback (its own address, 127.0.0.13, and save folder).
public class ReplayVisitJobsTests : IClassFixture<ReplayVisitJobsTests.Session>
{
    // Two players on one server: the player starts the game and raids the other account the server holds
    // (a creature deployed, the raid left, the results back; the server keeps the replay from that
    // CombatEnd). Then the device signs in as the raided player: the connection drops on the scoreboard
    // and the game logs back in, as the victim, to the victim's dungeon, where the attack is told.
    public class Session : IDisposable
    {
        public GameServer.Server Server;
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "J10b-" + Guid.NewGuid().ToString("N"));
        public GameServer.Account Victim, Raider;
        public bool ToldOfTheAttack;

        public Session()
        {
            Server = HostLogin.Server("127.0.0.13", 18013, 19013, Dir);
            HostLogin.Title(Dir);
            Host.Commands user = new Host.Commands();
            Assert.True(HostLogin.Login(user), "not logged in: " + Host.Commands.Screen());
            Raider = Server.Accounts.All().Single();
            Victim = Server.Accounts.FindOrCreate("J10b-victim", null, null, GameServer.Server.NowMs());
            Victim.Player["dungeon_name"] = "Victim Keep";
            Victim.Player["gold"] = 5000;
            Server.Accounts.Save(Victim);

            RaidSelectUtils.StartRaid(new SelectedRaid(string.Empty, null, SelectedRaid.RaidMode.PVP_RAID));
            Assert.True(InRaid<PvpRaidState>(), Host.Commands.Screen());
            Deploy(user);
            user.Run("click QuitButton", 0);
            user.Run("click LeftButtonSlot/Button1", 0);
            Assert.True(Pump(() => ((JArray)Victim.Player["combat_summaries"]).Count == 1, 20), Host.Commands.Screen());

            PlayerPrefs.SetString("cached_device_id", "J10b-victim");
            PlayerPrefs.SetString("SdkStandIn.DeviceId", "J10b-victim");
            PlayerPrefs.Save();
            Server.Stop();
            Server.Start();
            Assert.True(Pump(() => InDungeon() && GameManager.CurrentPlayer.dungeon_name == "Victim Keep", 60), Host.Commands.Screen());
            ToldOfTheAttack = Pump(() => ReplayDialogWindow.IsWindowOpen, 10);
        }

        public void Dispose()
        {
            HostLogin.Stop(Server);
        }
    }

    readonly Session m_session;
    readonly Host.Commands m_user = new Host.Commands();

    public ReplayVisitJobsTests(Session session)
    {
        m_session = session;
        Assert.True(HostLogin.Home(40), "not in the dungeon: " + Host.Commands.Screen());
    }

    static bool InDungeon()
    {
        return Pump(HostLogin.InDungeon, 40);
    }

    static bool InRaid<T>()
    {
        return Pump(() => GameStateMachine.GameState is T && Application.loadedLevelName == "RaidDungeon"
            && LoadingScreen.GetState() == LoadingScreen.State.Null && GameManager.CombatManager != null, 30);
    }

    static bool Pump(Func<bool> done, double seconds)
    {
        return HostLogin.Pump(done, seconds);
    }

    // One creature of the army deployed by the user: its deploy button, then a tap on a tile of the raided
    // dungeon that takes it (a claimed floor on screen).
    static void Deploy(Host.Commands user)
    {
        user.Run("click DeployWindow/Grid/goblin", 0);
        Vector2 at = Vector2.zero;
        for (int y = 40; y < Screen.height && at == Vector2.zero; y += 40)
            for (int x = 40; x < Screen.width && at == Vector2.zero; x += 40)
            {
                DungeonCube cube = InputController.GetDeployCubeFromScreenPos(new Vector2(x, y));
                if (cube != null && cube.IsFlat && !cube.IsRaised)
                    at = new Vector2(x, y);
            }
        user.Run("tap " + at.x + " " + at.y, 0);
        Assert.True(Pump(() => GameManager.CombatManager.Started, 5), Host.Commands.Screen());
    }

    // The dialog of the attacks not yet seen (on the dungeon's load, as after the login) and its battle replays
    // button: the replay window on its defends tab.
    void OpenDefenseLog()
    {
        if (!ReplayDialogWindow.IsWindowOpen)
        {
            PlayerPrefs.DeleteKey("last_seen_combat_summary_string");
            ReplayDialogWindow.TryShow();
            Assert.True(Pump(() => ReplayDialogWindow.IsWindowOpen, 10), Host.Commands.Screen());
        }
        Click("BattleReplaysButton");
        Assert.True(Pump(() => MenuUIController.IsReplayWindowShowing(), 5), Host.Commands.Screen());
    }

    // With tournaments switched off, revenge first says so; its button goes on.
    void TournamentNotice()
    {
        if (DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILD_TOURNAMENTS))
            return;
        Assert.True(Pump(() => Host.Commands.Screen().Contains("DIALOG_TOURNAMENTS_UNAVAILABLE_TITLE"), 5), Host.Commands.Screen());
        Click("LeftButtonSlot/Button1");
    }

    // An object of the replay window by its path.
    static Transform Replays(string path)
    {
        return MenuUIController.Instance.ReplayWindow.transform.Find(path);
    }

    void Click(string path)
    {
        m_user.Run("click " + path, 0);
    }

    bool Tap(string path)
    {
        Click(path);
        return false;
    }

    [Fact]
    public void TheVictimWatchesTheRaidOnTheirDungeonFastForwarded()
    {
        Assert.True(m_session.ToldOfTheAttack);
        OpenDefenseLog();
        Assert.Equal((string)m_session.Raider.Player["dungeon_name"], Replays("ReplayPanel/DragPanel/Grid/0/NameLabel").GetComponent<UILabel>().text);

        Click("ReplayWindow/ReplayPanel/DragPanel/Grid/0/ReplayButton");
        Assert.True(InRaid<PvpReplayState>(), Host.Commands.Screen());
        Assert.Equal("Victim Keep", GameManager.PvpPlayer.dungeon_name);   // the dungeon as it was raided
        float before = Time.timeScale;
        Click("FastForward/FFButton");
        Assert.True(Pump(() => Time.timeScale == 4f, 2), before + " " + Time.timeScale + " " + Host.Commands.Screen());
        // The recorded creature comes back on its own; the replay ends when its record runs out, with the
        // fight's own summary on the scoreboard, and the user goes home.
        Assert.True(Pump(() => GameManager.CombatManager.GetCombatSummary() != null, 60), Host.Commands.Screen());
        Assert.Equal((string)m_session.Raider.Player["dungeon_name"], GameManager.CombatManager.GetCombatSummary().player_name);
        Assert.True(GameManager.CombatManager.Started);
        Click("ReturnButton");
        Assert.True(InDungeon(), Host.Commands.Screen());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RevengeRaidsTheRaiderAndThatRaidReplaysFromTheAttacksTab()
    {
        OpenDefenseLog();
        Click("ReplayWindow/ReplayPanel/DragPanel/Grid/0/RevengeButton");
        TournamentNotice();
        Assert.True(InRaid<PvpRaidState>(), Host.Commands.Screen());
        Assert.Equal((string)m_session.Raider.Player["dungeon_name"], GameManager.PvpPlayer.dungeon_name);
        Assert.True(GameManager.CurrentPlayer.m_playerIsSeekingRevenge);
        int raids = ((JArray)m_session.Raider.Player["combat_summaries"] ?? new JArray()).Count;
        Deploy(m_user);
        Click("QuitButton");
        Click("LeftButtonSlot/Button1");
        Assert.True(Pump(() => ((JArray)m_session.Raider.Player["combat_summaries"])?.Count == raids + 1, 20), Host.Commands.Screen());
        GameStateMachine.GameState = new SyncState(SyncState.SyncType.Build_Mode);
        Assert.True(InDungeon(), Host.Commands.Screen());

        // The revenge is taken: the raider's raid offers none now. The victim's own raid is listed under
        // attacks, without revenge, and replays.
        OpenDefenseLog();
        Assert.False(Replays("ReplayPanel/DragPanel/Grid/0/RevengeButton").gameObject.activeSelf);
        Click("ReplayWindow/REPLAY_ATTACKS");
        Assert.Equal((string)m_session.Raider.Player["dungeon_name"], Replays("ReplayPanel/DragPanel/Grid/0/NameLabel").GetComponent<UILabel>().text);
        Assert.False(Replays("ReplayPanel/DragPanel/Grid/0/RevengeButton").gameObject.activeSelf);
        Click("ReplayWindow/ReplayPanel/DragPanel/Grid/0/ReplayButton");
        Assert.True(InRaid<PvpReplayState>(), Host.Commands.Screen());
        Assert.Equal((string)m_session.Raider.Player["dungeon_name"], GameManager.PvpPlayer.dungeon_name);
    }

    [Fact]
    public void RevengeOnAShieldedRaiderIsRefusedWithTheCaveInNotice()
    {
        lock (m_session.Server.Accounts.Lock)
        {
            m_session.Raider.Player["active_boosts"] = new JArray(new JObject { ["type"] = 1, ["expires"] = GameServer.Server.NowMs() + 3600000 });
            foreach (JObject raid in m_session.Victim.Player["combat_summaries"])
                raid["allow_revenge"] = true;
        }
        try
        {
            GameStateMachine.GameState = new SyncState(SyncState.SyncType.Build_Mode);
            Assert.True(InDungeon(), Host.Commands.Screen());
            OpenDefenseLog();
            Click("ReplayWindow/ReplayPanel/DragPanel/Grid/0/RevengeButton");
            TournamentNotice();
            Assert.True(Pump(() => DialogWindow.IsShowing() && Host.Commands.Screen().Contains("DIALOG_CANT_RAID_EXCLUSIVE_CAVE_IN_TITLE"), 10), Host.Commands.Screen());
            Assert.False(GameStateMachine.GameState is PvpRaidState);
            Assert.True(InDungeon(), Host.Commands.Screen());
        }
        finally
        {
            lock (m_session.Server.Accounts.Lock)
                m_session.Raider.Player["active_boosts"] = new JArray();
        }
    }

    [Fact]
    public void AReplayTheServerNoLongerHoldsLeavesThePlayerInTheDungeon()
    {
        string replay = Path.Combine(m_session.Dir, "saves", "replays", (string)m_session.Victim.Player["combat_summaries"][0]["replay_name"] + ".bin");
        File.Move(replay, replay + ".gone");
        try
        {
            OpenDefenseLog();
            Click("ReplayWindow/ReplayPanel/DragPanel/Grid/0/ReplayButton");
            Assert.True(Pump(() => BuildUIController.CurrentState == BuildUIController.State.PendingMatch, 5));
            Assert.True(Pump(() => BuildUIController.CurrentState == BuildUIController.State.Initial, 10), Host.Commands.Screen());
            Assert.True(GameStateMachine.GameState is BuildModeState);
        }
        finally
        {
            File.Move(replay + ".gone", replay);
        }
    }

    [Fact]
    public void AVisitFromTheLeaderboardShowsTheOtherDungeonAndTheButtonHomeReturns()
    {
        if (ReplayDialogWindow.IsWindowOpen)
            Click("ReplayDialogWindow/Window/CloseButton");
        Click("LeaderboardButton");
        Click("LeaderboardsTab");
        Click("PlayersTab");
        Func<LeaderboardListItem> row = () => UnityEngine.Object.FindObjectsOfType<LeaderboardListItem>().FirstOrDefault(r => r.PlayerId == m_session.Raider.AccountId);
        Assert.True(Pump(() => row() != null, 10), Host.Commands.Screen());
        // A tap on the row shows its visit button (the board may refill meanwhile: tap again).
        string path = HostLogin.PathOf(row().gameObject);
        Assert.True(Pump(() => row().ActionButton.activeSelf || Tap(path), 10), Host.Commands.Screen());
        var thrown = HostLogin.Thrown();
        Click(path + "/VisitButton");
        Assert.True(Pump(() => GameStateMachine.GameState is VisitDungeonState && Application.loadedLevelName == "DungeonView"
            && GameObject.Find("HomeButton") != null && LoadingScreen.GetState() == LoadingScreen.State.Null, 30), Host.Commands.Screen());
        Assert.Equal((string)m_session.Raider.Player["dungeon_name"], GameManager.CurrentPlayer.dungeon_name);
        Assert.Equal((string)m_session.Raider.Player["dungeon_name"], UnityEngine.Object.FindObjectOfType<DungeonName>().nameLabel.text);

        Click("HomeButton");
        Click("LeftButtonSlot/Button1");
        Assert.True(InDungeon(), Host.Commands.Screen());
        Assert.Equal("Victim Keep", GameManager.CurrentPlayer.dungeon_name);
        // The visit's scene has its creatures' manager and its tutorial windows; the building icons start hidden.
        Assert.Empty(thrown);
    }
}
