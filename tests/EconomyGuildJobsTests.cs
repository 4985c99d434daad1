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
        Server = new GameServer.Server(GameServer.Settings.FromArgs(new[] { "--host", "127.0.0.11", "--http-port", "18011",
            "--game-port", "19011", "--save-dir", Path.Combine(dir, "saves"), "--log", "0" }));
        Server.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.11:18011");
        // A client left connected or in a game state by an earlier test starts over from nothing.
        Disconnect();
        EngineHost.Reset();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        GameManager.GuildData = new GuildData();
        GameManager.PendingGuildData.Reset();
        Application.persistentDataPath = Path.Combine(dir, "client");
        Host.Scenes.RegisterAll();
        EngineHost.LoadSceneNow("TitleScreen");
        Host.Commands input = new Host.Commands();
        bool inBuildMode = EconomyGuildJobsTests.Pump(() =>
        {
            if (LoadingScreen.GetState() == LoadingScreen.State.EULA)
                input.Run("click EULAAcceptButton", 0);
            if (LoadingScreen.GetState() == LoadingScreen.State.ImpSlap)
                input.Run("click BackgroundCollider", 0);
            return GameStateMachine.GameState is BuildModeState && Application.loadedLevelName == "BuildDungeon"
                && LoadingScreen.GetState() == LoadingScreen.State.Null;
        }, 60);
        Assert.True(inBuildMode, "not in build mode: " + Host.Commands.Screen());
        MyId = Server.Accounts.All().Single().AccountId;
    }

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

// Jobs 47-64 (shop and economy, guilds and tournaments): each through the game's own controller or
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
        GameManager.CurrentPlayer.gems = 5000;
        GameManager.CurrentPlayer.gold = 5000;
        Refresh(() => string.IsNullOrEmpty(GameManager.GuildData.guildName), "still in a guild");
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
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < end)
        {
            EngineHost.Frame();
            if (done()) return true;
            System.Threading.Thread.Sleep(5);
        }
        return false;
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

    void CreateGuild(string name)
    {
        GuildController.SendCreateGuildRequest(name);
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
        MTXManager.PurchaseItem(1);
        Pump(() => false, 0.3);
        // The store stand-in answers unpaid: nothing stays pending, a new purchase may start.
        Assert.True(MTXResolutionCache.AllowNewPurchase());
        MTXManager.SendValidatePurchase(ValidatePurchaseReceipt.FulfillmentResolutionDataType.GOOGLE_RECEIPT, "J11-tx", "receipt");
        Pump(() => false, 0.5);
        Assert.Equal(gems, Gems);
        Assert.Equal((uint)gems, GameManager.CurrentPlayer.gems);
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
    public void Job49_BuyTheCaveInShieldAndItCountsDown()
    {
        PurchaseBoostDialogWindow dialog = MonoSingleton<BuildUIController>.Instance.PurchaseBoostDialog.GetComponent<PurchaseBoostDialogWindow>();
        BuildUIController.OpenPurchaseBoostDialogClicked(1);
        Assert.True(dialog.Window.activeInHierarchy);
        dialog.SendMessage("OnPurchaseClicked");
        Until(() => GameManager.CurrentPlayer.active_boosts.Any(b => b.type == (uint)BoostType.BT_CAVE_IN), "no cave-in shield");
        Assert.Equal(5000 - 100, Gems);
        long left = GameManager.CurrentPlayer.active_boosts.First(b => b.type == (uint)BoostType.BT_CAVE_IN).expires - GameServer.Server.NowMs();
        Assert.InRange(left, 1, (long)GameManager.CoreData.GetBoost(1).duration_hours * 3600000L);
        // Bought again while it cools down: the server refuses and charges nothing more.
        BuildUIController.OpenPurchaseBoostDialogClicked(1);
        dialog.SendMessage("OnPurchaseClicked");
        Pump(() => false, 0.5);
        Assert.Equal(5000 - 100, Gems);
    }

    [Fact]
    public void Job50_TheServersSpecialOfferReachesTheClientAndIsAcknowledged()
    {
        // The server's ShowSpenderConversionOffer at sync left the offer pending with the controller.
        Assert.True((bool)typeof(SpenderConversionOfferController).GetField("m_offerPending", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null));
        // Shown (a new offer) as the controller's ShowOfferWindow does once the promo imp can be made
        // (its creature is not in the bundle stand-in yet), then continued by the player.
        SpenderConversionOfferWindow offer = UnityEngine.Object.FindObjectOfType<SpenderConversionOfferController>().OfferWindow;
        offer.gameObject.SetActive(true);
        new Host.Commands().Run("click ContinueButton", 0);
        Until(() => (bool)Mine["acknowledged_spender_conversion_offer"], "offer not acknowledged");
        Assert.True(GameManager.CurrentPlayer.spender_conversion_offer_duration_ms > 0);
    }

    // ---- F. guilds --------------------------------------------------------------------------------

    [Fact]
    public void Job52And53_CreateAGuildThenTheHallPollsItsStatus()
    {
        CreateGuild("Pit Fiends");
        Until(() => Gems == 5000 - GameManager.CoreData.guild_creation_gem_cost, "gems not charged");
        GameManager.GuildData = new GuildData();
        MonoSingleton<GuildController>.Instance.StartGuildUpdate();
        Until(() => GameManager.GuildData.guildName == "Pit Fiends", "no status");
        MonoSingleton<GuildController>.Instance.StopGuildUpdate();
        Assert.Equal(m_session.MyId, GameManager.GuildData.leader.playerAccountId);
    }

    [Fact]
    public void Job53_ANameTooShortIsRefusedWithItsDialog()
    {
        GuildController.SendCreateGuildRequest("ab");
        Until(() => DialogShows(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"]), "no error dialog");
        Assert.Equal(5000, Gems);
        Assert.True(string.IsNullOrEmpty(GameManager.GuildData.guildName));
    }

    [Fact]
    public void Job54_EditTheGuildsIconAndRecruiting()
    {
        CreateGuild("Pit Fiends");
        GuildController.SendGuildUpdateRequest(3, (int)GuildRecord.GuildRecruitingStatus.CLOSED);
        Until(() => GameManager.GuildData.guildIcon == 3, "settings not saved");
        Refresh(() => GameManager.GuildData.recruitingStatus == GuildRecord.GuildRecruitingStatus.CLOSED, "server kept old settings");
    }

    [Fact]
    public void Job55_FindAnotherKeepersGuildAndJoinIt()
    {
        GameServer.Account other = SecondKeeper();
        OthersGuild("Dread Hall", GuildRecord.GuildRecruitingStatus.OPEN, other.AccountId, GuildPlayerRecord.GuildPlayerRank.LEADER);
        OthersGuild("Dread Keep", GuildRecord.GuildRecruitingStatus.INVITE_ONLY, other.AccountId + 99, GuildPlayerRecord.GuildPlayerRank.LEADER);
        List<GuildSearchData> found = null;
        Action<GuildSearchResponse.ResponseStatus, List<GuildSearchData>> got = (st, list) => found = list;
        GuildController.GuildSearchResultReceived += got;
        try
        {
            GuildController.SendGuildSearchRequest(GuildSearchRequest.SearchType.BY_NAME_SUBSTR_MATCH, "dread");
            Until(() => found != null, "no search result");
        }
        finally { GuildController.GuildSearchResultReceived -= got; }
        Assert.Equal(new[] { "Dread Hall", "Dread Keep" }, found.Select(f => f.name).OrderBy(n => n));
        // An invite-only guild takes a request; an open one takes the keeper at once.
        GuildController.SendJoinGuildRequest(GameManager.CurrentPlayer.dungeon_name, found.First(f => f.name == "Dread Keep").id);
        Refresh(() => GameManager.GuildData.thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.REQUESTOR, "no request pending");
        GuildController.SendJoinGuildRequest(GameManager.CurrentPlayer.dungeon_name, found.First(f => f.name == "Dread Hall").id);
        Until(() => (string)Mine["guild_name"] == "Dread Hall", "not joined");
    }

    [Fact]
    public void Job56_LeaveTheGuild()
    {
        CreateGuild("Pit Fiends");
        GuildPlayerQuitResponse.ResponseStatus? status = null;
        Action<GuildPlayerQuitResponse.ResponseStatus> got = st => status = st;
        GuildController.GuildPlayerQuitResponse += got;
        try
        {
            GuildController.SendGuildPlayerQuitRequest();
            Until(() => status != null, "no quit reply");
        }
        finally { GuildController.GuildPlayerQuitResponse -= got; }
        Assert.Equal(GuildPlayerQuitResponse.ResponseStatus.SUCCESS, status);
        Assert.Equal("", (string)Mine["guild_name"]);
    }

    [Fact]
    public void Job57_InviteAFriendThenCancelTheInvite()
    {
        GameServer.Account friend = SecondKeeper();
        CreateGuild("Pit Fiends");
        GuildInviteResponse invited = Next<GuildInviteResponse>(h => GuildController.GuildInviteResponseReceived += h, h => GuildController.GuildInviteResponseReceived -= h,
            () => GuildController.SendGuildInviteRequest("gp-second", GuildInviteRequest.ThirdParty.GAME_CIRCLE));
        Assert.Equal(GuildInviteResponse.ResponseStatus.SUCCESS, invited.status);
        Refresh(() => GameManager.GuildData.invitees.Any(i => i.playerAccountId == friend.AccountId), "invitee not listed");
        CancelGuildInviteResponse cancelled = Next<CancelGuildInviteResponse>(h => GuildController.GuildCancelInviteResponseReceived += h, h => GuildController.GuildCancelInviteResponseReceived -= h,
            () => GuildController.SendCancelInviteRequest(friend.AccountId));
        Assert.Equal(CancelGuildInviteResponse.ResponseStatus.OK, cancelled.status);
        Refresh(() => !GameManager.GuildData.invitees.Any(), "invite still listed");
        // A friend the server has never seen cannot be invited.
        invited = Next<GuildInviteResponse>(h => GuildController.GuildInviteResponseReceived += h, h => GuildController.GuildInviteResponseReceived -= h,
            () => GuildController.SendGuildInviteRequest("gp-nobody", GuildInviteRequest.ThirdParty.GAME_CIRCLE));
        Assert.Equal(GuildInviteResponse.ResponseStatus.USER_NOT_LINKED, invited.status);
    }

    [Fact]
    public void Job57_AcceptAnInviteFromAnotherKeepersGuild()
    {
        GameServer.Account other = SecondKeeper();
        OthersGuild("Dread Hall", GuildRecord.GuildRecruitingStatus.INVITE_ONLY, other.AccountId, GuildPlayerRecord.GuildPlayerRank.LEADER,
                    m_session.MyId, GuildPlayerRecord.GuildPlayerRank.INVITEE);
        Refresh(() => GameManager.GuildData.thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.INVITEE, "invite not seen");
        GuildController.SendGuildInviteAcceptDecline(GuildInviteAcceptDeclineMsg.AcceptDecline.ACCEPT);
        Until(() => (string)Mine["guild_name"] == "Dread Hall", "invite not accepted");
    }

    [Fact]
    public void Job58_ApproveAJoinRequest()
    {
        CreateGuild("Pit Fiends");
        GameServer.Account asker = SecondKeeper();
        JoinMine(asker, GuildPlayerRecord.GuildPlayerRank.REQUESTOR);
        Refresh(() => GameManager.GuildData.requestors.Any(), "request not seen");
        GuildController.SendProcessJoinRequest(asker.AccountId, true);
        Until(() => (string)asker.Player["guild_name"] == "Pit Fiends", "not approved");
        Refresh(() => GameManager.GuildData.members.Any(m => m.playerAccountId == asker.AccountId), "not a member");
    }

    [Fact]
    public void Job59_PromoteThenBanishAMember()
    {
        CreateGuild("Pit Fiends");
        GameServer.Account member = SecondKeeper();
        JoinMine(member, GuildPlayerRecord.GuildPlayerRank.MEMBER);
        member.Player["guild_name"] = "Pit Fiends";
        Refresh(() => GameManager.GuildData.members.Any(), "member not seen");
        GuildController.SendPromoteDemoteGuildMember(member.AccountId, PromoteDemoteRequest.PromoteDemote.PROMOTE, GuildPlayerRecord.GuildPlayerRank.LIEUTENANT);
        Until(() => GameManager.GuildData.lieutenants.Any(l => l.playerAccountId == member.AccountId), "not promoted");
        GuildController.SendBanishGuildMember(member.AccountId);
        Until(() => (string)member.Player["guild_name"] == "", "not banished");
        Refresh(() => !GameManager.GuildData.lieutenants.Any() && !GameManager.GuildData.members.Any(), "still listed");
    }

    [Fact]
    public void Job60_ChatReachesTheGuildLog()
    {
        CreateGuild("Pit Fiends");
        GuildChatResponse chat = null;
        Action<GuildChatResponse> got = r => chat = r;
        GuildController.GuildChatResponseReceived += got;
        try
        {
            GuildController.SendGuildChatAddRequest("first");
            GuildController.SendGuildChatAddRequest("second");
            Until(() => chat != null && chat.eventList.Count == 2, "chat not answered");
        }
        finally { GuildController.GuildChatResponseReceived -= got; }
        Assert.Equal(new[] { "first", "second" }, chat.eventList.Select(e => e.text));
    }

    [Fact]
    public void Job61_DonateTroopsThenBuyOffTheCooldownAndWithdraw()
    {
        CreateGuild("Pit Fiends");
        JObject goblins = ((JArray)Mine["army"]["army_list"]).OfType<JObject>().First(c => (string)c["creature"] == "goblin");
        int had = (int)goblins["count"];
        GuildCreatureCount two = new GuildCreatureCount { creature_type = "goblin", creature_count = 2 };
        GuildController.SendCreatureDeposit(new List<GuildCreatureCount> { two });
        Until(() => (int)goblins["count"] == had - 2, "troops not donated");
        GuildController.SendCreatureDeposit(new List<GuildCreatureCount> { two });
        Until(() => DialogShows(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"]), "cooldown not shown");
        GuildController.SendResetArmyDonationCooldownRequest();
        Until(() => Gems == 5000 - GameManager.CoreData.guild_creation_gem_cost - 200, "cooldown not bought off");
        GuildController.SendCreatureWithdrawal(new List<GuildCreatureCount> { two });
        Until(() => Mine["army"]["guild_army_list"].Any(), "troops not withdrawn");
    }

    [Fact]
    public void Job62_DonateGoldRaisesTheGuildsTotal()
    {
        CreateGuild("Gold Hoard");
        GuildDonateGoldResponse donated = Next<GuildDonateGoldResponse>(h => GuildController.GuildDonateGoldResponseReceived += h, h => GuildController.GuildDonateGoldResponseReceived -= h,
            () => GuildController.SendGuildDonateGoldRequest(300));
        Assert.Equal(300u, donated.total_gold_donated);
        Assert.Equal(4700, (long)Mine["gold"]);
        donated = Next<GuildDonateGoldResponse>(h => GuildController.GuildDonateGoldResponseReceived += h, h => GuildController.GuildDonateGoldResponseReceived -= h,
            () => GuildController.SendGuildDonateGoldRequest(1000000));
        Assert.Equal(GuildDonateGoldResponse.ResponseStatus.INSUFFICIENT_GOLD, donated.status);
    }

    [Fact]
    public void Job63_GuildAchievementsAreListed()
    {
        CreateGuild("Pit Fiends");
        List<GuildAchievement> list = Next<List<GuildAchievement>>(h => GuildController.GuildAchievementsReceived += h, h => GuildController.GuildAchievementsReceived -= h,
            () => GuildController.SendGuildAchievementsRequest());
        Assert.True(list.Count > 1);
    }
}
