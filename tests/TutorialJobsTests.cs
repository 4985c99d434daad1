using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The first-time tutorial by the user's typed input on the host, against the server stand-in on
// loopback (127.0.0.14) started with --tutorial 1: a new account logs in at the tutorial's welcome step.
public class TutorialJobsTests : IClassFixture<TutorialJobsTests.Session>
{
    // The host's scenes and the server stand-in; the user accepts the EULA and slaps the imp, and the scout raid loads.
    public class Session : IDisposable
    {
        public GameServer.Server Server;
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "J12b-test-" + Guid.NewGuid().ToString("N"));

        public Session()
        {
            Server = HostLogin.Server("127.0.0.14", 18014, 19314, m_dir, "--tutorial", "1");
            HostLogin.Title(m_dir);
            // Left unslapped a moment, the loading screen's imp gets the tutorial's hint hand swiping across it.
            HostLogin.Pump(() => LoadingScreen.GetState() == LoadingScreen.State.EULA, 60);
            s_user.Run("click EULAAcceptButton", 0);
            Assert.True(HostLogin.Pump(() => GameObject.Find("TutorialHand(Clone)") != null
                && GameObject.Find("TutorialHand(Clone)").GetComponentInChildren<Animation>()["swipe_01_16FPS"].enabled, 60), Host.Commands.Screen());
            Assert.True(HostLogin.Login(s_user, () => Application.loadedLevelName == "RaidDungeon"), Host.Commands.Screen());
        }

        // The account's record as the server keeps it.
        public JObject Record()
        {
            lock (Server.Accounts.Lock)
                return (JObject)Server.Accounts.All().Single(a => (string)a.Player["dungeon_name"] != "Rival").Record.DeepClone();
        }

        public void Dispose()
        {
            HostLogin.Stop(Server);
        }
    }

    readonly Session m_session;

    public TutorialJobsTests(Session session) { m_session = session; }

    [Fact]
    public void TypedTutorialRunsTheScoutRaidAndTheGuidedStepsSavedOnTheServer()
    {
        // The scout raid opens on the welcome step, which hands on to the raid's introduction.
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_FAKE_RAID_INTRO, 40), Host.Commands.Screen());
        Assert.True(GameStateMachine.GameState is PvpRaidState && TutorialController.Instance.ScoutingTutorialDungeon);
        Assert.False(TutorialController.Instance.nameDungeonWindow.gameObject.activeSelf);   // naming waits for the dungeon
        Pump(() => false, 2);
        User("click ColliderBackground");
        // The tutorial releases its chicken, the scouting dungeon's one defender, and points at the raid's one spell.
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_TAP_SPELL, 5), Host.Commands.Screen());
        Creature chicken = GameManager.CreatureManager.Creatures.Single(c => c.Team == Creature.TeamType.Defensive && !c.Dead);
        User("click SpellButtonContainer/ftue_cluck_off");
        Assert.Equal("ftue_cluck_off", GameManager.Spellbook.ActiveSpell.Type);
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_SQUISH, 5), Host.Commands.Screen());
        // The raid's last step saves the first dungeon step on the server, for after the raid.
        Assert.True(Pump(() => (int)m_session.Record()["player"]["saved_tutorial_sequence"] == (int)TutorialSequenceID.TUTORIAL_CLAIM_HEART, 5));
        // A tap beside the chicken, on the empty floor, hits nothing and spends none of the spell's taps.
        Vector3 beside = Camera.main.WorldToScreenPoint(new Vector3(chicken.Tile.x - 2.5f, 0f, chicken.Tile.y + 0.5f));
        User("tap " + (int)beside.x + " " + (int)beside.y);
        Assert.Equal(chicken.MaxHitPoints, chicken.HitPoints);
        // (The spell's panel stays hidden in the main tutorial; its counter is kept all the same.)
        Assert.Equal("10", ActiveSpellUI.Instance.UseCounterLabel.text);
        // Each tap on the chicken deals the spell's damage (half its health) and spends one of its taps; the second
        // squishes it, and with no defender left standing the step ends the combat.
        Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(chicken.Tile.x + 0.5f, 0f, chicken.Tile.y + 0.5f));
        User("tap " + (int)at.x + " " + (int)at.y);
        Assert.True(Pump(() => chicken.HitPoints == chicken.MaxHitPoints / 2, 5), Host.Commands.Screen());
        User("tap " + (int)at.x + " " + (int)at.y);
        Assert.True(Pump(() => chicken.Dead, 5), Host.Commands.Screen());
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
        // The dig step: the user taps the rock it points at and an imp digs it out (saved on the server), which ends it.
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_DIG_ONE, 5), Host.Commands.Screen());
        // Other rock is left alone while the step points at its tile.
        Vector3 other = Camera.main.WorldToScreenPoint(new Vector3(8.5f, 1f, 5.5f));
        User("tap " + (int)other.x + " " + (int)other.y);
        Assert.False(GameManager.JobManager.HasJobAtPosition<DigJob>(new IntVector2(8, 5)));
        Vector3 rock = Camera.main.WorldToScreenPoint(new Vector3(7.5f, 1f, 5.5f));
        User("tap " + (int)rock.x + " " + (int)rock.y);
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_SPIKE_TRAP_OPEN_SHOP, 30), Host.Commands.Screen());
        Assert.Equal(1, (int)m_session.Record()["player"]["dungeons"][0]["rocks"][7][5]);
        // The build steps: the shop button, its defence page, the spike trap; the place step's cursor then holds the trap.
        User("click HUD/ShopButton");
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_SPIKE_TRAP_OPEN_TRAPS, 5), Host.Commands.Screen());
        User("click 001_Defense/Button");
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_SPIKE_TRAP_TAP_SPIKE_TRAP, 5), Host.Commands.Screen());
        User("click 000_trap_spike/Button");
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_SPIKE_TRAP_PLACE, 5), Host.Commands.Screen());
        BuildCursor cursor = GameManager.BuildManager.BuildCursor;
        Assert.True(cursor.Active && cursor.BuildingData.building_name == "trap_spike");
        // Off the step's tile (12,12) the cursor's spot is not valid and no confirm button shows; dragged onto it and
        // confirmed, the trap is built, which ends the step (the trap on the server's record, the next step saved there).
        Drag(cursor.Position, new IntVector2(11, 12));
        Assert.False(cursor.IsPositionValid);
        Assert.Null(GameObject.Find("ConfirmButton"));
        Drag(cursor.Position, new IntVector2(12, 12));
        Assert.True(cursor.IsPositionValid);
        User("click ConfirmButton");
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_TAP_RAID_TO_ATTACK, 5), Host.Commands.Screen());
        Assert.True(Pump(() => ((JArray)m_session.Record()["player"]["dungeons"][0]["buildings"]).Any(b => (string)b["type"] == "trap_spike"
            && (int)b["position"]["x"] == 12 && (int)b["position"]["y"] == 12), 5));
        Assert.True(Pump(() => (int)m_session.Record()["player"]["saved_tutorial_sequence"] == (int)TutorialSequenceID.TUTORIAL_TAP_RAID_TO_ATTACK, 5));
        User("click RaidButton");
        // The raid list's exclusive raid is the tutorial's defend raid until it is won: its button shows that raid's loot.
        Assert.Equal(300u, GameManager.CoreData.GetDefenseRaidSummary("ftue_defense_01").total_gold_reward);
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_TAP_MISSION_TO_ATTACK, 5), Host.Commands.Screen());
        User("click PvpButton");
        // The tutorial's attack raid: its first step told, the user leaves the raid; its end reports the tutorial raid.
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_RAID_TWO, 40), Host.Commands.Screen());
        Assert.False(TutorialController.Instance.ScoutingTutorialDungeon);
        Pump(() => false, 2);
        User("click ColliderBackground");
        Assert.True(Pump(() => Step() == TutorialSequenceID.TUTORIAL_NONE, 5), Host.Commands.Screen());
        User("click QuitButton", "click DialogWindow/Window/LeftButtonSlot/Button1");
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

    static bool Pump(Func<bool> done, double seconds)
    {
        return HostLogin.Pump(done, seconds);
    }

    // A typed drag on the dungeon's floor from one tile to another.
    static void Drag(IntVector2 from, IntVector2 to)
    {
        Vector3 a = Camera.main.WorldToScreenPoint(new Vector3(from.x + 0.5f, 0f, from.y + 0.5f));
        Vector3 b = Camera.main.WorldToScreenPoint(new Vector3(to.x + 0.5f, 0f, to.y + 0.5f));
        User("drag " + (int)a.x + " " + (int)a.y + " " + (int)b.x + " " + (int)b.y);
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
