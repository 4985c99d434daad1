// Stands in for the game's server: purchases with gems, the platform sign-in gem reward, the special offer, imps, summons, training and research,
// kept in the account's record as the client applies them locally.
using System;
using System.Collections.Generic;
using System.Linq;
using dkprotocol;
using Newtonsoft.Json.Linq;
using Zalvazo.TcpNet;

namespace GameServer
{
    partial class GameSession
    {
        bool HandleShop(MessageType type, Message msg)
        {
            switch (type)
            {
                case MessageType.MsgType_PurchaseBoost:
                    return OnPurchaseBoost(Wire.Unpack<PurchaseBoost>(msg));
                case MessageType.MsgType_PurchaseGold:
                    return BuyResource("gold", Wire.Unpack<PurchaseGold>(msg).amount);
                case MessageType.MsgType_PurchaseStone:
                    return BuyResource("stone", Wire.Unpack<PurchaseStone>(msg).amount);
                case MessageType.MsgType_PurchaseCreature:
                    {
                        PurchaseCreature buy = Wire.Unpack<PurchaseCreature>(msg);
                        if (buy.unit_name == "imp")
                        {
                            // Imps are bought with gems at the price of the next imp.
                            int imps = (int?)Player["num_imps"] ?? 0;
                            JArray costs = Data.Core["imp_gem_costs"] as JArray;
                            if (costs == null || imps >= costs.Count)
                                return false;
                            SpendGems((uint)costs[imps]);
                            Player["num_imps"] = imps + 1;
                            Achieve(AE_BUY_IMP, null, 1);
                            return true;
                        }
                        JObject tier = CreatureTier(buy.unit_name);
                        if (tier == null)
                            return false;
                        if ((bool?)Data.Creatures[buy.unit_name]["immortal"] == true)
                        {
                            // An immortal is hired once and joins the owned immortals.
                            JArray owned = List((JObject)Player["army"], "owned_immortals");
                            if (owned.OfType<JObject>().Any(o => (string)o["immortal_type"] == buy.unit_name))
                                return false;
                            Deduct("gold", tier["gold_cost"]);
                            Deduct("stone", tier["stone_cost"]);
                            owned.Add(new JObject
                            {
                                ["immortal_type"] = buy.unit_name,
                                ["captured_by_id"] = 0,
                                ["knockdown_timer"] = new JObject { ["start_time_ms"] = 0, ["duration_ms"] = 0, ["acceleration_ms"] = 0, ["speed_percent"] = 100, ["speed_change_time_ms"] = 0 },
                            });
                            // The client learns of its new immortal from the immortals reply.
                            SendImmortals();
                            return true;
                        }
                        // A bought creature takes a free portal, as the client's does, else waits in the summon queue.
                        Deduct("gold", tier["gold_cost"]);
                        Deduct("stone", tier["stone_cost"]);
                        int free = List(Player, "portals").ToList().FindIndex(p => p.Type == JTokenType.Null);
                        if (free >= 0)
                        {
                            Summon(free, buy.unit_name, buy.purchase_time);
                            return true;
                        }
                        JArray queue = List(Player, "summon_queue");
                        JObject last = queue.Count > 0 ? (JObject)queue[queue.Count - 1] : null;
                        if (last != null && (string)last["creature_type"] == buy.unit_name)
                            last["count"] = (int)last["count"] + 1;
                        else
                            queue.Add(new JObject { ["creature_type"] = buy.unit_name, ["count"] = 1 });
                        return true;
                    }
                case MessageType.MsgType_SpawnPortal:
                    {
                        // The portal's creature joins the army; the next queued one takes the portal.
                        SpawnPortal spawn = Wire.Unpack<SpawnPortal>(msg);
                        JObject portal = Portal((int)spawn.portal_index);
                        if (portal == null)
                            return false;
                        string creature = (string)portal["creature_type"];
                        NextSummon((int)spawn.portal_index, spawn.spawn_time);
                        AddToArmy(creature, 1);
                        Achieve(AE_SUMMON, null, 1);
                        Achieve(AE_SUMMON_BY_CREATURE, creature, 1);
                        return true;
                    }
                case MessageType.MsgType_RefundCreatureFromQueue:
                    {
                        string creature = Wire.Unpack<RefundCreatureFromQueue>(msg).unit_name;
                        JArray queue = List(Player, "summon_queue");
                        JObject stack = queue.OfType<JObject>().LastOrDefault(q => (string)q["creature_type"] == creature);
                        JObject tier = CreatureTier(creature);
                        if (stack == null || tier == null)
                            return false;
                        if ((int)stack["count"] <= 1)
                            stack.Remove();
                        else
                            stack["count"] = (int)stack["count"] - 1;
                        Player["gold"] = ((long?)Player["gold"] ?? 0) + ((long?)tier["gold_cost"] ?? 0);
                        Player["stone"] = ((long?)Player["stone"] ?? 0) + ((long?)tier["stone_cost"] ?? 0);
                        return true;
                    }
                case MessageType.MsgType_RefundCreatureFromPortal:
                    {
                        // The portal's creature is refunded; the client fills the portal from the queue on its next frame.
                        int index = (int)Wire.Unpack<RefundCreatureFromPortal>(msg).portal_index;
                        JObject portal = Portal(index);
                        JObject tier = portal == null ? null : CreatureTier((string)portal["creature_type"]);
                        if (tier == null)
                            return false;
                        NextSummon(index, Server.NowMs());
                        Player["gold"] = ((long?)Player["gold"] ?? 0) + ((long?)tier["gold_cost"] ?? 0);
                        Player["stone"] = ((long?)Player["stone"] ?? 0) + ((long?)tier["stone_cost"] ?? 0);
                        return true;
                    }
                case MessageType.MsgType_AccelerateSummon:
                    {
                        // CreatureManager.SpawnSummonQueue: every queued and portal creature joins the army, for the
                        // gems of the time until the queue would have run out.
                        SpendGems(RushGems(SummonQueueFinishTime() - Wire.Unpack<AccelerateSummon>(msg).finish_time));
                        JArray portals = List(Player, "portals"), queue = List(Player, "summon_queue");
                        for (int i = 0; i < portals.Count; i++)
                            if (portals[i] is JObject portal)
                            {
                                AddToArmy((string)portal["creature_type"], 1);
                                portals[i] = JValue.CreateNull();
                            }
                        foreach (JObject stack in queue.OfType<JObject>())
                            AddToArmy((string)stack["creature_type"], (int)stack["count"]);
                        queue.Clear();
                        return true;
                    }
                case MessageType.MsgType_PurchaseMana:
                    {
                        // CoreData.GetRefillManaGemCost for the mana up to the heart's storage.
                        JObject heart = List(Dungeon, "buildings").OfType<JObject>().FirstOrDefault(b => (string)b["type"] == "dungeon_heart");
                        JObject tier = heart != null ? Tier("dungeon_heart", (int)heart["tier"]) : null;
                        long max = tier != null ? ((long?)tier["mana_storage"] ?? 0) : 0;
                        long fill = max - ((long?)Player["mana"] ?? 0);
                        if (fill <= 0)
                            return false;
                        uint cost = (uint)((long?)Data.Core["refill_mana_gem_cost_base"] ?? 0)
                            + Math.Max(1u, (uint)(fill * ((float?)Data.Core["refill_mana_gem_cost_per_mana"] ?? 0f)));
                        if (((long?)Player["gems"] ?? 0) < cost)
                            return false;
                        SpendGems(cost);
                        Player["mana"] = max;
                        return true;
                    }
                case MessageType.MsgType_TrainCreature:
                    {
                        // As PlayerData.TrainCreature: the next tier's cost and time.
                        TrainCreature train = Wire.Unpack<TrainCreature>(msg);
                        JObject tier = CreatureTier(train.creature_type, 1);
                        if (tier == null)
                            return false;
                        Player["train_creature"] = train.creature_type;
                        Player["train_creature_timer"] = new JObject
                        {
                            ["start_time_ms"] = train.train_time,
                            ["duration_ms"] = ((long?)tier["train_time_m"] ?? 0) * 60000L,
                            ["acceleration_ms"] = 0,
                            ["speed_percent"] = 100,
                            ["speed_change_time_ms"] = train.train_time,
                        };
                        Deduct("gold", tier["train_gold_cost"]);
                        Deduct("stone", tier["train_stone_cost"]);
                        return true;
                    }
                case MessageType.MsgType_FinishTrainCreature:
                    {
                        string creature = (string)Player["train_creature"];
                        if (string.IsNullOrEmpty(creature))
                            return false;
                        FinishTrainCreature finish = Wire.Unpack<FinishTrainCreature>(msg);
                        JObject timer = (JObject)Player["train_creature_timer"];
                        if (finish.accelerated)
                            SpendGems(RushGems((long)timer["start_time_ms"] + (long)timer["duration_ms"] - finish.finish_time));
                        JObject tiers = List(Player, "creature_tiers").OfType<JObject>().FirstOrDefault(t => (string)t["creature_type"] == creature);
                        if (tiers == null)
                            List(Player, "creature_tiers").Add(new JObject { ["creature_type"] = creature, ["tier"] = 1 });
                        else
                            tiers["tier"] = (int)tiers["tier"] + 1;
                        Player["train_creature"] = null;
                        Player["train_creature_timer"] = new JObject { ["start_time_ms"] = 0, ["duration_ms"] = 0, ["acceleration_ms"] = 0, ["speed_percent"] = 100, ["speed_change_time_ms"] = 0 };
                        return true;
                    }
                case MessageType.MsgType_CancelTrainCreature:
                    {
                        // As PlayerData.CancelTrainCreature: train_creature_refund_percent of the next tier's cost.
                        JObject tier = CreatureTier((string)Player["train_creature"], 1);
                        if (tier != null)
                            Refund(tier["train_gold_cost"], tier["train_stone_cost"], "train_creature_refund_percent");
                    }
                    Player["train_creature"] = null;
                    Player["train_creature_timer"] = new JObject { ["start_time_ms"] = 0, ["duration_ms"] = 0, ["acceleration_ms"] = 0, ["speed_percent"] = 100, ["speed_change_time_ms"] = 0 };
                    return true;
                case MessageType.MsgType_ResearchSpell:
                    {
                        ResearchSpell research = Wire.Unpack<ResearchSpell>(msg);
                        JObject spell;
                        if (!Data.Spells.TryGetValue(research.spell_type, out spell))
                            return false;
                        Player["research_spell"] = research.spell_type;
                        Player["research_spell_start_time"] = research.research_time;
                        Deduct("gold", spell["research_gold_cost"]);
                        Deduct("stone", spell["research_stone_cost"]);
                        return true;
                    }
                case MessageType.MsgType_FinishResearchSpell:
                    {
                        string spell = (string)Player["research_spell"];
                        if (string.IsNullOrEmpty(spell))
                            return false;
                        FinishResearchSpell finish = Wire.Unpack<FinishResearchSpell>(msg);
                        JObject def;
                        if (finish.accelerated && Data.Spells.TryGetValue(spell, out def))
                            SpendGems(RushGems((long)Player["research_spell_start_time"] + ((long?)def["research_time_m"] ?? 0) * 60000L - finish.finish_time));
                        if (!List(Player, "spell_tiers").OfType<JObject>().Any(s => (string)s["spell_type"] == spell))
                            List(Player, "spell_tiers").Add(new JObject { ["spell_type"] = spell, ["tier"] = 0, ["experience"] = 0 });
                        Player["research_spell"] = null;
                        Player["research_spell_start_time"] = 0;
                        return true;
                    }
                case MessageType.MsgType_CancelResearchSpell:
                    {
                        // As PlayerData.CancelSpellResearch: research_spell_refund_percent of its cost.
                        JObject def;
                        string spell = (string)Player["research_spell"];
                        if (spell != null && Data.Spells.TryGetValue(spell, out def))
                            Refund(def["research_gold_cost"], def["research_stone_cost"], "research_spell_refund_percent");
                    }
                    Player["research_spell"] = null;
                    Player["research_spell_start_time"] = 0;
                    return true;
                case MessageType.MsgType_AchievementRewardClaimed:
                    {
                        string key = Wire.Unpack<AchievementRewardClaimed>(msg).key;
                        JObject record = List(Player, "achievements").OfType<JObject>().FirstOrDefault(a => (string)a["key"] == key);
                        if (record == null || (uint?)record["rank_to_be_claimed"] == null)
                            return false;
                        // As PlayerData.ClaimAchievement: from the first unclaimed rank up to the
                        // reached one, stopping after the first rank that pays gems.
                        JObject def = Data.Achievements != null ? ((JArray)Data.Achievements["achievements"]).OfType<JObject>().FirstOrDefault(a => (string)a["key"] == key) : null;
                        if (def == null)
                            return false;
                        JArray ranks = (JArray)def["ranks"];
                        uint rank = (uint)record["rank"];
                        for (uint r = (uint)record["rank_to_be_claimed"]; r < rank && r < ranks.Count; ++r)
                        {
                            record["rank_to_be_claimed"] = r + 1;
                            uint gems = (uint?)ranks[(int)r]["gem_reward"] ?? 0;
                            if (gems != 0)
                            {
                                AddGems(gems);
                                break;
                            }
                        }
                        return true;
                    }
                case MessageType.MsgType_AchievementUnlockProcessed:
                    {
                        string key = Wire.Unpack<AchievementUnlockProcessed>(msg).key;
                        JObject record = List(Player, "achievements").OfType<JObject>().FirstOrDefault(a => (string)a["key"] == key);
                        if (record == null)
                            return false;
                        record["unlock_processed"] = true;
                        return true;
                    }
                default:
                    return HandleRaid(type, msg);
            }
        }

        bool OnPurchaseBoost(PurchaseBoost request)
        {
            PurchaseBoostResponse response = new PurchaseBoostResponse();
            response.boost_id = request.boost_id;
            JObject boost = Data.Boosts != null
                ? ((JArray)Data.Boosts["boosts"]).OfType<JObject>().FirstOrDefault(b => (uint)b["id"] == response.boost_id) : null;
            long now = Server.NowMs();
            response.start_time = (ulong)now;
            JObject cooldown = List(Player, "boost_cooldowns").OfType<JObject>().FirstOrDefault(c => (uint)c["id"] == response.boost_id);
            uint gemCost = boost != null ? (uint)boost["gem_cost"] : 0;
            // Refused: unknown boost, still cooling down, or not enough gems.
            bool granted = boost != null
                && (cooldown == null || (long)cooldown["cooldown"] <= now)
                && ((long?)Player["gems"] ?? 0) >= gemCost;
            response.granted = granted;
            if (!granted)
            {
                Send(MessageType.MsgType_PurchaseBoostResponse, response);
                return false;
            }

            SpendGems(gemCost);
            long expires = now + (long)boost["duration_hours"] * 3600000L;
            // The cooldown is the time (ms) from which the boost may be bought again, as the client compares it.
            long cooldownMs = now + (long)boost["cooldown_hours"] * 3600000L;
            uint types = (uint)boost["type"];
            for (int bit = 0; bit < 32; ++bit)
            {
                uint boostType = 1u << bit;
                if ((types & boostType) == 0)
                    continue;
                JObject active = List(Player, "active_boosts").OfType<JObject>().FirstOrDefault(a => (uint)a["type"] == boostType);
                if (active == null)
                {
                    active = new JObject { ["type"] = boostType, ["start"] = now };
                    List(Player, "active_boosts").Add(active);
                }
                active["expires"] = expires;
                PurchaseBoostResponse.BoostTypeUpdate update = new PurchaseBoostResponse.BoostTypeUpdate();
                update.boost_type = boostType;
                update.end_time = (ulong)expires;
                update.start_time = (ulong)now;
                response.updated_boosts.Add(update);
            }
            if (cooldown == null)
            {
                cooldown = new JObject { ["id"] = response.boost_id, ["types"] = types, ["start"] = now };
                List(Player, "boost_cooldowns").Add(cooldown);
            }
            cooldown["expires"] = expires;
            cooldown["cooldown"] = cooldownMs;
            response.end_time = (ulong)expires;
            response.cooldown = (ulong)cooldownMs;
            Send(MessageType.MsgType_PurchaseBoostResponse, response);
            return true;
        }

        /// <summary>
        /// The free gems for a keeper who signs in with a platform account: paid once per account, at
        /// the first game connection after such a login, and told to the client.
        /// </summary>
        void GrantSocialIncentive()
        {
            if (((JArray)m_account.Record["platform_ids"]).Count == 0 || (bool?)Player["granted_social_incentive"] == true)
                return;
            uint gems = (uint?)Data.Core["social_incentive_gem_rewards"] ?? 0;
            AddGems(gems);
            Player["granted_social_incentive"] = true;
            m_server.Accounts.Save(m_account);
            InformClientOfSocialIncentiveGrant grant = new InformClientOfSocialIncentiveGrant();
            grant.gems_granted = gems;
            Send(MessageType.MsgType_InformClientOfSocialIncentiveGrant, grant);
        }

        /// <summary>
        /// The special offer to a keeper who has never paid, pushed at each sync until the client
        /// reports it shown (DisplayedSpenderConversionOffer); it runs for the data set's hours from
        /// its first showing.
        /// </summary>
        void OfferSpenderConversion(long now)
        {
            if ((bool?)Player["acknowledged_spender_conversion_offer"] == true || ((long?)Player["cached_total_spent_dpm"] ?? 0) != 0
                || ((long?)Player["spender_conversion_offer_start_time"] ?? 0) < 0)
                return;
            ShowSpenderConversionOffer offer = new ShowSpenderConversionOffer();
            offer.offer_start_time_ms = now;
            offer.offer_duration_ms = ((long?)Data.Core["spender_conversion_offer_duration_h"] ?? 0) * 3600000L;
            Send(MessageType.MsgType_ShowSpenderConversionOffer, offer);
        }

        /// <summary>Gold or stone for gems at CoreData.GetResourceCost's price.</summary>
        bool BuyResource(string resource, uint amount)
        {
            uint cost = ResourceGemCost(amount);
            if (((long?)Player["gems"] ?? 0) < cost)
                return false;
            SpendGems(cost);
            Player[resource] = ((long?)Player[resource] ?? 0) + amount;
            return true;
        }

        /// <summary>CoreData.GetResourceCost over the data set's purchase_resources_* bands.</summary>
        uint ResourceGemCost(uint amount)
        {
            JArray at = (JArray)Data.Core["purchase_resources_at"];
            JArray divide = (JArray)Data.Core["purchase_resources_divide"];
            JArray add = (JArray)Data.Core["purchase_resources_add"];
            int i = 1;
            while (i < at.Count && amount >= (uint)at[i])
                ++i;
            i -= 1;
            if (i < divide.Count && i < add.Count && (uint)divide[i] != 0)
                return amount / (uint)divide[i] + (uint)add[i];
            return 0;
        }

        /// <summary>A cost's refund: the first of gold or stone that is not zero (as Currency), at the core's percent.</summary>
        void Refund(JToken gold, JToken stone, string percentKey)
        {
            long percent = (long?)Data.Core[percentKey] ?? 0;
            string resource = ((long?)gold ?? 0) > 0 ? "gold" : "stone";
            long amount = (((long?)gold ?? 0) > 0 ? (long)gold : ((long?)stone ?? 0)) * percent / 100;
            Player[resource] = ((long?)Player[resource] ?? 0) + amount;
        }

        /// <summary>A filled portal, or null.</summary>
        JObject Portal(int index)
        {
            JArray portals = List(Player, "portals");
            return index >= 0 && index < portals.Count ? portals[index] as JObject : null;
        }

        /// <summary>CreatureManager.StartSummon: the creature in the portal, its summon timed from start (at speed 100, as the
        /// server's other timers).</summary>
        void Summon(int portal, string creature, long start)
        {
            List(Player, "portals")[portal] = new JObject
            {
                ["creature_type"] = creature,
                ["summon_timer"] = new JObject { ["start_time_ms"] = start, ["duration_ms"] = SummonMs(creature), ["acceleration_ms"] = 0, ["speed_percent"] = 100, ["speed_change_time_ms"] = start },
            };
        }

        /// <summary>CreatureManager.QueueNextSummonJobForPortal: the portal takes the queue's next creature, else stands empty.</summary>
        void NextSummon(int portal, long start)
        {
            JArray queue = List(Player, "summon_queue");
            JObject first = queue.FirstOrDefault() as JObject;
            if (first == null)
            {
                List(Player, "portals")[portal] = JValue.CreateNull();
                return;
            }
            if ((int)first["count"] <= 1)
                queue.RemoveAt(0);
            else
                first["count"] = (int)first["count"] - 1;
            Summon(portal, (string)first["creature_type"], start);
        }

        long SummonMs(string creature)
        {
            JObject def;
            return Data.Creatures.TryGetValue(creature, out def) ? ((long?)def["summon_time_s"] ?? 0) * 1000 : 0;
        }

        /// <summary>PlayerData.GetSummonQueueFinishTime: the queue run through the filled portals, each taking the next
        /// creature when its summon ends; the last end.</summary>
        long SummonQueueFinishTime()
        {
            List<long> ends = List(Player, "portals").OfType<JObject>().Select(p => (long)p["summon_timer"]["start_time_ms"] + (long)p["summon_timer"]["duration_ms"]).ToList();
            List<string> waiting = List(Player, "summon_queue").OfType<JObject>().SelectMany(q => Enumerable.Repeat((string)q["creature_type"], (int)q["count"])).ToList();
            long last = 0;
            for (int next = 0; ends.Count > 0; )
            {
                int i = ends.IndexOf(ends.Min());
                last = ends[i];
                if (next < waiting.Count)
                    ends[i] = last + SummonMs(waiting[next++]);
                else
                    ends.RemoveAt(i);
            }
            return last;
        }

        /// <summary>CoreData.GetRushGems: gems for the time left, over the data set's rush_gems_* bands.</summary>
        uint RushGems(long timeLeftMs)
        {
            if (timeLeftMs <= 0)
                return 0;
            timeLeftMs -= 1;
            JArray at = (JArray)Data.Core["rush_gems_at_m"];
            JArray multiply = (JArray)Data.Core["rush_gems_h_multiply"];
            JArray add = (JArray)Data.Core["rush_gems_add"];
            int i = 1;
            while (i < at.Count && timeLeftMs >= (long)at[i] * 60000L)
                ++i;
            i -= 1;
            if (i < multiply.Count && i < add.Count)
                return (uint)((long)multiply[i] * timeLeftMs / 3600000L + (long)add[i]);
            return 0;
        }

        JObject CreatureTier(string creature, int ahead = 0)
        {
            JObject def;
            if (creature == null || !Data.Creatures.TryGetValue(creature, out def))
                return null;
            JObject owned = List(Player, "creature_tiers").OfType<JObject>().FirstOrDefault(t => (string)t["creature_type"] == creature);
            int tier = (owned != null ? (int)owned["tier"] : 0) + ahead;
            JArray tiers = (JArray)def["tiers"];
            return (JObject)tiers[Math.Min(tier, tiers.Count - 1)];
        }

        void AddToArmy(string creature, int count)
        {
            JObject army = (JObject)Player["army"];
            JArray list = List(army, "army_list");
            JObject entry = list.OfType<JObject>().FirstOrDefault(c => (string)c["creature"] == creature);
            if (entry == null)
                list.Add(new JObject { ["creature"] = creature, ["count"] = count });
            else
                entry["count"] = Math.Max(0, (int)entry["count"] + count);
        }

        void SpendGems(uint gems)
        {
            Player["gems"] = Math.Max(0, ((long?)Player["gems"] ?? 0) - gems);
        }

        void AddGems(uint gems)
        {
            Player["gems"] = ((long?)Player["gems"] ?? 0) + gems;
        }
    }
}
