/*
 * Score type tab that shows its selected or deselected look by swapping label and background
 * colors; the leaderboard controller selects the tab whose ScoreType matches.
 */
using dkprotocol;
using UnityEngine;

public class LeaderboardSelector : MonoBehaviour
{
    // UI references
    public UILabel Label;
    public UISprite Background;
    public Color SelectedBackgroundColor;
    public Color DeselectedBackgroundColor;
    public Color SelectedTextColor;
    public Color DeselectedTextColor;

    public ScoreType ScoreType;
    
    // public methods
    public void Select()
    {
        Label.color = SelectedTextColor;
        Background.color = SelectedBackgroundColor;
    }

    public void Deselect()
    {
        Label.color = DeselectedTextColor;
        Background.color = DeselectedBackgroundColor;
    }
}
