// Stands in for the game's server: the guild army. Members deposit minions from their army into
// the guild's pool and withdraw from it into their guild army, each move starting the cooldown of
// the data set's guild_variables; gems end a cooldown early.
using System;
using System.Linq;
using dkprotocol;
using Newtonsoft.Json.Linq;
using Zalvazo.TcpNet;

namespace GameServer
{
    partial class GameSession
    {
        JObject GuildVariables { get { return (JObject)Data.Core["guild_variables"]; } }

        bool HandleGuildArmy(MessageType type, Message msg)
        {
            long now = Server.NowMs();
            JObject me;
            JArray guilds;
            JObject guild;
            switch (type)
            {
                case MessageType.MsgType_GuildArmyTotalRequest:
                    {
                        guilds = LoadGuilds();
                        guild = MyGuild(guilds, out me);
                        GuildArmyTotalResponse response = new GuildArmyTotalResponse();
                        if (!InGuild(me))
                            response.status = GuildArmyTotalResponse.ResponseStatus.NOT_MEMBER_OF_GUILD;
                        else
                        {
                            response.status = GuildArmyTotalResponse.ResponseStatus.SUCCESS;
                            foreach (var c in GuildPool(guild))
                            {
                                GuildCreatureCount count = new GuildCreatureCount();
                                count.creature_type = c.Key;
                                count.creature_count = (uint)c.Value;
                                response.creatures.Add(count);
                            }
                            response.donate_cooldown_remaining_ms = (ulong)Remaining((JObject)Player["guild_minion_donation_cooldown_timer"], now);
                            response.withdrawal_cooldown_remaining_ms = (ulong)Remaining((JObject)Player["guild_minion_withdrawl_cooldown_timer"], now);
                        }
                        Send(MessageType.MsgType_GuildArmyTotalResponse, response);
                        return false;
                    }

                case MessageType.MsgType_GuildArmyTransactionRequest:
                    {
                        GuildArmyTransactionRequest request = Wire.Unpack<GuildArmyTransactionRequest>(msg);
                        bool deposit = request.transaction_type == GuildArmyTransactionRequest.GuildArmyTransactionType.DEPOSIT;
                        guilds = LoadGuilds();
                        guild = MyGuild(guilds, out me);
                        string timerName = deposit ? "guild_minion_donation_cooldown_timer" : "guild_minion_withdrawl_cooldown_timer";
                        JObject timer = Player[timerName] as JObject;
                        JObject pool = GuildPool(guild);
                        JArray from = deposit ? List((JObject)Player["army"], "army_list") : null;
                        GuildArmyTransactionResponse response = new GuildArmyTransactionResponse();
                        uint total = (uint)request.creatures.Sum(c => (long)c.creature_count);
                        if (!InGuild(me))
                            response.status = GuildArmyTransactionResponse.ResponseStatus.PLAYER_NOT_FOUND;
                        else if (timer != null && Remaining(timer, now) > 0)
                            response.status = GuildArmyTransactionResponse.ResponseStatus.COOLDOWN_IN_EFFECT;
                        else if (deposit && total > ((uint?)GuildVariables["max_troop_deposit_amount"] ?? 0))
                            response.status = GuildArmyTransactionResponse.ResponseStatus.MAX_POPULATION_REACHED;
                        else if (request.creatures.Any(c => (deposit ? ArmyCount(from, c.creature_type) : ((int?)pool[c.creature_type] ?? 0)) < c.creature_count))
                            response.status = GuildArmyTransactionResponse.ResponseStatus.NO_CREATURES_AVAILABLE;
                        else
                        {
                            JArray guildArmy = List((JObject)Player["army"], "guild_army_list");
                            foreach (GuildCreatureCount c in request.creatures)
                            {
                                int n = (int)c.creature_count;
                                pool[c.creature_type] = ((int?)pool[c.creature_type] ?? 0) + (deposit ? n : -n);
                                if (deposit)
                                    AddToArmy(c.creature_type, -n);
                                else
                                {
                                    JObject entry = guildArmy.OfType<JObject>().FirstOrDefault(e => (string)e["creature"] == c.creature_type);
                                    if (entry == null)
                                        guildArmy.Add(new JObject { ["creature"] = c.creature_type, ["count"] = n });
                                    else
                                        entry["count"] = (int)entry["count"] + n;
                                }
                            }
                            if (deposit)
                                me["minions_donated"] = ((uint?)me["minions_donated"] ?? 0) + total;
                            SaveGuilds(guilds);
                            long duration = ((long?)GuildVariables[deposit ? "deposit_cooldown_time_secs" : "withdrawl_cooldown_time_secs"] ?? 0) * 1000L;
                            timer = new JObject { ["start_time_ms"] = now, ["duration_ms"] = duration, ["acceleration_ms"] = 0, ["speed_percent"] = 100, ["speed_change_time_ms"] = now };
                            Player[timerName] = timer;
                            response.status = GuildArmyTransactionResponse.ResponseStatus.SUCCESS;
                            response.cooldown_start_time_ms = now;
                            response.cooldown_duration_ms = (ulong)duration;
                            response.cooldown_acceleration_ms = 0;
                            response.cooldown_speed_percent = 100;
                            response.cooldown_speed_change_timestamp_ms = now;
                            response.total_minions_donated = (uint?)me["minions_donated"] ?? 0;
                        }
                        Send(MessageType.MsgType_GuildArmyTransactionResponse, response);
                        return response.status == GuildArmyTransactionResponse.ResponseStatus.SUCCESS;
                    }

                case MessageType.MsgType_ResetArmyDonationCooldownRequest:
                case MessageType.MsgType_ResetArmyWithdrawalCooldownRequest:
                    {
                        bool donation = type == MessageType.MsgType_ResetArmyDonationCooldownRequest;
                        JObject timer = Player[donation ? "guild_minion_donation_cooldown_timer" : "guild_minion_withdrawl_cooldown_timer"] as JObject;
                        uint cost = (uint?)GuildVariables[donation ? "donation_accelerate_cost" : "withdrawal_accelerate_cost"] ?? 0;
                        int status;   // the two responses share names and numbers
                        if (timer == null || Remaining(timer, now) <= 0)
                            status = (int)ResetArmyDonationCooldownResponse.ResponseStatus.NO_COOLDOWN_IN_EFFECT;
                        else if (((long?)Player["gems"] ?? 0) < cost)
                            status = (int)ResetArmyDonationCooldownResponse.ResponseStatus.INSUFFICIENT_GEMS;
                        else
                        {
                            SpendGems(cost);
                            timer["acceleration_ms"] = (long)timer["duration_ms"];
                            status = (int)ResetArmyDonationCooldownResponse.ResponseStatus.SUCCESS;
                        }
                        if (donation)
                        {
                            ResetArmyDonationCooldownResponse response = new ResetArmyDonationCooldownResponse();
                            response.status = (ResetArmyDonationCooldownResponse.ResponseStatus)status;
                            Send(MessageType.MsgType_ResetArmyDonationCooldownResponse, response);
                        }
                        else
                        {
                            ResetArmyWithdrawalCooldownResponse response = new ResetArmyWithdrawalCooldownResponse();
                            response.status = (ResetArmyWithdrawalCooldownResponse.ResponseStatus)status;
                            Send(MessageType.MsgType_ResetArmyWithdrawalCooldownResponse, response);
                        }
                        return status == 0;
                    }
                default:
                    return HandleGuild(type, msg);
            }
        }

        static JObject GuildPool(JObject guild)
        {
            if (guild == null)
                return new JObject();
            JObject pool = guild["army"] as JObject;
            if (pool == null)
            {
                pool = new JObject();
                guild["army"] = pool;
            }
            return pool;
        }

        static int ArmyCount(JArray army, string creature)
        {
            JObject entry = army.OfType<JObject>().FirstOrDefault(e => (string)e["creature"] == creature);
            return entry != null ? (int)entry["count"] : 0;
        }

        /// <summary>What is left of an AdjustableTimer at full speed (start + duration - acceleration - now).</summary>
        static long Remaining(JObject timer, long now)
        {
            if (timer == null || (long?)timer["start_time_ms"] == 0)
                return 0;
            return Math.Max(0, (long)timer["start_time_ms"] + (long)timer["duration_ms"] - ((long?)timer["acceleration_ms"] ?? 0) - now);
        }
    }
}
