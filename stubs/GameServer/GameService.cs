// Stands in for the game's server: the game port. A connection opens with the seed exchange and
// ClientUEPConnect (the token from the login port names the account); then each request is
// answered from that account's record, the data set and what the client sent. Requests that the
// client sends without awaiting a reply update the record (see Record*.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using dkprotocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zalvazo.TcpNet;

namespace GameServer
{
    partial class GameSession
    {
        readonly Server m_server;
        readonly ServerConnection m_conn;
        Account m_account;

        public GameSession(Server server, ServerConnection conn)
        {
            m_server = server;
            m_conn = conn;
        }

        JObject Player { get { return m_account.Player; } }
        GameDataSet Data { get { return m_server.Data; } }

        public void Run()
        {
            m_conn.AcceptEncryptStart();
            Message msg;
            while ((msg = m_conn.Receive()) != null)
            {
                MessageType type = (MessageType)msg.Type;
                if (m_account == null)
                {
                    // Nothing is answered before the client names its account.
                    if (type == MessageType.MsgType_ClientUEPConnect)
                    {
                        m_account = m_server.RedeemToken(Wire.Unpack<ClientUEPConnect>(msg).uep_token);
                        m_server.Log("game {0}: account {1}", m_conn.Remote, m_account != null ? m_account.AccountId.ToString() : "unknown token");
                        if (m_account == null || DropIfBarred())
                            return;
                        lock (m_server.Accounts.Lock)
                            GrantSocialIncentive();
                    }
                    continue;
                }

                m_server.Log("game {0} <- {1} ({2} bytes)", m_account.AccountId, type, msg.Length);
                lock (m_server.Accounts.Lock)
                {
                    // A request that cannot be read or applied is logged and skipped; the
                    // connection carries on with the next one.
                    try
                    {
                        if (Handle(type, msg))
                            m_server.Accounts.Save(m_account);
                    }
                    catch (Exception e) when (!(e is System.IO.IOException || e is SocketException))
                    {
                        m_server.Log("game {0}: {1} not applied: {2}", m_account.AccountId, type, e.Message);
                    }
                }
            }
        }

        void Send(MessageType type, object message)
        {
            Send(type, Wire.Pack(message));
        }

        void Send(MessageType type, byte[] body)
        {
            m_server.Log("game {0} -> {1} ({2} bytes)", m_account.AccountId, type, body.Length);
            m_conn.Send(type, body);
        }

        void SendEmpty(MessageType type)
        {
            Send(type, new byte[0]);
        }

        /// <summary>Answers one request; returns true when the record changed.</summary>
        bool Handle(MessageType type, Message msg)
        {
            switch (type)
            {
                case MessageType.MsgType_PingPong:
                    SendEmpty(MessageType.MsgType_PingPong);
                    return false;
                case MessageType.MsgType_ClientRequestGameData:
                    return OnRequestGameData(Wire.Unpack<ClientRequestGameData>(msg));
                case MessageType.MsgType_ClientRequestDailyRaidSchedule:
                    Send(MessageType.MsgType_DailyRaidScheduleJson, GameDataSet.Json(Data.DailyRaidSchedule(Server.NowMs())));
                    return false;
                case MessageType.MsgType_ClientRequestOverrideData:
                    Send(MessageType.MsgType_OverrideDataSetResponse, Overrides());
                    return false;
                case MessageType.MsgType_ServerStatusRequest:
                case MessageType.MsgType_GuildServerStatusRequest:
                    // Every process of this stand-in is up, so none is listed as down.
                    Send(MessageType.MsgType_ServerStatusResponse, new ServerStatusResponse());
                    return false;
                case MessageType.MsgType_LeaderboardRequest:
                    Send(MessageType.MsgType_LeaderboardResponse, Leaderboard(Wire.Unpack<LeaderboardRequest>(msg)));
                    return false;
                case MessageType.MsgType_LinkFacebookAccount:
                case MessageType.MsgType_UnlinkFacebookAccount:
                    // The social network's user id, by which friends invite, visit and test-raid this account.
                    lock (m_server.Accounts.Lock)
                    {
                        JArray ids = (JArray)m_account.Record["platform_ids"];
                        bool link = type == MessageType.MsgType_LinkFacebookAccount;
                        string id = link ? Wire.Unpack<LinkFacebookAccount>(msg).facebook_id : Wire.Unpack<UnlinkFacebookAccount>(msg).facebook_id;
                        foreach (JToken old in ids.Where(t => (string)t == id).ToList())
                            old.Remove();
                        if (link)
                            ids.Add(id);
                        return true;
                    }
                default:
                    return HandleRecord(type, msg);
            }
        }

        /// <summary>
        /// GAME_DATA: the full data set, or up_to_date when the client's cache hash matches it.
        /// PLAYER_DATA: the player view: notifications first (the client counts them only before the
        /// last of the others), then the player and the dungeon clock.
        /// </summary>
        bool OnRequestGameData(ClientRequestGameData request)
        {
            if (request.request_type == ClientRequestGameData.RequestType.GAME_DATA)
            {
                if (request.have_data_hashSpecified && request.have_data_hash == Data.FullDataHash)
                {
                    FullDataSetResponse upToDate = new FullDataSetResponse();
                    upToDate.up_to_date = true;
                    Send(MessageType.MsgType_FullDataSetResponse, upToDate);
                }
                else
                {
                    Send(MessageType.MsgType_FullDataSetResponse, Data.FullDataBody);
                }
                return false;
            }

            long now = Server.NowMs();
            bool changed = GiveQuest(now) != null;
            if (request.request_resupply)
                changed |= Resupply();
            if (request.purchase_premium)
                changed |= BuyPremium();

            NotificationMessages notes = new NotificationMessages();
            notes.json = new JObject { ["messages"] = Player["cs_messages"] != null ? Player["cs_messages"].DeepClone() : new JArray() }.ToString(Formatting.None);
            Send(MessageType.MsgType_NotificationMessages, notes);
            OfferSpenderConversion(now);

            JObject view = (JObject)Player.DeepClone();
            view.Remove("cs_messages");
            view.Remove("gems");
            view["time_of_last_save"] = now;
            Send(MessageType.MsgType_PlayerJson, Wire.Gzip(Wire.Pack(GameDataSet.Json(view))));

            // The client keeps the gem balance out of the player view and takes it from this total.
            SendGems();

            CurrentDungeonClock clock = new CurrentDungeonClock();
            clock.clock = now;
            Send(MessageType.MsgType_CurrentDungeonClock, clock);
            return changed;
        }

        void SendGems()
        {
            ResourcesChanged gems = new ResourcesChanged();
            gems.change_type = ResourceChangeType.RESOURCE_CHANGE_TOTAL;
            gems.gems = (uint)((long?)Player["gems"] ?? 0);
            Send(MessageType.MsgType_ResourcesChanged, gems);
        }

        /// <summary>Override sections are optional files data/overrides/{core,buildings,creatures}.json.</summary>
        OverrideDataSetResponse Overrides()
        {
            OverrideDataSetResponse response = new OverrideDataSetResponse();
            string dir = System.IO.Path.Combine(Data.Dir, "overrides");
            Func<string, JsonData> read = name =>
            {
                string path = System.IO.Path.Combine(dir, name + ".json");
                return System.IO.File.Exists(path) ? GameDataSet.Json(System.IO.File.ReadAllText(path)) : null;
            };
            response.core = read("core");
            response.buildings = read("buildings");
            response.creatures = read("creatures");
            return response;
        }

        /// <summary>
        /// Ranks every account by the asked score (player boards) from the records, or every guild
        /// (guild boards, GameSession.Session.cs).
        /// </summary>
        LeaderboardResponse Leaderboard(LeaderboardRequest request)
        {
            string field = null;
            switch (request.score_type)
            {
                case ScoreType.PLAYER_EVIL: field = "power_rating"; break;
                case ScoreType.PLAYER_COMBAT_POINTS: field = "combat_points_lifetime"; break;
                case ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED: field = "dungeon_hearts_destroyed"; break;
                case ScoreType.PLAYER_RESOURCES_PLUNDERED: field = "resources_plundered"; break;
            }

            JArray top = new JArray();
            JObject own = null;
            int rank = 0;
            if (request.leaderboard_type == LeaderboardType.TOP_GUILDS)
                rank = GuildBoard(top, out own);
            else if (field != null && request.leaderboard_type == LeaderboardType.TOP_PLAYERS)
            {
                var ranked = m_server.Accounts.All()
                    .Select(a => new { a.AccountId, P = a.Player, Score = (long?)a.Player[field] ?? 0 })
                    .OrderByDescending(x => x.Score).ThenBy(x => x.AccountId).ToList();
                for (int i = 0; i < ranked.Count; ++i)
                {
                    JObject row = new JObject
                    {
                        ["rank"] = i + 1,
                        ["score"] = ranked[i].Score,
                        ["name"] = (string)ranked[i].P["dungeon_name"] ?? string.Empty,
                        ["accountId"] = ranked[i].AccountId,
                        ["level"] = Level((uint)((long?)ranked[i].P["power_rating"] ?? 0)),
                        ["guildName"] = (string)ranked[i].P["guild_name"] ?? string.Empty,
                        ["icon"] = (long?)ranked[i].P["guild_icon"] ?? uint.MaxValue,
                        ["members"] = 0,
                        ["wins"] = 0,
                    };
                    if (i < 100)
                        top.Add(row);
                    if (ranked[i].AccountId == request.id)
                    {
                        own = row;
                        rank = i + 1;
                    }
                }
            }

            JObject board = new JObject
            {
                ["leaderboard_type"] = (int)request.leaderboard_type,
                ["score_type"] = (int)request.score_type,
                ["top_players"] = top,
            };
            if (own != null)
                board["own_score"] = own;

            LeaderboardResponse response = new LeaderboardResponse();
            response.leaderboard_type = request.leaderboard_type;
            response.score_type = request.score_type;
            response.leaderboard_json = board.ToString(Formatting.None);
            response.rank = rank;
            response.last_update_time_ms = Server.NowMs();
            if (request.bracket_idSpecified)
                response.bracket_id = request.bracket_id;
            return response;
        }

        /// <summary>CoreData.CalculateLevel over the data set's level_thresholds.</summary>
        uint Level(uint experience)
        {
            JArray thresholds = Data.Core["level_thresholds"] as JArray;
            uint level = 1;
            while (thresholds != null && level < thresholds.Count && experience >= (uint)thresholds[(int)level])
                level++;
            return level;
        }
    }

    class GameService
    {
        readonly Server m_server;
        readonly List<System.Net.Sockets.TcpListener> m_listeners = new List<System.Net.Sockets.TcpListener>();

        public GameService(Server server)
        {
            m_server = server;
        }

        public void Start()
        {
            m_listeners.AddRange(Server.Listen(m_server.Settings.Host, m_server.Settings.GamePort, Serve, "game"));
        }

        public void Stop()
        {
            foreach (var l in m_listeners)
                l.Stop();
            // A stopped server drops its players: each client sees its connection end.
            lock (m_live)
                foreach (TcpClient c in m_live)
                    c.Close();
        }

        readonly List<TcpClient> m_live = new List<TcpClient>();

        public int Players { get { lock (m_live) return m_live.Count; } }

        void Serve(TcpClient client)
        {
            lock (m_live)
                m_live.Add(client);
            using (ServerConnection conn = new ServerConnection(client))
            {
                try
                {
                    new GameSession(m_server, conn).Run();
                }
                catch (Exception e) when (e is System.IO.IOException || e is SocketException || e is ObjectDisposedException)
                {
                }
                catch (Exception e)
                {
                    m_server.Log("game connection ended by error: {0}", e);
                }
            }
            lock (m_live)
                m_live.Remove(client);
        }
    }
}
