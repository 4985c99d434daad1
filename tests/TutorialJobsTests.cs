using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The first-time tutorial (flow.md §2, job 4) by the user's typed input on the host, against the server stand-in on
// loopback (127.0.0.14) started with --tutorial 1: a new account logs in at the tutorial's welcome step.
public class TutorialJobsTests : IClassFixture<TutorialJobsTests.Session>
{
    // The host's scenes and the server stand-in; the user accepts the EULA and slaps the imp, and the scout raid loads.
    public class Session : IDisposable
    {
        public GameServer.Server Server;
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "J12b-test-" + Guid.NewGuid().ToString("N"));
        readonly string[] m_env = { "UNITY_STREAMING_ASSETS_PATH", "UNITY_RESOURCES_PATH", "http_proxy" };
        readonly string[] m_saved = new string[3];

        public Session()
        {
            for (int i = 0; i < m_env.Length; i++) m_saved[i] = Environment.GetEnvironmentVariable(m_env[i]);
            Application.persistentDataPath = Path.Combine(m_dir, "client");
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", Path.Combine(RepoRoot(), "Zalvazo", "StreamingAssets"));
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", Path.Combine(RepoRoot(), "Zalvazo", "Resources"));
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.14:18014");
            string[] args = { "--host", "127.0.0.14", "--http-port", "18014", "--game-port", "19314", "--log", "0", "--tutorial", "1",
                "--save-dir", Path.Combine(m_dir, "server"), "--data-dir", Path.Combine(RepoRoot(), "stubs", "GameServer", "data") };
            Server = new GameServer.Server(GameServer.Settings.FromArgs(args));
            Server.Start();
            EngineHost.Reset();
            EngineHost.LogToConsole = false;
            Host.Scenes.RegisterAll();
            EngineHost.LoadSceneNow("TitleScreen");
            Assert.True(Pump(() => LoadingScreen.GetState() == LoadingScreen.State.EULA, 20), Host.Commands.Screen());
            User("click EULAAcceptButton");
            Assert.True(Pump(() => LoadingScreen.GetState() == LoadingScreen.State.ImpSlap, 30), Host.Commands.Screen());
            for (int i = 0; i < 10 && LoadingScreen.GetState() == LoadingScreen.State.ImpSlap; i++)
                User("drag 300 400 1000 420");
        }

        // The account's record as the server keeps it.
        public JObject Record()
        {
            lock (Server.Accounts.Lock)
                return (JObject)Server.Accounts.All().Single(a => (string)a.Player["dungeon_name"] != "Rival").Record.DeepClone();
        }

        public void Dispose()
        {
            GameStateMachine.GameState = null;
            EngineHost.Reset();
            Server.Stop();
            for (int i = 0; i < m_env.Length; i++) Environment.SetEnvironmentVariable(m_env[i], m_saved[i]);
        }
    }

    readonly Session m_session;

    public TutorialJobsTests(Session session) { m_session = session; }

    [Fact]
    public void Job4_TypedTutorialRunsTheScoutRaidAndTheGuidedStepsSavedOnTheServer()
    {
        // The scout raid opens on the welcome step, which hands on to the raid's introduction.
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_FAKE_RAID_INTRO, 40), Host.Commands.Screen());
        Assert.True(GameStateMachine.GameState is PvpRaidState && TutorialController.Instance.ScoutingTutorialDungeon);
        Pump(() => false, 2);
        User("click ColliderBackground");
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_SQUISH, 5), Host.Commands.Screen());
        // The raid's last step saves the first dungeon step on the server, for after the raid.
        Assert.True(Pump(() => (int)m_session.Record()["player"]["saved_tutorial_sequence"] == (int)TutorialSequenceID.TUTORIAL_CLAIM_HEART, 5));
        // No defender stands in the scouting dungeon (its rooms spawn none while scouting) and the raid's one spell is not
        // in the data set, so the combat ends here as the step ends it once none is left standing.
        Assert.DoesNotContain(GameManager.CreatureManager.Creatures, c => c.Team == Creature.TeamType.Defensive && !c.Dead);
        GameManager.CombatManager.EndCombat();
        Assert.True(Pump(() => GameObject.Find("ReturnButton") != null, 20), Host.Commands.Screen());
        User("click ReturnButton");

        // Back in the dungeon the guided steps go on from the saved step, each saved on the server; the user names the
        // dungeon and the farewell ends the tutorial.
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_CLAIM_HEART, 40), Host.Commands.Screen());
        Assert.True(GameStateMachine.GameState is BuildModeState);
        // The scout raid is not the tutorial's attack raid: its end sends no completed raid.
        Assert.False((bool)m_session.Record()["player"]["completed_tutorial_attack_raid"]);
        Pump(() => false, 2);
        User("click ColliderBackground");
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_TAP_RAID_TO_ATTACK, 5), Host.Commands.Screen());
        User("click RaidButton");
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_TAP_MISSION_TO_ATTACK, 5), Host.Commands.Screen());
        User("click PvpButton");
        // The tutorial's attack raid: its first step told, the user leaves the raid; its end reports the tutorial raid.
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_RAID_TWO, 40), Host.Commands.Screen());
        Assert.False(TutorialController.Instance.ScoutingTutorialDungeon);
        Pump(() => false, 2);
        User("click ColliderBackground");
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_NONE, 5), Host.Commands.Screen());
        User("click QuitButton", "click DialogWindow/LeftButtonSlot/Button1");
        Assert.True(Pump(() => (bool)m_session.Record()["player"]["completed_tutorial_attack_raid"], 20), Host.Commands.Screen());
        Assert.True(Pump(() => GameObject.Find("ReturnButton") != null, 20), Host.Commands.Screen());
        User("click ReturnButton");
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_NAME_DUNGEON_EXPLANATION, 40), Host.Commands.Screen());
        Pump(() => false, 2);
        User("click ColliderBackground");
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_NAME_DUNGEON, 5), Host.Commands.Screen());
        Assert.Equal((int)TutorialSequenceID.TUTORIAL_NAME_DUNGEON, (int)m_session.Record()["player"]["saved_tutorial_sequence"]);
        User("click NameInput", "type Gloomhold", "click SubmitButton");
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_FAREWELL, 10), Host.Commands.Screen());
        Pump(() => false, 2);
        User("click ColliderBackground");
        Assert.True(Pump(() => (int)m_session.Record()["player"]["saved_tutorial_sequence"] == (int)TutorialSequenceID.TUTORIAL_COMPLETE, 5));
        Assert.Equal("Gloomhold", (string)m_session.Record()["player"]["dungeon_name"]);
        Assert.False(TutorialController.Instance.InMainTutorial);
    }

    static TutorialSequenceID Step()
    {
        TutorialController tc = TutorialController.Instance;
        return tc == null ? TutorialSequenceID.TUTORIAL_NONE
            : (TutorialSequenceID)typeof(TutorialController).GetField("m_currentTutorialSequence",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tc);
    }

    static string RepoRoot([System.Runtime.CompilerServices.CallerFilePath] string file = "")
    {
        return Path.GetDirectoryName(Path.GetDirectoryName(file));
    }

    // Frames on the real clock until the condition holds or the time is up.
    static bool Pump(Func<bool> done, double seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            try { EngineHost.Frame(); } catch (Exception) { }
            if (done()) return true;
            System.Threading.Thread.Sleep(15);
        }
        return done();
    }

    // The user's typed commands on the host, a few frames apart.
    static readonly Host.Commands s_user = new Host.Commands();
    static void User(params string[] commands)
    {
        foreach (string command in commands)
        {
            s_user.Run(command, 0);
            Pump(() => false, 0.3);
        }
    }
}
