// Stands in for the game's server: the requests the client sends without awaiting an answer (or
// with a short one). The client has already applied each locally; the server applies the same to
// the account's record, so the next player view carries it.
using System;
using System.Linq;
using dkprotocol;
using Newtonsoft.Json.Linq;
using Zalvazo.TcpNet;

namespace GameServer
{
    partial class GameSession
    {
        const int FloorTile = 1;   // DungeonTileType.DTT_FLOOR

        JObject Dungeon { get { return (JObject)((JArray)Player["dungeons"])[0]; } }

        bool HandleRecord(MessageType type, Message msg)
        {
            switch (type)
            {
                case MessageType.MsgType_ShownHint:
                    {
                        // The client expects its hint list echoed back.
                        ShownHint hint = Wire.Unpack<ShownHint>(msg);
                        JArray shown = List(Player, "shown_hints");
                        foreach (uint id in hint.hint_id)
                            if (!shown.Any(t => (uint)t == id))
                                shown.Add(id);
                        Send(MessageType.MsgType_ShownHint, hint);
                        return true;
                    }
                case MessageType.MsgType_SaveTutorialSequence:
                    Player["saved_tutorial_sequence"] = Wire.Unpack<SaveTutorialSequence>(msg).sequence_id;
                    return true;
                case MessageType.MsgType_NotificationsRead:
                    {
                        JArray read = List(Player, "notifications_read");
                        foreach (string uuid in Wire.Unpack<NotificationsRead>(msg).uuid)
                            if (!read.Any(t => (string)t == uuid))
                                read.Add(uuid);
                        return true;
                    }
                case MessageType.MsgType_NameDungeonRequest:
                    return OnNameDungeon(Wire.Unpack<NameDungeonRequest>(msg));
                case MessageType.MsgType_ValidatePurchaseReceipt:
                    {
                        // Billing stand-in: no receipt is ever honoured (unpaid).
                        ValidatePurchaseReceipt receipt = Wire.Unpack<ValidatePurchaseReceipt>(msg);
                        ValidatePurchaseReceiptResult result = new ValidatePurchaseReceiptResult();
                        result.result = ValidatePurchaseReceiptResult.FulfillmentRequestResult.FULFILLMENT_REQUEST_FAILURE;
                        result.requested_external_transaction_id = receipt.requested_external_transaction_id;
                        Send(MessageType.MsgType_ValidatePurchaseReceiptResult, result);
                        return false;
                    }
                case MessageType.MsgType_CubeDigStart:
                    {
                        CubeDigStart dig = Wire.Unpack<CubeDigStart>(msg);
                        List(Dungeon, "dig_tags").Add(new JObject
                        {
                            ["position"] = Pos(dig.cube_position),
                            ["time_started_digging"] = dig.start_time,
                            ["dig_acceleration_ms"] = 0,
                        });
                        return true;
                    }
                case MessageType.MsgType_CubeDigCanceled:
                    {
                        JObject tag = DigTag(Wire.Unpack<CubeDigCanceled>(msg).cube_position);
                        if (tag != null)
                            tag.Remove();
                        return tag != null;
                    }
                case MessageType.MsgType_CubeAccelerated:
                case MessageType.MsgType_CubeDigFinish:
                    {
                        // A rushed dig sends CubeAccelerated in place of CubeDigFinish (DigJob.OnFinish).
                        CubeAccelerated rush = type == MessageType.MsgType_CubeAccelerated ? Wire.Unpack<CubeAccelerated>(msg) : null;
                        Coordinates at = rush != null ? rush.cube_position : Wire.Unpack<CubeDigFinish>(msg).cube_position;
                        JObject tag = DigTag(at);
                        if (rush != null && tag != null)
                        {
                            // Gems for what was left of the rock's mine time (CoreData.GetRockMineTimeMS, by DungeonTileType).
                            string[] mineTimes = { null, null, null, "mine_time_soft_rock", "mine_time_hard_rock", "mine_time_alt_rock", "mine_time_golden_oldie", "mine_time_punk_rock" };
                            int rock = (int)Dungeon["rocks"][at.x][at.y];
                            long seconds = rock < mineTimes.Length && mineTimes[rock] != null ? ((long?)Data.Core[mineTimes[rock]] ?? 0) : 0;
                            SpendGems(RushGems((long)tag["time_started_digging"] + seconds * 1000L - rush.finish_time));
                        }
                        if (tag != null)
                            tag.Remove();
                        ((JArray)((JArray)Dungeon["rocks"])[at.x])[at.y] = FloorTile;
                        Achieve(AE_DIG_FINISH, null, 1);
                        return true;
                    }
                case MessageType.MsgType_PlaceBuilding:
                    {
                        PlaceBuilding place = Wire.Unpack<PlaceBuilding>(msg);
                        JObject tier0 = Tier(place.building_type, 0);
                        if (tier0 == null)
                            return false;
                        List(Dungeon, "buildings").Add(new JObject
                        {
                            ["type"] = place.building_type,
                            ["tier"] = -1,
                            ["position"] = Pos(place.position),
                            ["build_start_time"] = place.place_time,
                            ["build_acceleration_ms"] = 0,
                            ["time_of_last_harvest"] = 0,
                            ["num_bolstering_imps"] = 0,
                            ["consumed"] = false,
                        });
                        Deduct("gold", tier0["gold_cost"]);
                        Deduct("stone", tier0["stone_cost"]);
                        Deduct("dreadstones", tier0["dreadstone_cost"]);
                        return true;
                    }
                case MessageType.MsgType_UpgradeBuilding:
                    {
                        UpgradeBuilding upgrade = Wire.Unpack<UpgradeBuilding>(msg);
                        JObject b = BuildingAt(upgrade.position);
                        if (b == null)
                            return false;
                        b["build_start_time"] = upgrade.upgrade_time;
                        b["time_of_last_harvest"] = 0;
                        JObject next = Tier((string)b["type"], (int)b["tier"] + 1);
                        // One currency, as the client's BuildingData.GetCost picks it: the first cost the tier sets.
                        string[] costs = { "gold_cost", "stone_cost", "gem_cost", "combat_points_cost", "dreadstone_cost" };
                        string[] resources = { "gold", "stone", "gems", "combat_points_deductable", "dreadstones" };
                        int paid = next == null ? -1 : Array.FindIndex(costs, c => ((long?)next[c] ?? 0) > 0);
                        if (paid >= 0)
                            Deduct(resources[paid], next[costs[paid]]);
                        return true;
                    }
                case MessageType.MsgType_FinishBuilding:
                    {
                        FinishBuilding finish = Wire.Unpack<FinishBuilding>(msg);
                        JObject b = BuildingAt(finish.position);
                        if (b == null)
                            return false;
                        int tier = (int)b["tier"] + 1;
                        JObject data = Tier((string)b["type"], tier);
                        if (data == null)
                            return false;
                        if (finish.accelerated)
                            SpendGems(RushGems((long)b["build_start_time"] + ((long?)data["build_time_m"] ?? 0) * 60000L - finish.finish_time));
                        b["tier"] = tier;
                        b["build_start_time"] = 0;
                        b["build_acceleration_ms"] = 0;
                        b["time_of_last_harvest"] = finish.finish_time;
                        Player["power_rating"] = ((long?)Player["power_rating"] ?? 0) + ((long?)data["power_rating"] ?? 0);
                        if (tier == 0)
                            Achieve(AE_BUILDING_BUILD_BY_BUILDING, (string)b["type"], 1);
                        Achieve(AE_BUILDING_UPGRADE_BY_BUILDING, (string)b["type"], (uint)tier + 1, true);
                        return true;
                    }
                case MessageType.MsgType_CancelBuilding:
                    {
                        CancelBuilding cancel = Wire.Unpack<CancelBuilding>(msg);
                        JObject b = BuildingAt(cancel.position);
                        if (b == null)
                            return false;
                        // As BuildManager.CancelBuilding: the tier being built gives back the core data's share of its gold
                        // or stone (dreadstones in full), up to the storage.
                        JObject building = Tier((string)b["type"], (int)b["tier"] + 1);
                        long percent = (long?)Data.Core["cancel_building_refund_percent"] ?? 0;
                        // A building never completed goes; an upgrade in progress just stops.
                        if ((int)b["tier"] < 0)
                            b.Remove();
                        else
                            b["build_start_time"] = 0;
                        if (building != null)
                            foreach (string resource in new[] { "gold", "stone", "dreadstones" })
                            {
                                long cost = (long?)building[resource + "_cost"] ?? 0;
                                long refund = resource == "dreadstones" ? cost : (long)(cost * percent / 100f);
                                long total = ((long?)Player[resource] ?? 0) + refund;
                                Player[resource] = resource == "dreadstones" ? total : Math.Min(total, Storage(resource));
                            }
                        return true;
                    }
                case MessageType.MsgType_MoveBuilding:
                    {
                        MoveBuilding move = Wire.Unpack<MoveBuilding>(msg);
                        JObject b = BuildingAt(move.previous_position);
                        if (b == null)
                            return false;
                        b["position"] = Pos(move.new_position);
                        return true;
                    }
                case MessageType.MsgType_SwapBuildings:
                    {
                        SwapBuildings swap = Wire.Unpack<SwapBuildings>(msg);
                        JObject a = BuildingAt(swap.first_position), b = BuildingAt(swap.second_position);
                        if (a == null || b == null)
                            return false;
                        a["position"] = Pos(swap.second_position);
                        b["position"] = Pos(swap.first_position);
                        return true;
                    }
                case MessageType.MsgType_HarvestBuilding:
                    {
                        HarvestBuilding harvest = Wire.Unpack<HarvestBuilding>(msg);
                        JObject b = BuildingAt(harvest.position);
                        if (b == null)
                            return false;
                        // As ResourceDrip.CalcAmount: the drip rate over the time since the last harvest, up to max_stored.
                        JObject tier = Tier((string)b["type"], (int)b["tier"]);
                        JObject drip = tier != null && tier["behaviors"] is JArray ? ((JArray)tier["behaviors"]).OfType<JObject>().FirstOrDefault(d => (string)d["func"] == "resourcedrip") : null;
                        long last = (long?)b["time_of_last_harvest"] ?? 0;
                        if (drip != null && last > 0 && harvest.harvest_time > last)
                        {
                            long amount = Math.Min((long)drip["drip_rate_h"] * (harvest.harvest_time - last) / 3600000L, (long)drip["max_stored"]);
                            string[] resources = { null, "gold", "stone", "mana", "gems" };   // DungeonCubeResourceType
                            string resource = (int)drip["resource"] < resources.Length ? resources[(int)drip["resource"]] : null;
                            if (resource != null)
                                Player[resource] = ((long?)Player[resource] ?? 0) + amount;
                        }
                        b["time_of_last_harvest"] = harvest.harvest_time;
                        return true;
                    }
                case MessageType.MsgType_ImpSlap:
                    {
                        long now = Server.NowMs();
                        Player["imp_slap_time"] = now;
                        JArray durations = Data.Core["imp_slap_durations_m"] as JArray;
                        int imps = (int?)Player["num_imps"] ?? 0;
                        if (durations != null && imps < durations.Count)
                            Player["imp_slap_duration_ms"] = (long)durations[imps] * 60000L;
                        return true;
                    }
                default:
                    return HandleShop(type, msg);
            }
        }

        /// <summary>
        /// error_type is the client's ServerErrorType: 0 success, 1 name taken, 2 length outside the
        /// data set's limits, 4 not enough gems. The first naming is free; renaming costs
        /// rename_dungeon_gem_cost.
        /// </summary>
        bool OnNameDungeon(NameDungeonRequest request)
        {
            string name = (request.dungeon_name ?? string.Empty).Trim();
            int min = (int?)Data.Core["dungeon_name_min_length"] ?? 2;
            int max = (int?)Data.Core["dungeon_name_max_length"] ?? 16;
            bool rename = (bool?)m_account.Record["named"] == true;
            uint cost = rename ? ((uint?)Data.Core["rename_dungeon_gem_cost"] ?? 0) : 0;
            uint error = 0;
            if (name.Length < min || name.Length > max)
                error = 2;
            else if (m_server.Accounts.All().Any(a => a != m_account && string.Equals((string)a.Player["dungeon_name"], name, StringComparison.OrdinalIgnoreCase)))
                error = 1;
            else if (((long?)Player["gems"] ?? 0) < cost)
                error = 4;

            NameDungeonResponse response = new NameDungeonResponse();
            response.error_type = error;
            if (error == 0)
            {
                SpendGems(cost);
                Player["dungeon_name"] = name;
                m_account.Record["named"] = true;
                response.dungeon_name = name;
            }
            Send(MessageType.MsgType_NameDungeonResponse, response);
            return error == 0;
        }

        // What the built buildings can hold of gold or stone (PlayerData.CacheMaxResources).
        long Storage(string resource)
        {
            long storage = 0;
            foreach (JObject b in List(Dungeon, "buildings").OfType<JObject>())
                if ((int)b["tier"] >= 0)
                    storage += (long?)Tier((string)b["type"], (int)b["tier"])?[resource + "_storage"] ?? 0;
            return storage;
        }

        void Deduct(string resource, JToken amount)
        {
            long have = (long?)Player[resource] ?? 0;
            Player[resource] = Math.Max(0, have - ((long?)amount ?? 0));
        }

        JObject Tier(string buildingType, int tier)
        {
            JObject def;
            if (buildingType == null || !Data.Buildings.TryGetValue(buildingType, out def))
                return null;
            JArray tiers = (JArray)def["tiers"];
            tier = Math.Max(0, tier);
            return tier < tiers.Count ? (JObject)tiers[tier] : null;
        }

        JObject BuildingAt(Coordinates at)
        {
            return List(Dungeon, "buildings").OfType<JObject>()
                .FirstOrDefault(b => (int)b["position"]["x"] == at.x && (int)b["position"]["y"] == at.y);
        }

        JObject DigTag(Coordinates at)
        {
            return List(Dungeon, "dig_tags").OfType<JObject>()
                .FirstOrDefault(t => (int)t["position"]["x"] == at.x && (int)t["position"]["y"] == at.y);
        }

        static JObject Pos(Coordinates c)
        {
            return new JObject { ["x"] = c.x, ["y"] = c.y };
        }

        static JArray List(JObject owner, string name)
        {
            JArray list = owner[name] as JArray;
            if (list == null)
            {
                list = new JArray();
                owner[name] = list;
            }
            return list;
        }
    }
}
