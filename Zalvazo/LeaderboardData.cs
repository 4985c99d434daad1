using System.Collections.Generic;
using dkprotocol;

/// <summary>
/// A leaderboard as a LeaderboardResponse carries it in leaderboard_json: the top scores in order.
/// The type, score type, the player's rank, bracket and update time come from the response's own
/// fields when it sets them (ClientNet copies them in).
/// </summary>
public class LeaderboardData
{
    public class Score
    {
        public ulong accountId;
        public string name;
        public string guildName;
        public uint icon;
        public uint members;
        /// <summary>
        /// One-based place in top_players; 0 for a score that is not in the list.
        /// </summary>
        public int rank;
        public uint score;
        public int wins;
    }

    public LeaderboardType leaderboard_type;
    public ScoreType score_type;
    public int rank;
    public uint bracketId;
    public long lastUpdateTimeMS;

    public List<Score> top_players = new List<Score>();
    public Score own_score;

    public long TimeSinceLastUpdateMS
    {
        get { return SyncClock.Current - lastUpdateTimeMS; }
    }
}
