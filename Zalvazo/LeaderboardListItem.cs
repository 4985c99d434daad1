/*
 * Displays one leaderboard row from a ViewData object and reports clicks to its owner. SetData
 * fills labels and icons and shows or hides sub-objects such as the rank icon, payout area and
 * score icon. Setting Width then resizes the border around whatever payout area SetData left
 * active and forces child stretches and anchors to reposition. Clicking the row swaps the score
 * for the action button, which appears only when the data enabled it and forwards to
 * OnActionInvoked.
 */
using System;
using UnityEngine;
using dkprotocol;

public class LeaderboardListItem : MonoBehaviour 
{
    /// <summary>
    /// Plain data filled by the controller. A Score of long.MinValue shows the no-score text, and a
    /// Rank of 0 shows the no-rank text when no rank icon is set.
    /// </summary>
    public class ViewData
    {
        public ulong Id;
        public string Name;
        public string InfoText;
        public ScoreType ScoreType;
        public long Score;
        public uint Rank;
        public uint GuildIconId;
        public string StandingText;
        public uint GemPayout;
        public uint DreadstonePayout;
        public uint RingPayout;
        public uint RingCount;
        public bool ActionEnabled;
        public string RankIconName;
        public Color BackgroundColor;
    }

    // UI references
    public UISprite Border;
    public UISprite Background;
    public UILabel Rank;
    public UISprite RankIcon;
    public UILabel Name;
    public GameObject ScoreParent;
    public GameObject ScoreIconParent;
    public UISprite ScoreIcon;
    public UILabel Score;
    public GameObject PlayerInfoParent;
    public GameObject GuildIconParent;
    public GuildIcon GuildIcon;
    public UILabel Info;
    public GameObject PayoutParent;
    public UIResourceDisplay PayoutDisplay;
    public UILabel PayoutDivider;
    public UILabel Standing;
    public GameObject RingPayoutParent;
    public GameObject RingCountParent;
    public UILabel RingCount;
    public GameObject ActionButton;

    // callbacks
    public Action<LeaderboardListItem> OnSelected;
    public Action<LeaderboardListItem> OnActionInvoked;

    public UIDragPanelContents[] DragPanelContents;

    public float Padding = 10f;

    // properties
    public UIDraggablePanel DraggablePanel
    {
        set
        {
            if (DragPanelContents != null)
            {
                foreach (UIDragPanelContents child in DragPanelContents)
                {
                    if (child != null)
                    {
                        child.draggablePanel = value;
                    }
                }
            }
        }
    }

    private ulong m_playerId;
    public ulong PlayerId
    {
        get { return m_playerId; }
    }

    private bool m_enableAction;
    public bool ActionEnabled
    {
        get { return m_enableAction; }
    }

    private float m_width;
    /// <summary>
    /// Setting the width immediately calls Resize, so the payout area's active state must already
    /// be decided.
    /// </summary>
    public float Width
    {
        get { return m_width; }
        set 
        {
            m_width = value;
            Resize();
        }
    }

    // unity events
    private void OnClick()
    {
        ShowActionButton = !ShowActionButton;
        
        if (OnSelected != null)
        {
            OnSelected(this);
            AudioController.PostEvent(AudioController.Ui.GridSelect, 0);
        }
    }

    // callbacks
    private void OnActionClicked()
    {
        if (OnActionInvoked != null)
        {
            OnActionInvoked(this);
        }
    }

    // public methods
    public void SetData(ViewData viewData)
    {
        Name.text = DkUtil.SanitizePlayerInput(viewData.Name);

        PayoutDisplay.SetResource(new Currency(viewData.GemPayout, ResourceMeter.Resource.Gems), 0);
        PayoutDisplay.SetResource(new Currency(viewData.DreadstonePayout, ResourceMeter.Resource.Dreadstones), 0);
        Standing.text = viewData.StandingText;
        RingCount.text = DkUtil.FormatAmountText((int)viewData.RingCount);
        Info.text = viewData.InfoText;
        Background.color = viewData.BackgroundColor;

        if (viewData.Score != long.MinValue)
        {
            Score.text = StringTables.Ui["GENERIC_NUMBER_FORMAT", viewData.Score];
        }
        else
        {
            Score.text = StringTables.Ui["LEADERBOARD_NO_SCORE"];
        }

        if (string.IsNullOrEmpty(viewData.InfoText))
        {
            SetActive(Info.gameObject, false);
        }
        else
        {
            SetActive(Info.gameObject, true);
        }

        if (!string.IsNullOrEmpty(viewData.RankIconName))
        {
            RankIcon.spriteName = viewData.RankIconName;
            SetActive(RankIcon.gameObject, true);
            SetActive(Rank.gameObject, false);
        }
        else
        {
            SetActive(RankIcon.gameObject, false);
            if (viewData.Rank > 0)
            {
                Rank.text = DkUtil.FormatAmountText((int)viewData.Rank);
            }
            else
            {
                Rank.text = StringTables.Ui["LEADERBOARD_NO_RANK"];
            }
            SetActive(Rank.gameObject, true);
        }

        // always show the guild icon so they align vertically
        SetActive(GuildIconParent, true);
        GuildIcon.Set(viewData.GuildIconId);

        // Any of gems, dreadstones or rings turns on PayoutParent.
        bool payout = viewData.GemPayout != 0;
        bool dreadstonePayout = viewData.DreadstonePayout != 0;

        // The divider appears only when both the gem payout and the dreadstone payout are
        // non-zero.
        SetActive(PayoutDivider.gameObject, (payout && dreadstonePayout));

        bool ringPayout = viewData.RingPayout != 0;
        SetActive(RingPayoutParent, ringPayout);

        SetActive(PayoutParent, payout || dreadstonePayout || ringPayout);

        bool rings = viewData.RingCount != 0;
        SetActive(RingCountParent, rings);

        string scoreTypeSpriteName = LeaderboardUtil.GetScoreTypeSpriteName(viewData.ScoreType);
        if (!string.IsNullOrEmpty(scoreTypeSpriteName))
        {
            ScoreIcon.spriteName = scoreTypeSpriteName;
            SetActive(ScoreIconParent, true);
        }
        else
        {
            SetActive(ScoreIconParent, false);
        }

        m_playerId = viewData.Id;
        // Runs before and after m_enableAction changes so a button shown for the old data or
        // left on in the prefab is hidden.
        ShowActionButton = false;
        m_enableAction = viewData.ActionEnabled;
        ShowActionButton = false;
    }

    public void Select()
    {
        ShowActionButton = true;
    }

    public void Deselect()
    {
        ShowActionButton = false;
    }

    // private methods
    private void Resize()
    {
        float width = Width;

        Vector3 borderPos = Border.transform.localPosition;
        if (PayoutParent.activeSelf)
        {
            Bounds payoutBounds = NGUIMath.CalculateRelativeWidgetBounds(PayoutParent.transform);
            width -= payoutBounds.size.x + Padding;
            borderPos.x = payoutBounds.size.x + Padding;
        }
        else
        {
            borderPos.x = 0f;            
        }
        Border.transform.localPosition = borderPos;

        Vector3 borderScale = Border.transform.localScale;
        borderScale.x = width;        
        Border.transform.localScale = borderScale;

        // force all anchors and stretches to update
        UIStretch[] stretches = gameObject.GetComponentsInChildren<UIStretch>(true);
        if (stretches != null)
        {
            foreach (UIStretch stretch in stretches)
            {
                stretch.Reposition();
            }
        }

        UIAnchor[] anchors = gameObject.GetComponentsInChildren<UIAnchor>(true);
        if (anchors != null)
        {
            foreach (UIAnchor anchor in anchors)
            {
                anchor.Reposition();
            }
        }

    }

    /// <summary>
    /// Reads true only when the action is enabled and the button exists and is active. The setter
    /// swaps the action button and the score area. It does nothing when the action is disabled or
    /// the button already has the requested state.
    /// </summary>
    private bool ShowActionButton
    {
        get
        {
            return ActionEnabled && ActionButton != null &&
                ActionButton.activeSelf;
        }
        set
        {
            if (ActionEnabled &&
                ActionButton != null &&
                ActionButton.activeSelf != value)
            {
                SetActive(ActionButton, value);
                SetActive(ScoreParent, !value);
            }
        }
    }

    /// <summary>
    /// Skips SetActive when the state already matches.
    /// </summary>
    private static void SetActive(GameObject go, bool active)
    {
        if (go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }
}
