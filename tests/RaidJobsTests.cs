using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Raids, combat, replays and visits: each through the game's own UI handler or
// controller, in-process on the engine stand-in (the host's scenes), against the server stand-in
// on loopback (its own address, 127.0.0.10, and save folder).
public class RaidJobsTests : IClassFixture<RaidJobsTests.Session>
{
    // One login for the class; each test starts from the player's dungeon.
    public class Session : HostSession
    {
        public Session() : base("127.0.0.10", 18010, 19010) { }
    }

    readonly Session m_session;
    readonly GameServer.Server m_server;
    readonly string m_dir;

    public RaidJobsTests(Session session)
    {
        m_session = session;
        m_server = session.Server;
        m_dir = session.Dir;
        Assert.True(HostLogin.Home(40), "not in the dungeon: " + Host.Commands.Screen());
        // The class's raids spend goblins: each test starts with the starting army's five, on both sides.
        lock (m_server.Accounts.Lock)
            m_session.Me.Player["army"]["army_list"][0]["count"] = 5;
        GameManager.CurrentPlayer.army.army_list[0].count = 5;
    }

    static bool InDungeon()
    {
        return Pump(HostLogin.InDungeon, 40);
    }

    static bool Pump(Func<bool> done, double seconds)
    {
        return HostLogin.Pump(done, seconds);
    }

    // Another account the server holds, with this dungeon name and gold.
    GameServer.Account Rival(string name, long gold)
    {
        GameServer.Account rival = m_server.Accounts.FindOrCreate("rival-" + name, null, null, GameServer.Server.NowMs());
        rival.Player["dungeon_name"] = name;
        rival.Player["gold"] = gold;
        // The closest match: the others are moved away from the player's rating.
        foreach (GameServer.Account a in m_server.Accounts.All())
            a.Player["power_rating"] = a == rival ? (long)m_session.Me.Player["elo_rating"] : 0;
        m_server.Accounts.Save(rival);
        return rival;
    }

    [Fact]
    public void Job28_FindMatchLoadsAnotherAccountsDungeonIntoTheRaidScene()
    {
        Rival("Rival Keep", 10000);
        RaidSelectUtils.StartRaid(new SelectedRaid(string.Empty, null, SelectedRaid.RaidMode.PVP_RAID));

        Assert.True(HostLogin.InRaidScene(), Host.Commands.Screen());
        Assert.Equal("Rival Keep", GameManager.PvpPlayer.dungeon_name);
        Assert.Equal(2000u, GameManager.PvpPlayer.gold);   // the raidable share the server offered
    }

    // ---- the raid by typed input: the HUD's raid button, the raid list, the raid HUD ----

    readonly Host.Commands m_user = new Host.Commands();

    void Type(string command) { m_user.Run(command, 0); }

    // A screen point over a tile the deploy taps accept (a claimed floor the raid lets creatures land on).
    static Vector2 DeployPoint()
    {
        for (int y = 40; y < Screen.height; y += 40)
            for (int x = 40; x < Screen.width; x += 40)
            {
                DungeonCube cube = InputController.GetDeployCubeFromScreenPos(new Vector2(x, y));
                if (cube != null && cube.IsFlat && !cube.IsRaised)
                    return new Vector2(x, y);
            }
        throw new Exception("no deploy tile on screen");
    }

    // The user's way into a PvP raid: the HUD's raid button, then the PvP raid on the raid list.
    void EnterPvpRaid(string rival)
    {
        Rival(rival, 5000);
        Type("click RaidButton");
        Assert.Equal(BuildUIController.State.Raid, BuildUIController.CurrentState);
        Type("click PvpButton");
        Assert.True(HostLogin.InRaidScene(), Host.Commands.Screen());
        Assert.Equal(rival, GameManager.PvpPlayer.dungeon_name);
        ReadyToDeploy();
    }

    // The raid's army and spells shown, its hints tapped away.
    void ReadyToDeploy()
    {
        Assert.True(Pump(() => UnityEngine.Object.FindObjectsOfType<DeployButton>().Any(b => b.CreatureType == "goblin")
            && UnityEngine.Object.FindObjectsOfType<SpellbookButton>().Any(b => b.SpellType == "lightning"), 5));
        // A raid's hint (the first raid with an immortal) is tapped away first, as a user does.
        for (int i = 0; i < 20 && HostLogin.Shown("UI Root/TutorialWindow/TutorialWindowAnchor/ColliderBackground") != null; i++)
        {
            Type("click TutorialWindowAnchor/ColliderBackground");
            Pump(() => false, 0.2);
        }
    }

    // The screen point over the middle of a building of the raided dungeon.
    static string ScreenOf(string type)
    {
        Building b = GameManager.Layout.Buildings.Find(x => x.Type == type);
        Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(b.Tile.x + b.TileFootprint.x / 2f, 1f, b.Tile.y + b.TileFootprint.y / 2f));
        return (int)p.x + " " + (int)p.y;
    }

    [Fact]
    public void Job28_30_TypedPvpRaidDeploysFromTheArmyOnTheServer()
    {
        EnterPvpRaid("Typed Keep");
        int army = (int)m_session.Me.Player["army"]["army_list"][0]["count"];
        Type("click DeployWindow/Grid/goblin");
        Vector2 at = DeployPoint();
        Type("tap " + at.x + " " + at.y);

        Assert.True(Pump(() => (int)m_session.Me.Player["army"]["army_list"][0]["count"] == army - 1, 5), Host.Commands.Screen());
        Assert.Single(GameManager.CreatureManager.GetAllCreaturesOfMinionType(MinionType.MT_MINION), c => c.Team == Creature.TeamType.Offensive);
        Assert.True(GameManager.CombatManager.Started);
        LeaveRaid();
    }

    [Fact]
    public void Job31_TypedSpellOnABuildingSpendsItsManaOnTheServer()
    {
        EnterPvpRaid("Spell Keep");
        long mana = (long)m_session.Me.Player["mana"], experience = (long)m_session.Me.Player["spell_tiers"][0]["experience"];
        Type("click SpellButtonContainer/lightning");
        Assert.Equal("lightning", GameManager.Spellbook.ActiveSpell.Type);
        // The spell marks the buildings it may strike on its first turn; a tap on one tags it.
        Assert.True(Pump(() => GameManager.Layout.Buildings.Find(b => b.Type == "dungeon_heart").FlaggedForDisableTap, 3));
        Type("tap " + ScreenOf("dungeon_heart"));

        Assert.True(Pump(() => (long)m_session.Me.Player["mana"] == mana - 20, 5), Host.Commands.Screen());
        Assert.Equal(mana - 20, GameManager.CurrentPlayer.mana);
        Assert.Equal(experience + 1, (long)m_session.Me.Player["spell_tiers"][0]["experience"]);
        // The spell's panel shows its uses left while it lasts, and goes when it ends.
        Assert.NotNull(HostLogin.Shown("ActiveSpellUI/SharedRoot/UseCounterLabel"));
        Assert.True(Pump(() => HostLogin.Shown("ActiveSpellUI/SharedRoot/UseCounterLabel") == null, 10), Host.Commands.Screen());
        LeaveRaid();
    }

    // Deploys one goblin by the user's taps.
    void DeployGoblin()
    {
        Type("click DeployWindow/Grid/goblin");
        Vector2 at = DeployPoint();
        Type("tap " + at.x + " " + at.y);
        Assert.True(Pump(() => GameManager.CombatManager.Started, 3));
    }

    [Fact]
    public void Job36_37_TypedQuitShowsTheScoreboardThenResupplyRefillsTheArmyForGems()
    {
        EnterPvpRaid("Board Keep");
        int army = (int)m_session.Me.Player["army"]["army_list"][0]["count"];
        long gems = (long)m_session.Me.Player["gems"], raids = ((JArray)m_session.Me.Player["outgoing_combat_summaries"]).Count;
        DeployGoblin();
        Type("click QuitButton");
        Pump(() => false, 0.5);   // the prompt shows on the next frames
        Type("click DialogWindow/Window/LeftButtonSlot/Button1");

        // CombatEnd settled on the server; its CombatResult opens the scoreboard with the summary.
        Assert.True(Pump(() => GameObject.Find("ScoreboardWindow") != null, 10), Host.Commands.Screen());
        Assert.Equal(raids + 1, ((JArray)m_session.Me.Player["outgoing_combat_summaries"]).Count);
        Assert.Equal("Board Keep", GameManager.CombatManager.GetCombatSummary().player_name);
        Assert.Equal(1u, GameManager.CombatManager.GetResupplyData().army_creatures["goblin"]);

        Type("click ResupplyButton");
        Pump(() => false, 0.5);
        Type("click ResupplyWindow/ConfirmButton");
        Assert.True(InDungeon(), Host.Commands.Screen());
        Assert.Equal(army, (int)m_session.Me.Player["army"]["army_list"][0]["count"]);
        Assert.Equal(gems - 1, (long)m_session.Me.Player["gems"]);   // 25 gold of goblin bought with gems
        Assert.Equal((uint)army, GameManager.CurrentPlayer.army.army_list[0].count);
    }

    [Fact]
    public void Job36_TypedFightsLootShowsOnTheScoreboard()
    {
        EnterPvpRaid("Loot Keep");
        long mana = (long)m_session.Me.Player["mana"];
        FightThenQuit();
        m_session.Me.Player["mana"] = mana;
        int gold = GameManager.CombatManager.GetCombatSummary().gold;
        Assert.True(gold > 0);
        // The reveal runs on to the loot row: the gold won shows in its display.
        Assert.True(Pump(() => Host.Commands.Screen().Contains("GoldResourceDisplay/Gold/Text: " + DkUtil.FormatShortAmountText(gold)), 10), Host.Commands.Screen());
        Assert.Contains("SpellsLabel: " + StringTables.Ui["SCOREBOARD_ROW_SPELLS_USED_LABEL", 1u], Host.Commands.Screen());   // the lightning cast
        Type("click ReturnButton");
        Assert.True(InDungeon(), Host.Commands.Screen());
    }

    [Fact]
    public void Job34_TypedManaRefillAndScoutBoostMidRaidAreBoughtWithGemsOnTheServer()
    {
        EnterPvpRaid("Boost Keep");
        long gems = (long)m_session.Me.Player["gems"];
        // The scout boost, offered while scouting: asked first, then bought.
        Type("click ScoutBoostButton/PurchaseButton");
        Pump(() => false, 0.5);
        Type("click DialogWindow/Window/LeftButtonSlot/Button1");
        Assert.True(Pump(() => GameManager.CurrentPlayer.IsBoostActive(BoostType.BT_SCOUT), 5), Host.Commands.Screen());
        Assert.Equal(gems - 10, (long)m_session.Me.Player["gems"]);

        // A spell spends mana; the meter's refill buys it back to the heart's storage.
        Type("click SpellButtonContainer/lightning");
        Assert.True(Pump(() => GameManager.Layout.Buildings.Find(b => b.Type == "dungeon_heart").FlaggedForDisableTap, 3));
        Type("tap " + ScreenOf("dungeon_heart"));
        Assert.True(Pump(() => (long)m_session.Me.Player["mana"] == 80, 5));
        Type("click ManaMeter/AddResourceButton");
        Type("click ManaMeter/PurchaseButton");
        Assert.True(Pump(() => (long)m_session.Me.Player["mana"] == 100, 5), Host.Commands.Screen());
        Assert.Equal(gems - 10 - 7, (long)m_session.Me.Player["gems"]);   // 5 + 20 mana at 0.1 a gem
        Assert.Equal(100u, GameManager.CurrentPlayer.mana);
        Assert.Equal((uint)(gems - 17), GameManager.CurrentPlayer.gems);
        LeaveRaid();
    }

    [Fact]
    public void Job28_RaidWithNoCreaturesLeftShowsTheCantRaidDialogAndSendsNothing()
    {
        ArmyData.ArmyCreature goblins = GameManager.CurrentPlayer.army.army_list[0];
        uint count = goblins.count;
        goblins.count = 0;
        try
        {
            Type("click RaidButton");
            Type("click PvpButton");
            Pump(() => false, 1);
            Assert.IsType<BuildModeState>(GameStateMachine.GameState);
            Assert.Contains("DIALOG_CANT_RAID_NO_CREATURES_TEXT", Host.Commands.Screen());
        }
        finally
        {
            goblins.count = count;
            Type("click DialogWindow/Window/LeftButtonSlot/Button1");
            Type("click RaidWindow/CloseButton");
        }
    }

    [Fact]
    public void Job29_TypedNextSkipsTheScoutedOpponentForAnother()
    {
        Rival("Second Keep", 500);
        EnterPvpRaid("Scouted Keep");

        Type("click DeployWindow/NextButton");
        Assert.True(Pump(() => GameManager.PvpPlayer.dungeon_name != "Scouted Keep", 10), Host.Commands.Screen());
        Assert.True(HostLogin.InRaidScene(), Host.Commands.Screen());
    }

    [Fact]
    public void Job29_30_TypedNextToTheSecondBotDungeonDeploysAtItsEntrance()
    {
        // With every other keeper shielded, the matches are the data folder's bot dungeons, the closest rating first.
        var others = m_server.Accounts.All().Where(a => a.AccountId != m_session.Me.AccountId).ToList();
        lock (m_server.Accounts.Lock)
            foreach (GameServer.Account a in others)
                ((JArray)a.Player["active_boosts"]).Add(new JObject { ["type"] = 1, ["expires"] = GameServer.Server.NowMs() + 3600000 });
        try
        {
            Type("click RaidButton");
            Type("click PvpButton");
            Assert.True(HostLogin.InRaidScene(), Host.Commands.Screen());
            ReadyToDeploy();
            Type("click DeployWindow/NextButton");
            Assert.True(Pump(() => GameManager.PvpPlayer.dungeon_name == "Mirefoot Hold", 10) && HostLogin.InRaidScene(), Host.Commands.Screen());
            ReadyToDeploy();
            int army = (int)m_session.Me.Player["army"]["army_list"][0]["count"];
            DeployGoblin();
            Assert.True(Pump(() => (int)m_session.Me.Player["army"]["army_list"][0]["count"] == army - 1, 5), Host.Commands.Screen());
            LeaveRaid();
        }
        finally
        {
            lock (m_server.Accounts.Lock)
                foreach (GameServer.Account a in others)
                    ((JArray)a.Player["active_boosts"]).Where(b => (int)b["type"] == 1).ToList().ForEach(b => b.Remove());
        }
    }

    [Fact]
    public void Job36_37_TypedQuitBeforeAnyActionShowsAScoreboardOfNothingTakenThenHome()
    {
        EnterPvpRaid("Scout Keep");
        long gold = (long)m_session.Me.Player["gold"], raids = ((JArray)m_session.Me.Player["outgoing_combat_summaries"]).Count;
        QuitToScoreboard();
        CombatSummary summary = GameManager.CombatManager.GetCombatSummary();
        Assert.Equal("Scout Keep", summary.player_name);
        Assert.Equal(new[] { 0, 0 }, new[] { summary.gold, summary.elo_delta });
        Assert.False(summary.destroyed_heart);
        Type("click ReturnButton");
        Assert.True(InDungeon(), Host.Commands.Screen());
        Assert.Equal(gold, (long)m_session.Me.Player["gold"]);
        Assert.Equal(raids, ((JArray)m_session.Me.Player["outgoing_combat_summaries"]).Count);
    }

    [Fact]
    public void Job40_TypedDailyRaidSendsTheScheduledWavesAgainstTheOwnDungeon()
    {
        Type("click RaidButton");
        Type("click ExclusiveRaidButton");
        Assert.True(HostLogin.InRaidScene(), Host.Commands.Screen());
        Assert.True(GameManager.DefenseRaid.IsScheduleRaid);
        Assert.Equal(RaidSelectUtils.GetScheduledRaid().raid_name, GameManager.DefenseRaid.raid_name);
    }
    // A goblin deployed and lightning on the heart damage the raided dungeon; the fight ends by the
    // HUD's leave button and its prompt, and the scoreboard shows.
    void FightThenQuit()
    {
        DeployGoblin();
        Type("click SpellButtonContainer/lightning");
        Assert.True(Pump(() => GameManager.Layout.Buildings.Find(b => b.Type == "dungeon_heart").FlaggedForDisableTap, 3));
        Type("tap " + ScreenOf("dungeon_heart"));
        Assert.True(Pump(() => GameManager.CombatManager.GetDamagePercent() > 0, 10), Host.Commands.Screen());
        QuitToScoreboard();
    }

    // The player owns the warlock immortal and has it active, on the server and in the client's army.
    void GiveImmortal()
    {
        JObject army = (JObject)m_session.Me.Player["army"];
        army["owned_immortals"] = new JArray(new JObject { ["immortal_type"] = "immortal_warlock", ["captured_by_id"] = 0 });
        army["active_immortal"] = "immortal_warlock";
        ArmyData mine = GameManager.CurrentPlayer.army;
        mine.owned_immortals.Clear();
        mine.owned_immortals.Add(new ArmyData.OwnedImmortal { immortal_type = "immortal_warlock" });
        mine.active_immortal = "immortal_warlock";
    }

    // The immortal given back, so that the other raids go without it.
    void TakeImmortal()
    {
        m_session.Me.Player["army"]["owned_immortals"] = new JArray();
        m_session.Me.Player["army"]["active_immortal"] = null;
        GameManager.CurrentPlayer.army.owned_immortals.Clear();
        GameManager.CurrentPlayer.army.active_immortal = null;
    }

    [Fact]
    public void Job32_TypedImmortalDeploysThenTakesTheTargetTappedForIt()
    {
        GiveImmortal();
        try
        {
            EnterPvpRaid("Hero Keep");
            Type("click DeployWindow/Grid/immortal_warlock");
            DeployButton button = GameManager.CombatController.CurrentDeployButton;
            Assert.Equal("immortal_warlock", button.CreatureType);
            Vector2 at = DeployPoint();
            Type("tap " + at.x + " " + at.y);
            Creature hero = button.ControlledCreature;
            Assert.NotNull(hero);
            Assert.Equal(DeployButton.DeployButtonBehavior.Control, button.State);

            // Its button, still selected, now commands the hero: a tap on a building makes it the hero's target
            // (the target arrow over it), and the hero makes for it.
            Building mine = GameManager.Layout.Buildings.Find(b => b.Type == "gold_mine");
            Type("tap " + ScreenOf("gold_mine"));
            Assert.Same(mine, hero.CommandedTarget);
            Assert.False(button.Selected);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("immortal_target_arrow"));
            Assert.True(Pump(() => hero.Target == mine, 5), "target " + hero.Target);

            // Pressed again, the button shows the arrows over the buildings the hero may be sent to.
            Type("click DeployWindow/Grid/immortal_warlock");
            Assert.True(GameManager.CombatController.ShowControlIndicators);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("immortal_select_arrow"));
            Type("tap " + ScreenOf("dungeon_heart"));
            Assert.Equal("dungeon_heart", hero.CommandedTarget.Type);
            LeaveRaid();
        }
        finally
        {
            TakeImmortal();
        }
    }

    // With an immortal, the deploy window still picks the first minion after it: a tap on the map with no button
    // pressed deploys a goblin from the army on the server, not the immortal.
    [Fact]
    public void TypedTapWithAnImmortalDeploysAGoblinFromTheArmyOnTheServer()
    {
        GiveImmortal();
        try
        {
            EnterPvpRaid("Pick Keep");
            int army = (int)m_session.Me.Player["army"]["army_list"][0]["count"];
            Vector2 at = DeployPoint();
            Type("tap " + at.x + " " + at.y);

            Assert.True(Pump(() => (int)m_session.Me.Player["army"]["army_list"][0]["count"] == army - 1, 5), Host.Commands.Screen());
            Assert.Empty(GameManager.CreatureManager.GetAllCreaturesOfMinionType(MinionType.MT_ACTIVE_IMMORTAL));
            LeaveRaid();
        }
        finally
        {
            TakeImmortal();
        }
    }

    [Fact]
    public void Job33_TypedReviveBringsTheKnockedDownImmortalBackForGemsOnTheServer()
    {
        GiveImmortal();
        try
        {
            EnterPvpRaid("Revive Keep");
            Type("click DeployWindow/Grid/immortal_warlock");
            Type("tap " + ScreenOf("dungeon_entrance"));
            Creature hero = GameManager.CreatureManager.GetAllCreaturesOfMinionType(MinionType.MT_ACTIVE_IMMORTAL).Single();
            long gems = (long)m_session.Me.Player["gems"];

            // Knocked down (brought about here): the server starts its knock-down time, the revive offer shows.
            hero.Kill(null);
            JObject immortal = (JObject)m_session.Me.Player["army"]["owned_immortals"][0];
            Assert.True(Pump(() => immortal["knockdown_timer"] != null && HostLogin.Shown("UI Root/ImmortalReviveButton/PurchaseButton") != null, 5), Host.Commands.Screen());
            uint cost = DkUtil.GetReviveImmortalGemCost();
            Assert.True(cost > 0);

            // Too few gems: the gem store's prompt, nothing bought.
            uint had = GameManager.CurrentPlayer.gems;
            GameManager.CurrentPlayer.gems = 0;
            Type("click ImmortalReviveButton/PurchaseButton");
            Assert.Contains("STORE_NOT_ENOUGH_GEMS_TEXT", Host.Commands.Screen());
            GameManager.CurrentPlayer.gems = had;
            Type("click DialogWindow/Window/CenterButtonSlot/Button1");
            Pump(() => false, 0.3);

            Type("click ImmortalReviveButton/PurchaseButton");
            Assert.True(Pump(() => (long)m_session.Me.Player["gems"] == gems - cost, 5), Host.Commands.Screen());
            Assert.Equal(had - cost, GameManager.CurrentPlayer.gems);
            Assert.True((long)immortal["knockdown_timer"]["acceleration_ms"] > 0);
            Creature revived = GameManager.CreatureManager.GetAllCreaturesOfMinionType(MinionType.MT_ACTIVE_IMMORTAL).Single();
            Assert.NotSame(hero, revived);
            Assert.False(revived.Dead);
            LeaveRaid();
        }
        finally
        {
            TakeImmortal();
        }
    }

    [Fact]
    public void Job33_TypedCaptureTakesTheOpponentsKnockedDownImmortalForGoldOnTheServer()
    {
        // The opponent keeps an active immortal at its guard post; the player has a guard post to hold a captive.
        GameServer.Account rival = Rival("Captor Keep", 5000);
        rival.Player["army"]["owned_immortals"] = new JArray(new JObject { ["immortal_type"] = "immortal_warlock", ["captured_by_id"] = 0 });
        rival.Player["army"]["active_immortal"] = "immortal_warlock";
        ((JArray)rival.Player["dungeons"][0]["buildings"]).Add(new JObject { ["type"] = "guard_post", ["tier"] = 0, ["position"] = new JObject { ["x"] = 12, ["y"] = 11 },
            ["build_start_time"] = 0, ["build_acceleration_ms"] = 0, ["time_of_last_harvest"] = 0, ["num_bolstering_imps"] = 0, ["pvp_damage_percent"] = 0, ["consumed"] = false });
        m_server.Accounts.Save(rival);
        var own = GameManager.CurrentPlayer.Dungeon.buildings;
        own.Add(new DungeonData.Building { type = "guard_post", tier = 0 });
        try
        {
            EnterPvpRaid("Captor Keep");
            DeployGoblin();
            // The raid stands the defender's immortal at its guard post; knocked down (brought about here), the
            // server starts its knock-down time and the capture offer shows.
            Creature enemy = GameManager.CreatureManager.GetAllCreaturesOfMinionType(MinionType.MT_ACTIVE_IMMORTAL).Single(c => c.Team == Creature.TeamType.Defensive);
            Assert.Equal("immortal_warlock", enemy.Type);
            enemy.Kill(null);
            JObject immortal = (JObject)rival.Player["army"]["owned_immortals"][0];
            Assert.True(Pump(() => immortal["knockdown_timer"] != null && HostLogin.Shown("UI Root/ImmortalCaptureButton/PurchaseButton") != null, 5), Host.Commands.Screen());
            own.RemoveAll(b => b.type == "guard_post");   // the player's dungeon as it was, before it loads again
            long gold = (long)m_session.Me.Player["gold"];

            // Too little gold: the message, nothing captured.
            uint had = GameManager.CurrentPlayer.gold;
            GameManager.CurrentPlayer.gold = 0;
            Type("click ImmortalCaptureButton/PurchaseButton");
            Assert.Contains("IMMORTAL_CAPTURE_NO_GOLD", Host.Commands.Screen());
            GameManager.CurrentPlayer.gold = had;
            Type("click ImmortalCaptureButton/ExpandPurchaseButton");

            Type("click ImmortalCaptureButton/PurchaseButton");
            Assert.True(Pump(() => (long)m_session.Me.Player["gold"] == gold - 1000, 5), Host.Commands.Screen());   // core.json: capture for 1000 gold
            Assert.Equal(had - 1000, GameManager.CurrentPlayer.gold);
            Assert.Equal((long)m_session.Me.AccountId, (long)immortal["captured_by_id"]);
            Assert.Equal("immortal_warlock", (string)m_session.Me.Player["army"]["captured_immortal"]["immortal_type"]);
            Assert.Empty(GameManager.CreatureManager.GetAllCreaturesOfMinionType(MinionType.MT_ACTIVE_IMMORTAL).Where(c => c.Team == Creature.TeamType.Defensive));
            LeaveRaid();
        }
        finally
        {
            own.RemoveAll(b => b.type == "guard_post");
            m_session.Me.Player["army"]["captured_immortal"] = null;
        }
    }

    [Fact]
    public void Job35_AGoblinWalkingIntoTheOpponentsSpikeTrapSpendsItOnTheServer()
    {
        // The opponent's spike trap lies next to its entrance (where raiders land), then its guild lair, which holds two
        // goblins its guild donated, where its heart was; the heart is moved behind the lair.
        GameServer.Account rival = Rival("Trap Keep", 5000);
        JArray buildings = (JArray)rival.Player["dungeons"][0]["buildings"];
        JObject trap = buildings.OfType<JObject>().Single(b => (string)b["type"] == "trap_spike");
        trap["position"] = new JObject { ["x"] = 9, ["y"] = 12 };
        JObject heart = buildings.OfType<JObject>().Single(b => (string)b["type"] == "dungeon_heart");
        JObject lair = (JObject)heart.DeepClone();
        lair["type"] = "guild_lair";
        lair["tier"] = 0;
        buildings.Add(lair);
        heart["position"] = new JObject { ["x"] = 9, ["y"] = 6 };
        JObject guild = new JObject { ["creature"] = "goblin", ["count"] = 2 };
        rival.Player["army"]["guild_army_list"] = new JArray(guild);
        m_server.Accounts.Save(rival);
        EnterPvpRaid("Trap Keep");

        DeployGoblin();
        Assert.True(Pump(() => (bool)trap["consumed"], 10), Host.Commands.Screen());
        // The lair sends its goblins at the raiders; each killed leaves the owner's troops, also after the fight's end.
        DeployGoblin();
        DeployGoblin();
        Assert.True(Pump(() => GameManager.CreatureManager.GetAllCreaturesOfMinionType(MinionType.MT_MINION).Any(c => c.IsGuildDefender), 20), Host.Commands.Screen());
        QuitToScoreboard();
        Assert.True(Pump(() => (int)guild["count"] < 2, 30), Host.Commands.Screen());
        Type("click ReturnButton");
        Assert.True(InDungeon(), Host.Commands.Screen());
    }

    // A test raid left by the leave button and its prompt before any action goes straight home.
    [Fact]
    public void Job42_TypedTestRaidLeftBeforeAnyActionGoesHome()
    {
        Type("click RaidButton");
        Type("click TestYourDungeonButton");
        Assert.True(HostLogin.InRaidScene(), Host.Commands.Screen());
        Type("click QuitButton");
        Pump(() => false, 0.5);
        Type("click DialogWindow/Window/LeftButtonSlot/Button1");
        Assert.True(InDungeon(), Host.Commands.Screen());
        Assert.False(Pump(() => !HostLogin.InDungeon(), 1), Host.Commands.Screen());
    }

    // A raid once fought left by the HUD's leave button, its prompt and the scoreboard's return, so that
    // the next test need not wait for the raid's end.
    void LeaveRaid()
    {
        QuitToScoreboard();
        Type("click ReturnButton");
        Assert.True(InDungeon(), Host.Commands.Screen());
    }

    // The HUD's leave button and its prompt end the fight; the scoreboard shows.
    void QuitToScoreboard()
    {
        Type("click QuitButton");
        Pump(() => false, 0.5);
        Type("click DialogWindow/Window/LeftButtonSlot/Button1");
        Assert.True(Pump(() => GameStateMachine.GameState is PvpScoreboardState && GameObject.Find("ScoreboardWindow") != null, 10), Host.Commands.Screen());
    }

    [Fact]
    public void Job37_TypedPremiumBonusOnTheScoreboardIsBoughtWithGemsAndAddsTheRaidsBonus()
    {
        EnterPvpRaid("Premium Keep");
        long mana = (long)m_session.Me.Player["mana"];
        FightThenQuit();
        m_session.Me.Player["mana"] = mana;   // the spell's mana back in the record, as the other raids expect it
        long gems = (long)m_session.Me.Player["gems"], gold = (long)m_session.Me.Player["gold"];
        CombatSummary.ResourceBonus bonus = GameManager.CombatManager.GetCombatSummary().resource_bonuses
            .Find(b => b.type == "SCOREBOARD_RESOURCE_BONUS_DK_PREMIUM_OPT_IN");
        Assert.True(bonus.gold > 0);

        // Too few gems: the window sends the player to the gem store's error instead.
        uint had = GameManager.CurrentPlayer.gems;
        GameManager.CurrentPlayer.gems = 0;
        Type("click PremiumButton");
        // The window shows the bonuses the server pays (boosts.json: gold and stone +50%, battle points +25%).
        foreach (string label in new[] { "GoldLabel: 150%", "StoneLabel: 150%", "PointsLabel: 125%" })
            Assert.Contains(label, Host.Commands.Screen());
        Type("click PremiumWindow/ConfirmButton");
        Pump(() => false, 0.3);
        Assert.Contains("STORE_NOT_ENOUGH_GEMS_TEXT", Host.Commands.Screen());
        Assert.False(RaidUIController.Instance.CachedPurchasePremiumForRaidFailure);
        GameManager.CurrentPlayer.gems = had;
        Type("click DialogWindow/Window/CenterButtonSlot/Button1");
        Pump(() => false, 0.3);

        Type("click PremiumButton");
        Type("click PremiumWindow/ConfirmButton");
        Assert.Equal((uint)(had - 40), GameManager.CurrentPlayer.gems);   // boosts.json: the premium boost costs 40
        Type("click ReturnButton");
        Assert.True(InDungeon(), Host.Commands.Screen());
        Assert.Equal(gems - 40, (long)m_session.Me.Player["gems"]);
        Assert.Equal(gold + bonus.gold, (long)m_session.Me.Player["gold"]);
        Assert.True(GameManager.CurrentPlayer.IsBoostActive(BoostType.BT_GEM_BOOST));
    }

    // A visit and a test raid from the friends list (its link): signed in to the social network there (its legal notice, yes), the list
    // opened again shows the friend the setting names; their dungeon visited, then test-raided.
    [Fact]
    public void Job43_46_TypedVisitThenTestRaidOfAFriendsDungeonFromTheFriendsList()
    {
        GameServer.Account friend = Rival("Friend Keep", 5000);
        lock (m_server.Accounts.Lock)
            ((JArray)friend.Record["platform_ids"]).Add("41");   // their social id, linked at their own sign-in
        Environment.SetEnvironmentVariable("SOCIAL_FRIENDS", "41:Friend Keep");
        GuildWindowFriendItem item = null;
        Func<string> row = () =>
        {
            Assert.True(Pump(() => (item = UnityEngine.Object.FindObjectsOfType<GuildWindowFriendItem>().FirstOrDefault(r => r.gameObject.activeInHierarchy && r.DisplayName.text == "Friend Keep")) != null, 5), Host.Commands.Screen());
            return HostLogin.PathOf(item.gameObject);
        };
        Action<string> typed = commands => { foreach (string c in commands.Split(';')) { Type(c.Trim()); Pump(() => false, 0.1); } };
        typed("link game://link/view/leaderboard/friends");
        Assert.True(Pump(() => HostLogin.Shown("FriendsListView/FacebookButton") != null, 5), Host.Commands.Screen());
        typed("click FriendsListView/FacebookButton; click Button1; click LeagueTab; click FriendsTab");
        typed("click " + row() + "/ItemButton; click " + row() + "/VisitButton");
        Assert.True(Pump(() => GameStateMachine.GameState is VisitDungeonState && Application.loadedLevelName == "DungeonView"
            && LoadingScreen.GetState() == LoadingScreen.State.Null, 30), Host.Commands.Screen());
        Assert.Equal("Friend Keep", GameManager.CurrentPlayer.dungeon_name);
        typed("click HomeButton; click LeftButtonSlot/Button1");
        Assert.True(InDungeon(), Host.Commands.Screen());
        typed("click LeaderboardButton; click FriendsTab");
        typed("click " + row() + "/ItemButton; click " + row() + "/TestButton");
        Assert.True(HostLogin.InRaidScene(), Host.Commands.Screen());
        Assert.Equal("Friend Keep", GameManager.PvpPlayer.dungeon_name);
        Assert.Equal(dkprotocol.CombatType.PVP_FRIEND, GameManager.CombatType);
    }
}
