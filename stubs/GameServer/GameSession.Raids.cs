// Stands in for the game's server: raids. Matchmaking picks another account's dungeon (PvP) or a
// dungeon of the data folder (data/pve/<raid>.json, PvE); the client fights it and reports the
// outcome in CombatEnd; the server settles loot, trophies and both records, keeps the replay under
// the save folder and answers CombatResult. Visits and replays read the same records.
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
        const int CaveInBoost = 1;           // BoostType.BT_CAVE_IN
        const int LootPercent = 20;          // share of an opponent's gold and stone that can be raided
        const int TrophyStep = 30;
        const uint MinionFromArmy = 0;       // MinionType.MT_MINION

        class Match
        {
            public Account Opponent;         // null for a PvE raid
            public JObject Dungeon;          // the player view fought
            public string RaidName;
            public bool Defense;
            public uint RaidableGold, RaidableStone, TrophyGain, TrophyLoss;
            public bool Revenge;
            public bool Bot;                 // a PvP raid on a bot dungeon of the data folder
            public uint? ScheduledId;        // the daily raid's schedule id
            public JObject Deployed = new JObject();   // creature -> count taken from the army
            public JObject Spells = new JObject();     // spell -> times cast
            public int Waves;                // a defense raid's wave count
        }

        Match m_match;
        Match m_ended;                       // the last fight settled: its defenders' kills may still come

        bool HandleRaid(MessageType type, Message msg)
        {
            switch (type)
            {
                case MessageType.MsgType_RequestPvpMatch:
                    Send(MessageType.MsgType_MatchmakingResult, Wire.Gzip(Wire.Pack(PvpMatch(Wire.Unpack<RequestPvpMatch>(msg)))));
                    return true;
                case MessageType.MsgType_RequestPveMatch:
                    Send(MessageType.MsgType_MatchmakingResult, Wire.Gzip(Wire.Pack(PveMatch(Wire.Unpack<RequestPveMatch>(msg)))));
                    return true;
                case MessageType.MsgType_RequestDefenseRaid:
                    {
                        // The defense raid's waves, pushed ahead of the matchmaking request.
                        string name = Wire.Unpack<PVERequestDefenseRaid>(msg).raid_name;
                        JObject raid = PveFile(name);
                        if (raid != null)
                            Send(MessageType.MsgType_DefenseRaidJson, GameDataSet.Json(raid));
                        return false;
                    }
                case MessageType.MsgType_SpawnMinion:
                    {
                        // A minion deployed from the army leaves it.
                        SpawnMinion spawn = Wire.Unpack<SpawnMinion>(msg);
                        if (m_match == null || spawn.minion_type != MinionFromArmy)
                            return false;
                        AddToArmy(spawn.name, -1);
                        m_match.Deployed[spawn.name] = ((int?)m_match.Deployed[spawn.name] ?? 0) + 1;
                        return true;
                    }
                case MessageType.MsgType_ConsumeTrap:
                    {
                        // A trap that fired is spent until rearmed: the defender's own in a
                        // defense raid, the opponent's in a PvP raid.
                        CombatCoord at = Wire.Unpack<ConsumeTrap>(msg).loc;
                        if (m_match == null || at == null)
                            return false;
                        Account owner = m_match.Defense ? m_account : m_match.Opponent;
                        JArray buildings = owner != null ? ((JArray)owner.Player["dungeons"])[0]["buildings"] as JArray : null;
                        JObject trap = buildings?.OfType<JObject>().FirstOrDefault(b => (int)b["position"]["x"] == at.x && (int)b["position"]["y"] == at.y);
                        if (trap == null)
                            return false;
                        trap["consumed"] = true;
                        if (owner != m_account)
                            m_server.Accounts.Save(owner);
                        return owner == m_account;
                    }
                case MessageType.MsgType_SpellCast:
                    {
                        // A spell cast in a raid spends its tier's mana and earns the spell its
                        // experience, as the client's Spellbook does.
                        SpellCast cast = Wire.Unpack<SpellCast>(msg);
                        JObject spell;
                        if (m_match == null || !Data.Spells.TryGetValue(cast.name, out spell) || cast.tier >= ((JArray)spell["tiers"]).Count)
                            return false;
                        JObject tier = (JObject)spell["tiers"][(int)cast.tier];
                        Player["mana"] = Math.Max(0, ((long?)Player["mana"] ?? 0) - ((long?)tier["mana_cost"] ?? 0));
                        JObject known = List(Player, "spell_tiers").OfType<JObject>().FirstOrDefault(t => (string)t["spell_type"] == cast.name);
                        if (known != null)
                            known["experience"] = ((long?)known["experience"] ?? 0) + ((long?)tier["exp_per_use"] ?? 0);
                        m_match.Spells[cast.name] = ((int?)m_match.Spells[cast.name] ?? 0) + 1;
                        return true;
                    }
                case MessageType.MsgType_CombatManaPurchase:
                    // The mana refill bought mid-raid is the one bought in the dungeon.
                    return m_match != null && HandleShop(MessageType.MsgType_PurchaseMana, msg);
                case MessageType.MsgType_CombatPurchaseBoost:
                    {
                        // A boost bought mid-raid; the client takes the new gem total as the confirmation.
                        PurchaseBoost boost = new PurchaseBoost();
                        boost.boost_id = Wire.Unpack<CombatPurchaseBoost>(msg).boost_id;
                        bool granted = m_match != null && OnPurchaseBoost(boost);
                        SendGems();
                        return granted;
                    }
                case MessageType.MsgType_CombatReviveImmortal:
                    {
                        // The knocked-down active immortal is rushed back for the gems of its time left.
                        JObject timer = ActiveImmortal(Player)?["knockdown_timer"] as JObject;
                        if (m_match == null || timer == null)
                            return false;
                        long left = (long)timer["start_time_ms"] + (long)timer["duration_ms"] - (long)timer["acceleration_ms"] - Server.NowMs();
                        if (left <= 0)
                            return false;
                        SpendGems(RushGems(left));
                        timer["acceleration_ms"] = (long)timer["acceleration_ms"] + left;
                        return true;
                    }
                case MessageType.MsgType_CombatImmortalKnockDown:
                    {
                        // An immortal that falls is down for its knock-down time: the attacker's own,
                        // or the defender's (a PvP opponent's, or the player's own in a defense raid).
                        CombatImmortalKnockDown down = Wire.Unpack<CombatImmortalKnockDown>(msg);
                        Account owner = down.attacker != m_match?.Defense ? m_account : m_match?.Opponent;
                        JObject immortal = owner != null ? ActiveImmortal(owner.Player) : null;
                        JObject creature;
                        if (m_match == null || immortal == null || (string)immortal["immortal_type"] != down.name || !Data.Creatures.TryGetValue(down.name, out creature)
                            || down.tier >= ((JArray)creature["tiers"]).Count)
                            return false;
                        immortal["knockdown_timer"] = new JObject { ["start_time_ms"] = Server.NowMs(), ["duration_ms"] = ((long?)creature["tiers"][(int)down.tier]["knock_down_time_m"] ?? 0) * 60000L,
                            ["acceleration_ms"] = 0, ["speed_percent"] = 100, ["speed_change_time_ms"] = 0 };
                        if (owner != m_account)
                            m_server.Accounts.Save(owner);
                        return owner == m_account;
                    }
                case MessageType.MsgType_CombatCaptureImmortal:
                    {
                        // The opponent's active immortal, knocked down, is captured for gold or gems
                        // (ImmortalCaptureButton): it joins the player's army until its owner wins it back.
                        uint currency = Wire.Unpack<CombatCaptureImmortal>(msg).currency_type;
                        JObject immortal = m_match?.Opponent != null ? ActiveImmortal(m_match.Opponent.Player) : null;
                        if (immortal == null)
                            return false;
                        string key = currency == 1 ? "gold" : "gems";
                        long cost = (long?)Data.Core[currency == 1 ? "capture_immortal_gold_cost" : "capture_immortal_gem_cost"] ?? 0;
                        if (((long?)Player[key] ?? 0) < cost)
                            return false;
                        Player[key] = (long)Player[key] - cost;
                        immortal["captured_by_id"] = m_account.AccountId;
                        JObject tier = List(m_match.Opponent.Player, "creature_tiers").OfType<JObject>().FirstOrDefault(t => (string)t["creature_type"] == (string)immortal["immortal_type"]);
                        Player["army"]["captured_immortal"] = new JObject { ["player_name"] = (string)m_match.Opponent.Player["dungeon_name"] ?? string.Empty,
                            ["player_id"] = m_match.Opponent.AccountId, ["immortal_type"] = immortal["immortal_type"], ["tier"] = (uint?)tier?["tier"] ?? 0 };
                        m_server.Accounts.Save(m_match.Opponent);
                        return true;
                    }
                case MessageType.MsgType_GuildDefenderKilled:
                    {
                        // A guild defender that dies leaves the defender's guild troops, also when the
                        // report comes after the fight's end.
                        string name = Wire.Unpack<GuildDefenderKilled>(msg).name;
                        Match match = m_match ?? m_ended;
                        Account owner = match == null ? null : match.Defense ? m_account : match.Opponent;
                        JObject troop = owner != null ? List((JObject)owner.Player["army"], "guild_army_list").OfType<JObject>().FirstOrDefault(c => (string)c["creature"] == name) : null;
                        if (troop == null)
                            return false;
                        troop["count"] = Math.Max(0, (int)troop["count"] - 1);
                        if (owner != m_account)
                            m_server.Accounts.Save(owner);
                        return owner == m_account;
                    }
                case MessageType.MsgType_CombatEnd:
                    return OnCombatEnd(Wire.Unpack<CombatEnd>(msg));
                case MessageType.MsgType_RequestReplay:
                    {
                        string name = Wire.Unpack<RequestReplay>(msg).replay_name;
                        ReplayResponse response = new ReplayResponse();
                        string path = ReplayPath(name);
                        response.success = path != null && File.Exists(path);
                        if (response.success)
                            response.replay = File.ReadAllBytes(path);
                        Send(MessageType.MsgType_ReplayResponse, Wire.Gzip(Wire.Pack(response)));
                        return false;
                    }
                case MessageType.MsgType_ViewDungeonRequest:
                    {
                        ViewDungeonRequest request = Wire.Unpack<ViewDungeonRequest>(msg);
                        Account other = request.player_idSpecified ? m_server.Accounts.Get(request.player_id) : null;
                        // A friend is named by a third-party (platform) account id.
                        if (other == null && request.account_info != null)
                            other = m_server.Accounts.All().FirstOrDefault(a => ((JArray)a.Record["platform_ids"]).Any(t => (string)t == request.account_info.account_id));
                        ViewDungeonResponse response = new ViewDungeonResponse();
                        response.success = other != null;
                        if (other != null)
                            response.json = View(other).ToString(Formatting.None);
                        Send(MessageType.MsgType_ViewDungeonResponse, response);
                        return false;
                    }
                default:
                    return HandleQuest(type, msg);
            }
        }

        /// <summary>The owned record of a player's active immortal, or null.</summary>
        static JObject ActiveImmortal(JObject player)
        {
            string active = (string)player["army"]?["active_immortal"];
            return active == null ? null : (player["army"]["owned_immortals"] as JArray)?.OfType<JObject>().FirstOrDefault(o => (string)o["immortal_type"] == active);
        }

        /// <summary>The player view of an account as others see it.</summary>
        static JObject View(Account account)
        {
            JObject view = (JObject)account.Player.DeepClone();
            view.Remove("cs_messages");
            view.Remove("gems");
            return view;
        }

        MatchmakingResult PvpMatch(RequestPvpMatch request)
        {
            if (request.request_resupply)
                Resupply();
            if (request.purchase_premium)
                BuyPremium();
            MatchmakingResult result = new MatchmakingResult();
            long now = Server.NowMs();
            // Attacking ends the attacker's own cave-in shield, as the client does.
            foreach (JObject shield in List(Player, "active_boosts").OfType<JObject>().Where(b => ((uint)b["type"] & CaveInBoost) != 0).ToList())
                shield.Remove();
            Account target;
            if (request.revenge_idSpecified)
            {
                target = m_server.Accounts.Get(request.revenge_id);
                result.revenge = true;
            }
            else
            {
                // The closest power rating among the others that are not shielded by a cave-in; skipping
                // (a new request while a match is open) passes over the opponent being scouted.
                target = m_server.Accounts.All()
                    .Where(a => a.AccountId != m_account.AccountId && !CavedIn(a, now) && (m_match?.Opponent == null || a.AccountId != m_match.Opponent.AccountId))
                    .OrderBy(a => Math.Abs(((long?)a.Player["power_rating"] ?? 0) - request.evil_rating))
                    .FirstOrDefault();
            }
            // With no other account to fight, the closest bot dungeon of the data folder (data/pvp).
            JObject bot = target == null && !request.revenge_idSpecified ? PvpBot(request.evil_rating) : null;
            if (target == null && bot == null)
            {
                result.result = MatchmakingResult.ResultStatus.RESULT_FAILURE_NO_RESULT;
                return result;
            }
            if (target != null && CavedIn(target, now))
            {
                result.result = MatchmakingResult.ResultStatus.RESULT_FAILURE_TARGET_CAVEIN;
                return result;
            }

            JObject opponent = target != null ? View(target) : bot;
            long eloDiff = ((long?)opponent["elo_rating"] ?? 1000) - ((long?)Player["elo_rating"] ?? 1000);
            Match match = new Match
            {
                Opponent = target,
                Bot = target == null,
                Dungeon = opponent,
                RaidableGold = (uint)(((long?)opponent["gold"] ?? 0) * LootPercent / 100),
                RaidableStone = (uint)(((long?)opponent["stone"] ?? 0) * LootPercent / 100),
                TrophyGain = (uint)Math.Max(1, TrophyStep + eloDiff / 25),
                TrophyLoss = (uint)Math.Max(1, TrophyStep - eloDiff / 25),
                Revenge = request.revenge_idSpecified,
            };
            m_match = match;
            result.result = MatchmakingResult.ResultStatus.RESULT_SUCCESS;
            result.player_id = target != null ? target.AccountId : 0;
            result.player_json = match.Dungeon.ToString(Formatting.None);
            result.raidable_gold = match.RaidableGold;
            result.raidable_stone = match.RaidableStone;
            result.trophy_gain = match.TrophyGain;
            result.trophy_loss = (int)match.TrophyLoss;
            return result;
        }

        /// <summary>
        /// Attack raids fight the data folder's dungeon (player_id is the player's own, which marks
        /// it as a PvE dungeon); defense and scheduled raids send the raid's waves against the
        /// player's own dungeon.
        /// </summary>
        MatchmakingResult PveMatch(RequestPveMatch request)
        {
            if (request.request_resupply)
                Resupply();
            if (request.purchase_premium)
                BuyPremium();
            MatchmakingResult result = new MatchmakingResult();
            result.pve_type = request.pve_type;
            JObject raid = PveFile(request.raid_name);
            if (raid == null)
            {
                result.result = MatchmakingResult.ResultStatus.RESULT_FAILURE_NO_RESULT;
                return result;
            }

            Match match = new Match { RaidName = request.raid_name };
            result.result = MatchmakingResult.ResultStatus.RESULT_SUCCESS;
            result.player_id = m_account.AccountId;
            if (request.pve_type == PveMatchType.PVE_MATCH_ATTACK)
            {
                dkprotocol.PVEAttackRaidSummary summary = Data.AttackRaids.FirstOrDefault(r => r.dungeon_name == request.raid_name);
                match.Dungeon = raid;
                match.RaidableGold = summary != null ? summary.gold : 0;
                match.RaidableStone = summary != null ? summary.stone : 0;
            }
            else
            {
                dkprotocol.PVEDefenseRaidSummary summary = Data.DefenseRaids.FirstOrDefault(r => r.raid_name == request.raid_name);
                match.Defense = true;
                match.Waves = ((JArray)raid["waves"]).Count;
                match.Dungeon = View(m_account);
                match.RaidableGold = summary != null ? summary.gold : 0;
                match.RaidableStone = summary != null ? summary.stone : 0;
                result.defense_raid_name = request.raid_name;
                if (request.pve_type == PveMatchType.PVE_MATCH_SCHEDULED_RAID)
                {
                    // The daily raid running now; a retry after a try at the same raid costs its gems.
                    long now = Server.NowMs();
                    JObject scheduled = ((JArray)JObject.Parse(Data.DailyRaidSchedule(now))["schedule"]).OfType<JObject>().FirstOrDefault(r => (string)r["raid_name"] == request.raid_name
                        && ScheduleMs((string)r["start_time"]) <= now && now < ScheduleMs((string)r["end_time"]));
                    if (scheduled == null)
                    {
                        result.result = MatchmakingResult.ResultStatus.RESULT_FAILURE_NO_RESULT;
                        return result;
                    }
                    match.ScheduledId = (uint)scheduled["id"];
                    if ((uint?)(Player["completed_scheduled_raid"] as JObject)?["id"] == match.ScheduledId)
                        SpendGems((uint)scheduled["retry_gem_cost"]);
                    // The raid's waves come with the match (DefenseRaidJson comes before a plain defense raid only).
                    result.raid_json = raid.ToString(Formatting.None);
                }
            }
            m_match = match;
            result.player_json = match.Dungeon.ToString(Formatting.None);
            return result;
        }

        /// <summary>
        /// Settles a fight from what the client reports: the damage percent and the buildings hit.
        /// Destroying the heart (or, in a defense, holding it through every wave) is a victory; loot
        /// scales with the damage. Both records take the result; the replay is kept for RequestReplay.
        /// </summary>
        bool OnCombatEnd(CombatEnd end)
        {
            Match match = m_match;
            if (end.end_type == CombatEndType.COMBAT_END_UPDATE_NOT_END)
                return false;
            CombatResult result = new CombatResult();
            if (match == null)
            {
                result.success = false;
                Send(MessageType.MsgType_CombatResult, result);
                return false;
            }
            m_match = null;
            m_ended = match;

            // A raid left before any action (a scout) took nothing: its summary shows it, and nothing else is recorded.
            bool skip = end.end_type == CombatEndType.COMBAT_END_SKIP;
            uint percent = skip ? 0 : Math.Min(100u, end.percent);
            bool heartDown = !skip && HeartHit(match.Dungeon, end);
            bool victory = !skip && (match.Defense ? !heartDown && end.num_waves_complete >= match.Waves : heartDown);
            long now = Server.NowMs();
            string replayName = m_account.AccountId + "_" + now;
            if (end.replaySpecified && end.replay != null)
            {
                Directory.CreateDirectory(Path.Combine(m_server.Settings.SaveDir, "replays"));
                File.WriteAllBytes(ReplayPath(replayName), end.replay);
            }

            uint gold = match.Defense ? (victory ? match.RaidableGold : 0) : match.RaidableGold * percent / 100;
            uint stone = match.Defense ? (victory ? match.RaidableStone : 0) : match.RaidableStone * percent / 100;
            int trophies = skip || match.Opponent == null && !match.Bot ? 0 : victory ? (int)match.TrophyGain : -(int)match.TrophyLoss;

            JObject summary = new JObject
            {
                ["player_id"] = match.Opponent != null ? match.Opponent.AccountId : match.Bot ? 0 : m_account.AccountId,
                ["player_name"] = (string)match.Dungeon["dungeon_name"] ?? match.RaidName ?? string.Empty,
                ["player_elo"] = (uint?)match.Dungeon["elo_rating"] ?? 0,
                ["destroyed_heart"] = heartDown,
                ["replay_name"] = replayName,
                ["client_replay_version"] = end.client_replay_version,
                ["attack_time"] = now,
                ["victory"] = victory,
                ["max_lootable_gold"] = match.RaidableGold,
                ["max_lootable_stone"] = match.RaidableStone,
                ["gold"] = gold,
                ["stone"] = stone,
                ["battle_points_delta"] = victory ? (uint)Math.Max(trophies, 0) : 0,
                ["damage_percent"] = percent,
                ["elo_delta"] = trophies,
                ["allow_revenge"] = false,
                ["raid_type"] = match.Defense ? 0 : 1,
                ["spells"] = match.Spells,
            };
            // The premium bonus the scoreboard offers: the premium boost's shares of this raid's
            // takings (boosts.json), added only when the player buys it (purchase_premium).
            JObject premium = new JObject
            {
                ["type"] = "SCOREBOARD_RESOURCE_BONUS_DK_PREMIUM_OPT_IN",
                ["gold"] = gold * ((uint?)Data.Boosts?["resources"]?["bonus"] ?? 0) / 100,
                ["stone"] = stone * ((uint?)Data.Boosts?["resources"]?["bonus"] ?? 0) / 100,
                ["points"] = (uint)summary["battle_points_delta"] * ((uint?)Data.Boosts?["battle_point"]?["bonus"] ?? 0) / 100,
                ["gems"] = 0,
                ["dreadstone"] = 0,
            };
            summary["resource_bonuses"] = new JArray { premium };
            m_account.Record["premium_offer"] = premium;

            // The offer to refill what was deployed, priced as buying its gold in gems; it is kept
            // in the record until the next sync or raid request takes it up (request_resupply).
            long resupplyGold = 0;
            foreach (var deployed in match.Deployed)
            {
                JObject tier = CreatureTier(deployed.Key);
                resupplyGold += (long)deployed.Value * ((long?)tier?["gold_cost"] ?? 0);
            }
            JObject resupply = new JObject
            {
                ["gem_cost"] = ResourceGemCost((uint)resupplyGold),
                ["gem_discount"] = 0,
                ["mana"] = 0,
                ["active_immortal"] = (string)Player["army"]["active_immortal"] ?? string.Empty,   // the client reads a string
                ["army_creatures"] = match.Deployed,
                ["guild_creatures"] = new JObject(),
            };
            m_account.Record["resupply_offer"] = resupply;

            result.success = true;
            result.summary_json = summary.ToString(Formatting.None);
            result.resupply_json = resupply.ToString(Formatting.None);
            if (skip)
            {
                Send(MessageType.MsgType_CombatResult, result);
                return true;
            }

            // The attacker's side.
            Player["gold"] = ((long?)Player["gold"] ?? 0) + gold;
            Player["stone"] = ((long?)Player["stone"] ?? 0) + stone;
            Player["elo_rating"] = Math.Max(0, ((long?)Player["elo_rating"] ?? 1000) + trophies);
            if (victory && trophies > 0)
            {
                Player["combat_points_deductable"] = ((long?)Player["combat_points_deductable"] ?? 0) + trophies;
                Player["combat_points_lifetime"] = ((long?)Player["combat_points_lifetime"] ?? 0) + trophies;
            }
            Player["win_streak"] = victory ? ((long?)Player["win_streak"] ?? 0) + 1 : 0;
            Player["loss_streak"] = victory ? 0 : ((long?)Player["loss_streak"] ?? 0) + 1;
            Player["resources_plundered"] = ((long?)Player["resources_plundered"] ?? 0) + gold + stone;
            if (heartDown && !match.Defense)
                Player["dungeon_hearts_destroyed"] = ((long?)Player["dungeon_hearts_destroyed"] ?? 0) + 1;
            if (match.RaidName != null)
            {
                string list = match.Defense ? "completed_defense_raids" : "completed_attack_raids";
                JObject done = Player[list] as JObject;
                if (done == null)
                {
                    done = new JObject();
                    Player[list] = done;
                }
                JObject record = done[match.RaidName] as JObject;
                if (record == null)
                {
                    record = new JObject { ["gold_plundered"] = 0, ["stone_plundered"] = 0, ["victory"] = false, ["immortal_captured"] = false };
                    done[match.RaidName] = record;
                }
                record["gold_plundered"] = (long)record["gold_plundered"] + gold;
                record["stone_plundered"] = (long)record["stone_plundered"] + stone;
                record["victory"] = (bool)record["victory"] || victory;
                // A won campaign raid opens the next one of its campaign: the client lists a raid with a record as unlocked.
                JArray campaign = (Data.Core["pve_campaigns"] as JArray)?.OfType<JArray>().FirstOrDefault(c => c.Any(r => (string)r["raid_name"] == match.RaidName));
                JToken next = campaign?.SkipWhile(r => (string)r["raid_name"] != match.RaidName).Skip(1).FirstOrDefault();
                string nextList = next == null ? null : (int)next["type"] == 0 ? "completed_defense_raids" : "completed_attack_raids";
                if (victory && next != null && (Player[nextList] as JObject)?[(string)next["raid_name"]] == null)
                {
                    if (!(Player[nextList] is JObject))
                        Player[nextList] = new JObject();
                    Player[nextList][(string)next["raid_name"]] = new JObject { ["gold_plundered"] = 0, ["stone_plundered"] = 0, ["victory"] = false, ["immortal_captured"] = false };
                }
            }
            if (match.ScheduledId != null)
                Player["completed_scheduled_raid"] = new JObject { ["id"] = match.ScheduledId, ["achieved_victory"] = victory };
            List(Player, "outgoing_combat_summaries").Add(summary.DeepClone());
            RevengeTaken(match);
            if (victory && (match.Opponent != null || match.Bot))
                CheckQuests(QT_PVP_VICTORY);

            // The defender's side, for a PvP raid.
            if (match.Opponent != null)
            {
                JObject defender = match.Opponent.Player;
                defender["gold"] = Math.Max(0, ((long?)defender["gold"] ?? 0) - gold);
                defender["stone"] = Math.Max(0, ((long?)defender["stone"] ?? 0) - stone);
                defender["elo_rating"] = Math.Max(0, ((long?)defender["elo_rating"] ?? 1000) - trophies);
                JObject seen = (JObject)summary.DeepClone();
                seen["player_id"] = m_account.AccountId;
                seen["player_name"] = (string)Player["dungeon_name"] ?? string.Empty;
                seen["player_elo"] = (uint?)Player["elo_rating"] ?? 0;
                seen["victory"] = !victory;
                seen["gold"] = -(int)gold;
                seen["stone"] = -(int)stone;
                seen["elo_delta"] = -trophies;
                seen["allow_revenge"] = true;
                seen["raid_type"] = 0;
                List(defender, "combat_summaries").Add(seen);
                // The defender's inbox tells of the raid (NotificationData.Message).
                List(defender, "cs_messages").Add(new JObject
                {
                    ["uuid"] = replayName,
                    ["string_id"] = victory ? "NOTIFICATION_DEFENSE_LOST" : "NOTIFICATION_DEFENSE_WON",
                    ["string_params"] = new JArray { (string)Player["dungeon_name"] ?? string.Empty, gold.ToString(), stone.ToString() },
                    ["start_time"] = DateTimeOffset.FromUnixTimeMilliseconds(now).UtcDateTime.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture),
                });
                m_server.Accounts.Save(match.Opponent);
            }

            Send(MessageType.MsgType_CombatResult, result);
            return true;
        }

        /// <summary>Takes up the last resupply offer: its creatures return to the army for its gems.</summary>
        bool Resupply()
        {
            JObject offer = m_account.Record["resupply_offer"] as JObject;
            if (offer == null)
                return false;
            uint cost = (uint)offer["gem_cost"];
            if (((long?)Player["gems"] ?? 0) < cost)
                return false;
            SpendGems(cost);
            foreach (var creature in (JObject)offer["army_creatures"])
                AddToArmy(creature.Key, (int)creature.Value);
            m_account.Record.Remove("resupply_offer");
            return true;
        }

        /// <summary>The premium bonus offered after a raid is the data set's post-combat boost.</summary>
        bool BuyPremium()
        {
            PurchaseBoost premium = new PurchaseBoost();
            premium.boost_id = (uint?)Data.Core["post_combat_premium_boost_id"] ?? 0;
            if (!OnPurchaseBoost(premium))
                return false;
            // The last raid's premium bonus comes with it, once.
            JObject bonus = m_account.Record["premium_offer"] as JObject;
            if (bonus != null)
            {
                Player["gold"] = ((long?)Player["gold"] ?? 0) + (long)bonus["gold"];
                Player["stone"] = ((long?)Player["stone"] ?? 0) + (long)bonus["stone"];
                Player["combat_points_deductable"] = ((long?)Player["combat_points_deductable"] ?? 0) + (long)bonus["points"];
                Player["combat_points_lifetime"] = ((long?)Player["combat_points_lifetime"] ?? 0) + (long)bonus["points"];
                AddGems((uint)bonus["gems"]);
                m_account.Record.Remove("premium_offer");
            }
            return true;
        }

        /// <summary>The bot dungeon (data/pvp/*.json) closest in power rating, or null when there is none.</summary>
        JObject PvpBot(long rating)
        {
            string dir = Path.Combine(Data.Dir, "pvp");
            if (!Directory.Exists(dir))
                return null;
            return Directory.GetFiles(dir, "*.json").OrderBy(f => f)
                .Select(f => JObject.Parse(File.ReadAllText(f)))
                .Where(b => m_match == null || !m_match.Bot || (string)b["dungeon_name"] != (string)m_match.Dungeon["dungeon_name"])
                .OrderBy(b => Math.Abs(((long?)b["power_rating"] ?? 0) - rating))
                .FirstOrDefault();
        }

        static bool HeartHit(JObject dungeon, CombatEnd end)
        {
            JObject heart = ((JArray)dungeon["dungeons"])?[0]?["buildings"]?.OfType<JObject>().FirstOrDefault(b => (string)b["type"] == "dungeon_heart");
            if (heart == null)
                return false;
            int x = (int)heart["position"]["x"], y = (int)heart["position"]["y"];
            return end.buildings.Any(b => b.loc != null && b.loc.x == x && b.loc.y == y && b.hp_end == 0);
        }

        static long ScheduleMs(string time)
        {
            return new DateTimeOffset(DateTime.SpecifyKind(DateTime.ParseExact(time, "yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture), DateTimeKind.Utc)).ToUnixTimeMilliseconds();
        }

        static bool CavedIn(Account account, long now)
        {
            JArray boosts = account.Player["active_boosts"] as JArray;
            return boosts != null && boosts.OfType<JObject>().Any(b => ((uint)b["type"] & CaveInBoost) != 0 && (long)b["expires"] > now);
        }

        JObject PveFile(string raidName)
        {
            if (string.IsNullOrEmpty(raidName) || raidName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return null;
            string path = Path.Combine(Data.Dir, "pve", raidName + ".json");
            return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : null;
        }

        string ReplayPath(string name)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return null;
            return Path.Combine(m_server.Settings.SaveDir, "replays", name + ".bin");
        }
    }
}
