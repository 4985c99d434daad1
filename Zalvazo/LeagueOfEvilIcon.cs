/*
 * Shows a league icon, a rank label and an optional title for one player, fed either from live
 * player data or, for replays, from a combat summary. For Player and EnemyPlayer sources, Start
 * subscribes to ClientNet.OnPlayerReceived. Every refresh then goes through RefreshWithPlayerData,
 * which picks the player by source and hands its league and rank to PopulateWithLeagueData. Replay
 * icons never subscribe and are filled only by calls to PopulateWithCombatSummary.
 */
using UnityEngine;

public class LeagueOfEvilIcon : MonoBehaviour
{
    public enum Source
    {
        Player,
        EnemyPlayer,
        Replay,
    }

    public UISprite LeagueIcon;
    public UILabel RankLabel;
    public UILabel LeagueTitle;
    public Source LeagueSource;

    private bool m_stayHidden = false;

    public bool StayHidden
    {
        get { return m_stayHidden; }
        // Refreshes at once so that hiding or unhiding takes effect without waiting for new player
        // data; replay icons must be repopulated by their caller.
        set
        {
            m_stayHidden = value;
            if (LeagueSource != Source.Replay)
            {
                RefreshWithPlayerData();
            }
        }
    }

    public void PopulateWithLeagueData(LeagueData leagueData, uint leagueIndex, uint rankIndex)
    {
        // Hidden while the player is qualifying or StayHidden is set; the rest of the method runs
        // only when the object ended up active.
        gameObject.SetActive(!leagueData.IsPlayerQualifying(leagueIndex, rankIndex) && !StayHidden);
        if (gameObject.activeSelf)
        {
            League league;
            Rank rank;
            leagueData.GetLeagueAndRank(leagueIndex, rankIndex, out league, out rank);
            LeagueIcon.spriteName = league.GetLeagueIcon();
            // A single-rank league shows no rank number.
            RankLabel.gameObject.SetActive(league.ranks.Count > 1);
            if (RankLabel.gameObject.activeSelf)
            {
                RankLabel.text = league.GetRankString(rankIndex);
            }
            if (LeagueTitle != null)
            {
                LeagueTitle.text = league.GetLeagueTitle(rankIndex, false);
            }
        }
    }

    public void PopulateWithCombatSummary(CombatSummary combatSummary, RaidType raidType)
    {
        uint leagueIndex = combatSummary.attacker_league_id;
        uint rankIndex = combatSummary.attacker_rank_id;
        // On an attack the icon describes the other side, so the defender's league is used; every
        // other raid type shows the attacker's.
        if (raidType == RaidType.RAID_ATTACK)
        {
            leagueIndex = combatSummary.defender_league_id;
            rankIndex = combatSummary.defender_rank_id;
        }
        
        PopulateWithLeagueData(GameManager.CoreData.League, leagueIndex, rankIndex);
    }
    
    private PlayerData GetPlayerData()
    {
        if (LeagueSource == Source.EnemyPlayer)
        {
            return GameManager.PvpPlayer;
        }
        else if (LeagueSource == Source.Player)
        {
            return GameManager.CurrentPlayer;
        }
        else
        {
            // Replay has no live player, so RefreshWithPlayerData hides the icon for this source.
            return null;
        }
    }

    private void Start()
    {
        if (LeagueSource != Source.Replay)
        {
            ClientNet.OnPlayerReceived += ClientNet_OnPlayerDataReceived;
            RefreshWithPlayerData();
        }
    }

    private void OnDestroy()
    {
        // Uses the same check as Start so only subscribed icons unsubscribe.
        if (LeagueSource != Source.Replay)
        {
            ClientNet.OnPlayerReceived -= ClientNet_OnPlayerDataReceived;
        }
    }

    private void RefreshWithPlayerData()
    {
        PlayerData playerData = GetPlayerData();
        if (playerData != null && playerData.league != null)
        {
            PopulateWithLeagueData(GameManager.CoreData.League, playerData.league.league_id, playerData.league.rank);
        }
        else
        {
            // No player or no league data hides the icon instead of leaving stale values on
            // screen.
            gameObject.SetActive(false);
        }
    }

    private void ClientNet_OnPlayerDataReceived(PlayerData playerData)
    {
        // The received data is ignored; the player is re-read from GameManager according to
        // LeagueSource.
        RefreshWithPlayerData();
    }
}
