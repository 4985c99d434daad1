// Stands in for the game's server: support tickets and e-mail sign-up, immortals, challenges,
// traps and hints of the job list, each kept in or answered from the record.
using System;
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
        bool HandleMisc(MessageType type, Message msg)
        {
            switch (type)
            {
                case MessageType.MsgType_SubmitCSTicket:
                    {
                        // Tickets are filed as JSON under the save folder for whoever runs the server.
                        SubmitCSTicket ticket = Wire.Unpack<SubmitCSTicket>(msg);
                        string dir = Path.Combine(m_server.Settings.SaveDir, "tickets");
                        Directory.CreateDirectory(dir);
                        File.WriteAllText(Path.Combine(dir, m_account.AccountId + "_" + Server.NowMs() + ".json"),
                                          JsonConvert.SerializeObject(ticket, Formatting.Indented));
                        SubmitCSTicketResult result = new SubmitCSTicketResult();
                        result.ticket_collected_ok = true;
                        Send(MessageType.MsgType_SubmitCSTicketResult, result);
                        return false;
                    }
                case MessageType.MsgType_SubmitEmailAddressRequest:
                    {
                        SubmitEmailAddressRequest request = Wire.Unpack<SubmitEmailAddressRequest>(msg);
                        SubmitEmailAddressResponse response = new SubmitEmailAddressResponse();
                        bool ok = !string.IsNullOrEmpty(request.email_address) && request.email_address.Contains("@");
                        response.status = ok ? SubmitEmailAddressResponse.ResponseStatus.SUCCESS : SubmitEmailAddressResponse.ResponseStatus.ERROR;
                        if (ok)
                        {
                            // The sign-up reward is paid once per account.
                            if (request.source == SubmitEmailAddressRequest.SubmitEmailSource.FREE_GEMS_SIGN_UP && (bool?)m_account.Record["email_reward_paid"] != true)
                            {
                                AddGems((uint?)Data.Core["email_sign_up_gem_reward_amount"] ?? 0);
                                m_account.Record["email_reward_paid"] = true;
                            }
                            m_account.Record["email"] = request.email_address;
                        }
                        Send(MessageType.MsgType_SubmitEmailAddressResponse, response);
                        return ok;
                    }
                case MessageType.MsgType_SetActiveImmortalRequest:
                    {
                        string immortal = Wire.Unpack<SetActiveImmortal>(msg).creature_type;
                        JObject army = (JObject)Player["army"];
                        bool owned = List(army, "owned_immortals").OfType<JObject>().Any(o => (string)o["immortal_type"] == immortal);
                        if (owned || string.IsNullOrEmpty(immortal))
                            army["active_immortal"] = immortal;
                        SendImmortals();
                        return owned;
                    }
                case MessageType.MsgType_ReviveImmortalRequest:
                    {
                        ReviveImmortal revive = Wire.Unpack<ReviveImmortal>(msg);
                        JObject owned = List((JObject)Player["army"], "owned_immortals").OfType<JObject>().FirstOrDefault(o => (string)o["immortal_type"] == revive.creature_type);
                        if (owned != null)
                        {
                            // A rushed revive ends the knock-down at once (the client charges the gems).
                            JObject timer = owned["knockdown_timer"] as JObject;
                            if (timer != null && revive.accelerated)
                                timer["acceleration_ms"] = Math.Max(0, (long)timer["start_time_ms"] + (long)timer["duration_ms"] - revive.finish_time);
                            owned["captured_by_id"] = 0;
                        }
                        SendImmortals();
                        return owned != null;
                    }
                case MessageType.MsgType_ChallengePlayerDataRequest:
                    {
                        string name = Wire.Unpack<ChallengePlayerDataRequest>(msg).challenge_name;
                        JObject dungeon = PveFile(name);
                        ChallengePlayerDataResponse response = new ChallengePlayerDataResponse();
                        response.success = dungeon != null;
                        if (dungeon != null)
                            response.json = dungeon.ToString(Formatting.None);
                        Send(MessageType.MsgType_ChallengePlayerDataResponse, Wire.Gzip(Wire.Pack(response)));
                        return false;
                    }
                case MessageType.MsgType_ChallengeCompleted:
                    {
                        string name = Wire.Unpack<ChallengeCompleted>(msg).challenge_name;
                        JObject challenge = Data.Challenges != null
                            ? ((JArray)Data.Challenges["challenges"]).OfType<JObject>().FirstOrDefault(c => (string)c["challenge_name"] == name) : null;
                        if (challenge == null)
                            return false;
                        JArray times = List(Player, "challenge_completion_times");
                        bool first = !times.OfType<JObject>().Any(t => (string)t["name"] == name);
                        JObject done = times.OfType<JObject>().FirstOrDefault(t => (string)t["name"] == name);
                        if (done == null)
                            times.Add(new JObject { ["name"] = name, ["time"] = Server.NowMs() });
                        else
                            done["time"] = Server.NowMs();
                        // The reward is paid on the first completion.
                        JObject reward = challenge["reward"] as JObject;
                        if (first && reward != null)
                        {
                            AddGems((uint?)reward["gems"] ?? 0);
                            foreach (string r in new[] { "gold", "stone", "dreadstones" })
                                Player[r] = ((long?)Player[r] ?? 0) + ((long?)reward[r] ?? 0);
                        }
                        return true;
                    }
                case MessageType.MsgType_RearmTrap:
                    {
                        JObject trap = BuildingAt(Wire.Unpack<RearmTrap>(msg).position);
                        return trap != null && Rearm(trap);
                    }
                case MessageType.MsgType_RearmAllTraps:
                    {
                        bool any = false;
                        foreach (JObject b in List(Dungeon, "buildings").OfType<JObject>().ToList())
                            any |= Rearm(b);
                        return any;
                    }
                case MessageType.MsgType_AddBolsteringImp:
                case MessageType.MsgType_RemoveBolsteringImp:
                    {
                        AddBolsteringImp bolster = type == MessageType.MsgType_AddBolsteringImp ? Wire.Unpack<AddBolsteringImp>(msg) : null;
                        RemoveBolsteringImp unbolster = bolster == null ? Wire.Unpack<RemoveBolsteringImp>(msg) : null;
                        JObject b = BuildingAt(bolster != null ? bolster.building_position : unbolster.building_position);
                        if (b == null)
                            return false;
                        int change = (int)(bolster != null ? bolster.num_imps : unbolster.num_imps);
                        b["num_bolstering_imps"] = Math.Max(0, ((int?)b["num_bolstering_imps"] ?? 0) + (bolster != null ? change : -change));
                        if (bolster != null)
                        {
                            JObject tier = Tier((string)b["type"], (int)b["tier"]);
                            if (tier != null)
                                Deduct("gold", (long)change * ((long?)tier["imp_bolster_gold_cost"] ?? 0));
                        }
                        return true;
                    }
                case MessageType.MsgType_CompletedTutorialRaid:
                    {
                        bool attack = Wire.Unpack<CompletedTutorialRaid>(msg).raid_type == TutorialRaidType.TUTORIAL_ATTACK_RAID;
                        Player[attack ? "completed_tutorial_attack_raid" : "completed_tutorial_defense_raid"] = true;
                        return true;
                    }
                case MessageType.MsgType_TestYourDungeon:
                    // The client fights its own dungeon locally; the test costs gold.
                    Deduct("gold", Data.Core["test_your_dungeon_gold_cost"]);
                    return true;
                case MessageType.MsgType_DisplayedSpenderConversionOffer:
                    Player["acknowledged_spender_conversion_offer"] = true;
                    return true;
                default:
                    return HandleGuildArmy(type, msg);
            }
        }

        /// <summary>A spent trap (consumed) is set again for its tier's rearm cost.</summary>
        bool Rearm(JObject building)
        {
            if ((bool?)building["consumed"] != true)
                return false;
            JObject tier = Tier((string)building["type"], (int)building["tier"]);
            building["consumed"] = false;
            if (tier != null)
                Deduct("gold", tier["gold_rearm_cost"]);
            return true;
        }

        void SendImmortals()
        {
            JObject army = (JObject)Player["army"];
            ActiveImmortalResponse response = new ActiveImmortalResponse();
            response.active_immortal = (string)army["active_immortal"] ?? string.Empty;
            foreach (JObject o in List(army, "owned_immortals").OfType<JObject>())
            {
                JObject timer = o["knockdown_timer"] as JObject ?? new JObject();
                ActiveImmortalResponse.OwnedImmortal owned = new ActiveImmortalResponse.OwnedImmortal();
                owned.creature_type = (string)o["immortal_type"];
                owned.knockdown_start_time_ms = (long?)timer["start_time_ms"] ?? 0;
                owned.knockdown_duration_ms = (ulong)((long?)timer["duration_ms"] ?? 0);
                owned.knockdown_acceleration_ms = (long?)timer["acceleration_ms"] ?? 0;
                owned.knockdown_speed_percent = (uint)((int?)timer["speed_percent"] ?? 100);
                owned.knockdown_speed_change_timestamp_ms = (long?)timer["speed_change_time_ms"] ?? 0;
                owned.captured_by_id = (long)((ulong?)o["captured_by_id"] ?? 0);
                response.owned_immortals.Add(owned);
            }
            JObject captured = army["captured_immortal"] as JObject;
            if (captured != null)
            {
                ActiveImmortalResponse.CapturedImmortal c = new ActiveImmortalResponse.CapturedImmortal();
                c.player_id = (ulong?)captured["player_id"] ?? 0;
                c.player_name = (string)captured["player_name"] ?? string.Empty;
                c.creature_type = (string)captured["immortal_type"];
                c.tier = (uint?)captured["tier"] ?? 0;
                response.captured_immortal = c;
            }
            Send(MessageType.MsgType_ActiveImmortalResponse, response);
        }
    }
}
