using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Jobs of the session, progression, notification, settings and social area,
// through the game's own handlers in-process against the server stand-in on loopback (127.0.0.12).
public class SessionJobsTests : IClassFixture<SessionJobsTests.Session>
{
    // The host's scenes and the server stand-in; the user starts the game from TitleScreen (the ringtone offer,
    // the EULA, the imp slap) until the HUD shows over the dungeon.
    public class Session : IDisposable
    {
        public GameServer.Server Server;
        public bool RingtoneOffered;
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "J12-test-" + Guid.NewGuid().ToString("N"));

        public Session()
        {
            Start();
            // The fourth start: the ringtone offer comes up; the user puts it off.
            HostLogin.Title(m_dir, () => PlayerPrefs.SetInt("ringtone_launch_count", 4));
            Host.Commands user = new Host.Commands();
            RingtoneOffered = Pump(() => LoadingScreen.IsRingtoneDialogActive(), 20);
            user.Run("click RingtoneLater", 0);
            Assert.True(HostLogin.Login(user), "not logged in: " + Host.Commands.Screen());
        }

        public void Start(params string[] extra)
        {
            Server = HostLogin.Server("127.0.0.12", 18012, 19312, m_dir, extra);
        }

        // The game's next start on this device: the server down meanwhile, the host's scenes again from TitleScreen.
        public void StartAgain(Action setUp = null)
        {
            Server.Stop();
            HostLogin.Title(m_dir, setUp);
            Start();
        }

        // The server goes down (its players' connections end) and comes back with these settings.
        public void Restart(params string[] extra)
        {
            Server.Stop();
            Start(extra);
        }

        public bool InDungeon(double seconds)
        {
            return Pump(() => HostLogin.InDungeon() && GameManager.CurrentPlayer != null, seconds);
        }

        // The account's record, changed under the store's lock and saved.
        public JObject Edit(Action<JObject> change = null)
        {
            lock (Server.Accounts.Lock)
            {
                GameServer.Account account = Server.Accounts.All().Single(a => (string)a.Player["dungeon_name"] != "Rival");
                if (change != null)
                {
                    change(account.Record);
                    Server.Accounts.Save(account);
                }
                return (JObject)account.Record.DeepClone();
            }
        }

        public void Dispose()
        {
            HostLogin.Stop(Server);
        }
    }

    readonly Session m_session;

    public SessionJobsTests(Session session)
    {
        m_session = session;
        Assert.True(session.InDungeon(40), "not in the dungeon: " + Host.Commands.Screen());
        TapAwayHints();
    }

    // A hint on screen (one an earlier job brought up) is tapped away, as the user would.
    static void TapAwayHints()
    {
        for (int i = 0; i < 5 && Pump(() => TutorialController.Instance.InHint, 0.5); i++)
            User("click ColliderBackground");
    }

    static bool Pump(Func<bool> done, double seconds)
    {
        return HostLogin.Pump(done, seconds);
    }

    // The user's typed commands on the host, a few frames apart.
    static readonly Host.Commands s_user = new Host.Commands();
    static void User(params string[] commands)
    {
        foreach (string command in commands)
        {
            s_user.Run(command, 0);
            Pump(() => false, 0.1);
        }
    }

    static GameObject Hud(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<GameObject>().First(g => g.name == name);
    }

    static object Part(object holder, string field)
    {
        return holder.GetType().GetField(field, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(holder);
    }

    [Fact]
    public void Job2_TheRingtoneOfferComesEveryFourthStartAndLaterPutsItOff()
    {
        Assert.True(m_session.RingtoneOffered);
        Assert.False(LoadingScreen.IsRingtoneDialogActive());
        Assert.Equal(1, PlayerPrefs.GetInt("ringtone_launch_count"));
        Assert.Contains(AndroidJavaObject.calls, c => c.EndsWith("PlatformUtils.isRingtoneInstalled"));
    }

    [Fact]
    public void Job3_ADroppedConnectionLogsBackInToTheDungeon()
    {
        m_session.Restart();
        Assert.True(Pump(() => LoadingScreen.GetState() == LoadingScreen.State.Reconnecting, 10), Host.Commands.LoadingState());
        Assert.True(m_session.InDungeon(30), Host.Commands.Screen());
        Assert.Equal(1, m_session.Server.Players);
    }

    [Fact]
    public void Job69_TheInboxListsNewMessagesAndClosingItMarksThemRead()
    {
        // While the server is down, two raids fill the inbox; the reconnect brings them.
        m_session.Server.Stop();
        m_session.Edit(r => r["player"]["cs_messages"] = new JArray(
            new JObject { ["uuid"] = "raid-1", ["string_id"] = "NOTIFICATION_DEFENSE_WON", ["string_params"] = new JArray("Rival", "5", "5"), ["start_time"] = "2020-01-01 00:00" },
            new JObject { ["uuid"] = "raid-2", ["string_id"] = "NOTIFICATION_DEFENSE_LOST", ["string_params"] = new JArray("Rival", "5", "5"), ["start_time"] = "2020-01-02 00:00" }));
        m_session.Start();
        Assert.True(Pump(() => LoadingScreen.GetState() == LoadingScreen.State.Reconnecting, 10), Host.Commands.LoadingState());
        Assert.True(m_session.InDungeon(30), Host.Commands.Screen());

        User("click NotificationsHudButton");
        GameObject inbox = Hud("NotificationsWindow");
        Assert.Equal(2, inbox.GetComponentsInChildren<NotificationsItem>().Length);
        User("click NotificationsWindow/BackButton");
        Assert.True(Pump(() => ((JArray)m_session.Edit()["player"]["notifications_read"]).Count == 2, 5));
        Assert.DoesNotContain(GameManager.CurrentPlayer.CollectAllNotificationMessages(), m => m.badge);
    }

    [Fact]
    public void Job78And79_ADeepLinkOpensItsScreenAndTheBackKeyClosesItThenAsksToQuit()
    {
        User("link game://link/view/leaderboard");
        Assert.True(Pump(() => BuildUIController.Instance.LeaderboardWindow.activeSelf, 5));
        Assert.False(PlayerPrefs.HasKey("DeepLink"));
        TapAwayHints();

        User("back");
        Assert.True(Pump(() => !BuildUIController.Instance.LeaderboardWindow.activeSelf, 5));
        // Pressed on, the back key walks back through what is left open, then asks whether to quit; no closes it.
        for (int i = 0; i < 10 && !DialogWindow.IsShowing(); i++)
            User("back");
        Assert.True(Host.Commands.Screen().Contains(StringTables.Ui["DIALOG_QUIT_APP_TEXT"]), Host.Commands.Screen());
        User("click Button2");
        Assert.False(DialogWindow.IsShowing());
        Assert.True(HostLogin.InDungeon());

        // A window closed by its own back button takes its back-key entry with it: the next back asks to quit.
        User("click HUD/UpgradesButton");
        Assert.True(Pump(() => BuildUIController.Instance.AvailableUpgradesWindow.activeSelf, 5));
        User("click AvailableUpgradesWindow/BackButton", "back");
        Assert.False(BuildUIController.Instance.AvailableUpgradesWindow.activeSelf);
        Assert.True(Host.Commands.Screen().Contains(StringTables.Ui["DIALOG_QUIT_APP_TEXT"]), Host.Commands.Screen());
        User("click Button2");
    }

    [Fact]
    public void Job3_BarredAccountsAFullServerAndAnOldClientGetTheirErrorScreens()
    {
        const string retry = "click LoadingScreenDialogWindow/Window/Button1";
        // The title screen comes back at each retry; its install offers stay away this time (they count the starts).
        PlayerPrefs.SetInt("ringtone_launch_count", 1);
        PlayerPrefs.SetInt("wallpaper_launch_count", 1);
        // Suspended for two and a half days: the reconnect's dialog counts three days and names the account.
        m_session.Server.Stop();
        m_session.Edit(r => r["suspended_until"] = DateTimeOffset.UtcNow.AddDays(2.5).ToUnixTimeMilliseconds());
        m_session.Start();
        Assert.True(Shows(string.Format(StringTables.Server["DIALOG_ACCOUNT_SUSPENDED_DAYS"], 3u)), Host.Commands.Screen());

        // Banned: the dialog's retry goes back to the title screen and logs in again, to the ban's dialog.
        m_session.Server.Stop();
        m_session.Edit(r => { r.Remove("suspended_until"); r["banned"] = true; });
        m_session.Start();
        User(retry);
        Assert.True(Shows(StringTables.Server["DIALOG_ACCOUNT_BANNED"]), Host.Commands.Screen());

        // Full: another player holds the only place.
        m_session.Server.Stop();
        m_session.Edit(r => r.Remove("banned"));
        m_session.Start("--max-players", "1");
        using (System.Net.Sockets.TcpClient other = new System.Net.Sockets.TcpClient("127.0.0.12", 19312))
        {
            User(retry);
            Assert.True(Shows(LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL_FULL"]), Host.Commands.Screen());
        }

        // The other player has left: the retry logs in to the dungeon. (An old client's update dialog, whose one
        // button opens the store's page and leaves the dialog up, ends a start of its own in StartTests.)
        User(retry);
        Assert.True(BackIn(), Host.Commands.Screen());
    }

    [Fact]
    public void Job3_AfterTheIdleDropTheReconnectButtonLogsBackIn()
    {
        // Nothing typed for longer than the idle limit (300 s, a second here): the connection drops with its dialog.
        System.Reflection.FieldInfo limit = typeof(NetworkController).GetField("m_disconnectOnNoActivityTimeS",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        limit.SetValue(NetworkController.Instance, 1.0);
        bool shown = Shows(LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_IDLE"], 15);
        limit.SetValue(NetworkController.Instance, 300.0);
        Assert.True(shown, Host.Commands.Screen());
        User("click LoadingScreenDialogWindow/Window/Button1");
        Assert.True(BackIn(), Host.Commands.Screen());
        Assert.False(NetworkController.Instance.IsIdleDisconnect);
    }

    // A dialog of the loading screen with this text; the install offers the title screen makes at a retry are put off.
    static bool Shows(string text, double seconds = 20)
    {
        return Pump(() => !PutOffOffers() && Host.Commands.Screen().Contains(text), seconds);
    }

    // From the title screen into the dungeon, as the user does: the offers put off, the imp slapped.
    static bool BackIn()
    {
        return HostLogin.Login(s_user, () => !PutOffOffers() && HostLogin.InDungeon() && GameManager.CurrentPlayer != null, 40);
    }

    static bool PutOffOffers()
    {
        string later = LoadingScreen.IsRingtoneDialogActive() ? "RingtoneLater" : LoadingScreen.IsWallpaperDialogActive() ? "WallpaperLater" : null;
        if (later != null) s_user.Run("click " + later, 0);
        return later != null;
    }

    [Fact]
    public void Job5_NamingTheDungeonIsSavedAndATooShortNameShowsTheLengthError()
    {
        // The tutorial's naming step shows the window (the starting record has the tutorial done).
        NameDungeonWindow window = TutorialController.Instance.nameDungeonWindow;
        window.m_errorMessage.gameObject.SetActive(false);
        window.gameObject.SetActive(true);
        // Too short: the server refuses it, the error shows and the typed name is cleared.
        User("click NameInput", "type A\\n");
        Assert.True(Pump(() => window.m_errorMessage.gameObject.activeSelf && window.m_inputField.text == "", 5));
        Assert.NotEqual("A", (string)m_session.Edit()["player"]["dungeon_name"]);

        User("click NameInput", "type Keep of Thorns", "click NameDungeonWindow/SubmitButton");
        Assert.True(Pump(() => GameManager.CurrentPlayer.dungeon_name == "Keep of Thorns", 5));
        Assert.False(window.gameObject.activeSelf);
        Assert.Equal("Keep of Thorns", (string)m_session.Edit()["player"]["dungeon_name"]);
    }

    [Fact]
    public void Job65_PlayerAndGuildLeaderboardsRankEveryDungeonAndGuild()
    {
        string saves;
        lock (m_session.Server.Accounts.Lock)
        {
            GameServer.Account rival = m_session.Server.Accounts.FindOrCreate("rival-device", null, null, 0);
            rival.Player["dungeon_name"] = "Rival";
            rival.Player["power_rating"] = 900000;
            m_session.Server.Accounts.Save(rival);
            saves = m_session.Server.Settings.SaveDir;
            ulong me = m_session.Server.Accounts.All().First(a => a != rival).AccountId;
            Func<ulong, string, JObject> guild = (member, name) => new JObject { ["id"] = member, ["name"] = name, ["icon"] = 1,
                ["members"] = new JArray(new JObject { ["account"] = member, ["rank"] = (int)dkprotocol.GuildPlayerRecord.GuildPlayerRank.LEADER }) };
            File.WriteAllText(Path.Combine(saves, "guilds.json"), new JArray(guild(me, "Mine"), guild(rival.AccountId, "Theirs")).ToString());
        }
        User("click LeaderboardButton");
        TapAwayHints();
        User("click LeaderboardsTab");
        GameObject window = Hud("LeaderboardWindow");
        Func<string, string[]> rows = tab =>
        {
            User("click " + tab);
            LeaderboardController board = window.GetComponentInChildren<LeaderboardController>();
            Pump(() => board.Panel.GetComponentsInChildren<LeaderboardListItem>().Length >= 2, 5);
            return board.Panel.GetComponentsInChildren<LeaderboardListItem>().Select(i => i.Name.text).Where(t => t.Length > 0).ToArray();
        };

        Assert.Equal(new[] { "Rival", GameManager.CurrentPlayer.dungeon_name }, rows("PlayersTab"));
        Assert.Equal(new[] { "Theirs", "Mine" }, rows("GuildsTab"));
        // A tapped row of another player offers the visit; the player's own row offers nothing.
        rows("PlayersTab");
        Transform panel = window.transform.Find("LeaderboardView/PlayerLeaderboardView/Panel");
        User("click PlayerLeaderboardView/Panel/1");
        Assert.False(panel.Find("1/VisitButton").gameObject.activeSelf);
        User("click PlayerLeaderboardView/Panel/0");
        Assert.True(panel.Find("0/VisitButton").gameObject.activeSelf);
        User("click LeaderboardWindow/BackButton");
        Assert.False(window.activeSelf);
        File.Delete(Path.Combine(saves, "guilds.json"));
    }

    [Fact]
    public void Job65_TheBoardsSelectorAsksForCombatPoints()
    {
        lock (m_session.Server.Accounts.Lock)
        {
            GameServer.Account rival = m_session.Server.Accounts.FindOrCreate("rival-device", null, null, 0);
            rival.Player["dungeon_name"] = "Rival";
            rival.Player["power_rating"] = 900000;
            m_session.Server.Accounts.Save(rival);
        }
        m_session.Edit(r => r["player"]["combat_points_lifetime"] = 50);
        User("click LeaderboardButton");
        TapAwayHints();
        User("click LeaderboardsTab", "click PlayersTab", "click PlayerLeaderboardView/PLAYER_COMBAT_POINTS");
        LeaderboardController board = Hud("PlayerLeaderboardView").GetComponent<LeaderboardController>();
        Assert.Equal(dkprotocol.ScoreType.PLAYER_COMBAT_POINTS, board.ScoreType);
        // The board ranks by combat points now: the player (50) above the rival (none).
        Assert.True(Pump(() => board.Panel.GetComponentsInChildren<LeaderboardListItem>().Select(i => i.Name.text).FirstOrDefault() == GameManager.CurrentPlayer.dungeon_name, 5), Host.Commands.Screen());
        User("click PlayerLeaderboardView/PLAYER_EVIL", "click LeaderboardWindow/BackButton");
    }

    [Fact]
    public void Job67_AbandoningAQuestRecordsItAndBringsAnother()
    {
        PlayerData player = GameManager.CurrentPlayer;
        Assert.NotEmpty(player.active_quests);
        PlayerData.QuestInfo quest = player.active_quests[0];
        // The quest card's abandon button asks first; yes abandons it.
        User("click QuestButton", "click AbandonButton");
        Assert.True(DialogWindow.IsShowing());
        User("click Button1");
        Assert.True(Pump(() => player.active_quests.Count > 0 && player.active_quests[0] != quest, 5));
        User("click QuestWindow/BackButton");
        Assert.NotEqual(quest.quest_key + quest.rank, player.active_quests[0].quest_key + player.active_quests[0].rank);
        Assert.Equal(quest.quest_key + ":" + quest.rank, (string)m_session.Edit()["player"]["abandoned_quest_composite_key"]);
    }

    [Fact]
    public void Job67_ClaimingACompletedQuestOpensTheRewardChestAndSendsTheClaim()
    {
        PlayerData player = GameManager.CurrentPlayer;
        PlayerData.QuestInfo quest = player.active_quests[0];
        // The server has counted the quest's goal reached, and says so.
        m_session.Edit(r => r["player"]["active_quests"][0]["status"] = 2);
        QuestController.HandleQuestComplete(new dkprotocol.NotifyQuestComplete { quest_id = quest.quest_key, rank = quest.rank });
        long gems = (long)m_session.Edit()["player"]["gems"];
        User("click QuestButton");
        // The completed quest's card shows its reward (its payout part, an inspector-set part of the card).
        object payout = Part(Hud("QuestWindow").GetComponentInChildren<QuestItem>(), "Payout");
        Assert.True(((GameObject)Part(payout, "Parent")).activeSelf);
        Assert.Equal("5", ((UILabel)Part(payout, "Label")).text);
        User("click ClaimButton");
        // Taps on the spawned chest (three) open it; once its gems are paid, a tap closes the window and claims.
        GameObject window = Hud("RewardWindow");
        Assert.True(window.activeSelf);
        GameObject footer = window.transform.Find("FooterParent").gameObject;
        Assert.True(Pump(() => { User("click ChestCollider"); return !footer.activeSelf; }, 5), Host.Commands.Screen());
        Assert.True(Pump(() => Host.Commands.Screen().Contains("TAP_TO_CONTINUE"), 10), Host.Commands.Screen());
        User("click ChestCollider");
        Assert.False(window.activeSelf);
        Assert.True(Pump(() => (long)m_session.Edit()["player"]["gems"] == gems + 5, 5), Host.Commands.Screen());   // quests.json: 5 gems
        Assert.Contains(m_session.Edit()["player"]["completed_quests"], q => (string)q["quest_key"] == quest.quest_key);
        User("click QuestWindow/BackButton");
        m_session.Edit(r => ((JArray)r["player"]["completed_quests"]).Clear());   // the data's two quests stay to be handed out

        // The next quest's chest closed by the back key while its paid gems are held (before TAP_TO_CONTINUE) claims too.
        Assert.True(Pump(() => player.active_quests.Count > 0 && player.active_quests[0] != quest, 5));
        quest = player.active_quests[0];
        m_session.Edit(r => r["player"]["active_quests"][0]["status"] = 2);
        QuestController.HandleQuestComplete(new dkprotocol.NotifyQuestComplete { quest_id = quest.quest_key, rank = quest.rank });
        uint paid = player.gems + 5;
        User("click QuestButton", "click ClaimButton");
        Assert.True(Pump(() => { User("click ChestCollider"); return !footer.activeSelf; }, 5), Host.Commands.Screen());
        Assert.True(Pump(() => player.gems == paid, 10), Host.Commands.Screen());
        User("back");
        Assert.False(window.activeSelf);
        Assert.True(Pump(() => (long)m_session.Edit()["player"]["gems"] == gems + 10, 5), "server gems " + m_session.Edit()["player"]["gems"] + ", not " + (gems + 10));
        Assert.Contains(m_session.Edit()["player"]["completed_quests"], q => (string)q["quest_key"] == quest.quest_key);
        User("click QuestWindow/BackButton");
        m_session.Edit(r => ((JArray)r["player"]["completed_quests"]).Clear());
    }

    [Fact]
    public void Job68_BuyingAnImpUnlocksItsAchievementAndClaimingPaysTheGems()
    {
        PlayerData player = GameManager.CurrentPlayer;
        Assert.True(player.PurchaseImp());
        GameObject popup = Hud("AchievementUnlockedWindow").transform.Find("WindowRoot").gameObject;
        Assert.True(Pump(() => popup.activeSelf, 5), Host.Commands.Screen());
        User("click AchievementUnlockedWindow/WindowRoot/CloseButton");
        Assert.False(popup.activeSelf);
        uint gems = player.gems;
        long serverGems = (long)m_session.Edit()["player"]["gems"];

        // The achievements window lists it among the claimable ones; its claim button pays the rank's gems.
        User("click AchievementsButton");
        AchievementsWindowListItem row = Hud("UnclaimedTable").GetComponentsInChildren<AchievementsWindowListItem>()
            .Single(i => i.NameLabel.text == StringTables.Achievement["ACHIEVEMENT_BUY_IMP"]);
        Assert.True(row.ClaimButtonAnchor.activeSelf);
        User("click UnclaimedTable/Rows/" + row.name + "/ClaimButton");
        Assert.Equal(gems + 2, player.gems);
        Assert.True(Pump(() => (long)m_session.Edit()["player"]["gems"] == serverGems + 2, 5));
        User("click AchievementsWindow/BackButton");
    }

    [Fact]
    public void Job80_AfterAWinTheRateAppPromptComesBackToTheHudUntilTheUserSaysNever()
    {
        // A raid won after the delay has cleared the suppress counter: the next return to the HUD offers the prompt.
        PlayerPrefs.SetInt(DKConsts.c_HAS_WON_RAID_AFTER_DELAY_KEY, 1);
        PlayerPrefs.SetInt(DKConsts.c_RATE_APP_SUPPRESS_COUNTER_KEY, 0);
        GameObject prompt = BuildUIController.Instance.RateMyAppWindow;
        User("click QuestButton", "click QuestWindow/BackButton");
        Assert.True(Pump(() => prompt.activeSelf, 5), Host.Commands.Screen());
        // Later closes it and counts the raids down again; never ends the offers.
        User("click LaterButton");
        Assert.False(prompt.activeSelf);
        Assert.Equal(BuildUIController.State.Initial, BuildUIController.CurrentState);
        Assert.False(RateAppWindow.CanShowRateMyApp());
        PlayerPrefs.SetInt(DKConsts.c_RATE_APP_SUPPRESS_COUNTER_KEY, 0);
        User("click QuestButton", "click QuestWindow/BackButton");
        Assert.True(Pump(() => prompt.activeSelf, 5));
        User("click NeverButton");
        Assert.True(PlayerPrefs.HasKey(DKConsts.c_HAS_DECLINED_RATE_APP));
        User("click QuestButton", "click QuestWindow/BackButton");
        Assert.False(Pump(() => prompt.activeSelf, 1));
    }

    [Fact]
    public void Job81_TheSlotMachineOpensFromTheHudAndItsBackButtonCloses()
    {
        User("click SlotMachineButton");
        Assert.Equal(BuildUIController.State.SlotMachine, BuildUIController.CurrentState);
        Assert.True(BuildUIController.Instance.SlotMachineWindow.activeSelf);
        User("click SlotMachineWindow/BackButton");
        Assert.Equal(BuildUIController.State.Initial, BuildUIController.CurrentState);
    }

    // A summon typed in the summon window puts its alert on the device's list (kept while the game is in the
    // background, when the device shows it); rushing the summon takes it off.
    [Fact]
    public void Job70_ASummonSchedulesItsDeviceNotificationAndRushingItClearsIt()
    {
        Func<LocalNotificationAndroid[]> alerts = () => NotificationServicesAndroid.scheduledLocalNotifications
            .Where(n => (string)n.userInfo["type"] == "ARMY_COMPLETE").ToArray();
        User("click HUD/SummonButton", "click MinionGrid/0/Button", "click MinionGrid/0/Button");
        LocalNotificationAndroid alert = Assert.Single(alerts());
        Assert.True(alert.fireDate > DateTime.UtcNow.AddMinutes(3));
        User("pause");
        Assert.Equal("true", PlayerPrefs.GetString("shutdownOk"));
        Assert.Single(alerts());
        User("resume", "click SummonWindow/RushButton");
        Assert.Empty(alerts());
        Assert.Contains(AndroidJavaObject.calls, c => c.EndsWith("cancelNotification"));
        User("click SummonWindow/BackButton");
    }

    [Fact]
    public void Job71_TheTRUSTeAndForumsButtonsOpenTheirWebPages()
    {
        Func<int> browsers = () => AndroidJavaObject.calls.Count(c => c.EndsWith(".showInGameBrowser"));
        int opened = browsers();
        User("click SettingsButton", "click TRUSTeButton", "click ForumsButton");
        Assert.Equal(opened + 2, browsers());
        User("click SettingsWindow/CloseButton");
    }

    [Fact]
    public void Job71_TheHudMetersReadAsTheirNumbersAndTheAboutPageShowsTheVersion()
    {
        // The strings bundle's formats put the values in: the mana meter reads as its amount.
        ManaMeter mana = BuildUIController.Instance.ManaMeter.GetComponent<ManaMeter>();
        Assert.True(Pump(() => uint.Parse(mana.ValueLabel.text, System.Globalization.NumberStyles.AllowThousands, StringTables.NumberFormat) == mana.Resources, 5), mana.ValueLabel.text);

        User("click SettingsButton", "click AboutButton");
        Assert.Equal("Version " + File.ReadAllText(Path.Combine(HostLogin.RepoRoot(), "Zalvazo/Resources/version.txt")).Replace("\n", "."), HostLogin.Shown("AboutMenu/AboutLabel").GetComponent<UILabel>().text);
        User("click SettingsWindow/CloseButton");
    }

    [Fact]
    public void Job71And72_UsageSharingOptOutAndThePushSettingAreKept()
    {
        User("click SettingsButton", "click UsageButton");
        GameObject settings = Hud("SettingsWindow");
        GameObject usage = settings.transform.Find("UsageMenu").gameObject;
        Assert.True(Pump(() => usage.activeInHierarchy, 2));
        bool wasOn = PlayerPrefs.GetInt("Usage Sharing", 1) > 0;
        User("click UsageSharingButton", "click SettingsWindow/CloseButton");
        Assert.Equal(wasOn ? 0 : 1, PlayerPrefs.GetInt("Usage Sharing", 1));
        Assert.False(settings.activeSelf);

        User("click GameSettingsButton", "click PushNotificationsOff");
        GameObject game = Hud("GameSettingsWindow");
        Assert.Equal(0, PlayerPrefs.GetInt("PUSH_NOTIFICATIONS_SETTING"));
        User("click PushNotificationsOn");
        Assert.NotEqual(0, PlayerPrefs.GetInt("PUSH_NOTIFICATIONS_SETTING"));
        User("click GameSettingsWindow/CloseButton");
        Assert.False(game.activeSelf);
    }

    [Fact]
    public void Job77_TheAgeGateLetsAnAdultThroughOnceAndOptsAChildOutOfAds()
    {
        AgeGate gate = UnityEngine.Object.FindObjectOfType<AgeGate>();
        PlayerPrefs.DeleteKey("age_gate_over_age");
        BuildUIController.Instance.GuildWindow.SetActive(false);   // the gate opens from the guild chat; here the guild window is closed
        // The guild chat opens it (typed in EconomyGuildJobsTests); the user taps the birth year and submits.
        gate.Show();
        Assert.True(gate.IsShowing());
        User("click YearGrid/8", "click AgeGate/Window/SubmitButton");
        Assert.False(gate.IsShowing());
        Assert.True(PlayHaven.PlayHavenManager.Instance.OptOutStatus);
        Assert.Equal(0, PlayerPrefs.GetInt("age_gate_over_age", 0));

        gate.Show();
        User("click YearGrid/30", "click AgeGate/Window/SubmitButton");
        Assert.False(PlayHaven.PlayHavenManager.Instance.OptOutStatus);
        Assert.Equal(1, PlayerPrefs.GetInt("age_gate_over_age", 0));
        gate.Show();
        Assert.False(gate.IsShowing());
    }

    [Fact]
    public void Job66And6_TheLeagueViewShowsThePlayersLeagueAndItsHintIsSavedAsSeen()
    {
        // The league view opens first, with its hint the first time the window opens (in whichever test); a tap ends it.
        User("click LeaderboardButton");
        TapAwayHints();
        LeagueOfEvilView league = Hud("LeaderboardWindow").GetComponentInChildren<LeagueOfEvilView>();
        Assert.NotNull(league);
        Assert.True(Pump(() => !string.IsNullOrEmpty(league.Trophies.text), 5));
        Assert.False(string.IsNullOrEmpty(league.CurrentLeagueTitle.text));
        Assert.False(TutorialController.Instance.InHint);
        User("click LeaderboardWindow/BackButton");

        // The hint is kept as seen on the server, once: opened again, the view shows no hint.
        TutorialSequenceID hint = TutorialSequenceID.TUTORIAL_ACHIEVEMENT_ONE;   // the league view's hint (hint_data)
        Assert.Contains(hint, GameManager.CurrentPlayer.shown_hints);
        Assert.True(Pump(() => ((JArray)m_session.Edit()["player"]["shown_hints"]).Count(h => (uint)h == (uint)hint) == 1, 5));
        User("click LeaderboardButton");
        Assert.False(TutorialController.Instance.InHint);
        User("click LeaderboardWindow/BackButton");
    }

    [Fact]
    public void Job74_TheNegativeFeedbackFormFilesATicketOnTheServer()
    {
        User("click SettingsButton", "click SupportButton", "click ContactButton", "click NegativeFeedbackButton");
        FormView form = Hud("SettingsWindow").GetComponent<SettingsWindow>().FormMenu.GetComponent<FormView>();
        Assert.True(Pump(() => form.gameObject.activeInHierarchy, 2));
        var thrown = HostLogin.Thrown();
        User("click DescriptionInput", "type The imps keep wandering off.", "click EmailInput", "type keeper@mail.example", "click SubmitButton");
        Assert.NotNull(Ticket("The imps keep wandering off."));
        Assert.DoesNotContain(thrown, e => e.Contains("FormView"));   // the e-mail input scrolls the form's panel
        User("click SettingsWindow/CloseButton");
    }

    // The ticket the server filed with this text, once it has (null after a few seconds without).
    JObject Ticket(string text)
    {
        string tickets = Path.Combine(m_session.Server.Settings.SaveDir, "tickets");
        Func<string> file = () => Directory.Exists(tickets) ? Directory.GetFiles(tickets).FirstOrDefault(f => File.ReadAllText(f).Contains(text)) : null;
        return Pump(() => file() != null, 5) ? JObject.Parse(File.ReadAllText(file())) : null;
    }

    [Fact]
    public void Job74_APlayerReportIsFiledFromItsCategoryAndAStoreIssueOpensTheContactForm()
    {
        User("click SettingsButton", "click SupportButton", "click ReportButton", "click REPORT_CATEGORY_BEHAVIOR");
        FormView form = Hud("SettingsWindow").GetComponent<SettingsWindow>().FormMenu.GetComponent<FormView>();
        Assert.True(Pump(() => form.gameObject.activeInHierarchy, 2));
        User("click DungeonNameInput", "type Rival", "click DescriptionInput", "type Rude words in the chat.",
            "click EmailInput", "type keeper@mail.example", "click SubmitButton");
        Assert.Equal((int)dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_HARASSMENT_REPORT, (int)Ticket("Rude words in the chat.")["issue_type"]);
        TapAwayHints();

        // The contact page: the store-purchase category lists its issues; an issue opens the contact form under its name.
        User("click SettingsWindow/CloseButton", "click SettingsButton", "click SupportButton", "click ContactButton", "click StorePurchaseButton");
        Assert.NotNull(HostLogin.Shown("StorePurchaseIssueView/PURCHASE_CATEGORY_IMPS"));
        User("click PURCHASE_CATEGORY_IMPS");
        Assert.True(Pump(() => form.gameObject.activeInHierarchy, 2));
        Assert.Equal(StringTables.Support["PURCHASE_CATEGORY_IMPS"], Hud("ContactMenu").GetComponent<ContactMenu>().CategoryTitle.text);
        User("click SettingsWindow/CloseButton");
    }

    [Fact]
    public void Job73_SoundSettingsChangeTheVolumesAndTheNotificationSound()
    {
        User("click GameSettingsButton");
        SoundSettingsWindow sound = Hud("GameSettingsWindow").GetComponentInChildren<SoundSettingsWindow>();
        sound.SendMessage("OnMusicSliderChange", 0.25f);
        User("click SFXNotifyButton");
        Assert.Equal(0.25f, AudioController.GetVolume(AudioController.SoundType.MUSIC));
        Assert.Equal(AudioController.NotificationOption.SFX, AudioController.AudioNotifyOption);
        User("click VoiceNotifyButton");
        Assert.Equal(AudioController.NotificationOption.VOICE, AudioController.AudioNotifyOption);
        User("click GameSettingsWindow/CloseButton");
    }

    [Fact]
    public void Job73_ADragOnTheMusicSliderSetsItsVolumeAndTheOutputAndSubtitleBoxesReachTheWindow()
    {
        // The music slider: 400 wide about the screen's middle (440 to 840 at 1280x800).
        User("click GameSettingsButton", "drag 500 400 740 400", "click Headphones", "click SubtitlesOn");
        Assert.Equal(0.75f, AudioController.GetVolume(AudioController.SoundType.MUSIC), 2);
        Assert.Equal(AudioController.OptimizeOption.HEADPHONES, AudioController.SoundOptimizeOption);
        Assert.True(AudioController.Subtitles);
        User("click SubtitlesOff");
        Assert.False(AudioController.Subtitles);
        User("click GameSettingsWindow/CloseButton");
    }

    [Fact]
    public void Job80_TheWhatsNewWindowListsTheNewFeatureAndClosesByTheBackKeyOrItsButton()
    {
        User("click SettingsButton", "click WhatsNewButton");
        WhatsNewWindow news = WhatsNewWindow.Instance;
        Assert.True(news.WindowRoot.activeInHierarchy);
        Assert.Equal(new[] { true, false, false }, news.Entries.Select(e => e.Root.activeSelf));
        Assert.Equal(StringTables.Ui[GameManager.CoreData.new_features[0].title], news.Entries[0].Title.text);
        User("back");
        Assert.False(news.WindowRoot.activeSelf);
        Assert.False(DialogWindow.IsShowing());
        User("click SettingsButton", "click WhatsNewButton", "click WhatsNewWindow/WindowRoot/CloseButton");
        Assert.False(news.WindowRoot.activeSelf);
    }

    [Fact]
    public void Job79_TheGamesOwnQuitEndsTheHostProgram()
    {
        // The host program at the title with no server: the back key there quits the game (Application.Quit), and the
        // host ends though its input is still open.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Host.Commands).Assembly.Location + "\" --no-server --run \"wait 3; back\"")
            { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        start.Environment["UNITY_PERSISTENT_DATA_PATH"] = Path.Combine(Path.GetTempPath(), "J79-test-" + Guid.NewGuid().ToString("N"));
        start.Environment["http_proxy"] = "http://127.0.0.1:9";
        using (Process host = Process.Start(start))
        {
            host.StandardOutput.ReadToEndAsync();
            host.StandardError.ReadToEndAsync();
            Assert.True(host.WaitForExit(60000));
            Assert.Equal(0, host.ExitCode);
        }
    }

    [Fact]
    public void Job75And76_ThePlatformSignsInByItsSettingTheSocialNetworkConnectsAndDisconnects()
    {
        // The platform's button in the settings: not signed in, it tries the sign-in again (refused by the stand-in
        // without its setting) instead of showing the platform's achievements.
        User("click SettingsButton", "click GameCenterButton");
        Assert.False(SocialController.Instance.GC_IsUserAuthenticated());
        Assert.True(Hud("SettingsWindow").activeSelf);

        // The social network's switch: its legal notice first, yes, then signed in as this device's user, whose id
        // the server records; the switch again signs out, and the server forgets the id.
        ToggleButton toggle = Hud("FacebookButton").GetComponent<ToggleButton>();
        string signedOut = toggle.Label.text;
        User("click FacebookButton");
        Assert.True(DialogWindow.IsShowing());
        User("click Button1");
        Assert.True(SocialController.Instance.FacebookAuthenticated);
        string id = PlayerPrefs.GetString("FACEBOOK_ID_KEY");
        Assert.Equal(id, SocialController.Instance.FacebookId);
        Assert.True(Pump(() => m_session.Edit()["platform_ids"].Any(t => (string)t == id), 5));
        Assert.NotEqual(signedOut, toggle.Label.text);
        User("click FacebookButton");
        Assert.False(SocialController.Instance.FacebookAuthenticated);
        Assert.True(Pump(() => !m_session.Edit()["platform_ids"].Any(), 5));
        Assert.Equal(signedOut, toggle.Label.text);
        User("click SettingsWindow/CloseButton");

        // At a start not signed in, the keeper past the tutorial is offered free gems (every eighth start); with the
        // platform's setting (PLATFORM_SIGN_IN) Connect signs in as this device's platform player, the game logs in
        // again by that id and the server grants the gems.
        long gems = (long)m_session.Edit()["player"]["gems"] + GameManager.CoreData.social_incentive_gem_rewards;
        m_session.StartAgain(() => PlayerPrefs.SetInt("social_incentive_times_attempted", 8));
        Assert.True(BackIn(), Host.Commands.Screen());
        Assert.True(Pump(() => Host.Commands.Screen().Contains(StringTables.Ui["DIALOG_SOCIAL_INCENTIVE_GEMS_TITLE"]), 10), Host.Commands.Screen());
        Environment.SetEnvironmentVariable("PLATFORM_SIGN_IN", "1");
        User("click ImageButton1");
        string platformId = PlayerPrefs.GetString("EngineStandIn.PlatformPlayerId");
        Assert.True(Pump(() => m_session.Edit()["platform_ids"].Any(t => (string)t == platformId), 20), Host.Commands.Screen());
        Assert.True(m_session.InDungeon(30), Host.Commands.Screen());
        Assert.Equal(gems, (long)m_session.Edit()["player"]["gems"]);

        // The next start signs in by itself and logs in by the same id to the same account, granted nothing more.
        m_session.StartAgain();
        Assert.True(BackIn(), Host.Commands.Screen());
        Assert.True(SocialController.Instance.GC_IsUserAuthenticated());
        Assert.Equal(platformId, SocialController.Instance.UserIDAndroidPlatform);
        Assert.Equal(gems, (long)m_session.Edit()["player"]["gems"]);
        // The menu's platform buttons reach the platform's own boards and achievements screens.
        User("click PlatformLeaderboardButton", "click PlatformAchievementsButton");
        Assert.Contains("com.zalvazo.android.GamesServices.showLeaderboards", AndroidJavaObject.calls);
        Assert.Contains("com.zalvazo.android.GamesServices.showAchievements", AndroidJavaObject.calls);
        // The settings' platform switch (shown signed out: its first click signs in) signs out; the game drops the
        // connection and logs back in, not signed in.
        User("click SettingsButton", "click Google Play Button", "click Google Play Button");
        Assert.Contains("com.zalvazo.android.GamesServices.signOut", AndroidJavaObject.calls);
        Environment.SetEnvironmentVariable("PLATFORM_SIGN_IN", null);
        Assert.True(Pump(() => LoadingScreen.GetState() != LoadingScreen.State.Null, 10), Host.Commands.Screen());
        Assert.True(m_session.InDungeon(30), Host.Commands.Screen());
        Assert.False(SocialController.Instance.GC_IsUserAuthenticated());
    }
}
