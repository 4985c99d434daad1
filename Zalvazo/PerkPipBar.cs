/*
 * Lays out the progress bar for one guild perk on a column grid with one column per guild level,
 * from 0 to MaxGuildLevel. SetPerk reads the guild level needed for each perk level, turns each
 * into a 1-based column number and calls InitializePips. InitializePips sizes a background bar
 * from the first perk level to the last and a progress bar up to
 * GuildWindowPerksView.DisplayUnlockLevel. When the next level is within DisplayGuildLevel, it
 * also sizes a potential bar towards that level. It then sets each pip's type, fill and visibility
 * and places the level label. Awake must build the grid before SetPerk runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PerkPipBar : MonoBehaviour
{
    /// <summary>
    /// Width of one grid column in bar-scale units; InitializePips multiplies column spans by the
    /// same 60.
    /// </summary>
    private const float c_GRID_SQUARE_WIDTH = 60f;

    private static readonly Vector3 c_MIRROR_IMAGE = new Vector3(0f, 180f, 0f);

    private const float c_POTENTIAL_OFFSET = -15f;

    private const float c_MIRRORED_POTENTIAL_OFFSET = 20.5f;

    private const float c_GRID_EDGE_OFFSET = 0.1f;

    [Serializable]
    public class AnchoredLabel
    {
        public UILabel Label;

        public UIAnchor Anchor;
    }

    public UISprite BackgroundBar;

    public UISprite ProgressBar;

    public UISprite PotentialProgressBar;

    public PerkPipBar.AnchoredLabel PerkLevel;

    public NumberedColumns ColumnGrid;

    public PerkPipBarEntryFormat PerkPipPrefab;

    private PerkData m_perkData;

    private List<int> m_guildRankForLevel;

    private void Awake()
    {
        this.ColumnGrid.Format = this.PerkPipPrefab;
        this.ColumnGrid.NumberOfColumns = (int)GameManager.CoreData.GuildPerks.MaxGuildLevel + 1;
        this.ColumnGrid.Initialize();
    }

    public void SetPerk(string perkName)
    {
        this.m_guildRankForLevel = GameManager.CoreData.GuildPerks.RequiredGuildLevelsForPerk(perkName);
        for (int i = 0; i < this.m_guildRankForLevel.Count; i++)
        {
            // After the increment, rank r uses the pip at list index r - 1, which is the perk's
            // original required level.
            this.m_guildRankForLevel[i]++;
        }
        this.InitializePips();
    }

    private void InitializePips()
    {
        // Sorting by x, through CompareTo, makes the list index match the column order from left
        // to right.
        List<PerkPipBarEntryFormat> pips = new List<PerkPipBarEntryFormat>(this.ColumnGrid.GetComponentsInChildren<PerkPipBarEntryFormat>());
        // The first and last required levels are read below, so the list needs at least one entry.
        int levelCount = this.m_guildRankForLevel.Count;
        pips.Sort();
        // unlockedCount counts how many perk levels are already unlocked: the first required level above
        // DisplayUnlockLevel, or every level if none is above it.
        int unlockedCount = this.m_guildRankForLevel.FindIndex((int guildRankNeeded) => guildRankNeeded > GuildWindowPerksView.DisplayUnlockLevel);
        if (unlockedCount < 0)
        {
            unlockedCount = levelCount;
        }
        // nextLevelNumber - 1 equals unlockedCount, the index of the next level still to unlock.
        int nextLevelNumber = unlockedCount + 1;
        Vector3 position = pips[this.m_guildRankForLevel[0] - 1].transform.position;
        Vector3 backgroundScale = this.BackgroundBar.transform.localScale;
        // Example: levels [2, 5, 9] span 9 - 2 + 0.25 = 7.25 columns, which gives a width of 435.
        backgroundScale.x = 60f * ((float)this.m_guildRankForLevel[levelCount - 1] - (float)this.m_guildRankForLevel[0] + 0.25f);
        this.BackgroundBar.transform.localScale = backgroundScale;
        this.BackgroundBar.transform.position = position;
        this.BackgroundBar.MakePixelPerfect();
        this.BackgroundBar.MarkAsChanged();
        // The bar is hidden when nothing is unlocked, or when only the first level is unlocked and
        // the display level sits exactly on it, since there is no filled length to draw.
        if (unlockedCount == 0 || (unlockedCount == 1 && this.m_guildRankForLevel[unlockedCount - 1] == GuildWindowPerksView.DisplayUnlockLevel))
        {
            this.ProgressBar.gameObject.SetActive(false);
        }
        else
        {
            this.ProgressBar.gameObject.SetActive(true);
            Vector3 progressScale = this.ProgressBar.transform.localScale;
            // The bar runs a quarter column past the pip when the display level sits on the last
            // unlocked level, and three quarters otherwise. Example: levels [2, 5, 9],
            // DisplayUnlockLevel 5 and unlockedCount 2 give 60 × (5 - 2 + 0.25) = 195, capped at
            // the background width.
            float columnsPastPip = (this.m_guildRankForLevel[unlockedCount - 1] != GuildWindowPerksView.DisplayUnlockLevel) ? 0.75f : 0.25f;
            progressScale.x = Mathf.Min(60f * ((float)GuildWindowPerksView.DisplayUnlockLevel - (float)this.m_guildRankForLevel[0] + columnsPastPip), backgroundScale.x);
            this.ProgressBar.transform.localScale = progressScale;
            this.ProgressBar.transform.position = position;
            this.ProgressBar.MakePixelPerfect();
            this.ProgressBar.MarkAsChanged();
        }
        // The unlockedCount test comes first because, when every level is unlocked,
        // nextLevelNumber - 1 is past the end of the list.
        if (unlockedCount == levelCount || this.m_guildRankForLevel[nextLevelNumber - 1] > GuildWindowPerksView.DisplayGuildLevel)
        {
            this.PotentialProgressBar.gameObject.SetActive(false);
        }
        else
        {
            this.PotentialProgressBar.gameObject.SetActive(true);
            if (unlockedCount == 0)
            {
                this.PotentialProgressBar.transform.rotation = Quaternion.identity;
                this.PotentialProgressBar.GetComponent<UIAnchor>().absoluteOffset = new Vector2(-15f, 0f);
            }
            else
            {
                this.PotentialProgressBar.transform.rotation = Quaternion.Euler(PerkPipBar.c_MIRROR_IMAGE);
                this.PotentialProgressBar.GetComponent<UIAnchor>().absoluteOffset = new Vector2(20.5f, 0f);
                Vector3 potentialScale = this.PotentialProgressBar.transform.localScale;
                // Example: next level 9 and DisplayUnlockLevel 5 give 60 × (9 - 5 + 0.1) = 246.
                potentialScale.x = 60f * ((float)this.m_guildRankForLevel[nextLevelNumber - 1] - (float)GuildWindowPerksView.DisplayUnlockLevel + 0.1f);
                this.PotentialProgressBar.transform.localScale = potentialScale;
            }
            this.PotentialProgressBar.GetComponent<UIAnchor>().widgetContainer = pips[this.m_guildRankForLevel[nextLevelNumber - 1] - 1].Background;
            this.PotentialProgressBar.MakePixelPerfect();
            this.PotentialProgressBar.MarkAsChanged();
        }
        // With exactly one level unlocked, the first pip becomes the indicator below, so it is
        // hidden only in the other cases.
        if (unlockedCount != 1)
        {
            int firstPipIndex = this.m_guildRankForLevel[0] - 1;
            pips[firstPipIndex].Enabled = false;
        }
        if (unlockedCount == 0)
        {
            this.PerkLevel.Label.gameObject.SetActive(false);
        }
        else
        {
            this.PerkLevel.Label.gameObject.SetActive(true);
            int indicatorPipIndex = this.m_guildRankForLevel[unlockedCount - 1] - 1;
            // Setting Type reinitialises the pip as hidden, so Enabled must be set after it.
            pips[indicatorPipIndex].Type = PerkPipBarEntryFormat.PerkPip.PipType.INDICATOR;
            pips[indicatorPipIndex].Enabled = true;
            this.PerkLevel.Anchor.widgetContainer = pips[indicatorPipIndex].Background;
            this.PerkLevel.Label.text = unlockedCount.ToString();
            this.PerkLevel.Label.MakePixelPerfect();
            this.PerkLevel.Label.MarkAsChanged();
        }
        // When every level is unlocked, the last pip is the indicator rather than the right cap.
        if (unlockedCount < levelCount)
        {
            int lastPipIndex = this.m_guildRankForLevel[levelCount - 1] - 1;
            pips[lastPipIndex].Type = PerkPipBarEntryFormat.PerkPip.PipType.RIGHT;
            pips[lastPipIndex].Filled = false;
            pips[lastPipIndex].Enabled = true;
        }
        // Middle pips cover levels 2 to levelCount-1. The indicator pip is skipped, and only pips below
        // the unlocked count are filled.
        for (int i = 2; i < levelCount; i++)
        {
            if (i != unlockedCount)
            {
                int middlePipIndex = this.m_guildRankForLevel[i - 1] - 1;
                pips[middlePipIndex].Type = PerkPipBarEntryFormat.PerkPip.PipType.MIDDLE;
                pips[middlePipIndex].Enabled = true;
                if (i < unlockedCount)
                {
                    pips[middlePipIndex].Filled = true;
                }
            }
        }
    }
}
