using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using dkprotocol;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// One client in build mode for the shop and guild jobs: the host's start (its scenes, TitleScreen,
// the typed clicks, the frame loop) against an in-process server of this class's own address, ports
// and save folder.
public sealed class EconomyGuildSession : IDisposable
{
    public readonly GameServer.Server Server;
    public readonly ulong MyId;

    public EconomyGuildSession()
    {
        string dir = Path.Combine(Path.GetTempPath(), "J11-" + Guid.NewGuid().ToString("N"));
        Server = HostLogin.Server("127.0.0.11", 18011, 19011, dir);
        // A client left connected or in a game state by an earlier test starts over from nothing.
        Disconnect();
        HostLogin.Title(dir, delegate
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            GameManager.GuildData = new GuildData();
            GameManager.PendingGuildData.Reset();
        });
        Host.Commands input = new Host.Commands();
        Assert.True(HostLogin.Login(input), "not in build mode: " + Host.Commands.Screen());
        MyId = Server.Accounts.All().Single().AccountId;
        // The free gems for connecting a platform account are offered first: the keeper declines (the
        // platform sign-in stand-in is always signed out, so connecting fails); nothing is granted.
        DialogWindow dialog = MonoSingleton<DialogWindow>.Instance;
        IncentiveShown = EconomyGuildJobsTests.Pump(() => dialog.Window.activeInHierarchy && dialog.Title.text == StringTables.Ui["DIALOG_SOCIAL_INCENTIVE_GEMS_TITLE"], 10);
        input.Run("click Button2", 0);
        // The special offer the server pushed at sync pops up over the dungeon: the keeper continues.
        SpenderConversionOfferWindow offer = UnityEngine.Object.FindObjectOfType<SpenderConversionOfferController>().OfferWindow;
        OfferShown = EconomyGuildJobsTests.Pump(() => offer.gameObject.activeInHierarchy, 10);
        OfferScreen = Host.Commands.Screen() + " tut=" + MonoSingleton<TutorialController>.Instance.InHint + MonoSingleton<TutorialController>.Instance.InAnyTutorial + " aq=" + ActionQueue.Length + " ach=" + GameManager.CurrentPlayer.GetCachedAchievements().Count + " dlg=" + DialogWindow.IsShowing() + " mtx=" + MTXResolutionCache.AllowNewPurchase();
        OfferAcknowledgedBefore = (bool)Server.Accounts.Get(MyId).Player["acknowledged_spender_conversion_offer"];
        input.Run("click ContinueButton", 0);
    }

    public readonly bool OfferShown, OfferAcknowledgedBefore, IncentiveShown;
    public readonly string OfferScreen;

    public void Dispose()
    {
        Disconnect();
        EngineHost.Reset();
        Server.Stop();
    }

    static void Disconnect()
    {
        // ClientNet.Shutdown (internal to the game).
        typeof(GameManager).Assembly.GetType("ClientNet").GetMethod("Shutdown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
        try { GameStateMachine.GameState = null; }
        catch (Exception) { }   // the old state's end may find its scene gone
    }
}

// Shop and economy, guilds and tournaments: each through the game's own controller or
// window code, in-process on the engine stand-in, against the server stand-in on loopback.
public class EconomyGuildJobsTests : IClassFixture<EconomyGuildSession>
{
    readonly EconomyGuildSession m_session;
    GameServer.Server m_server { get { return m_session.Server; } }

    // Each job starts out of any guild, with no dialog up, and gems and gold to spend.
    public EconomyGuildJobsTests(EconomyGuildSession session)
    {
        m_session = session;
        Pump(() => false, 0.2);
        DialogWindow.Close();
        // The hall closed, its create dialog closed and emptied.
        GuildWindowCreateDialog create = MonoSingleton<BuildUIController>.Instance.GuildWindow.GetComponent<GuildWindow>().CreateDialog;
        if (create.gameObject.activeSelf)
            create.SendMessage("OnCloseButtonClicked");
        create.InputBox.text = "";
        if (MonoSingleton<BuildUIController>.Instance.GuildWindow.activeSelf)
            BuildUIController.CloseGuildClicked();
        if (BuildUIController.CurrentState == BuildUIController.State.Shop)
            BuildUIController.CloseShopClicked();
        if (BuildUIController.CurrentState == BuildUIController.State.Leaderboard)
            BuildUIController.CloseLeaderboardClicked();
        Pump(() => false, 0.1);
        DialogWindow.Close();
        GameManager.CurrentPlayer.gems = 5000;
        GameManager.CurrentPlayer.gold = 5000;
        GuildLair();
        // One round trip first, so the server has answered what the last job left asked.
        Refresh(() => true, "");
        lock (m_server.Accounts.Lock)
        {
            SeedGuild(g => new JArray());
            foreach (GameServer.Account a in m_server.Accounts.All())
            {
                a.Player["guild_name"] = "";
                a.Player["gems"] = 5000;
                a.Player["gold"] = 5000;
            }
        }
        Refresh(() => string.IsNullOrEmpty(GameManager.GuildData.guildName) && !GameManager.GuildData.IsInGuild(), "still in a guild");
        Pump(() => false, 0.1);
    }

    readonly Host.Commands m_user = new Host.Commands();

    // The user's typed commands, one after another, with frames run between them.
    void User(string commands)
    {
        foreach (string command in commands.Split(';'))
        {
            m_user.Run(command.Trim(), 0);
            Pump(() => false, 0.1);
        }
    }

    // A guild lair in the keeper's dungeon, as building one would leave it (creating a guild asks for one).
    static void GuildLair()
    {
        if (GameManager.DungeonData.GetBuildingByType("guild_lair") == null)
            GameManager.DungeonData.AddBuilding(new DungeonData.Building { type = "guild_lair" });
    }

    // Asks for the guild's status (as the hall's poll does) until the client's guild data shows the condition.
    void Refresh(Func<bool> done, string what)
    {
        Until(() =>
        {
            GuildData seen = null;
            Action<GuildData> got = d => seen = d;
            GuildController.GuildDataReceived += got;
            GuildController.SendGuildStatusQuery();
            Pump(() => seen != null, 2);
            GuildController.GuildDataReceived -= got;
            return done();
        }, what);
    }

    public static bool Pump(Func<bool> done, double seconds)
    {
        return HostLogin.Pump(done, seconds);
    }

    void Until(Func<bool> done, string what)
    {
        Assert.True(Pump(done, 10), what + "\n" + Host.Commands.Screen());
    }

    JObject Mine { get { return m_server.Accounts.Get(m_session.MyId).Player; } }

    long Gems { get { return (long)Mine["gems"]; } }

    // The dialog the game's code put up, by its title.
    static bool DialogShows(string title)
    {
        DialogWindow w = MonoSingleton<DialogWindow>.Instance;
        return w.Window.activeInHierarchy && w.Title.text == title;
    }

    // A second keeper on the server (as if they had logged in), with a platform id friends invite by.
    GameServer.Account SecondKeeper()
    {
        return m_server.Accounts.FindOrCreate("J11-second-device", null, "gp-second", GameServer.Server.NowMs());
    }

    // Changes the server's guild file as other keepers' own requests would have.
    void SeedGuild(Func<JArray, JArray> change)
    {
        string file = Path.Combine(m_server.Settings.SaveDir, "guilds.json");
        JArray guilds = File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
        File.WriteAllText(file, change(guilds).ToString());
    }

    // Another keeper's guild with its members (account, rank, ...); returns its id.
    ulong OthersGuild(string name, GuildRecord.GuildRecruitingStatus recruiting, params object[] accountRanks)
    {
        ulong id = 0;
        SeedGuild(g =>
        {
            id = g.Count == 0 ? 100 : g.Max(x => (ulong)x["id"]) + 1;
            JArray members = new JArray();
            for (int i = 0; i < accountRanks.Length; i += 2)
                members.Add(new JObject { ["account"] = (ulong)accountRanks[i], ["rank"] = (int)(GuildPlayerRecord.GuildPlayerRank)accountRanks[i + 1] });
            g.Add(new JObject { ["id"] = id, ["name"] = name, ["icon"] = 0, ["recruiting"] = (int)recruiting, ["gold_donated"] = 0,
                ["members"] = members, ["chat"] = new JArray() });
            return g;
        });
        return id;
    }

    // Puts another keeper into the client's guild with a rank.
    void JoinMine(GameServer.Account other, GuildPlayerRecord.GuildPlayerRank rank)
    {
        SeedGuild(g =>
        {
            JObject mine = g.OfType<JObject>().First(x => ((JArray)x["members"]).Any(m => (ulong)m["account"] == m_session.MyId));
            ((JArray)mine["members"]).Add(new JObject { ["account"] = other.AccountId, ["rank"] = (int)rank });
            return g;
        });
    }

    // The keeper creates a guild in the hall, by its typed name (the gems are spent after the rush countdown).
    void CreateGuild(string name)
    {
        User("click GuildButton; click SearchView/StartGuildButton; click CreateDialog/InputBox; type " + name + "; click CreateDialog/StartGuildButton");
        Until(() => GameManager.GuildData.guildName == name && (string)Mine["guild_name"] == name, "guild not created");
    }

    // A GuildController event's next value, after the action.
    T Next<T>(Action<Action<T>> subscribe, Action<Action<T>> unsubscribe, Action act) where T : class
    {
        T got = null;
        Action<T> handler = v => got = v;
        subscribe(handler);
        try
        {
            act();
            Until(() => got != null, "no reply of " + typeof(T).Name);
        }
        finally { unsubscribe(handler); }
        return got;
    }

    // ---- E. shop and economy --------------------------------------------------------------------

    [Fact]
    public void Job47_GemPurchaseFailsUnpaidAndTheServerRefusesReceipts()
    {
        long gems = Gems;
        PlayerPrefs.DeleteKey("has_seen_social_incentive_warning");
        // The gems tab lists the store's packs; buying one warns first of the unconnected platform account.
        User("click ShopButton; click 003_Gems/Button");
        Assert.Equal(3, HostLogin.Shown("SmallCategoryView/Grid").GetComponentsInChildren<ShopItemButton>().Count(b => b.gameObject.activeSelf));
        User("click 000_gems_small/Button");
        Assert.True(DialogShows(StringTables.Store["STORE_WARNING_HEADING"]));
        // Ignored: the purchase goes to the store, which answers unpaid; nothing stays pending, and again without the warning.
        User("click Button2; click 002_gems_large/Button");
        Assert.False(DialogShows(StringTables.Store["STORE_WARNING_HEADING"]));
        Assert.True(MTXResolutionCache.AllowNewPurchase());
        // No store ever hands out a receipt here; one sent anyway is refused by the server.
        MTXManager.SendValidatePurchase(ValidatePurchaseReceipt.FulfillmentResolutionDataType.GOOGLE_RECEIPT, "J11-tx", "receipt");
        Pump(() => false, 0.3);
        Assert.Equal(gems, Gems);
        Assert.Equal((uint)gems, GameManager.CurrentPlayer.gems);
        User("click Shop/CloseButton");
    }

    [Fact]
    public void Job48_BuyGoldAndStoneInTheShop()
    {
        // The treasury full: the gold item buys nothing.
        uint max = GameManager.CurrentPlayer.MaxGold;
        lock (m_server.Accounts.Lock) Mine["gold"] = max;
        GameManager.CurrentPlayer.gold = max;
        User("click ShopButton; click 004_Resources/Button");
        ShopItemButton goldItem = ShopItem(DungeonCubeResourceType.DCRT_GOLD);
        User("click " + HostLogin.PathOf(goldItem.gameObject) + "/Button");
        Pump(() => false, 0.5);
        Assert.Equal(max, (long)Mine["gold"]);
        Assert.Equal(5000, Gems);
        User("click Shop/CloseButton");
        // With room to store them, gold and stone are bought for gems.
        lock (m_server.Accounts.Lock) { Mine["gold"] = 100; Mine["stone"] = 100; }
        GameManager.CurrentPlayer.gold = 100;
        GameManager.CurrentPlayer.stone = 100;
        User("click ShopButton; click 004_Resources/Button");
        foreach (DungeonCubeResourceType resource in new[] { DungeonCubeResourceType.DCRT_GOLD, DungeonCubeResourceType.DCRT_STONE })
        {
            string field = resource == DungeonCubeResourceType.DCRT_GOLD ? "gold" : "stone";
            long had = (long)Mine[field], gems = Gems;
            ShopItemButton item = ShopItem(resource);
            User("click " + HostLogin.PathOf(item.gameObject) + "/Button");
            Until(() => (long)Mine[field] > had, field + " not bought");
            Assert.True(Gems < gems);
        }
        User("click Shop/CloseButton");
    }

    // The shop's item that sells the resource.
    static ShopItemButton ShopItem(DungeonCubeResourceType resource)
    {
        return HostLogin.Shown("SmallCategoryView/Grid").GetComponentsInChildren<ShopItemButton>().First(b => b.gameObject.activeSelf
            && (typeof(ShopItemButton).GetField("m_data", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(b) as ShopResourceItemData)?.ResourceType == resource);
    }

    [Fact]
    public void Job48_BuyGoldFromTheNotEnoughResourcesPrompt()
    {
        uint cost = GameManager.CoreData.GetResourceCost(500);
        DialogWindow.ShowPurchaseGoldPrompt(500);
        MonoSingleton<DialogWindow>.Instance.SendMessage("OnButton1Clicked");
        Until(() => (long)Mine["gold"] == 5500, "gold not bought");
        Assert.Equal(5000 - cost, Gems);
        Assert.Equal(5000 - cost, GameManager.CurrentPlayer.gems);
    }

    [Fact]
    public void Job48_TooFewGemsOpensTheGemsPromptAndBuysNothing()
    {
        GameManager.CurrentPlayer.gems = 0;
        DialogWindow.ShowPurchaseStonePrompt(500);
        MonoSingleton<DialogWindow>.Instance.SendMessage("OnButton1Clicked");
        Until(() => DialogShows(StringTables.Store["STORE_NOT_ENOUGH_GEMS_HEADING"]), "no gems prompt");
        Pump(() => false, 0.3);
        Assert.Equal(5000, Gems);
    }

    [Fact]
    public void Job49_BuyTheCaveInShieldItCountsDownAndCoolsDown()
    {
        lock (m_server.Accounts.Lock) { List("active_boosts").Clear(); List("boost_cooldowns").Clear(); }
        GameManager.CurrentPlayer.active_boosts.Clear();
        GameManager.CurrentPlayer.boost_cooldowns.Clear();
        // The boosts tab, the cave-in shield's page, its item; confirmed, it is bought after the rush countdown.
        User("click ShopButton; click 005_Boosts/Button; click 000_BOOST_CAVE_IN/Button");
        Assert.Single(HostLogin.Shown("BoostCategoryView/Grid").GetComponentsInChildren<ShopItemButton>().Where(b => b.gameObject.activeSelf));
        User("click BoostCategoryView/Grid/000_BOOST_CAVE_IN/Button");
        Assert.True(DialogShows(StringTables.Boost["WISH_TO_PURCHASE_BOOST_TITLE"]));
        User("click Button1");
        Until(() => GameManager.CurrentPlayer.active_boosts.Any(b => b.type == (uint)BoostType.BT_CAVE_IN), "no cave-in shield");
        Assert.Equal(5000 - 100, Gems);
        // Back on the boosts page, the shield's countdown shows.
        User("click Shop/BackButton");
        UILabel timer = HostLogin.Shown("SubMenuCategoryView/Grid/000_BOOST_CAVE_IN/TimerText").GetComponent<UILabel>();
        Assert.Equal(StringTables.Store["STORE_EXPIRES", DkUtil.FormatShortTimerTextMS(GameManager.CurrentPlayer.active_boosts.First(b => b.type == (uint)BoostType.BT_CAVE_IN).expires - SyncClock.Current, 2)], timer.text);
        // While it cools down the item is greyed and off; bought anyway, the server refuses and charges nothing more.
        User("click 000_BOOST_CAVE_IN/Button");
        ShopItemButton item = HostLogin.Shown("BoostCategoryView/Grid/000_BOOST_CAVE_IN").GetComponent<ShopItemButton>();
        Assert.False(item.IsEnabled);
        User("click BoostCategoryView/Grid/000_BOOST_CAVE_IN/Button; click Button1");
        Pump(() => false, GameManager.CoreData.rush_timer_s + 0.5);
        Assert.Equal(5000 - 100, Gems);
        Assert.Single(List("boost_cooldowns"));
        User("click Shop/CloseButton");
    }

    JArray List(string field)
    {
        if (Mine[field] == null) Mine[field] = new JArray();
        return (JArray)Mine[field];
    }

    [Fact]
    public void Job50_TheServersSpecialOfferPopsUpAndIsContinued()
    {
        // At login (the session's start) the offer popped up by itself, not yet acknowledged, and was continued.
        Assert.True(m_session.OfferShown, m_session.OfferScreen);
        Assert.False(m_session.OfferAcknowledgedBefore);
        Until(() => (bool)Mine["acknowledged_spender_conversion_offer"], "offer not acknowledged");
        Assert.True(GameManager.CurrentPlayer.spender_conversion_offer_duration_ms > 0);
    }

    [Fact]
    public void Job51_TheFreeGemsForConnectingAreOfferedButTheSignedOutStandInGetsNone()
    {
        Assert.True(m_session.IncentiveShown);
        Assert.False((bool)Mine["granted_social_incentive"]);
        Assert.Empty((JArray)m_server.Accounts.Get(m_session.MyId).Record["platform_ids"]);
        Assert.False(MonoSingleton<SocialController>.Instance.GC_IsUserAuthenticated());
    }

    // ---- F. guilds --------------------------------------------------------------------------------

    [Fact]
    public void Job52And53_OpenTheHallAndCreateAGuildByItsTypedName()
    {
        User("click GuildButton");
        Assert.Equal(BuildUIController.State.Guild, BuildUIController.CurrentState);
        Assert.NotNull(HostLogin.Shown("GuildWindow/SearchView"));
        User("click SearchView/StartGuildButton; click CreateDialog/InputBox; type Pit Fiends; click CreateDialog/StartGuildButton");
        // The gems are spent after the rush countdown; the hall's poll then shows the guild's roster.
        Until(() => (string)Mine["guild_name"] == "Pit Fiends", "guild not created");
        Assert.Equal(5000 - GameManager.CoreData.guild_creation_gem_cost, Gems);
        Until(() => GameManager.GuildData.guildName == "Pit Fiends", "no status");
        Assert.Equal(m_session.MyId, GameManager.GuildData.leader.playerAccountId);
        User("click RosterButton");
        Until(() => HostLogin.Shown("RosterView/RosterGrid/0") != null, "no roster");
    }

    [Fact]
    public void Job53_ANameTooShortIsRefusedWithItsDialog()
    {
        User("click GuildButton; click SearchView/StartGuildButton; click CreateDialog/InputBox; type ab; click CreateDialog/StartGuildButton");
        Assert.True(DialogShows(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"]));
        Pump(() => false, 0.5);
        Assert.Equal(5000, Gems);
        Assert.True(string.IsNullOrEmpty(GameManager.GuildData.guildName));
    }

    [Fact]
    public void Job54_EditTheGuildsIconAndRecruitingInItsSettings()
    {
        CreateGuild("Pit Fiends");
        User("click SettingsButton; click SettingsView/IconGrid/3; click ClosedCheckbox; click SettingsView/ApplyButton");
        Refresh(() => GameManager.GuildData.guildIcon == GameManager.GuildClientData.banners[3].id
            && GameManager.GuildData.recruitingStatus == GuildRecord.GuildRecruitingStatus.CLOSED, "settings not saved");
    }

    [Fact]
    public void Job55_SearchByTypedNameThenAskToJoinOneGuildAndJoinAnother()
    {
        GameServer.Account other = SecondKeeper();
        OthersGuild("Dread Hall", GuildRecord.GuildRecruitingStatus.OPEN, other.AccountId, GuildPlayerRecord.GuildPlayerRank.LEADER);
        OthersGuild("Dread Keep", GuildRecord.GuildRecruitingStatus.INVITE_ONLY, other.AccountId + 99, GuildPlayerRecord.GuildPlayerRank.LEADER);
        OthersGuild("Pit Hall", GuildRecord.GuildRecruitingStatus.OPEN, other.AccountId + 98, GuildPlayerRecord.GuildPlayerRank.LEADER);
        User("click GuildButton; click SearchBox; type dread; click SearchGuildsButton");
        Until(() => Rows("GuildListGrid").Count(r => r.activeSelf) == 2, "no search result");
        Assert.Equal(new[] { "Dread Hall", "Dread Keep" }, Rows("GuildListGrid").Where(r => r.activeSelf).Select(r => r.GetComponent<GuildWindowSearchItem>().GuildNameLabel.text).OrderBy(n => n));
        // An invite-only guild takes a request; an open one takes the keeper at once.
        User("click " + Row("GuildListGrid", "Dread Keep") + "/JoinButton");
        Until(() => UnityEngine.Object.FindObjectOfType<GuildWindowSearchView>().ResponseLabel.text == StringTables.Guild["JOIN_GUILD_REQUEST_SUCCESS"], "the request not read as sent");
        Refresh(() => GameManager.GuildData.thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.REQUESTOR, "no request pending");
        User("click SearchButton; click SearchBox; type dread; click SearchGuildsButton");
        Until(() => Rows("GuildListGrid").Count(r => r.activeSelf) == 2, "no search result");
        User("click " + Row("GuildListGrid", "Dread Hall") + "/JoinButton");
        Until(() => (string)Mine["guild_name"] == "Dread Hall", "not joined");
    }

    // Taps a row (again, if the first tap closed it) until its button shows, then the button.
    void Press(string row, string button)
    {
        User("click " + row + "/ItemButton");
        if (HostLogin.Shown(row + "/" + button) == null)
            User("click " + row + "/ItemButton");
        User("click " + row + "/" + button);
    }

    // A list's rows, and the path of the row whose name label reads the name.
    static List<GameObject> Rows(string grid)
    {
        GameObject g = HostLogin.Shown(grid);
        List<GameObject> rows = new List<GameObject>();
        if (g != null)
            foreach (Transform t in g.transform) rows.Add(t.gameObject);
        return rows;
    }

    static string Row(string grid, string name)
    {
        return HostLogin.PathOf(Rows(grid).First(r => r.activeSelf && r.GetComponentsInChildren<UILabel>().Any(l => l.text == name)));
    }

    [Fact]
    public void Job56_LeaveTheGuildFromTheHall()
    {
        CreateGuild("Pit Fiends");
        User("click SearchButton; click LeaveGuildButton");
        Assert.True(DialogShows(StringTables.Guild["LEAVE_GUILD_DIALOG_TITLE"]));
        User("click Button1");
        Until(() => (string)Mine["guild_name"] == "", "still in the guild");
        Until(() => HostLogin.Shown("SearchView/ResponseLabel").GetComponent<UILabel>().text == StringTables.Guild["LEAVE_GUILD_SUCCESS"], "no reply shown");
    }

    [Fact]
    public void Job57_InviteAFriendFromTheFriendsListThenCancelTheInvite()
    {
        // The friend's social id, recorded at their own sign-in; the setting names them and one never linked.
        GameServer.Account friend = m_server.Accounts.FindOrCreate("J11-friend-device", null, "31", GameServer.Server.NowMs());
        Environment.SetEnvironmentVariable("SOCIAL_FRIENDS", "31:Friend Keep,32:Stranger");
        CreateGuild("Pit Fiends");
        // Signed in from the friends list (its legal notice, yes), the list opened again shows the friends.
        User("click GuildWindow/CloseButton; click LeaderboardButton; click FriendsTab; click FriendsListView/FacebookButton; click Button1; click LeagueTab; click FriendsTab");
        Until(() => ((JArray)m_server.Accounts.Get(m_session.MyId).Record["platform_ids"]).Count == 1, "social id not linked");
        Press(Row("FriendsGrid", "Friend Keep"), "InviteButton");
        Until(() => DialogShows(StringTables.Guild["INVITE_BUTTON"]), "invite not sent");
        User("click Button1");
        Press(Row("FriendsGrid", "Stranger"), "InviteButton");
        Until(() => Host.Commands.Screen().Contains(StringTables.Guild["DIALOG_USER_NOT_LINKED"]), "a stranger invited");
        // The invite is cancelled from the hall's messages.
        User("click Button1; click LeaderboardWindow/BackButton; click GuildButton");
        Refresh(() => GameManager.GuildData.invitees.Any(i => i.playerAccountId == friend.AccountId), "invitee not listed");
        User("click MessagesButton");
        Press(Row("InviteesGrid", (string)friend.Player["dungeon_name"]), "CancelButton");
        Refresh(() => !GameManager.GuildData.invitees.Any(), "invite still listed");
        // Signed out in the settings, the server forgets the social id.
        User("click GuildWindow/CloseButton; click SettingsButton; click SettingsWindow/FacebookButton; click SettingsWindow/CloseButton");
        Until(() => ((JArray)m_server.Accounts.Get(m_session.MyId).Record["platform_ids"]).Count == 0, "social id still linked");
        Assert.False(MonoSingleton<SocialController>.Instance.FacebookAuthenticated);
    }

    [Fact]
    public void Job57_DeclineAnInviteThenAcceptAnotherKeepersInvite()
    {
        GameServer.Account other = SecondKeeper();
        // Each invite shows in the hall's messages: one declined there, the next accepted.
        foreach (string guild in new[] { "Dread Keep", "Dread Hall" })
        {
            OthersGuild(guild, GuildRecord.GuildRecruitingStatus.INVITE_ONLY, other.AccountId, GuildPlayerRecord.GuildPlayerRank.LEADER,
                        m_session.MyId, GuildPlayerRecord.GuildPlayerRank.INVITEE);
            Refresh(() => GameManager.GuildData.guildName == guild && GameManager.GuildData.thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.INVITEE, "invite not seen");
            User("click GuildButton; click MessagesButton");
            Press(Row("RequestersGrid", guild), guild == "Dread Keep" ? "DeclineButton" : "AcceptButton");
            if (guild == "Dread Keep")
                Refresh(() => string.IsNullOrEmpty(GameManager.GuildData.guildName), "invite not declined");
            User("click GuildWindow/CloseButton");
        }
        Until(() => (string)Mine["guild_name"] == "Dread Hall", "invite not accepted");
    }

    [Fact]
    public void Job58_ApproveOneJoinRequestAndDenyAnother()
    {
        CreateGuild("Pit Fiends");
        GameServer.Account asker = SecondKeeper();
        GameServer.Account other = m_server.Accounts.FindOrCreate("J11-third-device", null, "gp-third", GameServer.Server.NowMs());
        JoinMine(asker, GuildPlayerRecord.GuildPlayerRank.REQUESTOR);
        JoinMine(other, GuildPlayerRecord.GuildPlayerRank.REQUESTOR);
        Refresh(() => GameManager.GuildData.requestors.Count == 2, "requests not seen");
        User("click MessagesButton");
        Press(Row("RequestersGrid", (string)asker.Player["dungeon_name"]), "AcceptButton");
        Until(() => (string)asker.Player["guild_name"] == "Pit Fiends", "not approved");
        Press(Row("RequestersGrid", (string)other.Player["dungeon_name"]), "DeclineButton");
        Refresh(() => GameManager.GuildData.members.Any(m => m.playerAccountId == asker.AccountId) && !GameManager.GuildData.requestors.Any(), "requests not processed");
        Assert.Equal("", (string)other.Player["guild_name"]);
    }

    [Fact]
    public void Job59_PromoteDemoteAndBanishFromTheRoster()
    {
        CreateGuild("Pit Fiends");
        GameServer.Account member = SecondKeeper();
        JoinMine(member, GuildPlayerRecord.GuildPlayerRank.MEMBER);
        member.Player["guild_name"] = "Pit Fiends";
        Refresh(() => GameManager.GuildData.members.Any(), "member not seen");
        User("click RosterButton");
        Press(Row("RosterGrid", (string)member.Player["dungeon_name"]), "PromoteButton");
        Until(() => GameManager.GuildData.lieutenants.Any(l => l.playerAccountId == member.AccountId), "not promoted");
        Press(Row("RosterGrid", (string)member.Player["dungeon_name"]), "DemoteButton");
        Until(() => GameManager.GuildData.members.Any(l => l.playerAccountId == member.AccountId), "not demoted");
        Press(Row("RosterGrid", (string)member.Player["dungeon_name"]), "KickButton");
        Assert.True(DialogShows(StringTables.Guild["DIALOG_GUILD_WARNING_TITLE"]));
        User("click Button1");
        Until(() => (string)member.Player["guild_name"] == "", "not banished");
        Refresh(() => !GameManager.GuildData.lieutenants.Any() && !GameManager.GuildData.members.Any(), "still listed");
    }

    [Fact]
    public void Job60_ChatBehindTheAgeGateFilteredAndSharedWithTheGuild()
    {
        CreateGuild("Pit Fiends");
        GameServer.Account member = SecondKeeper();
        JoinMine(member, GuildPlayerRecord.GuildPlayerRank.MEMBER);
        SeedGuild(g =>
        {
            ((JArray)g[0]["chat"]).Add(new JObject { ["account"] = member.AccountId, ["title"] = "Second", ["text"] = "hello keeper", ["time"] = GameServer.Server.NowMs() });
            return g;
        });
        PlayerPrefs.DeleteKey("age_gate_over_age");
        // Born this year (the gate's first date): too young, the gate closes onto the roster.
        User("click ChatButton");
        Assert.NotNull(HostLogin.Shown("AgeGate/Window"));
        User("click AgeGate/Window/SubmitButton");
        Assert.Null(HostLogin.Shown("AgeGate/Window"));
        Assert.NotNull(HostLogin.Shown("GuildWindow/RosterView"));
        // Thirty years back: old enough, the chat shows the guild's log.
        User("click ChatButton; click YearGrid/30; click AgeGate/Window/SubmitButton");
        Assert.Equal(1, PlayerPrefs.GetInt("age_gate_over_age", 0));
        Until(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.text == "hello keeper" && l.gameObject.activeInHierarchy), "log not shown");
        // Sent through the filter: the word on the list is masked in what the guild keeps.
        User("click ChatView/InputBox; type damn fine cave; click ChatView/SubmitButton");
        Until(() => JArray.Parse(File.ReadAllText(Path.Combine(m_server.Settings.SaveDir, "guilds.json")))[0]["chat"].Count() == 2, "not sent");
        string said = (string)JArray.Parse(File.ReadAllText(Path.Combine(m_server.Settings.SaveDir, "guilds.json")))[0]["chat"].Last["text"];
        Assert.EndsWith(" fine cave", said);
        Assert.DoesNotContain("damn", said);
    }

    // Typed: the hall's donate button opens the troop dialog; two goblins tapped and donated (after the
    // action's countdown) leave the keeper's army for the guild's, and the cooldown that starts is bought off
    // with gems from its overlay (after the rush countdown). Tapped more often than the keeper has goblins,
    // only the goblins there are queued: the rest are donated.
    [Fact]
    public void Job61_DonateTroopsBuyOffTheCooldownAndDonateTheRest()
    {
        CreateGuild("Pit Fiends");
        JObject goblins = ((JArray)Mine["army"]["army_list"]).OfType<JObject>().First(c => (string)c["creature"] == "goblin");
        int had = (int)goblins["count"];
        long gems = Gems;
        User("click DonateTroopsButton");
        string goblin = CreatureButton("DonateTroopsDialog", "goblin");
        User("click " + goblin + "; click " + goblin + "; click DonateTroopsDialog/ActionButtonParent/ActionButton");
        Until(() => (int)goblins["count"] == had - 2, "troops not donated");
        Assert.Equal(2, (int)Guild()["army"]["goblin"]);
        Until(() => HostLogin.Shown("DonateTroopsDialog/CooldownOverlay") != null, "no cooldown shown");
        Assert.False(GameObject.Find(goblin).GetComponent<BoxCollider>().enabled);
        // The cooldown, bought off from its overlay.
        User("click DonateTroopsDialog/CooldownOverlay/CoolDownParent/RushButton");
        Until(() => Gems == gems - GameManager.CoreData.guild_variables.donation_accelerate_cost, "cooldown not bought off");
        Until(() => HostLogin.Shown("DonateTroopsDialog/CooldownOverlay") == null, "cooldown still shown");
        // One tap more than the goblins left: the last is refused; the rest are donated.
        for (int i = 0; i <= had - 2; i++)
            User("click " + goblin);
        Assert.False(GameObject.Find(goblin).GetComponent<BoxCollider>().enabled);
        User("click DonateTroopsDialog/ActionButtonParent/ActionButton");
        Until(() => (int)goblins["count"] == 0, "the rest not donated");
        Assert.Equal(had, (int)Guild()["army"]["goblin"]);
    }

    // Typed: with other members' goblins in the guild's pool, the guild lair's panel opens the withdraw
    // dialog; two goblins tapped and withdrawn (after the action's countdown) join the keeper's guild army from the
    // pool, and the cooldown is bought off with gems.
    [Fact]
    public void Job61_WithdrawGuildTroopsAtTheLairAndBuyOffTheCooldown()
    {
        CreateGuild("Pit Fiends");
        SeedGuild(g =>
        {
            g.OfType<JObject>().First(x => (string)x["name"] == "Pit Fiends")["army"] = new JObject { ["goblin"] = 3 };
            return g;
        });
        User("click GuildWindow/CloseButton");
        Building lair = BuildGuildLair();
        Tap(lair.Tile + IntVector2.One);
        User("click UnitInfo/WithdrawTroopsSlot/WithdrawTroopsButton");
        Assert.Equal(BuildUIController.State.WithdrawTroops, BuildUIController.CurrentState);
        string goblin = CreatureButton("WithdrawTroopsDialog", "goblin");
        Until(() => GameObject.Find(goblin).GetComponent<BoxCollider>().enabled, "no goblins to withdraw");
        User("click " + goblin + "; click " + goblin + "; click WithdrawTroopsDialog/ActionButtonParent/ActionButton");
        Until(() => Mine["army"]["guild_army_list"].Any(c => (string)c["creature"] == "goblin" && (int)c["count"] == 2), "troops not withdrawn");
        Assert.Equal(1, (int)Guild()["army"]["goblin"]);
        Until(() => HostLogin.Shown("WithdrawTroopsDialog/CooldownOverlay") != null, "no cooldown shown");
        long gems = Gems;
        User("click WithdrawTroopsDialog/CooldownOverlay/CoolDownParent/RushButton");
        Until(() => Gems == gems - GameManager.CoreData.guild_variables.withdrawal_accelerate_cost, "cooldown not bought off");
        User("click WithdrawTroopsDialog/CloseButton");
        Assert.Equal(BuildUIController.State.Initial, BuildUIController.CurrentState);
    }

    // The keeper's guild lair, built the way a user does: the one the class's start put in the dungeon's data (for
    // the guild's windows) gives way to one from the shop's rooms, set beside the floor east of the heart once six
    // rock tiles there are dug (each dig rushed from its panel), and rushed from its own panel.
    Building BuildGuildLair()
    {
        Building lair = GameManager.Layout.Buildings.Find(b => b.Type == "guild_lair");
        if (lair != null)
            return lair;
        GameManager.DungeonData.RemoveBuilding(GameManager.DungeonData.GetBuildingByType("guild_lair"));
        lock (m_server.Accounts.Lock) Mine["stone"] = 5000;
        GameManager.CurrentPlayer.stone = 5000;
        for (int x = 14; x <= 15; x++)
            for (int y = 9; y <= 11; y++)
            {
                IntVector2 rock = new IntVector2(x, y);
                Tap(rock, 1f);
                Until(() => GameManager.JobManager.HasJobAtPosition<DigJob>(rock), "no dig at " + rock);
                Tap(rock, 1f);
                User("click DigInfo/RushButton");
                Until(() => GameManager.Layout[rock].IsFlat, "not dug: " + rock);
            }
        User("click ShopButton; click 000_Rooms/Button");
        User("click " + HostLogin.PathOf(HostLogin.Shown("_guild_lair/Button")));
        BuildCursor cursor = GameManager.BuildManager.BuildCursor;
        Vector2 a = ScreenPoint(cursor.Position, 0f), b = ScreenPoint(new IntVector2(13, 9), 0f);
        User(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", a.x, a.y, b.x, b.y));
        Assert.True(cursor.IsPositionValid, "no room at " + cursor.Position);
        User("click ConfirmButton");
        lair = GameManager.Layout.Buildings.Find(b => b.Type == "guild_lair");
        Tap(lair.Tile + IntVector2.One);
        User("click UnitInfo/RushSlot/RushButton");
        Until(() => !lair.IsBuilding, "lair not built");
        Until(() => Mine["dungeons"][0]["buildings"].Any(x => (string)x["type"] == "guild_lair" && (int)x["tier"] == 0), "lair not recorded");
        return lair;
    }

    static Vector2 ScreenPoint(IntVector2 tile, float height)
    {
        return Camera.main.WorldToScreenPoint(new Vector3(tile.x + 0.5f, height, tile.y + 0.5f));
    }

    // A user's tap on a dungeon tile (the floor, or the top of rock).
    void Tap(IntVector2 tile, float height = 0f)
    {
        Vector2 at = ScreenPoint(tile, height);
        User(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", at.x, at.y));
    }

    // The path of a troop dialog's creature button.
    static string CreatureButton(string dialog, string creature)
    {
        GuildCreatureGridButton button = HostLogin.Shown(dialog).GetComponentsInChildren<GuildCreatureGridButton>().First(b => b.Creature == creature);
        return HostLogin.PathOf(button.gameObject) + "/Button";
    }

    // The keeper's guild in the server's file.
    JObject Guild()
    {
        return JArray.Parse(File.ReadAllText(Path.Combine(m_server.Settings.SaveDir, "guilds.json"))).OfType<JObject>()
            .First(g => ((JArray)g["members"]).Any(m => (ulong)m["account"] == m_session.MyId));
    }

    // Typed: the perks view (from the roster) offers the donation only once the guild has reached the next
    // perk's level: its level follows the achievement ranks the members have earned (a hundred combat points earn
    // the first). Donating the gold the perk still needs with too little gold shows the gold prompt; the rest
    // bought there with gems, the donation goes on: the keeper's gold goes to the guild, the perk bar fills.
    [Fact]
    public void Job62_DonateGoldForTheNextPerkOnceTheGuildHasItsLevel()
    {
        CreateGuild("Gold Hoard");
        User("click RosterButton; click ViewPerksButton");
        Assert.NotNull(HostLogin.Shown("GuildWindow/PerksView"));
        Assert.Null(HostLogin.Shown("PerksView/DonateButton"));
        lock (m_server.Accounts.Lock) { Mine["combat_points_lifetime"] = 100; Mine["gold"] = 1000; }
        GameManager.CurrentPlayer.gold = 1000;
        Refresh(() => GameManager.GuildData.GuildLevel == 1, "guild level not raised");
        User("click RosterButton; click ViewPerksButton");
        uint needed = GuildWindowPerksView.GoldNeeded;
        Assert.True(needed > 1000);
        User("click PerksView/DonateButton; click DonateDialog/MaxButton; click DonateDialog/ConfirmButton");
        Assert.True(DialogShows(StringTables.Ui["DIALOG_PURCHASE_GOLD_TITLE"]));
        long gems = Gems;
        User("click DialogWindow/Window/LeftButtonSlot/ResourceButton1");
        Until(() => (uint)Guild()["gold_donated"] == needed, "gold not donated");
        Assert.True(Gems < gems);
        Assert.Equal(0, (long)Mine["gold"]);
        Until(() => GameManager.GuildData.goldDonated == needed && HostLogin.Shown("PerksView/DonateDialog") == null, "donation not shown");
        Assert.Equal(1f, HostLogin.Shown("GuildWindow/PerksView").GetComponent<GuildWindowPerksView>().GoldDonatedSlider.sliderValue);
        lock (m_server.Accounts.Lock) Mine["combat_points_lifetime"] = 0;
    }

    [Fact]
    public void Job63_GuildAchievementsAreListed()
    {
        CreateGuild("Pit Fiends");
        // The tab asks for the guild's achievements; each is listed, open or completed.
        User("click AchievementsButton");
        GuildWindowAchievementsView view = HostLogin.Shown("GuildWindow/AchievementsView").GetComponent<GuildWindowAchievementsView>();
        Func<string, Transform[]> rows = t => view.transform.Find(t + "/Grid").Cast<Transform>().ToArray();
        Until(() => rows("IncompleteTable").Length + rows("CompletedTable").Length >= GameManager.CoreData.GuildAchievements.guild_achievements.Count, "achievements not listed");
        Assert.True(GameManager.CoreData.GuildAchievements.guild_achievements.Count > 1);
    }

    [Fact]
    public void Job64_TournamentStatusResultsAndPayoutFromTheGuildsStandings()
    {
        CreateGuild("Pit Fiends");
        GameServer.Account member = SecondKeeper();
        JoinMine(member, GuildPlayerRecord.GuildPlayerRank.MEMBER);
        GameServer.Account rival = m_server.Accounts.FindOrCreate("J11-third-device", null, "gp-third", GameServer.Server.NowMs());
        OthersGuild("Dread Hall", GuildRecord.GuildRecruitingStatus.OPEN, rival.AccountId, GuildPlayerRecord.GuildPlayerRank.LEADER);
        Mine["combat_points_lifetime"] = 900;
        member.Player["combat_points_lifetime"] = 700;
        rival.Player["combat_points_lifetime"] = 1200;
        // Last week's tournament has ended: its standings are taken now, 1600 points before 1200.
        File.Delete(Path.Combine(m_server.Settings.SaveDir, "tournaments.json"));
        Mine.Remove("tournament_results_sent");
        PlayerPrefs.DeleteKey(DKConsts.c_LAST_RESULTS_TOURNAMENT_ID_KEY);
        User("click LeaderboardButton; click TournamentTab");
        Assert.NotNull(HostLogin.Shown("LeaderboardWindow/GuildTournamentView"));
        // The results splash shows the elite bracket, the keeper's guild first; the elite first prize is paid once.
        Until(() => HostLogin.Shown("TournamentWinnerSplash/GuildTournament") != null, "no results splash");
        Assert.Equal(new[] { "Pit Fiends", "Dread Hall" }, GameManager.GuildTournamentData.LastResults.bracket.OrderBy(e => e.final_standing).Select(e => e.guild_name));
        Until(() => Gems == 5000 - GameManager.CoreData.guild_creation_gem_cost + 1000, "no payout");
        Assert.Equal(1000u, GameManager.GuildTournamentData.LastGemReward);
        // This week's brackets have begun (or it still qualifies): the guild holds a seat in the elite bracket.
        GuildTournamentData.Status status = GameManager.GuildTournamentData.LastStatus;
        Assert.Equal(TournamentStatusResponse.ResponseStatus.SUCCESS, status.responseStatus);
        Assert.Equal(1600u, status.tournamentPoints);
        Assert.Contains(status.state, new[] { TournamentState.TOURNAMENT_ACTIVE, TournamentState.TOURNAMENT_QUALIFIED });
        Assert.Equal("Pit Fiends", status.previousEliteWinners.OrderBy(w => w.standing).First().guildName);
        // Seen once: closed and asked again, no second payout.
        User("click TournamentWinnerSplash/ReturnButton; click LeaderboardWindow/BackButton; click LeaderboardButton; click TournamentTab");
        Pump(() => false, 0.5);
        Assert.Equal(5000 - GameManager.CoreData.guild_creation_gem_cost + 1000, Gems);
    }

    [Fact]
    public void Job64_AGuildUnderTheThresholdHasNoSeat()
    {
        CreateGuild("Pit Fiends");
        Mine["combat_points_lifetime"] = 10;
        GameServer.Account rival = SecondKeeper();
        OthersGuild("Dread Hall", GuildRecord.GuildRecruitingStatus.OPEN, rival.AccountId, GuildPlayerRecord.GuildPlayerRank.LEADER);
        rival.Player["combat_points_lifetime"] = 5000;
        User("click LeaderboardButton; click TournamentTab");
        Until(() => GameManager.GuildTournamentData.LastStatus != null && GameManager.GuildTournamentData.LastStatus.tournamentPoints == 10, "no status");
        Assert.Contains(GameManager.GuildTournamentData.LastStatus.state, new[] { TournamentState.TOURNAMENT_CLOSED, TournamentState.TOURNAMENT_QUALIFYING });
        User("click LeaderboardWindow/BackButton");
    }
}
