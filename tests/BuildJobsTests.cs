using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// Building up the dungeon, the army, spells and immortals: each through the game's own
// controller or window code as the host joins it, in-process on the engine stand-in (the host's
// scenes), against the server stand-in on loopback (its own address, 127.0.0.9, and save folder).
// One login serves the class; each test works on its own tiles, buildings and creatures.
public class BuildJobsSession : IDisposable
{
    public readonly GameServer.Server Server;
    readonly Host.Commands m_input = new Host.Commands();
    readonly string m_dir = Path.Combine(Path.GetTempPath(), "J9-" + Guid.NewGuid().ToString("N"));

    public BuildJobsSession()
    {
        Server = HostLogin.Server("127.0.0.9", 18009, 19009, m_dir);
        HostLogin.Title(m_dir);
        // The exceptions the game's scripts raise from here on, the dungeon's load included (the engine logs and goes on).
        Exceptions = HostLogin.Thrown();
        // As a user: accept the EULA, slap the imp, until the HUD shows over the dungeon.
        if (!HostLogin.Login(m_input, () => HostLogin.InDungeon() && BuildUIController.CurrentState == BuildUIController.State.Initial))
            throw new InvalidOperationException("not in build mode: " + Host.Commands.Screen());
    }

    public readonly List<string> Exceptions;

    public void Dispose()
    {
        HostLogin.Stop(Server);
    }

    public Vector2 ScreenPoint(IntVector2 tile, float height)
    {
        return Camera.main.WorldToScreenPoint(new Vector3(tile.x + 0.5f, height, tile.y + 0.5f));
    }

    /// <summary>A user's tap (the host's "tap x y") on a dungeon tile: on top of rock, or on the floor.</summary>
    public void Tap(IntVector2 tile, bool rock = false)
    {
        // A hint over the dungeon (the first building's) is tapped away first, as a user does.
        while (GameObject.Find("UI Root/TutorialWindow/TutorialWindowAnchor/ColliderBackground") != null)
            Run("click TutorialWindowAnchor/ColliderBackground");
        Vector2 at = ScreenPoint(tile, rock ? 1f : 0f);
        m_input.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", at.x, at.y), 0);
        Pump(() => false, 0.2);
    }

    /// <summary>A typed command on the host (as "click UpgradeButton"), then a few frames.</summary>
    public void Run(string command)
    {
        m_input.Run(command, 0);
        Pump(() => false, 0.2);
    }

    /// <summary>A user's drag (the host's "drag x1 y1 x2 y2") from one floor tile to another.</summary>
    public void Drag(IntVector2 from, IntVector2 to, float hold = 0f)
    {
        while (GameObject.Find("UI Root/TutorialWindow/TutorialWindowAnchor/ColliderBackground") != null)
            Run("click TutorialWindowAnchor/ColliderBackground");
        Vector2 a = ScreenPoint(from, 0f), b = ScreenPoint(to, 0f);
        Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} {2} {3} {4}", a.x, a.y, b.x, b.y, hold));
    }

    public long Gems()
    {
        lock (Server.Accounts.Lock)
            return (long)Player["gems"];
    }

    public JObject Player { get { return Server.Accounts.All().Single().Player; } }

    public JObject Dungeon { get { return (JObject)((JArray)Player["dungeons"])[0]; } }

    /// <summary>Runs frames until done() holds on the server's record (read under its lock) or the time is up.</summary>
    public bool Until(Func<bool> done, double seconds = 10)
    {
        return Pump(() => { lock (Server.Accounts.Lock) return done(); }, seconds);
    }

    static bool Pump(Func<bool> done, double seconds)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < end)
        {
            EngineHost.Frame(1f / 30f);
            if (done()) return true;
            System.Threading.Thread.Sleep(5);
        }
        return false;
    }
}

// The jobs run in the order written, on one account: the later ones spend what the earlier count on.
[TestCaseOrderer("BuildJobsTests+WrittenOrder", "Tests")]
public class BuildJobsTests : IClassFixture<BuildJobsSession>
{
    readonly BuildJobsSession m_s;

    public BuildJobsTests(BuildJobsSession session)
    {
        m_s = session;
    }

    public class WrittenOrder : ITestCaseOrderer
    {
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.ToRuntimeMethod().MetadataToken);
        }
    }

    int Rock(int x, int y) { return (int)m_s.Dungeon["rocks"][x][y]; }

    // Typed: the dungeon's mesh patches are made; the HUD's gold, stone and gems meters hold the player's
    // balances, the imp meter its idle imps; a tap on the gold meter's icon shows the gold help bubble with the storage cap,
    // a tap off the dungeon closes it.
    [Fact]
    public void TapTheGoldMeterForItsHelp()
    {
        Assert.NotNull(GameObject.Find("DungeonMesh/Patch 0_0"));
        BuildUIController hud = MonoSingleton<BuildUIController>.Instance;
        PlayerData player = GameManager.CurrentPlayer;
        Assert.Equal(new[] { player.gold, player.stone, player.gems },
            new[] { hud.GoldMeter, hud.StoneMeter, hud.GemsMeter }.Select(m => m.GetComponent<ResourceMeter>().Resources));
        m_s.Run("click HUD/GoldMeter/Icon");
        string screen = Host.Commands.Screen();
        Assert.Contains("Labels/Title: HUD_HELP_DIALOG_GOLD_TITLE", screen);
        Assert.Contains("Labels/MaxStorage: " + player.MaxGold, screen);
        Assert.Contains("HUD/ImpsMeter/ValueLabel: 2/2", screen);   // the starting imps, idle
        m_s.Tap(new IntVector2(20, 20));   // a tap off the dungeon closes the bubble
        Assert.DoesNotContain("HUD_HELP_DIALOG_GOLD_TITLE", Host.Commands.Screen());
    }

    JObject DigTag(int x, int y)
    {
        return ((JArray)m_s.Dungeon["dig_tags"]).OfType<JObject>().FirstOrDefault(t => (int)t["position"]["x"] == x && (int)t["position"]["y"] == y);
    }

    // Typed: a tap on soft rock queues a dig, an imp starts it; a tap on the dig opens its panel,
    // whose rush flattens the rock for gems (the server's record too); a second dig cancelled from its panel
    // leaves the rock.
    [Fact]
    public void DigRushAndCancel()
    {
        IntVector2 rushed = new IntVector2(7, 5), cancelled = new IntVector2(8, 5);
        m_s.Tap(rushed, true);
        Assert.True(GameManager.JobManager.HasJobAtPosition<DigJob>(rushed), "the tap queued no dig");
        Assert.True(m_s.Until(() => DigTag(7, 5) != null), "no CubeDigStart recorded");
        long gems = m_s.Gems();
        m_s.Tap(rushed, true);
        m_s.Run("click DigInfo/RushButton");
        Assert.True(m_s.Until(() => Rock(7, 5) == 1 && DigTag(7, 5) == null), "rushed dig not recorded");
        Assert.True(m_s.Gems() < gems, "the rush cost no gems");
        Assert.True(GameManager.Layout[rushed].IsFlat);

        m_s.Tap(cancelled, true);
        Assert.True(m_s.Until(() => DigTag(8, 5) != null), "no CubeDigStart recorded");
        m_s.Tap(cancelled, true);
        m_s.Run("click DigInfo/CancelButton");
        Assert.True(m_s.Until(() => DigTag(8, 5) == null), "cancel not recorded");
        Assert.Equal(3, Rock(8, 5));
        Assert.False(GameManager.Layout[cancelled].IsFlat);
    }

    JObject BuildingAt(int x, int y)
    {
        return ((JArray)m_s.Dungeon["buildings"]).OfType<JObject>().FirstOrDefault(b => (int)b["position"]["x"] == x && (int)b["position"]["y"] == y);
    }

    // Typed: the shop's defence page sells a spike trap; its build cursor, dragged onto open floor
    // and confirmed, twice, puts two traps under construction, paid for (on the server's record too). One,
    // selected and cancelled from its panel and confirmed in the dialog, is removed there and half its cost refunded.
    [Fact]
    public void PlaceTwoTrapsAndCancelOne()
    {
        long gold;
        lock (m_s.Server.Accounts.Lock)
            gold = (long)m_s.Player["gold"];
        m_s.Run("click HUD/ShopButton");
        m_s.Run("click 001_Defense/Button");
        m_s.Run("click 000_trap_spike/Button");
        BuildCursor cursor = GameManager.BuildManager.BuildCursor;
        Assert.True(cursor.Active);
        foreach (IntVector2 at in new[] { new IntVector2(7, 9), new IntVector2(12, 12) })
        {
            m_s.Drag(cursor.Position, at);
            m_s.Run("click ConfirmButton");
        }
        m_s.Run("click Cancel/CancelButton");
        Assert.False(cursor.Active);
        Assert.True(m_s.Until(() => BuildingAt(7, 9) != null && BuildingAt(12, 12) != null), "PlaceBuilding not recorded");
        lock (m_s.Server.Accounts.Lock)
        {
            Assert.Equal(-1, (int)BuildingAt(7, 9)["tier"]);
            Assert.Equal(gold - 200, (long)m_s.Player["gold"]);
        }

        Building cancelled = GameManager.Layout.GetBuildingAt(new IntVector2(12, 12));
        m_s.Tap(cancelled.Tile);
        m_s.Run("click CancelSlot/CancelButton");
        m_s.Run("click Button1");
        Assert.True(m_s.Until(() => BuildingAt(12, 12) == null), "CancelBuilding not recorded");
        lock (m_s.Server.Accounts.Lock)
            Assert.Equal(gold - 150, (long)m_s.Player["gold"]);   // half the trap's 100 gold back
        Assert.Equal(gold - 150, GameManager.CurrentPlayer.gold);
        Assert.NotNull(BuildingAt(7, 9));
        Assert.DoesNotContain(cancelled, GameManager.Layout.Buildings);
    }

    Building Owned(string type)
    {
        return GameManager.Layout.Buildings.Find(b => b.Type == type);
    }

    // Typed: the trap, held and dragged to open floor, moves there on release; the gold mine, held and
    // dragged onto the stone quarry, swaps the two (on the server's record too).
    [Fact]
    public void MoveATrapAndSwapTwoRooms()
    {
        Building trap = GameManager.Layout.GetBuildingAt(new IntVector2(13, 13));
        m_s.Drag(trap.Tile, new IntVector2(13, 11), 0.6f);
        Assert.Equal(new IntVector2(13, 11), trap.Tile);
        Assert.True(m_s.Until(() => BuildingAt(13, 11) != null && BuildingAt(13, 13) == null), "MoveBuilding not recorded");

        Building mine = Owned("gold_mine"), quarry = Owned("stone_quarry");
        IntVector2 mineAt = mine.Tile, quarryAt = quarry.Tile;
        // A larger footprint is centred on the touched tile.
        m_s.Drag(mine.Tile + mine.TileFootprint / 2, quarryAt + quarry.TileFootprint / 2, 0.6f);
        Assert.Equal(quarryAt, mine.Tile);
        Assert.Equal(mineAt, quarry.Tile);
        Assert.True(m_s.Until(() => (string)BuildingAt(quarryAt.x, quarryAt.y)["type"] == "gold_mine"
            && (string)BuildingAt(mineAt.x, mineAt.y)["type"] == "stone_quarry"), "SwapBuildings not recorded");
    }

    // Typed: a tap harvests the stone quarry's stone, the next selects it; its panel's upgrade
    // button opens the upgrade window, whose purchase button pays for the claim and starts it. The
    // quick-upgrade list (the HUD's upgrades button) then offers the job, and its card rushes it for gems
    // to the next tier (on the server's record too).
    [Fact]
    public void UpgradeTheQuarryFromItsPanelAndRushItFromTheQuickList()
    {
        Building quarry = Owned("stone_quarry");
        int x = quarry.Tile.x, y = quarry.Tile.y;
        long gold;
        lock (m_s.Server.Accounts.Lock)
            gold = (long)m_s.Player["gold"];
        for (int i = 0; i < 3 && GameManager.BuildController.SelectedBuilding != quarry; i++)
            m_s.Tap(quarry.Tile + quarry.TileFootprint / 2);
        m_s.Run("click UnitInfo/UpgradeSlot/UpgradeButton");
        Assert.Equal(BuildUIController.State.Upgrade, BuildUIController.CurrentState);
        // Its stats show the stone storage now and after the claim.
        TieredBuildingData tiers = GameManager.CoreData.GetTieredBuildingData("stone_quarry");
        InfoDisplayStatBar stone = GameObject.Find("UI Root/UpgradeWindow/Stats/StoneCapacity").GetComponent<InfoDisplayStatBar>();
        Assert.Equal((int)tiers.GetTier(quarry.Tier).stone_storage, stone.GetCurrentValue());
        Assert.Equal((int?)tiers.GetTier(quarry.Tier + 1).stone_storage, stone.GetNextValue());
        m_s.Run("click UpgradeWindow/PurchaseButton");
        Assert.True(m_s.Until(() => (long)BuildingAt(x, y)["build_start_time"] != 0), "UpgradeBuilding not recorded");
        lock (m_s.Server.Accounts.Lock)
            Assert.Equal(gold - 600, (long)m_s.Player["gold"]);

        long gems = m_s.Gems();
        m_s.Run("click HUD/UpgradesButton");
        Assert.Equal(BuildUIController.State.AvailableUpgrades, BuildUIController.CurrentState);
        // The card a user reads as the quarry's (there is one per running job).
        string card = GameObject.Find("UpgradesGrid").transform.Cast<Transform>()
            .First(t => t.GetComponent<AvailableUpgradeItem>().Name.text.Contains("BUILDING_stone_quarry")).name;
        m_s.Run("click UpgradesGrid/" + card + "/PurchaseButton");
        Assert.True(m_s.Until(() => (int)BuildingAt(x, y)["tier"] == 1), "FinishBuilding not recorded");
        Assert.True(m_s.Gems() < gems, "the rush cost no gems");
        Assert.Equal(1, quarry.Tier);
        m_s.Run("click AvailableUpgradesWindow/BackButton");
        Assert.Equal(BuildUIController.State.Initial, BuildUIController.CurrentState);
    }

    // Typed: with mana spent (as a raid's spells leave it: the client's meter and the server's record),
    // the mana meter's add button shows the refill offer, whose purchase fills the meter to its cap for gems
    // (on the server's record too); a full meter offers no refill.
    [Fact]
    public void BuyManaFromTheMeter()
    {
        PlayerData player = GameManager.CurrentPlayer;
        lock (m_s.Server.Accounts.Lock)
            m_s.Player["mana"] = 40;
        player.DeductResource(ResourceMeter.Resource.Mana, player.mana - 40, "cast_lightning");
        uint cost = player.GetRefillManaCost();
        long gems = m_s.Gems();
        m_s.Run("click HUD/ManaMeter/AddResourceButton");
        m_s.Run("click HUD/ManaMeter/PurchaseButton");
        Assert.Equal(player.MaxMana, player.mana);
        Assert.True(m_s.Until(() => (long)m_s.Player["mana"] == player.MaxMana), "PurchaseMana not recorded");
        Assert.Equal(gems - cost, m_s.Gems());
        Assert.Null(GameObject.Find("UI Root/HUD/ManaMeter/AddResourceButton"));
    }

    // Typed: the summon window's creature grid lays out its minion and immortal tables as it opens.
    [Fact]
    public void TheSummonWindowLaysOutItsCreatureTables()
    {
        m_s.Run("click HUD/SummonButton");
        m_s.Run("click SummonWindow/BackButton");
        Assert.DoesNotContain(m_s.Exceptions, e => e.Contains("CreatureGrid"));
    }

    // The back key's quit prompt (typed), answered no, closes with its title and buttons: none is left to click.
    [Fact]
    public void AClosedDialogLeavesNoButtons()
    {
        for (int i = 0; i < 10 && !DialogWindow.IsShowing(); i++)
            m_s.Run("back");
        Assert.Contains(StringTables.Ui["DIALOG_QUIT_APP_TEXT"], Host.Commands.Screen());
        m_s.Run("click DialogWindow/Window/RightButtonSlot/Button2");
        Assert.False(DialogWindow.IsShowing());
        Assert.Null(GameObject.Find("UI Root/DialogWindow/Window/RightButtonSlot/Button2"));
        Assert.DoesNotContain("DialogWindow", Host.Commands.Screen());
    }

    // Summoned and not yet spawned: in the queue or a portal.
    int Queued(string creature)
    {
        return ((JArray)m_s.Player["summon_queue"]).OfType<JObject>().Where(q => (string)q["creature_type"] == creature).Sum(q => (int)q["count"])
            + ((JArray)m_s.Player["portals"]).OfType<JObject>().Count(p => (string)p["creature_type"] == creature);
    }

    int InArmy(string creature)
    {
        return ((JArray)m_s.Player["army"]["army_list"]).OfType<JObject>().Where(c => (string)c["creature"] == creature).Sum(c => (int)c["count"]);
    }

    // Three goblins summoned by typed clicks in the summon window (the HUD's summon button)
    // fill both portals and the queue and are paid for; one refunded from the queue (typed: its row's cancel button)
    // and one from a portal give their gold back; the window's rush button sends the last into the army for the
    // client's gems (on the server's record too).
    [Fact]
    public void SummonThreeRefundTwoAndRushTheRest()
    {
        long gold;
        int army;
        lock (m_s.Server.Accounts.Lock)
        {
            gold = (long)m_s.Player["gold"];
            army = InArmy("goblin");
        }
        m_s.Run("click HUD/SummonButton");
        Assert.Equal(BuildUIController.State.Summon, BuildUIController.CurrentState);
        for (int i = 0; i < 3; i++)
            m_s.Run("click MinionGrid/0/Button");   // the goblin's button
        Assert.Single(GameManager.CurrentPlayer.summon_queue);
        Assert.True(m_s.Until(() => Queued("goblin") == 3 && (long)m_s.Player["gold"] == gold - 75), "PurchaseCreature not recorded");

        m_s.Run("click QueueGrid/0/CancelButton");
        Assert.Empty(GameManager.CurrentPlayer.summon_queue);
        PlayerData.Portal portal = GameManager.CurrentPlayer.portals[1];
        GameManager.CreatureManager.RefundCreatureFromPortal("goblin", portal.summon_timer.StartTimeMS);
        Assert.Single(GameManager.CurrentPlayer.portals, p => p == null);
        Assert.True(m_s.Until(() => Queued("goblin") == 1 && (long)m_s.Player["gold"] == gold - 25), "refunds not recorded");

        uint cost = GameManager.CreatureManager.GetPendingSummonCost();
        long gems = m_s.Gems();
        Assert.Contains("QuantityLabel: x1", Host.Commands.Screen());
        m_s.Run("click SummonWindow/RushButton");
        Assert.True(m_s.Until(() => Queued("goblin") == 0 && InArmy("goblin") == army + 1), "AccelerateSummon not recorded");
        Assert.True(cost > 0);
        Assert.Equal(gems - cost, m_s.Gems());
        // The empty portals show no count or time.
        Assert.DoesNotContain("Portal", Host.Commands.Screen());
        m_s.Run("click SummonWindow/BackButton");
        Assert.Equal(BuildUIController.State.Initial, BuildUIController.CurrentState);
    }

    /// <summary>A room bought from the shop's rooms page (resources short bought with gems), dragged to a tile and
    /// confirmed; rushed from its panel.</summary>
    Building PlaceAndRushRoom(string type, IntVector2 at)
    {
        m_s.Run("click HUD/ShopButton");
        m_s.Run("click 000_Rooms/Button");
        string item = GameObject.Find("UI Root/Shop/Views/CategoryView/Grid").transform.Cast<Transform>().First(t => t.name.EndsWith("_" + type)).name;
        m_s.Run("click " + item + "/Button");
        BuyShortfall();
        BuildCursor cursor = GameManager.BuildManager.BuildCursor;
        // Let go a quarter tile past the spot's centre: the cursor keeps its grab point, and its tile is rounded down.
        Vector2 from = m_s.ScreenPoint(cursor.Position, 0f), to = Camera.main.WorldToScreenPoint(new Vector3(at.x + 0.75f, 0f, at.y + 0.75f));
        m_s.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.x, from.y, to.x, to.y));
        Assert.True(cursor.IsPositionValid, "no room at " + cursor.Position);
        m_s.Run("click ConfirmButton");
        BuyShortfall();
        Assert.True(m_s.Until(() => BuildingAt(at.x, at.y) != null), "PlaceBuilding not recorded");
        Building room = RushRoom(GameManager.Layout.GetBuildingAt(at));
        Assert.DoesNotContain(m_s.Exceptions, e => e.Contains("AnimatedBuildingConstruction"));   // the room's rise ran
        return room;
    }

    /// <summary>The purchase prompt for resources short of a cost (the earlier jobs spent them): the rest bought with gems.</summary>
    void BuyShortfall()
    {
        if (DialogWindow.IsShowing() && Host.Commands.Screen().Contains("DIALOG_PURCHASE"))
            m_s.Run("click ResourceButton1");
    }

    /// <summary>A room under construction selected and rushed from its panel; selected again.</summary>
    Building RushRoom(Building room)
    {
        for (int i = 0; i < 3 && GameManager.BuildController.SelectedBuilding != room; i++)
            m_s.Tap(room.Tile);
        m_s.Run("click RushSlot/RushButton");
        Assert.True(m_s.Until(() => (int)BuildingAt(room.Tile.x, room.Tile.y)["tier"] == 0), "FinishBuilding not recorded: " + Host.Commands.Screen());
        for (int i = 0; i < 3 && GameManager.BuildController.SelectedBuilding != room; i++)
            m_s.Tap(room.Tile);
        return room;
    }

    // Typed: a training room bought from the shop and rushed; its panel's training button opens the
    // training room, where the goblin picked and trained starts the training (paid, on the server's record);
    // a second pick while it runs is refused; cancelled (confirmed in the dialog) it ends; trained again and
    // rushed, the goblin reaches tier 1 for gems (on the server's record too).
    [Fact]
    public void TrainAGoblinInANewTrainingRoomAndRushIt()
    {
        PlaceAndRushRoom("training_room", new IntVector2(9, 6));
        m_s.Run("click TrainingRoomSlot/TrainingRoomButton");
        Assert.Equal(BuildUIController.State.TrainingRoom, BuildUIController.CurrentState);
        const string goblin = "TrainingRoomWindow/CreatureGrid/MinionGrid/0/Button", troll = "TrainingRoomWindow/CreatureGrid/MinionGrid/1/Button";
        m_s.Run("click " + goblin);
        m_s.Run("click TrainingRoomWindow/TrainButton");
        BuyShortfall();
        Assert.True(m_s.Until(() => (string)m_s.Player["train_creature"] == "goblin"), "TrainCreature not recorded: " + Host.Commands.Screen());
        m_s.Run("click " + troll);
        Assert.Contains("ERR_TRAINING_IN_PROGRESS", Host.Commands.Screen());
        Assert.Equal("goblin", GameManager.CurrentPlayer.train_creature);

        m_s.Run("click TrainingRoomWindow/CancelButton");
        m_s.Run("click Button1");
        Assert.True(m_s.Until(() => m_s.Player["train_creature"].Type == JTokenType.Null), "CancelTrainCreature not recorded: " + Host.Commands.Screen());
        m_s.Run("click " + goblin);
        m_s.Run("click TrainingRoomWindow/TrainButton");
        BuyShortfall();
        long gems = m_s.Gems();
        m_s.Run("click TrainingRoomWindow/RushButton");
        Assert.Equal(1u, GameManager.CurrentPlayer.GetCreatureTier("goblin"));
        Assert.True(m_s.Until(() => m_s.Player["train_creature"].Type == JTokenType.Null
            && ((JArray)m_s.Player["creature_tiers"]).Any(t => (string)t["creature_type"] == "goblin" && (int)t["tier"] == 1)), "FinishTrainCreature not recorded");
        Assert.True(m_s.Gems() < gems, "the rush cost no gems");
        m_s.Run("click TrainingRoomWindow/BackButton");
        Assert.Equal(BuildUIController.State.Initial, BuildUIController.CurrentState);
    }

    /// <summary>Soft rock dug out by typed taps: each dig queued (a first tap may only deselect a building), then,
    /// once an imp starts it, rushed from its panel.</summary>
    void DigOut(params IntVector2[] tiles)
    {
        foreach (IntVector2 tile in tiles)
        {
            for (int i = 0; i < 3 && !GameManager.JobManager.HasJobAtPosition<DigJob>(tile); i++)
                m_s.Tap(tile, true);
            Assert.True(m_s.Until(() => DigTag(tile.x, tile.y) != null), "no CubeDigStart recorded at " + tile);
            m_s.Tap(tile, true);
            m_s.Run("click DigInfo/RushButton");
            Assert.True(m_s.Until(() => Rock(tile.x, tile.y) == 1), "rushed dig not recorded at " + tile);
        }
    }

    // Typed: a library bought from the shop (on room dug out beside the floor: rooms keep a tile apart, and
    // the one spot the starting dungeon leaves for a room holds the training room) and rushed; its library button
    // opens the spell list, where heal picked and researched (the gold short bought with gems) starts the research
    // (on the server's record); rushed, heal becomes known for gems (on the server's record too).
    [Fact]
    public void ResearchHealInANewLibraryAndRushIt()
    {
        DigOut(new IntVector2(14, 9), new IntVector2(14, 10));
        PlaceAndRushRoom("library", new IntVector2(13, 9));
        m_s.Run("click LibrarySlot/LibraryButton");
        Assert.Equal(BuildUIController.State.Library, BuildUIController.CurrentState);
        string heal = GameObject.Find("LeftPageGrid").transform.Cast<Transform>()
            .First(t => t.GetComponent<LibraryWindowListItem>().Data.spell_name == "heal").name;
        m_s.Run("click LeftPageGrid/" + heal);
        m_s.Run("click LibraryWindow/ResearchButton");
        BuyShortfall();
        Assert.True(m_s.Until(() => (string)m_s.Player["research_spell"] == "heal"), "ResearchSpell not recorded: " + Host.Commands.Screen());
        long gems = m_s.Gems();
        m_s.Run("click LibraryWindow/RushButton");
        Assert.True(GameManager.CurrentPlayer.SpellKnown("heal"));
        Assert.True(m_s.Until(() => ((JArray)m_s.Player["spell_tiers"]).Any(t => (string)t["spell_type"] == "heal")), "FinishResearchSpell not recorded");
        Assert.True(m_s.Gems() < gems, "the rush cost no gems");
        m_s.Run("click LibraryWindow/BackButton");
        Assert.Equal(BuildUIController.State.Initial, BuildUIController.CurrentState);
    }

    // Typed: a guard post bought from the shop (on room dug out beside the floor, as the library's) and
    // rushed; its immortals button opens the immortals window, where the warlock picked and bought is hired after
    // the purchase's countdown, unless cancelled in it; hired and set active, it guards the dungeon (on the server's
    // record too).
    [Fact]
    public void HireAnImmortalAndSetItActive()
    {
        DigOut(new IntVector2(12, 14), new IntVector2(13, 14));
        PlaceAndRushRoom("guard_post", new IntVector2(12, 13));
        m_s.Run("click ImmortalsSlot/ImmortalsButton");
        Assert.Equal(BuildUIController.State.Immortals, BuildUIController.CurrentState);
        m_s.Run("click ImmortalGrid/UnownedGrid/Grid/0");
        m_s.Run("click BuyNowButton/ParentObject");
        m_s.Run("click SelectedControls/CancelButton");
        m_s.Until(() => false, GameManager.CoreData.rush_timer_s + 0.5);
        Assert.Null(GameManager.CurrentPlayer.army.GetOwnedImmortal("immortal_warlock"));

        long stone;
        lock (m_s.Server.Accounts.Lock)
            stone = (long)m_s.Player["stone"];
        m_s.Run("click BuyNowButton/ParentObject");
        Assert.True(m_s.Until(() => GameManager.CurrentPlayer.army.GetOwnedImmortal("immortal_warlock") != null
            && ((JArray)m_s.Player["army"]["owned_immortals"]).Count == 1), "no immortals reply: " + Host.Commands.Screen());
        lock (m_s.Server.Accounts.Lock)
            Assert.Equal(stone - 100, (long)m_s.Player["stone"]);   // the warlock's price
        m_s.Run("click SelectedControls/SelectAsActiveButton");
        Assert.True(m_s.Until(() => (string)m_s.Player["army"]["active_immortal"] == "immortal_warlock"), "SetActiveImmortal not recorded");
        Assert.Equal("immortal_warlock", GameManager.CurrentPlayer.army.active_immortal);
        m_s.Run("click ImmortalsWindow/BackButton");
        Assert.Equal(BuildUIController.State.Initial, BuildUIController.CurrentState);
    }

    // Typed: the active immortal knocked down (set up by code as a lost defence leaves it: the client's
    // army and the server's record); in the guard post's immortals window its revive is rushed for gems, and the
    // server's reply leaves it standing.
    [Fact]
    public void RushTheReviveOfAKnockedDownImmortal()
    {
        lock (m_s.Server.Accounts.Lock)
            ((JArray)m_s.Player["army"]["owned_immortals"]).OfType<JObject>().Single(o => (string)o["immortal_type"] == "immortal_warlock")["knockdown_timer"]
                = new JObject { ["start_time_ms"] = SyncClock.Current, ["duration_ms"] = 3600000, ["acceleration_ms"] = 0, ["speed_percent"] = 100, ["speed_change_time_ms"] = 0 };
        GameManager.CurrentPlayer.army.GetOwnedImmortal("immortal_warlock").knockdown_timer.Start(3600000, 100);
        Assert.True(GameManager.CurrentPlayer.army.GetOwnedImmortal("immortal_warlock").IsDazed);
        uint gems = GameManager.CurrentPlayer.gems;
        Building post = Owned("guard_post");
        for (int i = 0; i < 3 && GameManager.BuildController.SelectedBuilding != post; i++)
            m_s.Tap(post.Tile);
        m_s.Run("click ImmortalsSlot/ImmortalsButton");
        m_s.Run("click ImmortalGrid/Background");   // the selection shown as it was: deselected, then picked again
        m_s.Run("click ImmortalGrid/OwnedGrid/Grid/0");
        m_s.Run("click ReviveButton/ParentObject");
        Assert.True(GameManager.CurrentPlayer.gems < gems, "the rush cost no gems");
        Assert.True(m_s.Until(() => (long)((JArray)m_s.Player["army"]["owned_immortals"]).OfType<JObject>().Single()["knockdown_timer"]["acceleration_ms"] > 0
            && !GameManager.CurrentPlayer.army.GetOwnedImmortal("immortal_warlock").IsDazed), "ReviveImmortalRequest not recorded");
        m_s.Run("click ImmortalsWindow/BackButton");
        Assert.Equal(BuildUIController.State.Initial, BuildUIController.CurrentState);
    }

    // Typed: the lair's panel's bolster button opens the bolster window; every free imp added (one more is
    // refused: none is free). Their gold is more than is left: the prompt offers the rest for gems; refused, nothing
    // happens; accepted, the imps bolster the lair; then one is taken off again (on the server's record too).
    [Fact]
    public void BolsterTheLairWithTwoImpsThenOne()
    {
        Building lair = Owned("lair");
        int x = lair.Tile.x, y = lair.Tile.y;
        for (int i = 0; i < 3 && GameManager.BuildController.SelectedBuilding != lair; i++)
            m_s.Tap(lair.Tile + lair.TileFootprint / 2);
        m_s.Run("click UnitInfo/BolsterSlot/BolsterButton");
        Assert.Equal(BuildUIController.State.Bolster, BuildUIController.CurrentState);
        int free = GameManager.JobManager.CountFreeWorkers;
        for (int i = 0; i < free + 1; i++)
            m_s.Run("click BolsterWindow/m_incButton");
        Assert.Equal(free.ToString(), GameObject.Find("UI Root/BolsterWindow/m_currentImps").GetComponent<UILabel>().text);
        Assert.Equal("0% ▶ " + lair.TieredBuildingData.primary_imp_bolster_percents[free - 1] + "%", GameObject.Find("UI Root/BolsterWindow/m_primaryBoostAmount").GetComponent<UILabel>().text);
        Assert.True(GameManager.CurrentPlayer.gold < 50 * free, "enough gold: no prompt to test");
        m_s.Run("click BolsterWindow/m_bolsterButtonAnchor/BolsterButton");
        Assert.Contains("DIALOG_PURCHASE_GOLD_TITLE", Host.Commands.Screen());
        m_s.Run("click DialogWindow/Window/RightButtonSlot/Button2");
        Assert.Equal(0, lair.BuildingData.num_bolstering_imps);
        long gems = m_s.Gems();
        m_s.Run("click BolsterWindow/m_bolsterButtonAnchor/BolsterButton");
        m_s.Run("click DialogWindow/Window/LeftButtonSlot/ResourceButton1");
        Assert.Equal(BuildUIController.State.Initial, BuildUIController.CurrentState);
        Assert.Equal(free, lair.BuildingData.num_bolstering_imps);
        Assert.True(m_s.Until(() => (int)BuildingAt(x, y)["num_bolstering_imps"] == free), "AddBolsteringImp not recorded");
        Assert.True(m_s.Gems() < gems, "the missing gold cost no gems");

        m_s.Run("click UnitInfo/BolsterSlot/BolsterButton");
        m_s.Run("click BolsterWindow/m_decButton");
        m_s.Run("click BolsterWindow/m_bolsterButtonAnchor/BolsterButton");
        Assert.Equal(free - 1, lair.BuildingData.num_bolstering_imps);
        Assert.True(m_s.Until(() => (int)BuildingAt(x, y)["num_bolstering_imps"] == free - 1), "RemoveBolsteringImp not recorded");
    }

    // Typed: a tap on the gold mine's resource icon collects what it has made since the account
    // began into the gold meter (on the server's record too); its claim icon then floats over it.
    [Fact]
    public void CollectGoldFromTheMine()
    {
        Building mine = Owned("gold_mine");
        Assert.True(m_s.Until(() => mine.BuildingController.IsResourceIconShowing()), "no resource icon");
        uint gold = GameManager.CurrentPlayer.gold;
        long recorded;
        lock (m_s.Server.Accounts.Lock)
            recorded = (long)m_s.Player["gold"];
        m_s.Tap(mine.Tile);
        Assert.True(GameManager.CurrentPlayer.gold > gold, "nothing collected");
        Assert.True(m_s.Until(() => (long)m_s.Player["gold"] > recorded), "HarvestBuilding not recorded");
        // The mine's claim icon shows in the resource icon's stead; the icons made at the dungeon's load raised nothing.
        Assert.True(m_s.Until(() => HostLogin.Shown("gold_mine_popup") != null), "no icon over the mine");
        Assert.DoesNotContain(m_s.Exceptions, e => e.Contains("BuildingPopup"));
    }

    // Typed: a tap on the lair selects it and its panel shows; the panel's info button opens its stats window
    // with its name and hit points; the back key closes it.
    [Fact]
    public void TapTheLairForItsInfo()
    {
        Building lair = Owned("lair");
        m_s.Tap(lair.Tile + lair.TileFootprint / 2);
        Assert.Same(lair, GameManager.BuildController.SelectedBuilding);
        Assert.True(MonoSingleton<BuildUIController>.Instance.UnitInfo.activeSelf);
        m_s.Run("click UnitInfo/InfoSlot/InfoButton");
        Assert.Equal(BuildUIController.State.UnitInfo, BuildUIController.CurrentState);
        Assert.Contains("BuildingInfo/BuildingName: BUILDING_lair", Host.Commands.Screen());
        InfoDisplayStatBar health = GameObject.Find("UI Root/UnitInfoWindow/ContentPanel/BuildingInfo/BarLayout/Health").GetComponent<InfoDisplayStatBar>();
        Assert.Equal((int)GameManager.CoreData.GetTieredBuildingData("lair").GetTier(lair.Tier).hit_points, health.GetCurrentValue());
        m_s.Run("back");
        Assert.Equal(BuildUIController.State.Initial, BuildUIController.CurrentState);
    }

    // The moved spike trap, spent as a defended raid leaves it (its record and the client's
    // data), is rearmed alone from its panel's rearm button (typed), then spent again and rearmed with
    // "rearm all" and the rearm window's confirm (typed; on the server's record too).
    [Fact]
    public void RearmASpentTrapThenAll()
    {
        Building trap = GameManager.Layout.GetBuildingAt(new IntVector2(13, 11));
        for (int pass = 0; pass < 2; pass++)
        {
            lock (m_s.Server.Accounts.Lock)
                BuildingAt(13, 11)["consumed"] = true;
            trap.BuildingData.consumed = true;
            // In the second pass the lair is tapped first: the trap's panel, still up from the first, shows afresh.
            if (pass == 1)
                m_s.Tap(Owned("lair").Tile + Owned("lair").TileFootprint / 2);
            m_s.Tap(trap.Tile);
            if (pass == 0)
                m_s.Run("click RearmSlot/RearmButton");
            else
            {
                m_s.Run("click RearmAllSlot/RearmAllButton");
                Assert.Equal(BuildUIController.State.Rearm, BuildUIController.CurrentState);
                m_s.Run("click RearmWindow/ConfirmButton");
            }
            Assert.False(trap.IsConsumedTrap);
            Assert.True(m_s.Until(() => !(bool)BuildingAt(13, 11)["consumed"]), "rearm not recorded");
        }
    }

    // Typed (late: the upgrade it lets through keeps an imp busy): with no imp free (two digs queued),
    // the gold mine's claim offers a third imp for gems; bought (after the gem countdown) it joins the workers
    // and the claim goes ahead (on the server's record too).
    [Fact]
    public void BuyAnImpWhenAllAreBusy()
    {
        m_s.Tap(new IntVector2(9, 5), true);
        m_s.Tap(new IntVector2(10, 5), true);
        Assert.True(m_s.Until(() => GameManager.JobManager.CountFreeWorkers == 0), "an imp is still free: " + GameManager.JobManager.CountFreeWorkers);
        Building mine = Owned("gold_mine");
        int workers = GameManager.JobManager.TotalWorkers;
        long gems = m_s.Gems();
        for (int i = 0; i < 3 && GameManager.BuildController.SelectedBuilding != mine; i++)
            m_s.Tap(mine.Tile + mine.TileFootprint / 2);
        m_s.Run("click UnitInfo/UpgradeSlot/UpgradeButton");
        m_s.Run("click UpgradeWindow/PurchaseButton");
        Assert.Contains("DIALOG_BUY_IMPS_TITLE", Host.Commands.Screen());
        m_s.Run("click DialogWindow/Window/LeftButtonSlot/ResourceButton1");
        Assert.True(m_s.Until(() => (int)m_s.Player["num_imps"] == 3, 4), "imp purchase not recorded");
        Assert.Equal(workers + 1, GameManager.JobManager.TotalWorkers);
        Assert.True(m_s.Until(() => (long)BuildingAt(mine.Tile.x, mine.Tile.y)["build_start_time"] != 0), "the upgrade did not go ahead");
        lock (m_s.Server.Accounts.Lock)
            Assert.True((long)m_s.Player["gems"] <= gems - 250, "the imp cost no gems");
    }

    // Typed: a drag across the dungeon pans the camera the other way; two touches drawn apart zoom it in.
    [Fact]
    public void DragPansTheCamera()
    {
        float x = Camera.main.transform.position.x;
        m_s.Run("drag 640 400 400 400");
        Assert.True(m_s.Until(() => Camera.main.transform.position.x > x + 1f), "the camera did not pan");
        float y = Camera.main.transform.position.y;
        m_s.Run("pinch 640 400 100 400");
        Assert.True(m_s.Until(() => Camera.main.transform.position.y < y - 0.5f), "the pinch did not zoom in");
    }

    // Typed: the imp meter's add button opens the shop's imps page; a swipe above an imp slaps nothing, a swipe
    // across it slaps it: the speed buff runs for the imps' slap duration (on the server's record too) and the local
    // notification of its end is scheduled.
    [Fact]
    public void SlapAnImpOnTheImpsPage()
    {
        PlayerData player = GameManager.CurrentPlayer;
        long before = player.imp_slap_time;
        m_s.Run("click HUD/ImpsMeter/AddResourceButton");
        GameObject shop = MonoSingleton<BuildUIController>.Instance.Shop;
        Collider imp = shop.GetComponentInChildren<UIImpController>().collider;
        Vector2 at = NGUITools.FindCameraForLayer(shop.layer).WorldToScreenPoint(imp.bounds.center);
        Swipe(at.x, at.y + 150f);
        Assert.Equal(before, player.imp_slap_time);

        Swipe(at.x, at.y);
        Assert.True(player.imp_slap_time > before, "no slap");
        Assert.True(DkUtil.IsImpSlapBoostActive());
        Assert.Equal(player.GetSlapDurationByNumberOfImps(player.num_imps), player.imp_slap_duration_ms);
        Assert.True(m_s.Until(() => (long)m_s.Player["imp_slap_time"] > 0 && (long)m_s.Player["imp_slap_duration_ms"] == player.imp_slap_duration_ms),
            "ImpSlap not recorded");
        Assert.Contains(NotificationServicesAndroid.scheduledLocalNotifications, n => (string)n.userInfo["type"] == "SLAP_IMP_BUFF_EXPIRED");
        m_s.Run("click Shop/CloseButton");
        Assert.Equal(BuildUIController.State.Initial, BuildUIController.CurrentState);
    }

    // Typed: the heart's upgrade from its panel charges the one currency the client's cost names, its
    // gold (on the server's record too); rushed, the unlock window pages through what its tier unlocks, then the tier's
    // achievement shows.
    [Fact]
    public void UpgradeTheHeartForItsGoldAloneAndPageThroughItsUnlocks()
    {
        Building heart = Owned("dungeon_heart");
        // An imp comes free first (the digs queued for buying an imp end): with none free, the purchase offers a rush instead.
        Assert.True(m_s.Until(() => GameManager.JobManager.CountFreeWorkers > 0, 30), "no imp came free");
        lock (m_s.Server.Accounts.Lock)
            m_s.Player["gold"] = m_s.Player["stone"] = 5000;
        GameManager.CurrentPlayer.gold = GameManager.CurrentPlayer.stone = 5000;
        for (int i = 0; i < 3 && GameManager.BuildController.SelectedBuilding != heart; i++)
            m_s.Tap(heart.Tile + heart.TileFootprint / 2);
        m_s.Run("click UnitInfo/UpgradeSlot/UpgradeButton");
        m_s.Run("click UpgradeWindow/PurchaseButton");
        Assert.True(m_s.Until(() => (long)BuildingAt(heart.Tile.x, heart.Tile.y)["build_start_time"] != 0), "UpgradeBuilding not recorded");
        lock (m_s.Server.Accounts.Lock)
            Assert.Equal(new[] { 3000L, 5000L }, new[] { (long)m_s.Player["gold"], (long)m_s.Player["stone"] });
        Assert.Equal(new[] { 3000u, 5000u }, new[] { GameManager.CurrentPlayer.gold, GameManager.CurrentPlayer.stone });
        for (int i = 0; i < 3 && GameManager.BuildController.SelectedBuilding != heart; i++)
            m_s.Tap(heart.Tile + heart.TileFootprint / 2);
        m_s.Run("click RushSlot/RushButton");
        Assert.True(m_s.Until(() => MonoSingleton<BuildUIController>.Instance.UnlocksWindow.activeSelf, 5), Host.Commands.Screen());
        for (int i = 0; i < 5 && MonoSingleton<BuildUIController>.Instance.UnlocksWindow.activeSelf; i++)
        {
            m_s.Run("click UnlocksWindow/SingleUnlockWindow");
            m_s.Until(() => false, 1.5);
        }
        Assert.False(MonoSingleton<BuildUIController>.Instance.UnlocksWindow.activeSelf);
        Assert.Contains("UI Root/AchievementUnlockedWindow", Host.Commands.Screen());
        m_s.Run("click AchievementUnlockedWindow/WindowRoot/CloseButton");
    }

    void Swipe(float x, float y)
    {
        m_s.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} {2} {1}", x - 60f, y, x + 60f));
    }
}
