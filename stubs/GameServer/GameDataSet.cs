// Stands in for the game's server: the game data it serves, read from its data folder in the
// plainest form: each full-data-set section as the JSON the client's CoreData classes parse.
//   data/manifest.json                 the manifest (ManifestData)
//   data/fullset/core.json             CoreData
//   data/fullset/creatures.json        array, one TieredCreatureData each (likewise buildings, spells, statuses)
//   data/fullset/defense_raids.json    array of PVEDefenseRaidSummary, attack_raids.json of PVEAttackRaidSummary
//   data/fullset/<section>.json        boosts, achievements, store, guild_perks, scheduled_events,
//                                      guild_achievements, scheduled_tournaments, leagues, challenges, quests
//                                      (scheduled_tournaments: a weekly template, laid out over three weeks)
//   data/daily_raid_schedule.json      the daily raids by hour of day (UTC); the ScheduledRaidData sent
//                                      is laid out from it over the coming days
//   data/starting_player.json          the starting record of a new account (PlayerData, with its dungeon)
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using dkprotocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class GameDataSet
    {
        public byte[] ManifestBytes;
        /// <summary>The gzipped FullDataSetResponse body, exactly as the client caches it.</summary>
        public byte[] FullDataBody;
        /// <summary>The client's hash (CacheHash) of FullDataBody: a cache that matches is up to date.</summary>
        public ulong FullDataHash;
        public JObject DailyRaidTemplate;
        public JObject StartingPlayer;
        public JObject Core;
        public readonly Dictionary<string, JObject> Buildings = new Dictionary<string, JObject>();
        public readonly Dictionary<string, JObject> Creatures = new Dictionary<string, JObject>();
        public readonly Dictionary<string, JObject> Spells = new Dictionary<string, JObject>();
        public JObject Boosts;
        public JObject Store;
        public JObject Achievements;
        public JObject Quests;
        public JObject Challenges;
        public JObject GuildPerks;
        public JObject GuildAchievements;
        public JObject Tournaments;
        public readonly List<dkprotocol.PVEAttackRaidSummary> AttackRaids = new List<dkprotocol.PVEAttackRaidSummary>();
        public readonly List<dkprotocol.PVEDefenseRaidSummary> DefenseRaids = new List<dkprotocol.PVEDefenseRaidSummary>();
        public readonly string Dir;

        public GameDataSet(string dir)
        {
            Dir = dir;
            ManifestBytes = File.ReadAllBytes(Path.Combine(dir, "manifest.json"));
            DailyRaidTemplate = JObject.Parse(File.ReadAllText(Path.Combine(dir, "daily_raid_schedule.json")));
            StartingPlayer = JObject.Parse(File.ReadAllText(Path.Combine(dir, "starting_player.json")));

            FullDataSet set = new FullDataSet();
            string core = Section("core");
            Core = JObject.Parse(core);
            set.core = Json(core);
            foreach (JObject c in Array("creatures")) { set.creatures.Add(Json(c)); Creatures[(string)c["unit_name"]] = c; }
            foreach (JObject b in Array("buildings")) { set.buildings.Add(Json(b)); Buildings[(string)b["building_name"]] = b; }
            foreach (JObject s in Array("spells")) { set.spells.Add(Json(s)); Spells[(string)s["spell_name"]] = s; }
            foreach (JObject s in Array("statuses")) set.statuses.Add(Json(s));
            AttackRaids.AddRange(JsonConvert.DeserializeObject<List<dkprotocol.PVEAttackRaidSummary>>(Section("attack_raids")));
            DefenseRaids.AddRange(JsonConvert.DeserializeObject<List<dkprotocol.PVEDefenseRaidSummary>>(Section("defense_raids")));
            set.attack_raids.AddRange(AttackRaids);
            set.defense_raids.AddRange(DefenseRaids);
            set.boosts = OptionalJson("boosts");
            set.achievements = OptionalJson("achievements");
            set.store = OptionalJson("store");
            set.guildPerks = OptionalJson("guild_perks");
            set.scheduled_events = OptionalJson("scheduled_events");
            set.guild_achievements = OptionalJson("guild_achievements");
            // The tournaments: the weekly template laid out over last, this and next week (UTC).
            Tournaments = GameSession.WeeklyTournaments(JObject.Parse(Section("scheduled_tournaments")), Server.NowMs());
            set.scheduled_tournaments = Json(Tournaments);
            set.leagues = OptionalJson("leagues");
            set.challenges = OptionalJson("challenges");
            set.quests = OptionalJson("quests");
            Boosts = Parse(set.boosts);
            Store = Parse(set.store);
            Achievements = Parse(set.achievements);
            Quests = Parse(set.quests);
            Challenges = Parse(set.challenges);
            GuildPerks = Parse(set.guildPerks);
            GuildAchievements = Parse(set.guild_achievements);

            FullDataSetResponse response = new FullDataSetResponse();
            response.up_to_date = false;
            response.data = set;
            FullDataBody = Wire.Gzip(Wire.Pack(response));
            FullDataHash = DkUtil.JenkinsHash(FullDataBody);
        }

        /// <summary>
        /// ScheduledRaidData for the days from today (UTC): each template raid once a day at its
        /// start hour, with an id unique per day and raid.
        /// </summary>
        public string DailyRaidSchedule(long nowMs)
        {
            DateTime today = DateTimeOffset.FromUnixTimeMilliseconds(nowMs).UtcDateTime.Date;
            JArray schedule = new JArray();
            JArray raids = (JArray)DailyRaidTemplate["raids"];
            int days = (int)DailyRaidTemplate["days"];
            for (int day = 0; day < days; ++day)
            {
                DateTime date = today.AddDays(day);
                for (int i = 0; i < raids.Count; ++i)
                {
                    JObject raid = (JObject)raids[i];
                    DateTime start = date.AddHours((int)raid["start_hour_utc"]);
                    DateTime end = start.AddHours((int)raid["duration_hours"]);
                    schedule.Add(new JObject
                    {
                        ["id"] = (uint)((date - DateTime.UnixEpoch).TotalDays) * 100 + (uint)i,
                        ["start_time"] = start.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture),
                        ["end_time"] = end.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture),
                        ["lead_time_hours"] = raid["lead_time_hours"],
                        ["raid_name"] = raid["raid_name"],
                        ["retry_gem_cost"] = raid["retry_gem_cost"],
                        ["event_key"] = raid["event_key"],
                        ["icon"] = raid["icon"],
                        ["text_tag"] = raid["text_tag"],
                    });
                }
            }
            return new JObject { ["schedule"] = schedule }.ToString(Formatting.None);
        }

        string Section(string name)
        {
            return File.ReadAllText(Path.Combine(Dir, "fullset", name + ".json"), Encoding.UTF8);
        }

        IEnumerable<JToken> Array(string name)
        {
            return JArray.Parse(Section(name));
        }

        JsonData OptionalJson(string name)
        {
            string path = Path.Combine(Dir, "fullset", name + ".json");
            return File.Exists(path) ? Json(File.ReadAllText(path, Encoding.UTF8)) : null;
        }

        static JObject Parse(JsonData data)
        {
            return data != null ? JObject.Parse(data.json) : null;
        }

        public static JsonData Json(string text)
        {
            JsonData data = new JsonData();
            data.json = text;
            return data;
        }

        public static JsonData Json(JToken token)
        {
            return Json(token.ToString(Formatting.None));
        }
    }
}
