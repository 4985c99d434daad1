/*
 * Fills one row of the league list: icon, title and minimum trophy count. Only for the league the
 * player is in, it also shows the rank markers, background lines and the player's trophy count.
 * Rank markers are spread evenly across RanksWidth, and the player's rank is tinted.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueOfEvilRankItem : MonoBehaviour
{
    public UILabel RankLabel;
}

public class LeagueOfEvilItem : MonoBehaviour
{
    public UISprite LeagueIcon;
    public UILabel LeagueTitle;
    public UILabel MinELOLabel;
    public UILabel PlayerELOLabel;
    public GameObject Ranks;
    public GameObject BackgroundLineLeft;
    public GameObject BackgroundLineRight;
    public List<LeagueOfEvilRankItem> RankObjects = new List<LeagueOfEvilRankItem>();
    public Color PlayersRankColor;
    public Color DefaultRankColor;

    public float RanksWidth = 99.0f;

    public void PopulateWithLeague(League league, uint playerRank, uint playerELO, bool isInLeague)
    {
        uint numRanks = (uint)(league.ranks.Count);
        // With one rank there is nothing to spread and the interval below would divide by zero, so
        // the row stays hidden.
        Ranks.SetActive(numRanks > 1 && isInLeague);
        if (Ranks.gameObject.activeSelf)
        {
            float leftAnchor = RanksWidth / -2.0f;
            // Markers run from -RanksWidth/2 to +RanksWidth/2: with 99 and 4 ranks the interval is
            // 33 and x becomes -49.5, -16.5, 16.5, 49.5.
            float interval = RanksWidth / (numRanks - 1);
            for (uint i = 0; i < numRanks; i++)
            {
                // RankObjects needs at least numRanks entries; only x is changed, so y and z stay
                // as placed.
                LeagueOfEvilRankItem rankItem = RankObjects[(int)i];
                UILabel rankLabel = rankItem.RankLabel;

                if (i == playerRank && isInLeague)
                {
                    rankLabel.color = PlayersRankColor;
                }
                else
                {
                    rankLabel.color = DefaultRankColor;
                }

                Vector3 position = rankItem.transform.localPosition;
                position.x = leftAnchor;
                rankItem.transform.localPosition = position;

                leftAnchor += interval;
            }
        }

        BackgroundLineLeft.gameObject.SetActive(isInLeague);
        BackgroundLineRight.gameObject.SetActive(isInLeague);
        PlayerELOLabel.gameObject.SetActive(isInLeague);

        if (isInLeague)
        {
            PlayerELOLabel.text = StringTables.League["LEAGUE_PLAYER_TROPHY_COUNT", DkUtil.FormatAmountText(playerELO)];
        }

        string spriteName = league.GetLeagueIcon();
        // An empty sprite name keeps the previously set icon.
        if (spriteName != string.Empty)
        {
            LeagueIcon.spriteName = spriteName;
        }

        string name;
        if (league.ui_data.TryGetValue("name", out name))
        {
            // The ui_data "name" value is used as a string table key, not as display text.
            LeagueTitle.text = StringTables.League[name, string.Empty];
        }

        // The first rank's promotion threshold is shown as the league's entry point; a league with
        // no ranks leaves the label unchanged.
        if (numRanks > 0)
        {
            MinELOLabel.text = StringTables.League["LEAGUE_TROPHY_COUNT_OR_HIGHER", DkUtil.FormatAmountText(league.ranks[0].promotion_threshold)];
        }
    }
}
