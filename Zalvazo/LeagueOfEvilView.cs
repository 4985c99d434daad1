/*
 * Builds the league overview screen: a list of every league that has ranks, then the player's
 * current league, its bonuses and the next rank to reach. Start subscribes to
 * ClientNet.OnPlayerReceived and renders once from GameManager.CurrentPlayer; each later event
 * re-renders from the received player. PopulateWithLeagueData drives the whole screen. It uses
 * PopulateBonuses and SetLeagueIcon for both the current-rank and next-rank panels, and
 * SetNextRankInfo for the next-rank panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueOfEvilView : MonoBehaviour
{
    public UILabel CurrentLeagueTitle;
    public UILabel CurrentDescriptionText;
    public UISprite CurrentLeagueIcon;
    public UILabel Trophies;
    public GameObject Bonuses;
    public UILabel GoldBonus;
    public UILabel StoneBonus;
    public UILabel CombatPointsBonus;
    public GameObject NextRank;
    public UISprite NextRankIcon;

    public UILabel NextRankIconLabel;
    public UILabel NextRankGoldBonus;
    public UILabel NextRankStoneBonus;
    public UILabel NextRankCombatPointsBonus;
    public List<LeagueOfEvilItem> LeagueItems = new List<LeagueOfEvilItem>();

    public void Start()
    {
        ClientNet.OnPlayerReceived += ClientNet_OnPlayerDataReceived;
        // Renders immediately so the screen is filled before any network event arrives; a null
        // player leaves it as is.
        ClientNet_OnPlayerDataReceived(GameManager.CurrentPlayer);
    }

    public void OnDestroy()
    {
        ClientNet.OnPlayerReceived -= ClientNet_OnPlayerDataReceived;
    }

    public void ClientNet_OnPlayerDataReceived(PlayerData playerData)
    {
        if (playerData != null)
        {
            // Unlike the icon, this uses the passed-in player rather than re-reading GameManager.
            PopulateWithLeagueData(GameManager.CoreData.League, playerData.league.league_id, playerData.league.rank, playerData.elo_rating);
        }
    }

    public void PopulateWithLeagueData(LeagueData leagueData, uint playerLeagueIndex, uint playerRank, uint playerELO)
    {
        int numLeagues = leagueData.leagues.Count;

        // Counts filled list slots; leagues without ranks take no slot, so slot numbers and league
        // indices can differ.
        int numLeaguesWithRanks = 0;
        for (int i = 0; i < numLeagues; i++)
        {
            League league = leagueData.leagues[i];

            if (league.ranks.Count > 0)
            {
                if (numLeaguesWithRanks < LeagueItems.Count)
                {
                    LeagueOfEvilItem leagueItem = LeagueItems[numLeaguesWithRanks];
                    // The in-league test uses i, the index in the full league list, not the slot.
                    // With leagues [A with 0 ranks, B, C] and playerLeagueIndex 1, slot 0 shows B
                    // and marks it as the player's. Ranked leagues beyond LeagueItems.Count are
                    // not shown.
                    leagueItem.PopulateWithLeague(league, playerRank, playerELO, i == playerLeagueIndex);
                    leagueItem.gameObject.SetActive(true);
                    numLeaguesWithRanks++;
                }
            }
        }

        // Slots left over from a longer earlier list are hidden.
        for (int i = numLeaguesWithRanks; i < LeagueItems.Count; i++)
        {
            LeagueOfEvilItem leagueItem = LeagueItems[i];
            leagueItem.gameObject.SetActive(false);
        }

        bool playerIsQualifying = leagueData.IsPlayerQualifying(playerLeagueIndex, playerRank);
        if (playerIsQualifying)
        {
            CurrentLeagueTitle.text = StringTables.League["LEAGUE_QUALIFIER"];
            CurrentDescriptionText.text = StringTables.League["LEAGUE_QUALIFYING_DESCRIPTION"];
            // Qualifying players have no current threshold, so 0 is passed and SetNextRankInfo
            // shows their trophy count instead of a range.
            SetNextRankInfo(leagueData, playerLeagueIndex, playerRank, 0);
        }
        else
        {
            League currentLeague = leagueData.leagues[(int)playerLeagueIndex];
            string name = "";
            currentLeague.ui_data.TryGetValue("name", out name);

            Rank currentRankData = null;
            // The rank is looked up only when the index is within the league's rank list;
            // otherwise currentRankData stays null.
            if ((uint)currentLeague.ranks.Count > playerRank)
            {
                currentRankData = currentLeague.ranks[(int)playerRank];
            }
           
            CurrentLeagueTitle.text = StringTables.League["LEAGUE_TITLE", currentLeague.GetLeagueTitle(playerRank, true)];
            SetLeagueIcon(currentLeague, CurrentLeagueIcon);
            CurrentDescriptionText.text = StringTables.League["LEAGUE_DESCRIPTION"];
            PopulateBonuses(GoldBonus, StoneBonus, CombatPointsBonus, currentRankData);

            if (leagueData.CanPlayerAdvance(playerLeagueIndex, playerRank))
            {
                // The current rank's threshold becomes the lower bound of the range shown beside
                // the next rank.
                SetNextRankInfo(leagueData, playerLeagueIndex, playerRank, currentRankData.promotion_threshold);
            }
            else
            {
                // With nowhere to advance, only the current threshold is shown as a floor, and the
                // next-rank panel is hidden.
                Trophies.text = StringTables.League["LEAGUE_TROPHY_COUNT_OR_HIGHER", DkUtil.FormatAmountText(currentRankData.promotion_threshold)];
                NextRank.SetActive(false);
            }
        }
        
        //Current Info
        CurrentLeagueIcon.gameObject.SetActive(!playerIsQualifying);
        // The current icon and bonuses are hidden for qualifiers, who have no rank to show.
        Bonuses.SetActive(!playerIsQualifying);
    }

    private void SetLeagueIcon(League league, UISprite sprite)
    {
        string name = league.GetLeagueIcon();
        sprite.spriteName = name;
    }

    private void PopulateBonuses(UILabel gold, UILabel stone, UILabel combatPoints, Rank rankData)
    {
        // Combat points use the percent template; gold and stone use the plain value template.
        combatPoints.text = StringTables.League["LEAGUE_PLUS_PERCENT", DkUtil.FormatAmountText(rankData.resource_bonus.points)];
        gold.text         = StringTables.League["LEAGUE_PLUS_VALUE",   DkUtil.FormatAmountText(rankData.resource_bonus.gold)];
        stone.text        = StringTables.League["LEAGUE_PLUS_VALUE",   DkUtil.FormatAmountText(rankData.resource_bonus.stone)];
    }

    private void SetNextRankInfo(LeagueData leagueData, uint playerLeagueIndex, uint playerRankIndex, uint currentThreshold)
    {
        // Both values are overwritten by the out parameters below.
        uint nextLeagueIndex = uint.MaxValue;
        uint nextRankIndex = uint.MaxValue;
        leagueData.GetNextLeagueAndRank(playerLeagueIndex, playerRankIndex, out nextLeagueIndex, out nextRankIndex);

        League nextLeague;
        Rank nextRank;
        leagueData.GetLeagueAndRank(nextLeagueIndex, nextRankIndex, out nextLeague, out nextRank);
        
        if (leagueData.IsPlayerQualifying(playerLeagueIndex, playerRankIndex))
        {
            // Falls back to "0" when there is no current player.
            Trophies.text = StringTables.League["LEAGUE_PLAYER_TROPHY_COUNT", GameManager.CurrentPlayer != null ? DkUtil.FormatAmountText(GameManager.CurrentPlayer.elo_rating) : ("0")];
        }
        else
        {
            // For example, a current threshold of 1200 and a next threshold of 1500 fill the range
            // template with those two formatted values.
            Trophies.text = StringTables.League["LEAGUE_TROPHY_RANGE", DkUtil.FormatAmountText(currentThreshold), DkUtil.FormatAmountText(nextRank.promotion_threshold)];
        }

        PopulateBonuses(NextRankGoldBonus, NextRankStoneBonus, NextRankCombatPointsBonus, nextRank);
        SetLeagueIcon(nextLeague, NextRankIcon);

        // The index is zero-based, so rank index 2 shows "3"; the label is hidden when the next
        // league has a single rank.
        NextRankIconLabel.text = (nextRankIndex + 1).ToString();
        NextRankIconLabel.gameObject.SetActive(nextLeague.ranks.Count > 1);

        NextRank.SetActive(true);
    }
}
