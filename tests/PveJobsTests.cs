using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// PvE campaign attack and defence, challenges and test raids, each by the user's typed input
// from its UI entry, in-process on the engine stand-in (the host's scenes), against the server
// stand-in on loopback (its own address, 127.0.0.15, and save folder).
public class PveJobsTests : IClassFixture<PveJobsTests.Session>
{
    // One login for the class; each test starts from the player's dungeon.
    public class Session : HostSession
    {
        public Session() : base("127.0.0.15", 18015, 19015) { }
    }

    readonly Session m_session;
    readonly GameServer.Server m_server;

    public PveJobsTests(Session session)
    {
        m_session = session;
        m_server = session.Server;
        Assert.True(HostLogin.Home(0), "not in the dungeon: " + Host.Commands.Screen());
    }

    static bool Pump(Func<bool> done, double seconds)
    {
        return HostLogin.Pump(done, seconds);
    }

    // ---- each job by typed input ----

    readonly Host.Commands m_user = new Host.Commands();

    // The user's commands, with a few frames after each.
    void Type(string commands)
    {
        foreach (string command in commands.Split(';'))
        {
            m_user.Run(command.Trim(), 0);
            Pump(() => false, 0.1);
        }
    }

    // The raid window's campaign list, filled a row a frame.
    void OpenCampaign()
    {
        Type("click RaidButton; click CampaignButton");
        Assert.True(Pump(() => HostLogin.Shown("RaidListGrid/pve_defend_02") != null, 5), Host.Commands.Screen());
    }

    [Fact]
    public void TypedCampaignAttackFightsTheFirstRaidsDungeonAndALockedRaidDoesNotStart()
    {
        OpenCampaign();
        // A raid not yet reached shows its lock, not its start button.
        Type("click pve_defend_02/DefenseRaidRoot/StartRaidButton");
        Assert.Null(HostLogin.Shown("pve_defend_02/DefenseRaidRoot/StartRaidButton"));
        Assert.IsType<BuildModeState>(GameStateMachine.GameState);

        Type("click pve_attack_01/AttackRaidRoot/StartRaidButton");
        Assert.True(HostLogin.InRaidScene(), Host.Commands.Screen());
        Assert.True(GameManager.PvpPlayer.IsPVEAttackRaidPlayer);
        Assert.Equal("pve_attack_01", GameManager.PvpPlayer.dungeon_name);
        Assert.Equal(dkprotocol.CombatType.PVE_ATTACK, GameManager.CombatType);
    }

    [Fact]
    public void TypedCampaignDefenseSendsItsWavesAgainstTheOwnDungeon()
    {
        // The first defense raid, opened as a won first attack leaves it (a record of no plunder yet).
        m_session.Me.Player["completed_defense_raids"]["pve_defend_01"] = new JObject { ["gold_plundered"] = 0, ["stone_plundered"] = 0, ["victory"] = false, ["immortal_captured"] = false };
        GameManager.CurrentPlayer.completed_defense_raids["pve_defend_01"] = new PlayerData.CompletedPVERaidRecord();
        // Ten more goblins in the army (as summoning leaves them), to deploy by the entrance.
        m_session.Me.Player["army"]["army_list"][0]["count"] = (int)m_session.Me.Player["army"]["army_list"][0]["count"] + 10;
        GameManager.CurrentPlayer.army.army_list[0].count += 10;
        OpenCampaign();
        Type("click pve_defend_01/DefenseRaidRoot/StartRaidButton");

        Assert.True(HostLogin.InRaidScene(), Host.Commands.Screen());
        Assert.Equal("pve_defend_01", GameManager.DefenseRaid.raid_name);
        Assert.False(GameManager.DefenseRaid.IsScheduleRaid);
        Assert.Equal(GameManager.CurrentPlayer.dungeon_name, GameManager.PvpPlayer.dungeon_name);

        // The army's goblins deployed by the entrance meet the waves; the first deploy starts the fight, and the first
        // wave's three come in at the entrance at once.
        Assert.True(Pump(() => UnityEngine.Object.FindObjectsOfType<DeployButton>().Any(b => b.CreatureType == "goblin"), 5));
        for (int i = 0; i < 20 && HostLogin.Shown("TutorialWindowAnchor/ColliderBackground") != null; i++)
            Type("click TutorialWindowAnchor/ColliderBackground");
        IntVector2 entrance = GameManager.Layout.Buildings.Find(b => b.Type == "dungeon_entrance").Tile;
        string beside = BesideEntrance(entrance);
        Type("click DeployWindow/Grid/goblin; tap " + beside);
        Func<Creature[]> attackers = () => GameManager.CreatureManager.Creatures.Where(c => c.Team == Creature.TeamType.Offensive).ToArray();
        Assert.True(Pump(() => attackers().Length == 3, 2), attackers().Length + " attackers");
        Assert.All(attackers(), c => Assert.True(Math.Abs(c.Tile.x - entrance.x) + Math.Abs(c.Tile.y - entrance.y) <= 2));
        for (int i = 0; i < 9; i++)
            Type("tap " + beside);

        // Both waves beaten, the fight ends by itself: the scoreboard shows the win, and the server records it.
        Func<string, string> board = name => HostLogin.Shown("ScoreboardWindow/" + name)?.GetComponent<UILabel>().text;
        Assert.True(Pump(() => board("WavesLabel") == "Waves 2/2", 90), Host.Commands.Screen());
        Assert.Equal(StringTables.Ui["SCOREBOARD_HEADING_WIN"], board("VictoryDefeatLabel"));
        Assert.True(Pump(() => (bool)m_session.Me.Player["completed_defense_raids"]["pve_defend_01"]["victory"], 5));
    }

    // The screen point of a deploy tile nearest the dungeon's entrance.
    static string BesideEntrance(IntVector2 entrance)
    {
        var points = Enumerable.Range(1, Screen.height / 20 - 1).SelectMany(y => Enumerable.Range(1, Screen.width / 20 - 1).Select(x => new Vector2(x * 20, y * 20)));
        Vector2 best = points.Select(p => new { p, cube = InputController.GetDeployCubeFromScreenPos(p) }).Where(c => c.cube != null && c.cube.IsFlat && !c.cube.IsRaised)
            .OrderBy(c => Math.Abs(c.cube.Position.x - entrance.x) + Math.Abs(c.cube.Position.y - entrance.y)).First().p;
        return (int)best.x + " " + (int)best.y;
    }

    [Fact]
    public void TypedChallengeFromTheRaidWindowLoadsItsFixedDungeon()
    {
        Type("click RaidButton; click ChallengeRaidButton");
        Assert.True(Pump(() => HostLogin.Shown("ChallengeWindow/SelectButton") != null, 3), Host.Commands.Screen());
        Type("click ChallengeWindow/ItemGrid/0; click ChallengeWindow/SelectButton");

        Assert.True(HostLogin.InRaidScene(), Host.Commands.Screen());
        Assert.Equal("challenge_01", GameManager.ChallengeData.challenge_name);
        Assert.Equal(dkprotocol.CombatType.PVE_CHALLENGE, GameManager.CombatType);
    }

    [Fact]
    public void TypedTestYourDungeonFightsTheOwnLayoutForGoldAndTooLittleGoldIsRefused()
    {
        long gold = (long)m_session.Me.Player["gold"];
        uint had = GameManager.CurrentPlayer.gold;
        GameManager.CurrentPlayer.gold = GameManager.CoreData.test_your_dungeon_gold_cost - 1;
        Type("click RaidButton; click TestYourDungeonButton");
        Assert.IsType<BuildModeState>(GameStateMachine.GameState);
        // Refused with the offer to buy the missing gold.
        Assert.True(MonoSingleton<DialogWindow>.Instance.Window.activeInHierarchy);
        Assert.Equal(StringTables.Ui["DIALOG_PURCHASE_GOLD_TITLE"], MonoSingleton<DialogWindow>.Instance.Title.text);
        GameManager.CurrentPlayer.gold = had;
        Type("click DialogWindow/Window/RightButtonSlot/Button2");

        Type("click TestYourDungeonButton");
        Assert.True(HostLogin.InRaidScene(), Host.Commands.Screen());
        Assert.Same(GameManager.CurrentPlayer, GameManager.PvpPlayer);
        Assert.Equal(dkprotocol.CombatType.PVP_SELF, GameManager.CombatType);
        Assert.True(Pump(() => (long)m_session.Me.Player["gold"] == gold - GameManager.CoreData.test_your_dungeon_gold_cost, 5));
    }

    [Fact]
    public void TypedTestRaidOfAGuildMembersDungeonFromTheRoster()
    {
        // The keeper leads a guild that another keeper has joined (as their own requests would have left it).
        GameServer.Account member = m_server.Accounts.FindOrCreate("J10c-member", null, null, GameServer.Server.NowMs());
        member.Player["dungeon_name"] = "Member Keep";
        foreach (GameServer.Account a in new[] { m_session.Me, member })
            a.Player["guild_name"] = "Test Fiends";
        m_server.Accounts.Save(member);
        JArray members = new JArray(
            new JObject { ["account"] = m_session.Me.AccountId, ["rank"] = (int)dkprotocol.GuildPlayerRecord.GuildPlayerRank.LEADER },
            new JObject { ["account"] = member.AccountId, ["rank"] = (int)dkprotocol.GuildPlayerRecord.GuildPlayerRank.MEMBER });
        File.WriteAllText(Path.Combine(m_server.Settings.SaveDir, "guilds.json"), new JArray(new JObject { ["id"] = 100, ["name"] = "Test Fiends",
            ["icon"] = 0, ["recruiting"] = (int)dkprotocol.GuildRecord.GuildRecruitingStatus.OPEN, ["gold_donated"] = 0, ["members"] = members, ["chat"] = new JArray() }).ToString());
        if (GameManager.DungeonData.GetBuildingByType("guild_lair") == null)
            GameManager.DungeonData.AddBuilding(new DungeonData.Building { type = "guild_lair" });
        uint gold = GameManager.CurrentPlayer.gold;
        // The guild's status, as the game's poll asks for it, shows the guild button and the members.
        GuildController.SendGuildStatusQuery();
        Assert.True(Pump(() => GameManager.GuildData.members.Any(m => m.playerAccountId == member.AccountId) && HostLogin.Shown("GuildButton") != null, 10), Host.Commands.Screen());

        Type("click GuildButton");
        Type("click RosterButton");
        GameObject row = null;
        Assert.True(Pump(() => (row = UnityEngine.Object.FindObjectsOfType<GuildWindowRosterItem>().Select(r => r.gameObject)
            .FirstOrDefault(r => r.activeInHierarchy && r.GetComponentsInChildren<UILabel>().Any(l => l.text == "Member Keep"))) != null, 5), Host.Commands.Screen());
        Type("click " + HostLogin.PathOf(row) + "/ItemButton; click " + HostLogin.PathOf(row) + "/TestButton");

        Assert.True(HostLogin.InRaidScene(), Host.Commands.Screen());
        Assert.Equal("Member Keep", GameManager.PvpPlayer.dungeon_name);
        Assert.Equal(dkprotocol.CombatType.PVP_GUILD, GameManager.CombatType);
        Assert.Equal(gold, GameManager.CurrentPlayer.gold);   // a guild member's dungeon is tested for free
    }
}
