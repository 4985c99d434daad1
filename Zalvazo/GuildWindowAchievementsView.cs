/*
 * Shows a guild's achievements as two collapsible lists, one for incomplete and one for completed,
 * plus a guild level bar. Enabling the view asks GuildController for achievement progress. The
 * response handler stores that progress and merges it with the static achievement definitions into
 * GuildAchievementEntry rows. It then fills both grids from the prefab, leaves the incomplete
 * table open and the completed one collapsed, and updates the level labels and slider. Toggling
 * either table scrolls the shared draggable panel to that table, then clamps the panel in a
 * deferred call.
 */
using System.Collections.Generic;
using UnityEngine;
using dkprotocol;

public class GuildWindowAchievementsView : MonoBehaviour, IGuildWindowView
{
    /// <summary>
    /// Contains the timing for fading out or in a highlight when the user hovers over an achievement name.
    /// </summary>
    [System.Serializable]
    private class Fader
    {
        [SerializeField] public TweenAlpha Tween;
        [SerializeField] public float FadeOutDelay;
        [SerializeField] public float FadeOutDuration;
        [SerializeField] public float FadeInDelay;
        [SerializeField] public float FadeInDuration;

        /// <summary>
        /// Copies the delay and duration for the chosen direction onto the single tween before
        /// playing it. The tween plays forward to fade out and in reverse to fade in.
        /// </summary>
        public void Fade(bool fadeOut)
        {
            Tween.delay = fadeOut ? FadeOutDelay : FadeInDelay;
            Tween.duration = fadeOut ? FadeOutDuration : FadeInDuration;
            Tween.Play(fadeOut);
        }
    }

    /// <summary>
    /// One list row: an achievement definition, which of its ranks is shown, that rank's required
    /// amount, and progress clamped to it.
    /// </summary>
    public class GuildAchievementEntry
    {
        public GuildAchievementsData.GuildAchievement achievement;
        public int rankIndex;
        public int value;
        public int progress;
        public int maxProgress;

        /// <summary>
        /// The second argument becomes progress and the third becomes the rank index. maxProgress
        /// prefers the rank's num_members and falls back to its value. Progress is then clamped, so
        /// 70 against a maximum of 50 stores 50. A rank index past the end gives value and
        /// maxProgress 0.
        /// </summary>
        public GuildAchievementEntry(GuildAchievementsData.GuildAchievement guildAchievement, int rankProgress, int targetRank)
        {
            this.achievement = guildAchievement;
            this.rankIndex = targetRank;
            this.value = (int)(this.Rank != null ? this.Rank.value : 0);
            this.maxProgress = (int)(this.Rank != null ? (this.Rank.num_members ?? this.Rank.value) : 0);
            this.progress = rankProgress;
            this.progress = Mathf.Min(this.progress, this.maxProgress);
        }

        public GuildAchievementsData.GuildRank Rank
        {
            get
            {
                // Null when there is no achievement or the index is at or past the rank count.
                if (this.achievement == null ||
                    this.rankIndex >= this.achievement.ranks.Count)
                {
                    return null;
                }
                return this.achievement.ranks[rankIndex];
            }
        }

        public bool Complete
        {
            // A null rank has a maximum of 0, so such an entry counts as complete.
            get { return this.progress >= this.maxProgress; }
        }
    }

    public UILabel WindowTitle = null;
	public GuildWindowAchievementsItem GuildAchievementPrefab = null;
    public UIDraggablePanel DraggablePanel = null;
    public UIScrollBar Scrollbar = null;
    /// <summary>
    /// Gap added below each row on top of the prefab height.
    /// </summary>
    public float Spacing = 7.0f;
    public float ScrollbarSpace = 0.0f;
    public float TableResetOffset = 300.0f;
    public CollapsibleTable IncompleteTable = null;
    public CollapsibleTable CompletedTable = null;

    private UIGrid m_incompleteGrid = null;
    private UIGrid m_completedGrid = null;
    /// <summary>
    /// Latest server progress list; each response replaces it wholesale.
    /// </summary>
    private List<GuildAchievement> m_guildAchievements = new List<GuildAchievement>();

    private readonly List<GuildAchievementEntry> m_incompleteAchievements = new List<GuildAchievementEntry>();
    private readonly List<GuildAchievementEntry> m_completedAchievements = new List<GuildAchievementEntry>();

    [SerializeField] private Fader GuildLevel;
    public UILabel CurrentLevelLabel;
    public UILabel NextLevelLabel;
    public UISlider LevelSlider;
    public UILabel LevelSliderLabel;

    /// <summary>
    /// Both table fields must be assigned before this runs, since their grids are cached here.
    /// </summary>
    void Awake()
    {
        this.m_completedGrid = this.CompletedTable.GetComponentInChildren<UIGrid>();
        this.m_incompleteGrid = this.IncompleteTable.GetComponentInChildren<UIGrid>();
        this.CompletedTable.Toggled += this.CompletedTableToggled;
        this.IncompleteTable.Toggled += this.IncompleteTableToggled;
    }

    void Start()
    {
        // The subscription lasts from Start to OnDestroy, so responses arriving while the view is
        // inactive still rebuild it.
        GuildController.GuildAchievementsReceived += this.GuildController_GuildAchievementsReceived;
    }

    void OnEnable()
    {
        // Each enable fades the level highlight back in and requests fresh progress, which arrives
        // through the handler subscribed in Start.
        this.GuildLevel.Fade(false);
        GuildController.SendGuildAchievementsRequest();
    }

    void OnDestroy()
    {
        GuildController.GuildAchievementsReceived -= this.GuildController_GuildAchievementsReceived;
    }

    private void OnBackButtonClicked()
    {
        BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
    }

    private void IncompleteTableToggled()
    {
        // Both toggle handlers pass the table's local Y so MoveTableToTop can align that table.
        this.MoveTableToTop(this.IncompleteTable.transform.localPosition.y);
    }

    private void CompletedTableToggled()
    {
        this.MoveTableToTop(this.CompletedTable.transform.localPosition.y);
    }

	private void EnumerateAchievements()
	{
        // Walks every static definition, not just server records, so an achievement with no server
        // entry still appears at rank 0 with progress 0.
        this.m_incompleteAchievements.Clear();
        this.m_completedAchievements.Clear();
        var achievementsByKey = new Dictionary<string,GuildAchievement>();

        foreach (GuildAchievement achievement in this.m_guildAchievements)
        {
            achievementsByKey[achievement.key] = achievement;
        }

		foreach (GuildAchievementsData.GuildAchievement achievement in GameManager.CoreData.GuildAchievements.guild_achievements)
		{
            int maxRank = achievement.ranks.Count - 1;  // 0-indexed
            GuildAchievement serverAchievement = null;
            achievementsByKey.TryGetValue(achievement.key, out serverAchievement);
            // Server rank clamped to the last valid index; for example, rank 5 with 3 ranks gives
            // 2.
            int rankProgress = (serverAchievement != null) ? Mathf.Min((int)serverAchievement.rank, maxRank) : 0;
            // Uses the server's value while its rank is inside the rank list. Once the rank is at
            // or past the end, int.MaxValue clamps to the maximum and forces the entry complete.
            int targetRank = (serverAchievement != null) ? (serverAchievement.rank < achievement.ranks.Count ? (int)serverAchievement.value : int.MaxValue) : 0;

            // targetRank becomes progress and rankProgress becomes the rank index. Example: with 3
            // ranks, server rank 1, value 40 and rank 1 needing 50, this is an incomplete 40/50
            // row. Server rank 3 gives rank index 2 at full progress, a completed row.
            var dataEntry = new GuildAchievementEntry(achievement, targetRank, rankProgress);
            (dataEntry.Complete ? this.m_completedAchievements : this.m_incompleteAchievements).Add(dataEntry);
            // A partly earned achievement also lists the rank just below as done. Its progress of
            // int.MaxValue clamps to that rank's maximum, so the extra entry is always complete.
            // Only one lower rank is added.
            if (rankProgress > 0 && !dataEntry.Complete)
            {
                this.m_completedAchievements.Add(new GuildAchievementEntry(achievement, int.MaxValue, rankProgress - 1));
            }
        }
	}

    private void PopulateLists()
    {
        // A table whose grid wasn't found in Awake is skipped. NO_RESET keeps the table's current
        // position.
        if (this.m_completedGrid != null)
        {
            DkUtil.PopulateGrid<GuildAchievementEntry, GuildWindowAchievementsItem>(this.m_completedGrid.transform, this.GuildAchievementPrefab, this.m_completedAchievements, this.PopulateListItem);
            this.CompletedTable.MarkAsChanged(CollapsibleTable.ResetType.NO_RESET);
        }

        if (this.m_incompleteGrid != null)
        {
            DkUtil.PopulateGrid<GuildAchievementEntry, GuildWindowAchievementsItem>(this.m_incompleteGrid.transform, this.GuildAchievementPrefab, this.m_incompleteAchievements, this.PopulateListItem);
            this.IncompleteTable.MarkAsChanged(CollapsibleTable.ResetType.NO_RESET);
        }
    }

    private void PopulateListItem(GuildWindowAchievementsItem item, GuildAchievementEntry data, int index)
    {
        // Stacks rows downward: with height 80 and spacing 7, index 2 sits at y = -174.
        item.transform.localPosition = new Vector3(0.0f, index * -(this.GuildAchievementPrefab.Height + this.Spacing), 0.0f);
        item.SetData(data);
        // Row width is the panel's clip width minus ScrollbarSpace.
        item.ContainerWidth = DraggablePanel.panel.clipRange.z - this.ScrollbarSpace;
    }

    /// <summary>
    /// Resets the achievements list position back to the top.
    /// </summary>
    /// <param name="tableYPosition">The absolute Y position of the table that the user just expanded, relative to its parent.</param>
    private void MoveTableToTop(float tableYPosition)
    {
        Vector3 offset = new Vector3();
        // Negated sum of the panel Y, the table Y and TableResetOffset. For example, panel 100,
        // table -50 and offset 300 move the panel by -350.
        offset.y = -(this.DraggablePanel.transform.localPosition.y + tableYPosition + this.TableResetOffset);

        this.DraggablePanel.MoveRelative(offset);
        // Called through Invoke by method name after a short delay, so renaming
        // RestrictAchievementsPanel breaks the clamp.
        Invoke("RestrictAchievementsPanel", 0.001f);
    }

    private void RestrictAchievementsPanel()
    {
        this.DraggablePanel.RestrictWithinBounds(true);
    }

    private void GuildController_GuildAchievementsReceived(List<GuildAchievement> achievements)
    {
        this.m_guildAchievements = achievements;
        // The lists must be rebuilt before the grids are filled from them.
        this.EnumerateAchievements();
        this.PopulateLists();
        // Ends with the incomplete list open and the completed list collapsed.
        this.IncompleteTable.Expand();
        this.CompletedTable.Expand();
        this.CompletedTable.Collapse();
        this.DraggablePanel.ResetPosition();

        uint guildLevel = GameManager.GuildData.GuildLevel;
        uint nextLevel = guildLevel + 1;

        this.CurrentLevelLabel.text = GameManager.CoreData.GuildPerks.GetGuildDisplayLevel(guildLevel).ToString();

        // Below the cap, shows the next level and progress toward it; for example, 3 of 10
        // achievements sets the slider to 0.3.
        if (guildLevel < GameManager.CoreData.GuildPerks.MaxGuildLevel)
        {
            this.NextLevelLabel.text = GameManager.CoreData.GuildPerks.GetGuildDisplayLevel(nextLevel).ToString();
            this.NextLevelLabel.gameObject.SetActive(true);

            uint currentAchievements = GameManager.CoreData.GuildPerks.GetNumAchievementsEarnedForNextLevel(guildLevel, GameManager.GuildData.AchievmentsEarned);
            uint achievementsRequired = GameManager.CoreData.GuildPerks.GetNumAchievementsRequiredForNextLevel(guildLevel);

            this.LevelSliderLabel.text = StringTables.Ui["GENERIC_METER_FORMAT", currentAchievements, achievementsRequired];
            this.LevelSlider.sliderValue = (float)currentAchievements / (float)achievementsRequired;
        }
        else
        {
            // At the cap the bar is full, a max-level text replaces the count and the next-level
            // label is hidden.
            this.LevelSliderLabel.text = StringTables.Guild["MAX_GUILD_LEVEL_REACHED"];
            this.LevelSlider.sliderValue = 1;
            this.NextLevelLabel.gameObject.SetActive(false);
        }
    }

    private void OnPress(bool pressed)
    {
        // Fades the highlight out while pressed and back in on release.
        this.GuildLevel.Fade(pressed);
    }

    #region IGuildWindowView methods

    /// <summary>
    /// Left empty; this view reloads from the achievements response instead of from GuildData.
    /// </summary>
    public void Refresh(GuildData data)
    {

    }

    public void Show()
    {
        // Activating the object runs OnEnable, which sends a new achievements request.
        gameObject.SetActive(true);
        this.WindowTitle.text = StringTables.Guild["ACHIEVEMENTS_TITLE"];
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    #endregion
}
