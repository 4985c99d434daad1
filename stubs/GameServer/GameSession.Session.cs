// Stands in for the game's server: the session's own checks. An account the operator has barred in
// its record ("banned": true, or "suspended_until": a time in ms) is dropped as soon as it connects
// to the game port, with the reason (and the suspension's end) that the client's error screens show.
// The guild leaderboard: guilds ranked by their members' evil (power rating).
// With the tutorial setting, a new account starts at the first-time tutorial's first step.
using System.Linq;
using dkprotocol;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    partial class GameSession
    {
        /// <summary>The starting record of a new account made a newcomer's: at the tutorial's welcome step, with
        /// neither tutorial raid done.</summary>
        public static void StartAtTutorial(JObject startingPlayer)
        {
            startingPlayer["saved_tutorial_sequence"] = 1;   // TUTORIAL_WELCOME
            startingPlayer["completed_tutorial_attack_raid"] = false;
            startingPlayer["completed_tutorial_defense_raid"] = false;
        }

        /// <summary>Sends ClientDropped and returns true when the account may not play now.</summary>
        bool DropIfBarred()
        {
            long suspendedUntil = (long?)m_account.Record["suspended_until"] ?? 0;
            bool banned = (bool?)m_account.Record["banned"] == true;
            if (!banned && suspendedUntil <= Server.NowMs())
                return false;
            ClientDropped dropped = new ClientDropped();
            dropped.drop_reason = banned ? ClientDropped.DropReason.BANNED : ClientDropped.DropReason.SUSPENDED;
            dropped.account_id = m_account.AccountId;
            if (!banned)
                dropped.suspension_end_time = suspendedUntil;
            Send(MessageType.MsgType_ClientDropped, dropped);
            return true;
        }

        /// <summary>Fills the top guilds (at most 100) and the player's own guild row; returns its rank (0: none).</summary>
        int GuildBoard(JArray top, out JObject own)
        {
            own = null;
            int ownRank = 0;
            var ranked = LoadGuilds().OfType<JObject>().Select(g => new
            {
                G = g,
                Members = ((JArray)g["members"]).OfType<JObject>().Where(m => InGuild(m)).Select(m => (ulong)m["account"]).ToList(),
            }).Select(x => new
            {
                x.G,
                x.Members,
                Score = x.Members.Sum(a => { Account acc = m_server.Accounts.Get(a); return acc != null ? (long?)acc.Player["power_rating"] ?? 0 : 0; }),
            }).OrderByDescending(x => x.Score).ThenBy(x => (string)x.G["name"]).ToList();
            for (int i = 0; i < ranked.Count; ++i)
            {
                JObject row = new JObject
                {
                    ["rank"] = i + 1,
                    ["score"] = ranked[i].Score,
                    ["name"] = (string)ranked[i].G["name"],
                    ["accountId"] = (ulong)ranked[i].G["id"],
                    ["guildName"] = (string)ranked[i].G["name"],
                    ["icon"] = (uint?)ranked[i].G["icon"] ?? 0,
                    ["members"] = ranked[i].Members.Count,
                    ["wins"] = 0,
                };
                if (i < 100)
                    top.Add(row);
                if (ranked[i].Members.Contains(m_account.AccountId))
                {
                    own = row;
                    ownRank = i + 1;
                }
            }
            return ownRank;
        }
    }
}
