// Stands in for the game's server: replays and revenge. A raid's replay is kept from its CombatEnd and
// served by RequestReplay (GameSession.Raids.cs); a revenge raid uses up the revenge the raided player was
// offered on that opponent's raids.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    partial class GameSession
    {
        /// <summary>After a revenge raid, the raids of that opponent on the player offer no more revenge.</summary>
        void RevengeTaken(Match match)
        {
            if (!match.Revenge || match.Opponent == null)
                return;
            foreach (JObject summary in List(Player, "combat_summaries").OfType<JObject>().Where(s => (ulong?)s["player_id"] == match.Opponent.AccountId))
                summary["allow_revenge"] = false;
        }
    }
}
