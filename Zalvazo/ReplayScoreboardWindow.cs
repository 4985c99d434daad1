/*
 * One fight in the replay list: who fought, whether the player won, the damage done and the loot,
 * with buttons to watch the replay and, for a defense the attacker may be paid back for, to take
 * revenge. Only one replay request is sent at a time (s_waitingOnReplay, cleared when the HUD comes
 * back); the fight's summary becomes GameManager.ReplaySummary for the replay.
 */
using UnityEngine;

public class ReplayScoreboardWindow : MonoBehaviour
{
    public static bool s_waitingOnReplay = false;

    public UILabel NameLabel;
    public UILabel ResultLabel;
    public UILabel DamageLabel;
    public UILabel GoldLabel;
    public UILabel StoneLabel;
    public GameObject ReplayButton;
    public GameObject RevengeButton;

    private CombatSummary m_summary;
    private UIDraggablePanel m_draggablePanel;

    /// <summary>
    /// The scrolling list this item drags.
    /// </summary>
    public UIDraggablePanel DraggablePanel
    {
        get { return m_draggablePanel; }
        set
        {
            m_draggablePanel = value;
            UIDragPanelContents contents = GetComponent<UIDragPanelContents>();
            if (contents == null)
            {
                contents = gameObject.AddComponent<UIDragPanelContents>();
            }
            contents.draggablePanel = value;
        }
    }

    public void SetContent(CombatSummary summary, RaidType type)
    {
        m_summary = summary;
        if (NameLabel != null)
        {
            NameLabel.text = summary.player_name;
        }
        if (ResultLabel != null)
        {
            ResultLabel.text = StringTables.Ui[summary.victory ? "SCOREBOARD_HEADING_WIN" : "SCOREBOARD_HEADING_LOSS"];
        }
        if (DamageLabel != null)
        {
            DamageLabel.text = string.Format("{0}%", summary.damage_percent);
        }
        if (GoldLabel != null)
        {
            GoldLabel.text = summary.gold.ToString();
        }
        if (StoneLabel != null)
        {
            StoneLabel.text = summary.stone.ToString();
        }
        if (ReplayButton != null)
        {
            ReplayButton.SetActive(!string.IsNullOrEmpty(summary.replay_name) && DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.WATCH_REPLAYS));
        }
        if (RevengeButton != null)
        {
            RevengeButton.SetActive(type == RaidType.RAID_DEFEND && summary.allow_revenge);
        }
    }

    private void OnReplayButtonClicked()
    {
        if (m_summary == null || s_waitingOnReplay)
        {
            return;
        }
        s_waitingOnReplay = true;
        // The replay's own summary: its loot limits and, at the end, its scoreboard.
        GameManager.ReplaySummary = m_summary;
        BuildUIController.OnReplayClicked(m_summary.replay_name);
    }

    private void OnRevengeButtonClicked()
    {
        if (m_summary == null)
        {
            return;
        }
        BuildUIController.OnRevengeClicked(m_summary.player_id);
    }
}
