// Stands in for the game's server: daily quests from the data set's quests section. A player
// holds one quest at a time; it completes when its achievement rank (non-repeatable quests) or
// its progress count (repeatable quests, e.g. PvP victories) is reached; claiming pays its gems
// and hands out the next quest, abandoning swaps it for another.
using System;
using System.Linq;
using dkprotocol;
using Newtonsoft.Json.Linq;
using Zalvazo.TcpNet;

namespace GameServer
{
    partial class GameSession
    {
        const int QuestNew = 1, QuestComplete = 2;        // PlayerData.QuestInfo.Status
        const int QT_PVP_VICTORY = 4;

        bool HandleQuest(MessageType type, Message msg)
        {
            if (type != MessageType.MsgType_FinishQuestRequest)
                return HandleMisc(type, msg);
            FinishQuestRequest request = Wire.Unpack<FinishQuestRequest>(msg);
            JArray active = List(Player, "active_quests");
            JObject quest = active.OfType<JObject>().FirstOrDefault(q => (string)q["quest_key"] == request.quest_key && (uint)q["rank"] == request.rank);
            if (quest == null)
                return false;
            quest.Remove();
            long now = Server.NowMs();
            // Reason 0 is a claim of a completed quest, anything else an abandon.
            if ((int)request.reason == 0 && (int)quest["status"] == QuestComplete)
            {
                AddGems(QuestReward(request.quest_key, request.rank));
                quest["repeat_count"] = ((int?)quest["repeat_count"] ?? 0) + 1;
                List(Player, "completed_quests").Add(quest);
            }
            else
            {
                Player["abandoned_quest_composite_key"] = request.quest_key + ":" + request.rank;
                Player["quest_abandoned_timestamp_ms"] = now;
            }
            JObject next = GiveQuest(now, request.quest_key + ":" + request.rank);
            if (next != null)
            {
                NewQuestInformation info = new NewQuestInformation();
                info.new_quest_key = (string)next["quest_key"];
                info.new_rank = (uint)next["rank"];
                Send(MessageType.MsgType_NewQuestInformation, info);
            }
            return true;
        }

        /// <summary>Hands out a quest when the player has none (at sync, or after a claim).</summary>
        JObject GiveQuest(long now, string skip = null)
        {
            if (Data.Quests == null || List(Player, "active_quests").Count > 0)
                return null;
            JArray completed = List(Player, "completed_quests");
            JObject pick = null;
            foreach (JObject q in ((JArray)Data.Quests["non_repeatable"]).OfType<JObject>())
            {
                foreach (JObject r in ((JArray)q["ranks"]).OfType<JObject>())
                {
                    string key = (string)q["key"];
                    uint rank = (uint)r["rank"];
                    if (key + ":" + rank == skip || completed.OfType<JObject>().Any(c => (string)c["quest_key"] == key && (uint)c["rank"] == rank))
                        continue;
                    if (AchievementRank((string)r["eligibility_key"]) > (uint)r["eligibility_rank"])
                    {
                        pick = new JObject { ["quest_key"] = key, ["rank"] = rank };
                        break;
                    }
                }
                if (pick != null)
                    break;
            }
            if (pick == null)
            {
                foreach (JObject q in ((JArray)Data.Quests["repeatable"]).OfType<JObject>())
                {
                    JObject r = ((JArray)q["ranks"]).OfType<JObject>().FirstOrDefault(x => AchievementRank((string)x["eligibility_key"]) > (uint)x["eligibility_rank"]);
                    if (r != null && (string)q["key"] + ":" + (uint)r["rank"] != skip)
                    {
                        pick = new JObject { ["quest_key"] = q["key"], ["rank"] = r["rank"] };
                        break;
                    }
                }
            }
            if (pick == null)
                return null;
            DateTime tomorrow = DateTimeOffset.FromUnixTimeMilliseconds(now).UtcDateTime.Date.AddDays(1);
            pick["progress"] = 0;
            pick["repeat_count"] = 0;
            pick["status"] = QuestNew;
            pick["expiry"] = new DateTimeOffset(tomorrow, TimeSpan.Zero).ToUnixTimeMilliseconds();
            List(Player, "active_quests").Add(pick);
            Player["daily_quest_given_timestamp_ms"] = now;
            CheckQuests();
            return pick;
        }

        /// <summary>Completes held quests whose goal is reached, and tells the client.</summary>
        void CheckQuests(int questType = 0)
        {
            if (Data.Quests == null)
                return;
            foreach (JObject held in List(Player, "active_quests").OfType<JObject>())
            {
                if ((int)held["status"] == QuestComplete)
                    continue;
                string key = (string)held["quest_key"];
                uint rank = (uint)held["rank"];
                bool done = false;
                JObject nr = FindQuestRank("non_repeatable", key, rank);
                if (nr != null)
                    done = AchievementRank((string)nr["completion_key"]) >= (uint)nr["completion_rank"];
                JObject rq = ((JArray)Data.Quests["repeatable"]).OfType<JObject>().FirstOrDefault(q => (string)q["key"] == key);
                if (rq != null && questType != 0 && (int)rq["type"] == questType)
                {
                    JObject rr = FindQuestRank("repeatable", key, rank);
                    held["progress"] = (uint)held["progress"] + 1;
                    done = rr != null && (uint)held["progress"] >= (uint)rr["total_progress_needed"];
                }
                if (!done)
                    continue;
                held["status"] = QuestComplete;
                NotifyQuestComplete note = new NotifyQuestComplete();
                note.quest_id = key;
                note.rank = rank;
                Send(MessageType.MsgType_NotifyQuestComplete, note);
            }
        }

        JObject FindQuestRank(string list, string key, uint rank)
        {
            JObject q = ((JArray)Data.Quests[list]).OfType<JObject>().FirstOrDefault(x => (string)x["key"] == key);
            return q != null ? ((JArray)q["ranks"]).OfType<JObject>().FirstOrDefault(r => (uint)r["rank"] == rank) : null;
        }

        uint QuestReward(string key, uint rank)
        {
            JObject r = FindQuestRank("non_repeatable", key, rank) ?? FindQuestRank("repeatable", key, rank) ?? FindQuestRank("limited_repeatable", key, rank);
            return r != null ? ((uint?)r["gem_reward"] ?? 0) : 0;
        }

        uint AchievementRank(string key)
        {
            if (string.IsNullOrEmpty(key))
                return uint.MaxValue;
            JObject record = List(Player, "achievements").OfType<JObject>().FirstOrDefault(a => (string)a["key"] == key);
            return record != null ? (uint)record["rank"] : 0;
        }
    }
}
