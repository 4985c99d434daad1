// Stands in for the game's server: one record per account, made on first login from the starting
// template in the data folder and saved as JSON under the save folder between runs.
// A record is <save folder>/<account id>.json:
// { "account_id", "device_ids": [...], "platform_ids": [...], "player": PlayerData JSON, ... }.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Account
    {
        public ulong AccountId;
        public JObject Record;
        public JObject Player { get { return (JObject)Record["player"]; } }
    }

    public class AccountStore
    {
        readonly string m_dir;
        readonly GameDataSet m_data;
        readonly Dictionary<ulong, Account> m_accounts = new Dictionary<ulong, Account>();
        readonly object m_lock = new object();

        public AccountStore(string dir, GameDataSet data)
        {
            m_dir = dir;
            m_data = data;
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(dir, "*.json"))
            {
                // Account records are named by account id; other files (guilds.json) live beside them.
                ulong ignored;
                if (!ulong.TryParse(Path.GetFileNameWithoutExtension(file), out ignored))
                    continue;
                JObject record = JObject.Parse(File.ReadAllText(file));
                Account account = new Account { AccountId = (ulong)record["account_id"], Record = record };
                m_accounts[account.AccountId] = account;
            }
        }

        public object Lock { get { return m_lock; } }

        /// <summary>
        /// The account a login names: by platform id when one is given, else by device id. A device
        /// that moves to a new id keeps its account under both. Unknown ids get a new account.
        /// </summary>
        public Account FindOrCreate(string deviceId, string newDeviceId, string platformId, long nowMs)
        {
            lock (m_lock)
            {
                Account account = null;
                if (!string.IsNullOrEmpty(platformId))
                    account = m_accounts.Values.FirstOrDefault(a => Has(a, "platform_ids", platformId));
                if (account == null && !string.IsNullOrEmpty(deviceId))
                    account = m_accounts.Values.FirstOrDefault(a => Has(a, "device_ids", deviceId));
                if (account == null)
                {
                    ulong id = m_accounts.Count == 0 ? 1000001UL : m_accounts.Keys.Max() + 1;
                    JObject player = (JObject)m_data.StartingPlayer.DeepClone();
                    player["creation_time"] = nowMs;
                    player["time_of_last_save"] = nowMs;
                    player["gems"] = m_data.Core["starting_gems"];
                    // The starting rooms produce from the account's creation on.
                    foreach (JObject building in ((JArray)player["dungeons"][0]["buildings"]).OfType<JObject>())
                        building["time_of_last_harvest"] = nowMs;
                    if (string.IsNullOrEmpty((string)player["dungeon_name"]))
                        player["dungeon_name"] = "Keeper" + id;
                    account = new Account
                    {
                        AccountId = id,
                        Record = new JObject
                        {
                            ["account_id"] = id,
                            ["device_ids"] = new JArray(),
                            ["platform_ids"] = new JArray(),
                            ["player"] = player,
                        },
                    };
                    m_accounts[id] = account;
                }
                Add(account, "device_ids", deviceId);
                Add(account, "device_ids", newDeviceId);
                Add(account, "platform_ids", platformId);
                Save(account);
                return account;
            }
        }

        public Account Get(ulong accountId)
        {
            lock (m_lock)
            {
                Account account;
                return m_accounts.TryGetValue(accountId, out account) ? account : null;
            }
        }

        public IEnumerable<Account> All()
        {
            lock (m_lock)
                return m_accounts.Values.ToList();
        }

        public void Save(Account account)
        {
            lock (m_lock)
            {
                string path = Path.Combine(m_dir, account.AccountId + ".json");
                File.WriteAllText(path + ".tmp", account.Record.ToString(Formatting.Indented));
                File.Move(path + ".tmp", path, true);
            }
        }

        static bool Has(Account a, string list, string id)
        {
            return ((JArray)a.Record[list]).Any(t => (string)t == id);
        }

        static void Add(Account a, string list, string id)
        {
            if (!string.IsNullOrEmpty(id) && !Has(a, list, id))
                ((JArray)a.Record[list]).Add(id);
        }
    }
}
