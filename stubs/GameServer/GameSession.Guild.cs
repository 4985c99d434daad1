// Stands in for the game's server: guilds, kept in one file beside the account records
// (guilds.json in the save folder): create, settings, search, join (open guilds at once, others by
// request), invites, leave, and the guild chat. A guild is { id, name, icon, recruiting, gold_donated,
// members: [{ account, rank }], chat: [{ account, title, text, time }] }; ranks are the
// protocol's GuildPlayerRank numbers.
// Guild tournaments: the schedule is the data's weekly template laid out over last, this and next week;
// a guild's tournament points are its members' lifetime combat points. While a tournament qualifies, a
// guild reaching the threshold has qualified; then the qualified guilds, best first, fill the elite brackets
// and after them the standard ones. The standings of a tournament that has ended are kept (tournaments.json
// in the save folder) as they stood at the first status asked after its end, with one lucky-break winner
// drawn from the standard brackets; each member of a placed guild is sent its bracket's results and its
// payout once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using dkprotocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zalvazo.TcpNet;

namespace GameServer
{
    partial class GameSession
    {
        const int MaxGuildChat = 50;

        string GuildFile { get { return Path.Combine(m_server.Settings.SaveDir, "guilds.json"); } }

        JArray LoadGuilds()
        {
            return File.Exists(GuildFile) ? JArray.Parse(File.ReadAllText(GuildFile)) : new JArray();
        }

        void SaveGuilds(JArray guilds)
        {
            File.WriteAllText(GuildFile + ".tmp", guilds.ToString(Formatting.Indented));
            File.Move(GuildFile + ".tmp", GuildFile, true);
        }

        JObject MyGuild(JArray guilds, out JObject me)
        {
            foreach (JObject g in guilds.OfType<JObject>())
            {
                me = Member(g, m_account.AccountId);
                if (me != null)
                    return g;
            }
            me = null;
            return null;
        }

        // A guild's member record of an account (invitees and requestors included), or null.
        static JObject Member(JObject guild, ulong account)
        {
            return guild != null ? ((JArray)guild["members"]).OfType<JObject>().FirstOrDefault(m => (ulong)m["account"] == account) : null;
        }

        static bool InGuild(JObject me)
        {
            return me != null && (int)me["rank"] >= (int)GuildPlayerRecord.GuildPlayerRank.MEMBER;
        }

        bool HandleGuild(MessageType type, Message msg)
        {
            JArray guilds;
            JObject me, guild;
            switch (type)
            {
                case MessageType.MsgType_TournamentStatusRequest:
                    return SendTournamentStatus();

                case MessageType.MsgType_GuildStatusQuery:
                    guilds = LoadGuilds();
                    guild = MyGuild(guilds, out me);
                    Send(MessageType.MsgType_GuildStatusResponse, GuildStatus(guild));
                    return false;

                case MessageType.MsgType_CreateGuildRequest:
                    {
                        string name = (Wire.Unpack<CreateGuildRequest>(msg).guild_name ?? string.Empty).Trim();
                        guilds = LoadGuilds();
                        guild = MyGuild(guilds, out me);
                        uint cost = (uint?)Data.Core["guild_creation_gem_cost"] ?? 0;
                        CreateGuildResponse response = new CreateGuildResponse();
                        if (InGuild(me))
                            response.status = CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_FOR_USER;
                        else if (name.Length < ((int?)Data.Core["guild_name_min_length"] ?? 3) || name.Length > ((int?)Data.Core["guild_name_max_length"] ?? 32))
                            response.status = CreateGuildResponse.ResponseStatus.INVALID_GUILD_NAME_LENGTH;
                        else if (guilds.OfType<JObject>().Any(g => string.Equals((string)g["name"], name, StringComparison.OrdinalIgnoreCase)))
                            response.status = CreateGuildResponse.ResponseStatus.GUILD_NAME_IN_USE;
                        else if (((long?)Player["gems"] ?? 0) < cost)
                            response.status = CreateGuildResponse.ResponseStatus.NOT_ENOUGH_GEMS;
                        else
                        {
                            if (me != null)
                                me.Remove();   // a pending request elsewhere is dropped
                            ulong id = guilds.Count == 0 ? 1UL : guilds.OfType<JObject>().Max(g => (ulong)g["id"]) + 1;
                            guilds.Add(new JObject
                            {
                                ["id"] = id,
                                ["name"] = name,
                                ["icon"] = 0,
                                ["recruiting"] = (int)GuildRecord.GuildRecruitingStatus.OPEN,
                                ["gold_donated"] = 0,
                                ["members"] = new JArray { new JObject { ["account"] = m_account.AccountId, ["rank"] = (int)GuildPlayerRecord.GuildPlayerRank.LEADER } },
                                ["chat"] = new JArray(),
                            });
                            SaveGuilds(guilds);
                            SpendGems(cost);
                            Player["guild_name"] = name;
                            Player["guild_icon"] = 0;
                            response.status = CreateGuildResponse.ResponseStatus.GUILD_CREATED_SUCCESSFULLY;
                            response.new_guild_id = id;
                        }
                        Send(MessageType.MsgType_CreateGuildResponse, response);
                        return response.status == CreateGuildResponse.ResponseStatus.GUILD_CREATED_SUCCESSFULLY;
                    }

                case MessageType.MsgType_GuildUpdateRequest:
                    {
                        GuildUpdateRequest update = Wire.Unpack<GuildUpdateRequest>(msg);
                        guilds = LoadGuilds();
                        guild = MyGuild(guilds, out me);
                        GuildUpdateResponse response = new GuildUpdateResponse();
                        if (guild == null)
                            response.status = GuildUpdateResponse.ResponseStatus.PLAYER_NOT_FOUND;
                        else if ((int)me["rank"] != (int)GuildPlayerRecord.GuildPlayerRank.LEADER)
                            response.status = GuildUpdateResponse.ResponseStatus.PLAYER_NOT_LEADER;
                        else if (!update.guildIconSpecified && !update.guildRecruitingStatusSpecified)
                            response.status = GuildUpdateResponse.ResponseStatus.NO_UPDATES_FOUND;
                        else
                        {
                            if (update.guildIconSpecified)
                                guild["icon"] = update.guildIcon;
                            if (update.guildRecruitingStatusSpecified)
                                guild["recruiting"] = (int)update.guildRecruitingStatus;
                            SaveGuilds(guilds);
                            response.status = GuildUpdateResponse.ResponseStatus.SUCCESS;
                        }
                        Send(MessageType.MsgType_GuildUpdateResponse, response);
                        return false;
                    }

                case MessageType.MsgType_GuildSearchRequest:
                    {
                        GuildSearchRequest search = Wire.Unpack<GuildSearchRequest>(msg);
                        string text = search.search_string ?? string.Empty;
                        GuildSearchResponse response = new GuildSearchResponse();
                        foreach (JObject g in LoadGuilds().OfType<JObject>())
                        {
                            string name = (string)g["name"];
                            bool hit = search.search_type == GuildSearchRequest.SearchType.BY_NAME_EXACT_MATCH
                                ? string.Equals(name, text, StringComparison.OrdinalIgnoreCase)
                                : name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
                            if (!hit)
                                continue;
                            GuildSearchData found = new GuildSearchData();
                            found.name = name;
                            found.id = (ulong)g["id"];
                            found.icon = (uint)g["icon"];
                            found.elo = (uint)GuildElo(g);
                            found.level = 1;
                            found.num_members = (uint)((JArray)g["members"]).Count(m => (int)m["rank"] >= (int)GuildPlayerRecord.GuildPlayerRank.MEMBER);
                            found.recruiting_status = (GuildRecord.GuildRecruitingStatus)(int)g["recruiting"];
                            response.found_guilds.Add(found);
                        }
                        response.status = response.found_guilds.Count > 0 ? GuildSearchResponse.ResponseStatus.SUCCESS : GuildSearchResponse.ResponseStatus.ERR_NOT_FOUND;
                        Send(MessageType.MsgType_GuildSearchResponse, response);
                        return false;
                    }

                case MessageType.MsgType_JoinGuildRequest:
                    {
                        ulong id = Wire.Unpack<JoinGuildRequest>(msg).guildId;
                        guilds = LoadGuilds();
                        MyGuild(guilds, out me);
                        guild = guilds.OfType<JObject>().FirstOrDefault(g => (ulong)g["id"] == id);
                        JoinGuildResponse response = new JoinGuildResponse();
                        if (guild == null || (int)guild["recruiting"] == (int)GuildRecord.GuildRecruitingStatus.CLOSED)
                            response.status = JoinGuildResponse.ResponseStatus.JOIN_FAIL_NOT_FOUND;
                        else if (InGuild(me))
                            response.status = JoinGuildResponse.ResponseStatus.JOIN_FAIL_AUTHORIZATION_ERROR;
                        else if (me != null && me.Parent.Parent.Parent == guild)
                            response.status = JoinGuildResponse.ResponseStatus.PETITION_FAIL_ALREADY_SENT;
                        else
                        {
                            if (me != null)
                                me.Remove();
                            bool open = (int)guild["recruiting"] == (int)GuildRecord.GuildRecruitingStatus.OPEN;
                            ((JArray)guild["members"]).Add(new JObject
                            {
                                ["account"] = m_account.AccountId,
                                ["rank"] = (int)(open ? GuildPlayerRecord.GuildPlayerRank.MEMBER : GuildPlayerRecord.GuildPlayerRank.REQUESTOR),
                            });
                            SaveGuilds(guilds);
                            if (open)
                            {
                                Player["guild_name"] = guild["name"];
                                Player["guild_icon"] = guild["icon"];
                            }
                            // The client reads JOIN_SUCCESS to an invite-only guild as its request sent.
                            response.status = JoinGuildResponse.ResponseStatus.JOIN_SUCCESS;
                        }
                        Send(MessageType.MsgType_JoinGuildResponse, response);
                        return response.status == JoinGuildResponse.ResponseStatus.JOIN_SUCCESS;
                    }

                case MessageType.MsgType_GuildPlayerQuitRequest:
                    {
                        guilds = LoadGuilds();
                        guild = MyGuild(guilds, out me);
                        GuildPlayerQuitResponse response = new GuildPlayerQuitResponse();
                        if (guild == null)
                            response.status = GuildPlayerQuitResponse.ResponseStatus.PLAYER_RECORD_NOT_FOUND;
                        else
                        {
                            bool leader = (int)me["rank"] == (int)GuildPlayerRecord.GuildPlayerRank.LEADER;
                            me.Remove();
                            JArray members = (JArray)guild["members"];
                            JObject heir = members.OfType<JObject>().Where(m => (int)m["rank"] >= (int)GuildPlayerRecord.GuildPlayerRank.MEMBER)
                                                  .OrderByDescending(m => (int)m["rank"]).FirstOrDefault();
                            // A leader who leaves hands the guild to the highest-ranked member; the
                            // last member leaving closes it.
                            if (heir == null)
                                guild.Remove();
                            else if (leader)
                                heir["rank"] = (int)GuildPlayerRecord.GuildPlayerRank.LEADER;
                            SaveGuilds(guilds);
                            Player["guild_name"] = string.Empty;
                            response.status = GuildPlayerQuitResponse.ResponseStatus.SUCCESS;
                        }
                        Send(MessageType.MsgType_GuildPlayerQuitResponse, response);
                        return response.status == GuildPlayerQuitResponse.ResponseStatus.SUCCESS;
                    }

                case MessageType.MsgType_GuildChatQuery:
                case MessageType.MsgType_GuildChatAddRequest:
                    {
                        guilds = LoadGuilds();
                        guild = MyGuild(guilds, out me);
                        GuildChatResponse response = new GuildChatResponse();
                        if (!InGuild(me))
                            response.status = GuildChatResponse.ResponseStatus.PLAYER_NOT_FOUND;
                        else
                        {
                            JArray chat = (JArray)guild["chat"];
                            if (type == MessageType.MsgType_GuildChatAddRequest)
                            {
                                GuildChatEvent said = Wire.Unpack<GuildChatAddRequest>(msg).@event;
                                if (said == null || string.IsNullOrEmpty(said.text))
                                    response.status = GuildChatResponse.ResponseStatus.CHAT_TEXT_INVALID;
                                else
                                {
                                    chat.Add(new JObject { ["account"] = m_account.AccountId, ["title"] = (string)Player["dungeon_name"] ?? string.Empty, ["text"] = said.text, ["time"] = Server.NowMs() });
                                    while (chat.Count > MaxGuildChat)
                                        chat.RemoveAt(0);
                                    SaveGuilds(guilds);
                                }
                            }
                            if (response.status == GuildChatResponse.ResponseStatus.SUCCESS)
                            {
                                response.chatVersion = (uint)chat.Count;
                                foreach (JObject line in chat.OfType<JObject>())
                                {
                                    GuildChatEvent e = new GuildChatEvent();
                                    e.player_account_id = (ulong)line["account"];
                                    e.title = (string)line["title"];
                                    e.text = (string)line["text"];
                                    e.creation_time_ms = (long)line["time"];
                                    response.eventList.Add(e);
                                }
                            }
                        }
                        Send(MessageType.MsgType_GuildChatResponse, response);
                        return false;
                    }
                case MessageType.MsgType_ProcessJoinRequest:
                    {
                        // Leaders and lieutenants take in or turn away those who asked to join.
                        ProcessJoinRequest process = Wire.Unpack<ProcessJoinRequest>(msg);
                        guilds = LoadGuilds();
                        guild = MyGuild(guilds, out me);
                        ProcessJoinResponse response = new ProcessJoinResponse();
                        response.requester_account_id = process.requester_account_id;
                        JObject asker = Member(guild, process.requester_account_id);
                        Account askerAccount = m_server.Accounts.Get(process.requester_account_id);
                        if (!InGuild(me))
                            response.result = ProcessJoinResponse.ResponseStatus.FAILED_HANDLER_NOT_GUILD_MEMBER;
                        else if ((int)me["rank"] < (int)GuildPlayerRecord.GuildPlayerRank.LIEUTENANT)
                            response.result = ProcessJoinResponse.ResponseStatus.FAILED_HANDLER_INSUFFICIENT_RANK;
                        else if (asker == null || askerAccount == null)
                            response.result = ProcessJoinResponse.ResponseStatus.FAILED_REQUESTOR_NOT_FOUND;
                        else if ((int)asker["rank"] != (int)GuildPlayerRecord.GuildPlayerRank.REQUESTOR)
                            response.result = ProcessJoinResponse.ResponseStatus.FAILED_REQUEST_ALREADY_PROCESSED;
                        else
                        {
                            if (process.accept)
                            {
                                asker["rank"] = (int)GuildPlayerRecord.GuildPlayerRank.MEMBER;
                                askerAccount.Player["guild_name"] = guild["name"];
                                askerAccount.Player["guild_icon"] = guild["icon"];
                                m_server.Accounts.Save(askerAccount);
                            }
                            else
                                asker.Remove();
                            SaveGuilds(guilds);
                            response.result = ProcessJoinResponse.ResponseStatus.SUCCESS;
                        }
                        Send(MessageType.MsgType_ProcessJoinResponse, response);
                        return false;
                    }

                case MessageType.MsgType_PromoteDemoteRequest:
                    {
                        // The leader moves members between member and lieutenant; promoting a
                        // lieutenant hands over the lead.
                        PromoteDemoteRequest change = Wire.Unpack<PromoteDemoteRequest>(msg);
                        guilds = LoadGuilds();
                        guild = MyGuild(guilds, out me);
                        PromoteDemoteResponse response = new PromoteDemoteResponse();
                        response.promoter_id = m_account.AccountId;
                        response.promotee_id = change.promotee_id;
                        JObject target = Member(guild, change.promotee_id);
                        int newRank = (int)change.new_rank;
                        if (guild == null)
                            response.status = PromoteDemoteResponse.ResponseStatus.PROMOTER_NOT_FOUND;
                        else if (target == null || !InGuild(target))
                            response.status = PromoteDemoteResponse.ResponseStatus.PROMOTEE_NOT_FOUND;
                        else if ((int)me["rank"] != (int)GuildPlayerRecord.GuildPlayerRank.LEADER || target == me)
                            response.status = PromoteDemoteResponse.ResponseStatus.INVALID_PROMOTER_LEVEL;
                        else if (newRank < (int)GuildPlayerRecord.GuildPlayerRank.MEMBER || newRank > (int)GuildPlayerRecord.GuildPlayerRank.LEADER)
                            response.status = PromoteDemoteResponse.ResponseStatus.INVALID_PROMOTEE_LEVEL;
                        else
                        {
                            target["rank"] = newRank;
                            if (newRank == (int)GuildPlayerRecord.GuildPlayerRank.LEADER)
                                me["rank"] = (int)GuildPlayerRecord.GuildPlayerRank.LIEUTENANT;
                            SaveGuilds(guilds);
                            response.status = PromoteDemoteResponse.ResponseStatus.PLAYER_UPDATED_SUCCESSFULLY;
                        }
                        Send(MessageType.MsgType_PromoteDemoteResponse, response);
                        return false;
                    }

                case MessageType.MsgType_BanishGuildMemberRequest:
                    {
                        ulong banished = Wire.Unpack<BanishGuildMemberRequest>(msg).banishee_account_id;
                        guilds = LoadGuilds();
                        guild = MyGuild(guilds, out me);
                        BanishGuildMemberResponse response = new BanishGuildMemberResponse();
                        JObject target = Member(guild, banished);
                        if (!InGuild(me))
                            response.status = BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_NOT_IN_GUILD;
                        else if (target == me)
                            response.status = BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_CANT_BANISH_SELF;
                        else if (target == null)
                            response.status = BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_TARGET_NOT_IN_GUILD;
                        else if ((int)me["rank"] <= (int)target["rank"] || (int)me["rank"] < (int)GuildPlayerRecord.GuildPlayerRank.LIEUTENANT)
                            response.status = BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_PERMISSION_DENIED;
                        else
                        {
                            target.Remove();
                            SaveGuilds(guilds);
                            Account gone = m_server.Accounts.Get(banished);
                            if (gone != null)
                            {
                                gone.Player["guild_name"] = string.Empty;
                                m_server.Accounts.Save(gone);
                            }
                            response.status = BanishGuildMemberResponse.ResponseStatus.STATUS_SUCCESS;
                        }
                        Send(MessageType.MsgType_BanishGuildMemberResponse, response);
                        return false;
                    }

                case MessageType.MsgType_GuildDonateGoldRequest:
                    {
                        // Gold donated raises the guild's level by the data set's guild_perks levels.
                        uint amount = Wire.Unpack<GuildDonateGoldRequest>(msg).amount;
                        guilds = LoadGuilds();
                        guild = MyGuild(guilds, out me);
                        GuildDonateGoldResponse response = new GuildDonateGoldResponse();
                        JObject perks = Data.GuildPerks;
                        JArray levels = perks != null ? (JArray)perks["guild_levels"] : new JArray();
                        uint cap = levels.Count > 0 ? (uint)levels[levels.Count - 1]["gold_to_unlock"] : 0;
                        if (!InGuild(me))
                            response.status = GuildDonateGoldResponse.ResponseStatus.GUILD_MEMBER_NOT_FOUND;
                        else if (((long?)Player["gold"] ?? 0) < amount)
                            response.status = GuildDonateGoldResponse.ResponseStatus.INSUFFICIENT_GOLD;
                        else if ((uint)guild["gold_donated"] >= cap)
                            response.status = GuildDonateGoldResponse.ResponseStatus.MAX_CAPACITY_REACHED;
                        else
                        {
                            uint taken = Math.Min(amount, cap - (uint)guild["gold_donated"]);
                            Deduct("gold", taken);
                            uint total = (uint)guild["gold_donated"] + taken;
                            guild["gold_donated"] = total;
                            SaveGuilds(guilds);
                            response.status = GuildDonateGoldResponse.ResponseStatus.SUCCESS;
                            response.total_gold_donated = total;
                            response.unlocked_guild_level = (uint)levels.Count(l => total >= (uint)l["gold_to_unlock"]);
                        }
                        Send(MessageType.MsgType_GuildDonateGoldResponse, response);
                        return response.status == GuildDonateGoldResponse.ResponseStatus.SUCCESS;
                    }

                case MessageType.MsgType_GuildAchievementsRequest:
                    {
                        // Guild achievements count what the members have done: combat points and evil.
                        guilds = LoadGuilds();
                        guild = MyGuild(guilds, out me);
                        GuildAchievementsResponse response = new GuildAchievementsResponse();
                        if (!InGuild(me))
                            response.status = GuildAchievementsResponse.ResponseStatus.PLAYER_NOT_FOUND;
                        else
                        {
                            response.achievements.AddRange(Achievements(guild));
                            response.status = GuildAchievementsResponse.ResponseStatus.SUCCESS;
                        }
                        Send(MessageType.MsgType_GuildAchievementsResponse, response);
                        return false;
                    }

                case MessageType.MsgType_GuildInviteRequest:
                    {
                        // Invites name the friend by a platform id the server has seen at their login.
                        string friend = Wire.Unpack<GuildInviteRequest>(msg).id;
                        guilds = LoadGuilds();
                        guild = MyGuild(guilds, out me);
                        Account invitee = m_server.Accounts.All().FirstOrDefault(a => ((JArray)a.Record["platform_ids"]).Any(p => (string)p == friend));
                        JObject theirs = null;
                        if (invitee != null)
                            foreach (JObject g in guilds.OfType<JObject>())
                                theirs = theirs ?? ((JArray)g["members"]).OfType<JObject>().FirstOrDefault(m => (ulong)m["account"] == invitee.AccountId && InGuild(m));
                        GuildInviteResponse response = new GuildInviteResponse();
                        if (!InGuild(me))
                            response.status = GuildInviteResponse.ResponseStatus.INVITER_NOT_IN_GUILD;
                        else if ((int)me["rank"] < (int)GuildPlayerRecord.GuildPlayerRank.LIEUTENANT)
                            response.status = GuildInviteResponse.ResponseStatus.INVITER_TOO_LOW;
                        else if (invitee == null)
                            response.status = GuildInviteResponse.ResponseStatus.USER_NOT_LINKED;
                        else if (theirs != null)
                            response.status = GuildInviteResponse.ResponseStatus.ALREADY_IN_GUILD;
                        else
                        {
                            JArray members = (JArray)guild["members"];
                            if (!members.OfType<JObject>().Any(m => (ulong)m["account"] == invitee.AccountId))
                                members.Add(new JObject { ["account"] = invitee.AccountId, ["rank"] = (int)GuildPlayerRecord.GuildPlayerRank.INVITEE });
                            SaveGuilds(guilds);
                            response.status = GuildInviteResponse.ResponseStatus.SUCCESS;
                        }
                        Send(MessageType.MsgType_GuildInviteResponse, response);
                        return false;
                    }

                case MessageType.MsgType_CancelGuildInviteRequest:
                    {
                        ulong invitee = Wire.Unpack<CancelGuildInviteRequest>(msg).invitee_account_id;
                        guilds = LoadGuilds();
                        guild = MyGuild(guilds, out me);
                        JObject target = Member(guild, invitee);
                        CancelGuildInviteResponse response = new CancelGuildInviteResponse();
                        if (!InGuild(me))
                            response.status = CancelGuildInviteResponse.ResponseStatus.FAIL_NOT_MY_GUILD;
                        else if ((int)me["rank"] < (int)GuildPlayerRecord.GuildPlayerRank.LIEUTENANT)
                            response.status = CancelGuildInviteResponse.ResponseStatus.FAIL_TARGET_NO_PERMISSION;
                        else if (target == null || (int)target["rank"] != (int)GuildPlayerRecord.GuildPlayerRank.INVITEE)
                            response.status = target != null ? CancelGuildInviteResponse.ResponseStatus.FAIL_PLAYER_SAME_GUILD : CancelGuildInviteResponse.ResponseStatus.FAIL_GENERIC;
                        else
                        {
                            target.Remove();
                            SaveGuilds(guilds);
                            response.status = CancelGuildInviteResponse.ResponseStatus.OK;
                        }
                        Send(MessageType.MsgType_CancelGuildInviteResponse, response);
                        return false;
                    }

                case MessageType.MsgType_GuildInviteAcceptDeclineMsg:
                    {
                        bool accept = Wire.Unpack<GuildInviteAcceptDeclineMsg>(msg).action == GuildInviteAcceptDeclineMsg.AcceptDecline.ACCEPT;
                        guilds = LoadGuilds();
                        guild = null;
                        me = null;
                        foreach (JObject g in guilds.OfType<JObject>())
                        {
                            me = ((JArray)g["members"]).OfType<JObject>().FirstOrDefault(m => (ulong)m["account"] == m_account.AccountId && (int)m["rank"] == (int)GuildPlayerRecord.GuildPlayerRank.INVITEE);
                            if (me != null) { guild = g; break; }
                        }
                        GuildInviteAcceptDeclineResponse response = new GuildInviteAcceptDeclineResponse();
                        if (guild == null)
                            response.status = GuildInviteAcceptDeclineResponse.ResponseStatus.INVITEE_NOT_IN_GUILD;
                        else
                        {
                            if (accept)
                            {
                                // Joining one guild drops every other invite or request.
                                foreach (JObject g in guilds.OfType<JObject>().Where(g => g != guild))
                                    foreach (JObject m in ((JArray)g["members"]).OfType<JObject>().Where(m => (ulong)m["account"] == m_account.AccountId).ToList())
                                        m.Remove();
                                me["rank"] = (int)GuildPlayerRecord.GuildPlayerRank.MEMBER;
                                Player["guild_name"] = guild["name"];
                                Player["guild_icon"] = guild["icon"];
                            }
                            else
                                me.Remove();
                            SaveGuilds(guilds);
                            response.status = GuildInviteAcceptDeclineResponse.ResponseStatus.SUCCESS;
                        }
                        Send(MessageType.MsgType_GuildInviteAcceptDeclineResponse, response);
                        return accept && response.status == GuildInviteAcceptDeclineResponse.ResponseStatus.SUCCESS;
                    }

                default:
                    return false;
            }
        }

        /// <summary>Each guild achievement's rank and value, from what the members have done: combat points and evil.</summary>
        List<GuildAchievement> Achievements(JObject guild)
        {
            List<GuildAchievement> list = new List<GuildAchievement>();
            var members = ((JArray)guild["members"]).OfType<JObject>().Where(InGuild)
                .Select(m => m_server.Accounts.Get((ulong)m["account"])).Where(a => a != null).ToList();
            JObject defs = Data.GuildAchievements;
            foreach (JObject def in defs != null ? ((JArray)defs["guild_achievements"]).OfType<JObject>() : Enumerable.Empty<JObject>())
            {
                string field = (int)def["type"] == 3 || (int)def["type"] == 4 ? "combat_points_lifetime" : "power_rating";
                bool perMember = (int)def["type"] == 2 || (int)def["type"] == 4;
                var values = members.Select(a => (uint)((long?)a.Player[field] ?? 0)).ToList();
                uint value = perMember ? (values.Count > 0 ? values.Max() : 0) : (uint)values.Sum(v => (long)v);
                uint rank = 0;
                foreach (JObject r in ((JArray)def["ranks"]).OfType<JObject>())
                {
                    uint need = (uint)r["value"];
                    bool reached = perMember && r["num_members"] != null
                        ? values.Count(v => v >= need) >= (int)r["num_members"]
                        : value >= need;
                    if (!reached)
                        break;
                    rank++;
                }
                GuildAchievement a = new GuildAchievement();
                a.key = (string)def["key"];
                a.rank = rank;
                a.value = value;
                list.Add(a);
            }
            return list;
        }

        /// <summary>The guild as GuildStatusResponse shows it; PLAYER_NOT_FOUND when the player has none.</summary>
        GuildStatusResponse GuildStatus(JObject guild)
        {
            GuildStatusResponse response = new GuildStatusResponse();
            if (guild == null)
            {
                response.status = GuildStatusResponse.ResponseStatus.PLAYER_NOT_FOUND;
                return response;
            }
            response.status = GuildStatusResponse.ResponseStatus.SUCCESS;
            response.guildName = (string)guild["name"];
            response.guildIcon = (uint)guild["icon"];
            response.guildRecruitingStatus = (GuildRecord.GuildRecruitingStatus)(int)guild["recruiting"];
            response.guild_elo_rating = (uint)GuildElo(guild);
            response.guild_gold_donated = (uint)guild["gold_donated"];
            // The guild's level follows the achievement ranks earned.
            response.guild_achievements_earned = (uint)Achievements(guild).Sum(a => (long)a.rank);
            foreach (JObject m in ((JArray)guild["members"]).OfType<JObject>())
            {
                Account member = m_server.Accounts.Get((ulong)m["account"]);
                if (member == null)
                    continue;
                GuildPlayerRecord record = new GuildPlayerRecord();
                record.playerName = (string)member.Player["dungeon_name"] ?? string.Empty;
                record.playerAccountId = member.AccountId;
                record.playerGuildRank = (GuildPlayerRecord.GuildPlayerRank)(int)m["rank"];
                record.playerElo = (uint?)member.Player["elo_rating"] ?? 0;
                record.playerCombatPts = (uint?)member.Player["combat_points_lifetime"] ?? 0;
                switch (record.playerGuildRank)
                {
                    case GuildPlayerRecord.GuildPlayerRank.LEADER: response.guildLeaderRecord = record; break;
                    case GuildPlayerRecord.GuildPlayerRank.LIEUTENANT: response.guildLieutenantList.Add(record); break;
                    case GuildPlayerRecord.GuildPlayerRank.MEMBER: response.guildMemberList.Add(record); break;
                    case GuildPlayerRecord.GuildPlayerRank.INVITEE: response.guildInviteeList.Add(record); break;
                    default: response.guildRequestorList.Add(record); break;
                }
            }
            JArray chat = (JArray)guild["chat"];
            if (chat.Count > 0)
                response.guild_chat_timestamp_ms = (long)chat[chat.Count - 1]["time"];
            return response;
        }

        /// <summary>A guild's rating: the mean of its members' ratings.</summary>
        long GuildElo(JObject guild)
        {
            var ratings = ((JArray)guild["members"]).OfType<JObject>()
                .Where(m => (int)m["rank"] >= (int)GuildPlayerRecord.GuildPlayerRank.MEMBER)
                .Select(m => m_server.Accounts.Get((ulong)m["account"]))
                .Where(a => a != null)
                .Select(a => (long?)a.Player["elo_rating"] ?? 0).ToList();
            return ratings.Count > 0 ? (long)ratings.Average() : 0;
        }

        // ---- guild tournaments ------------------------------------------------------------------

        static readonly Random s_lucky = new Random();

        string TournamentFile { get { return Path.Combine(m_server.Settings.SaveDir, "tournaments.json"); } }

        /// <summary>The scheduled_tournaments section: its fixed entries and the weekly template laid out
        /// over last, this and next week (each from Monday 00:00 UTC, its id the week's number).</summary>
        public static JObject WeeklyTournaments(JObject section, long nowMs)
        {
            JArray schedule = (JArray)section["schedule"]?.DeepClone() ?? new JArray();
            JObject weekly = section["weekly"] as JObject;
            if (weekly != null)
            {
                DateTime today = DateTimeOffset.FromUnixTimeMilliseconds(nowMs).UtcDateTime.Date;
                DateTime monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
                for (int week = -1; week <= 1; ++week)
                {
                    DateTime start = monday.AddDays(7 * week);
                    JObject t = (JObject)weekly.DeepClone();
                    t.Remove("qualifier_hours");
                    t.Remove("duration_hours");
                    t["id"] = (uint)((start - DateTime.UnixEpoch).TotalDays / 7);
                    t["start_time"] = TournamentTime(start);
                    t["qualifier_end"] = TournamentTime(start.AddHours((int)weekly["qualifier_hours"]));
                    t["end_time"] = TournamentTime(start.AddHours((int)weekly["duration_hours"]));
                    schedule.Add(t);
                }
            }
            return new JObject { ["schedule"] = schedule };
        }

        static string TournamentTime(DateTime utc)
        {
            return utc.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
        }

        static long TournamentMs(JObject t, string field)
        {
            return new DateTimeOffset(DateTime.SpecifyKind(DateTime.ParseExact((string)t[field], "yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture), DateTimeKind.Utc)).ToUnixTimeMilliseconds();
        }

        /// <summary>A guild's tournament points: its members' lifetime combat points.</summary>
        long TournamentPoints(JObject guild)
        {
            return ((JArray)guild["members"]).OfType<JObject>()
                .Where(m => (int)m["rank"] >= (int)GuildPlayerRecord.GuildPlayerRank.MEMBER)
                .Select(m => m_server.Accounts.Get((ulong)m["account"]))
                .Where(a => a != null)
                .Sum(a => (long?)a.Player["combat_points_lifetime"] ?? 0);
        }

        /// <summary>The qualified guilds, best first, placed into brackets: [{ guild, points, bracket, standing }].</summary>
        List<JObject> Brackets(JObject t, JArray guilds)
        {
            long threshold = (long)t["qualifier_threshold"];
            uint eliteSize = (uint)t["elite_bracket_size"], eliteBrackets = (uint)t["elite_brackets"], size = (uint)t["bracket_size"];
            List<JObject> placed = new List<JObject>();
            int index = 0;
            foreach (var g in guilds.OfType<JObject>().Select(g => new { guild = g, points = TournamentPoints(g) })
                .Where(g => g.points >= threshold).OrderByDescending(g => g.points).ThenBy(g => (ulong)g.guild["id"]))
            {
                uint bracket, standing;
                if (index < eliteSize * eliteBrackets)
                {
                    bracket = (uint)index / eliteSize;
                    standing = (uint)index % eliteSize + 1;
                }
                else
                {
                    bracket = eliteBrackets + (uint)(index - eliteSize * eliteBrackets) / size;
                    standing = (uint)(index - eliteSize * eliteBrackets) % size + 1;
                }
                if (bracket >= eliteBrackets + (uint)t["brackets"])
                    break;   // every seat taken
                placed.Add(new JObject { ["guild"] = g.guild["id"], ["name"] = g.guild["name"], ["icon"] = g.guild["icon"],
                    ["members"] = ((JArray)g.guild["members"]).Count(m => (int)m["rank"] >= (int)GuildPlayerRecord.GuildPlayerRank.MEMBER),
                    ["points"] = g.points, ["bracket"] = bracket, ["standing"] = standing });
                index++;
            }
            return placed;
        }

        static JObject Payout(JObject t, bool elite, uint standing)
        {
            return ((JArray)t[elite ? "elite_payout" : "payout"]).OfType<JObject>()
                .FirstOrDefault(p => standing >= (uint)p["rank_start"] && standing <= ((uint?)p["rank_end"] ?? (uint)p["rank_start"]));
        }

        static TournamentPayout PayoutMessage(JObject p)
        {
            TournamentPayout payout = new TournamentPayout();
            payout.rank_start = (uint)p["rank_start"];
            if (p["rank_end"] != null)
                payout.rank_end = (uint)p["rank_end"];
            payout.gems = (uint?)p["gems"] ?? 0;
            payout.dreadstones = (uint?)p["dreadstones"] ?? 0;
            return payout;
        }

        TournamentEntry Entry(JObject t, JObject placed, JObject record)
        {
            bool elite = (uint)placed["bracket"] < (uint)t["elite_brackets"];
            JObject payout = Payout(t, elite, (uint)placed["standing"]);
            bool lucky = (bool?)placed["lucky"] ?? false;
            TournamentEntry entry = new TournamentEntry();
            entry.guild_id = (ulong)placed["guild"];
            entry.guild_name = (string)placed["name"];
            entry.guild_icon = (uint)placed["icon"];
            entry.guild_member_count = (uint)placed["members"];
            entry.tournament_score = (uint)Math.Min((long)placed["points"], uint.MaxValue);
            // Wins: the ended tournaments the guild finished first in an elite bracket.
            entry.tournament_wins = (uint)record.Properties().Count(p => p.Value.OfType<JObject>().Any(x => (ulong)x["guild"] == entry.guild_id
                && (uint)x["bracket"] == 0 && (uint)x["standing"] == 1));
            entry.final_standing = (uint)placed["standing"];
            entry.gem_payout_amount = (payout != null ? (uint)payout["gems"] : 0) + (lucky ? (uint)t["lucky_break_payout"]["gems"] : 0);
            entry.dreadstone_payout_amount = (payout != null ? (uint)payout["dreadstones"] : 0) + (lucky ? (uint)t["lucky_break_payout"]["dreadstones"] : 0);
            entry.lucky_break_reward_winner = lucky;
            return entry;
        }

        /// <summary>Answers the status (after the results and payout of a tournament ended); true when a payout was made.</summary>
        bool SendTournamentStatus()
        {
            long now = Server.NowMs();
            List<JObject> schedule = ((JArray)Data.Tournaments["schedule"]).OfType<JObject>().ToList();
            JArray guilds = LoadGuilds();
            JObject me, guild = MyGuild(guilds, out me);
            if (!InGuild(me))
                guild = null;

            // Standings of the tournaments that have ended are kept as they stand now, the first time.
            JObject record = File.Exists(TournamentFile) ? JObject.Parse(File.ReadAllText(TournamentFile)) : new JObject();
            bool changed = false;
            foreach (JObject t in schedule.Where(t => TournamentMs(t, "end_time") < now && record[(string)t["id"]] == null))
            {
                List<JObject> placed = Brackets(t, guilds);
                List<JObject> standard = placed.Where(p => (uint)p["bracket"] >= (uint)t["elite_brackets"]).ToList();
                if (standard.Count > 0)
                    standard[s_lucky.Next(standard.Count)]["lucky"] = true;
                record[(string)t["id"]] = new JArray(placed);
                changed = true;
            }
            if (changed)
            {
                File.WriteAllText(TournamentFile + ".tmp", record.ToString(Formatting.Indented));
                File.Move(TournamentFile + ".tmp", TournamentFile, true);
            }

            // The last ended tournament: its winners, and for a placed guild's member not yet told, the results and payout.
            JObject last = schedule.Where(t => record[(string)t["id"]] != null).OrderByDescending(t => TournamentMs(t, "end_time")).FirstOrDefault();
            List<TournamentEntry> winners = new List<TournamentEntry>();
            bool paid = false;
            if (last != null)
            {
                List<JObject> placed = ((JArray)record[(string)last["id"]]).OfType<JObject>().ToList();
                winners.AddRange(placed.Where(p => (uint)p["bracket"] == 0 && (uint)p["standing"] <= 3 || ((bool?)p["lucky"] ?? false)).Select(p => Entry(last, p, record)));
                JObject mine = guild == null ? null : placed.FirstOrDefault(p => (ulong)p["guild"] == (ulong)guild["id"]);
                if (mine != null && ((uint?)Player["tournament_results_sent"] ?? 0) != (uint)last["id"])
                {
                    TournamentResults results = new TournamentResults();
                    results.tournament_id = (uint)last["id"];
                    results.bracket_id = (uint)mine["bracket"];
                    foreach (JObject p in placed.Where(p => (uint)p["bracket"] == (uint)mine["bracket"]))
                        results.bracket.Add(Entry(last, p, record));
                    Send(MessageType.MsgType_TournamentResults, results);
                    TournamentEntry own = results.bracket.First(e => e.guild_id == (ulong)mine["guild"]);
                    TournamentPayout payout = new TournamentPayout();
                    payout.rank_start = own.final_standing;
                    payout.gems = own.gem_payout_amount;
                    payout.dreadstones = own.dreadstone_payout_amount;
                    Player["gems"] = ((long?)Player["gems"] ?? 0) + payout.gems;
                    Player["dreadstones"] = ((long?)Player["dreadstones"] ?? 0) + payout.dreadstones;
                    Player["tournament_results_sent"] = (uint)last["id"];
                    Send(MessageType.MsgType_TournamentPayout, payout);
                    paid = true;
                }
            }

            TournamentStatusResponse response = new TournamentStatusResponse();
            JObject current = schedule.FirstOrDefault(t => TournamentMs(t, "start_time") <= now && now <= TournamentMs(t, "end_time"));
            if (current == null)
            {
                response.response_status = TournamentStatusResponse.ResponseStatus.NO_ACTIVE_TOURNAMENT;
                Send(MessageType.MsgType_TournamentStatusResponse, response);
                return paid;
            }
            response.response_status = TournamentStatusResponse.ResponseStatus.SUCCESS;
            response.tournament_id = (uint)current["id"];
            response.qualifer_threshold = (uint)current["qualifier_threshold"];
            response.bracket_size = (uint)current["bracket_size"];
            response.elite_bracket_size = (uint)current["elite_bracket_size"];
            response.elite_auto_qualify_count = (uint)current["elite_auto_qualify_count"];
            response.payout.AddRange(((JArray)current["payout"]).OfType<JObject>().Select(PayoutMessage));
            response.elite_payout.AddRange(((JArray)current["elite_payout"]).OfType<JObject>().Select(PayoutMessage));
            response.lucky_break_payout = PayoutMessage((JObject)current["lucky_break_payout"]);
            response.last_season_winners.AddRange(winners);
            long points = guild != null ? TournamentPoints(guild) : 0;
            response.tournament_points = (uint)Math.Min(points, uint.MaxValue);
            List<JObject> brackets = Brackets(current, guilds);
            long qualifierEnd = TournamentMs(current, "qualifier_end");
            if (now < qualifierEnd)
            {
                uint seats = (uint)current["elite_bracket_size"] * (uint)current["elite_brackets"] + (uint)current["bracket_size"] * (uint)current["brackets"];
                response.qualifer_seats_available = (uint)Math.Max(0, seats - brackets.Count);
                response.state = guild != null && points >= (long)current["qualifier_threshold"] ? TournamentState.TOURNAMENT_QUALIFIED : TournamentState.TOURNAMENT_QUALIFYING;
                response.start_time = TournamentMs(current, "start_time");
                response.end_time = qualifierEnd;
            }
            else
            {
                JObject mine = guild == null ? null : brackets.FirstOrDefault(p => (ulong)p["guild"] == (ulong)guild["id"]);
                response.state = mine != null ? TournamentState.TOURNAMENT_ACTIVE : TournamentState.TOURNAMENT_CLOSED;
                if (mine != null)
                    response.bracket_id = (uint)mine["bracket"];
                response.start_time = qualifierEnd;
                response.end_time = TournamentMs(current, "end_time");
            }
            Send(MessageType.MsgType_TournamentStatusResponse, response);
            return paid;
        }
    }
}
