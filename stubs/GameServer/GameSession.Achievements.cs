// Stands in for the game's server: achievement progress. The server counts the events the data
// set's achievements name (by AchievementEvent number and param1), keeps value and rank in the
// record and pushes AchievementUpdate; the client shows unlocks and claims the rewards.
using System.Linq;
using dkprotocol;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    partial class GameSession
    {
        // AchievementEvent numbers (the client's enum) the server counts.
        const int AE_BUILDING_UPGRADE_BY_BUILDING = 1;
        const int AE_BUILDING_BUILD_BY_BUILDING = 2;
        const int AE_SUMMON_BY_CREATURE = 7;
        const int AE_SUMMON = 8;
        const int AE_DIG_FINISH = 12;
        const int AE_BUY_IMP = 21;

        /// <summary>Adds to (or, with atLeast, raises to) every achievement of the event and param.</summary>
        void Achieve(int eventType, string param, uint amount, bool atLeast = false)
        {
            if (Data.Achievements == null)
                return;
            foreach (JObject def in ((JArray)Data.Achievements["achievements"]).OfType<JObject>())
            {
                if ((int)def["type"] != eventType)
                    continue;
                string defParam = (string)def["param1"];
                if (!string.IsNullOrEmpty(defParam) && defParam != param)
                    continue;

                string key = (string)def["key"];
                JArray records = List(Player, "achievements");
                JObject record = records.OfType<JObject>().FirstOrDefault(a => (string)a["key"] == key);
                if (record == null)
                {
                    record = new JObject { ["key"] = key, ["rank"] = 0, ["value"] = (uint?)def["default_value"] ?? 0, ["rank_to_be_claimed"] = 0, ["unlock_processed"] = true };
                    records.Add(record);
                }
                uint value = (uint)record["value"];
                value = atLeast ? System.Math.Max(value, amount) : value + amount;
                uint rank = (uint)((JArray)def["ranks"]).Count(r => value >= (uint)r["value"]);
                bool ranked = rank > (uint)record["rank"];
                record["value"] = value;

                AchievementUpdate update = new AchievementUpdate();
                update.key = key;
                update.value = value;
                if (ranked)
                {
                    record["rank"] = rank;
                    record["unlock_processed"] = false;
                    update.rank = rank;
                }
                Send(MessageType.MsgType_AchievementUpdate, update);
            }
            CheckQuests();
        }
    }
}
