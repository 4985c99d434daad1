/*
 * Drives a two-page spell library screen: the left page is a grid of spell list items built from
 * the core spell types, and the right page shows details of the selected item. Selecting an item
 * runs SelectSpell, which first sets the known, can-research and researching flags; every Populate
 * step after it reads those flags. Update keeps the research bar counting down for the spell being
 * researched. It also runs a short countdown that lets the player cancel a gem rush before it is
 * applied. Events from the current player rebuild the list or refresh the selection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class LibraryWindow : MonoBehaviour {
    /// <summary>
    /// Serialized so both prefabs can be set in the inspector; ListItem rows fill the left grid and
    /// Stat rows fill the right page's stats table.
    /// </summary>
    [Serializable]
    public class LibraryWindowPrefabs {
        public LibraryWindowListItem ListItem = null;
        public LibraryWindowSpellStat Stat = null;
    }

    public LibraryWindowPrefabs Prefabs = null;

    public UIPanel LeftPagePanel = null;
    public UIGrid  LeftPageGrid  = null;

    public UIPanel  RightPagePanel = null;
    public UITable  RightPageTable = null;
    public UILabel       SpellName     = null;
    public UISlider      ProgressBar       = null;
    public UISprite      ProgressBarForeground = null;
    public UILabel       ProgressBarText   = null;
    public UILabel       ProgressBarLevel  = null;
    public InfoDisplayStatBar AttackStat            = null;
    public InfoDisplayStatBar UsesStat              = null;
    public UITable       StatsTable    = null;
    public GameObject    Requirements     = null;
    public UILabel       RequirementsText = null;
    public UILabel       FlavorText       = null;
    public UILabel        ResearchDuration = null;
    public GameObject    ResearchButton   = null;
    public GameObject    RushButton       = null;
    public UIResourceDisplay RushCost     = null;
    public UIResourceDisplay ResearchCost = null;
    public Color             ResearchBarColor = Color.blue;
    public Color             ExpBarColor      = Color.blue;

    public GameObject RushCancelButton = null;
    public UISlider   RushCancelSlider = null;
    public GameObject BolsterButton    = null;

    /// <summary>
    /// The highlighted list item; its Data and DisplayTier feed every SelectSpell call made by the
    /// button handlers and timers.
    /// </summary>
    private LibraryWindowListItem m_selection   = null;
    /// <summary>
    /// Set only by PopulateSpellRequirements and read by PopulateSpellResearch, so requirements
    /// must be populated before the research section, as SelectSpell does.
    /// </summary>
    private bool                  m_meetsRequirements = false;
    private bool                  m_canResearch       = false;
    private bool                  m_isKnown           = false;
    private bool                  m_isResearching     = false;

    /// <summary>
    /// Seconds left in the rush cancel countdown; any positive value means the countdown is
    /// showing, and zero means it is idle.
    /// </summary>
    private float m_rushCancelTimer = 0f;

    /// <summary>
    /// Player whose events this window is subscribed to; Update compares it with the current player
    /// each frame.
    /// </summary>
    private PlayerData m_eventsPlayer = null;

    // ----------------------

    private void Start() {
        RegisterForEvents(true);
        RefreshBolsterStatus();
    }

    private void Update() {
        // With no player there is nothing to show, so the whole frame is skipped.
        if(GameManager.CurrentPlayer == null) {
            return;
        }
        // The current player changed since the last subscription, so subscribe to the new player's
        // events.
        if(m_eventsPlayer != GameManager.CurrentPlayer) {
            RegisterForEvents(true);
        }
        // Select the first grid child if nothing is selected yet; otherwise, when the selection is
        // the spell being researched, refresh its bars every frame so the remaining time counts
        // down.
        if(m_selection == null) {
            OnListItemClicked(GetSpellListItem(0));
        }
        else if(m_selection.Data.spell_name.Equals(GameManager.CurrentPlayer.research_spell)) {
            PopulateSpellProgressBars(m_selection.Data);
        }
        if(IsRushCancelTimerShowing) {
            // Counts the rush countdown down; on expiry the research is finished with a rush,
            // otherwise the slider shows the fraction left, e.g. rush_timer_s 5 with 2 seconds
            // left gives 0.4.
            m_rushCancelTimer -= Time.deltaTime;
            if(m_rushCancelTimer <= 0f) {
                GameManager.CurrentPlayer.FinishSpellResearch(true);
                StopRushCancelTimer();
            }
            else {
                RushCancelSlider.sliderValue = m_rushCancelTimer / GameManager.CoreData.rush_timer_s; 
            }
        }
    }

    private void OnDestroy() {
        RegisterForEvents(false);
    }

    private void OnEnable() {
        // The list is built only on the first enable; later enables reselect the previous item so
        // the right page reflects data that changed while hidden.
        if(m_selection == null) {
            PopulateSpellList();
            OnListItemClicked(GetSpellListItem(0));
        }
        else {
            OnListItemClicked(m_selection);
        }
        BadgeController.DisableBadge("library_button");
        RefreshBolsterStatus();
    }

    private void OnDisable() {
        // Hiding the window stops the countdown without rushing, so a pending rush is dropped; the
        // badge disable cache that list items add to is cleared.
        StopRushCancelTimer();
        BadgeController.ClearDisableCache();
    }

    // ----------------------

    private void PopulateSpellList() {
        // Creates or reuses one grid child per spell type and calls PopulateSpellListItem on each,
        // then lays the grid out.
        DkUtil.PopulateGrid<string, LibraryWindowListItem>(
            LeftPageGrid.transform,
            Prefabs.ListItem,
            GameManager.CoreData.SpellTypes,
            PopulateSpellListItem
        );
        LeftPageGrid.Reposition();
    }

    private void PopulateSpellListItem(LibraryWindowListItem item, string spell, int index) {
        item.SetData(GameManager.CoreData.GetTieredSpellData(spell));
        // The player's tier plus one, so tier 0 shows as level 1 and a tier of -1 gives 0, which
        // the list item treats as an unknown spell.
        item.DisplayTier = (uint)(GameManager.CurrentPlayer.GetSpellTier(spell) + 1);
        item.Clicked = OnListItemClicked;
        // Lets a drag that starts on an item scroll the left page panel.
        UIDragPanelContents dragPanel = item.gameObject.AddComponent<UIDragPanelContents>();
        dragPanel.draggablePanel = LeftPagePanel.gameObject.GetComponent<UIDraggablePanel>();
    }

    /// <summary>
    /// The index is a child position in the grid transform, matching the order the grid was
    /// populated in.
    /// </summary>
    private LibraryWindowListItem GetSpellListItem(int index) {
        return LeftPageGrid.transform.GetChild(index).gameObject.GetComponent<LibraryWindowListItem>();
    }

    private void SelectSpell(TieredSpellData data, uint tier) {
        // The spell can be researched only when it is unknown and no research is running; it
        // counts as researching only when it is the spell in progress. For example, if another
        // spell is being researched, selecting an unknown spell leaves both flags false.
        m_isKnown       = GameManager.CurrentPlayer.SpellKnown(data.spell_name);
        m_canResearch   = !m_isKnown && String.IsNullOrEmpty(GameManager.CurrentPlayer.research_spell);
        m_isResearching = (!m_isKnown && !String.IsNullOrEmpty(GameManager.CurrentPlayer.research_spell) &&
                           GameManager.CurrentPlayer.research_spell.Equals(data.spell_name));

        // The scroll position is reset here and again at the end, after the table and panel have
        // been laid out with the new content.
        RightPagePanel.GetComponent<UIDraggablePanel>().ResetPosition();

        PopulateSpellName(data);
        PopulateSpellRequirements(data);
        PopulateSpellProgressBars(data);
        PopulateSpellResearch(data);
        // DisplayTier is one above the tier index, so subtracting one gives the tier data to show.
        PopulateSpellStats(data, data.GetTier((int)tier - 1));
        PopulateSpellFlavorText(data);
        RightPageTable.Reposition();
        RightPagePanel.GetComponent<UIPanelStretch>().RepositionPanelNow = true;
        RightPagePanel.Refresh();
        RightPagePanel.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    private void PopulateSpellName(TieredSpellData data) {
        SpellName.text = DkUtil.GetSpellDisplayName(data.spell_name);
    }

    private void PopulateSpellRequirements(TieredSpellData data) {
        StringBuilder sb = new StringBuilder();

        // Text is built only for spells neither known nor being researched: a note naming the
        // research already in progress, then any unmet requirements when dungeon data exists.
        if(!m_isKnown && !m_isResearching) {
            if(!m_canResearch) {
                string researchInProgress = DkUtil.GetSpellDisplayName(GameManager.CurrentPlayer.research_spell);  
                if(sb.Length > 0) {
                    sb.AppendLine();
                }
                sb.Append(
                    StringTables.Ui["SPELLBOOK_RESEARCH_IN_PROGRESS",
                        researchInProgress
                    ]
                );
            }

            if(GameManager.DungeonData != null) {
                string requirements = RequirementsData.GetRequirementString(data.requirements);
                if(!String.IsNullOrEmpty(requirements)) {
                    if(sb.Length > 0) {
                        sb.AppendLine();
                    }
                    sb.Append(requirements);
                }
            }
        }

        // Requirements count as met only when no text was built, so research already in progress
        // also blocks researching this spell and hides its research button.
        m_meetsRequirements = sb.Length == 0;

        RequirementsText.text = sb.ToString();
        Requirements.SetActive(sb.Length > 0);
    }

    private void PopulateSpellProgressBars(TieredSpellData data) {
        int spellTier = GameManager.CurrentPlayer.GetSpellTier(data.spell_name);

        int maxTier = 0;
        TieredSpellData tieredSpell = GameManager.CoreData.GetTieredSpellData(data.spell_name);
        if(tieredSpell != null) {
            // Last tier index; a spell with 3 tiers gives maxTier 2.
            maxTier = tieredSpell.tiers.Count - 1;
        }
        
        //for readability
        GameObject ProgressBarContainer = ProgressBar.transform.parent.gameObject;
        GameObject AttackContainer = AttackStat.gameObject;
        GameObject UsesContainer = UsesStat.gameObject;

        if(m_isResearching) {
            // While the rush countdown runs the bar is hidden and the cancel slider is shown
            // instead.
            if(!IsRushCancelTimerShowing) {
                ProgressBarContainer.SetActive(true);

                // Minutes are converted to milliseconds and the bar shows the fraction remaining,
                // so it drains: 10 minutes with 150000 ms elapsed leaves 450000 of 600000, a value
                // of 0.75.
                uint  duration  = data.research_time_m * 60 * 1000;
                long  elapsed   = SyncClock.Current - GameManager.CurrentPlayer.research_spell_start_time;
                long  remaining = duration - elapsed;
                float progress  = (duration > 0) ? (float)remaining / (float)duration : 0f;

                // The floor keeps the slider slightly above zero even when remaining is zero or
                // negative.
                ProgressBar.sliderValue = Mathf.Max(progress, 0.000001f);
                ProgressBarForeground.color = ResearchBarColor;
                ProgressBarText.text    = StringTables.Ui["SPELLBOOK_RESEARCH_TIME_LEFT", 
                                                DkUtil.FormatTimerTextMS(remaining, true)
                                            ];
                ProgressBarLevel.gameObject.SetActive(false);
                // Called on each refresh while researching, which Update makes every frame for the
                // selected researched spell.
                GameManager.CurrentPlayer.UpdateSpellResearch();
            }
            else {
                ProgressBarContainer.SetActive(false);
            }

            AttackContainer.SetActive(false);
            UsesContainer.SetActive(false);
        }
        else if(m_isKnown) {
            // The experience bar is shown only below the top tier.
            if(spellTier < maxTier) {
                ProgressBarContainer.SetActive(true);

                PlayerData.SpellTier prog = GameManager.CurrentPlayer.GetSpellTierProgress(data.spell_name);
                // The perk adjusts the experience needed for the next tier; 30 of 120 gives 0.25,
                // and a need of 0 gives 0.
                uint maxXp = GameManager.CurrentPlayer.CalcPerkUint32(
                        PerkType.PT_SPELL_EXPERIENCE,
                        data.GetTier(spellTier).exp_to_next_tier
                    );
                float exp = maxXp > 0 ? (float)prog.experience / (float)maxXp : 0f;

                ProgressBar.sliderValue = Mathf.Max(exp, 0.000001f);
                ProgressBarForeground.color = ExpBarColor;
                ProgressBarText.text    = StringTables.Ui["SPELLBOOK_EXPERIENCE_FORMAT", prog.experience, maxXp];
                ProgressBarLevel.gameObject.SetActive(true);
                // The level label is one above the tier index.
                ProgressBarLevel.text = StringTables.Ui["LEVEL_FORMAT", spellTier + 1];
            }
            else {
                ProgressBarContainer.SetActive(false);
            }

            SpellData currentTierData = tieredSpell.GetTier(spellTier);
            // The attack row is shown only for a positive damage stat; at the top tier no next
            // value is passed, otherwise the next tier's value is shown alongside current and max.
            if(currentTierData.UIDamageStat() > 0) {
                AttackContainer.SetActive(true);

                SpellData maxTierData = tieredSpell.GetTier(tieredSpell.MaxTier);

                if(spellTier == maxTier) {
                    AttackStat.ShowNextLevel = false;
                    AttackStat.SetValue((int)currentTierData.UIDamageStat(), (int)maxTierData.UIDamageStat(),
                            null, currentTierData.UIDamageFormat(), "ui");
                }
                else {
                    // Min keeps the next tier index within the spell's tiers.
                    SpellData nextTierData = tieredSpell.GetTier(Math.Min(spellTier + 1, tieredSpell.MaxTier));
                    AttackStat.ShowNextLevel = true;
                    AttackStat.SetValue((int)currentTierData.UIDamageStat(), (int)maxTierData.UIDamageStat(),
                            (int)nextTierData.UIDamageStat(), currentTierData.UIDamageFormat(), "ui");
                }

                AttackStat.SetWidth(this.AttackStat.Width);
            }
            else {
                AttackContainer.SetActive(false);
            }

            // The uses row follows the same rules as the attack row, with a generic number format.
            if(currentTierData.UIUsesStat() > 0) {
                UsesContainer.SetActive(true);

                SpellData maxTierData = tieredSpell.GetTier(tieredSpell.MaxTier);

                if(spellTier == maxTier) {
                    UsesStat.ShowNextLevel = false;
                    UsesStat.SetValue(currentTierData.UIUsesStat(), (int)maxTierData.UIUsesStat(),
                            null, "GENERIC_NUMBER_FORMAT", "ui");
                }
                else {
                    SpellData nextTierData = tieredSpell.GetTier(Math.Min(spellTier + 1, tieredSpell.MaxTier));
                    UsesStat.ShowNextLevel = true;
                    UsesStat.SetValue(currentTierData.UIUsesStat(), (int)maxTierData.UIUsesStat(), 
                            (int)nextTierData.UIUsesStat(), "GENERIC_NUMBER_FORMAT", "ui");
                }

                UsesStat.SetWidth(this.UsesStat.Width);
            }
            else {
                UsesContainer.SetActive(false);
            }
        }
        else {
            ProgressBarContainer.SetActive(false);
            AttackContainer.SetActive(false);
            UsesContainer.SetActive(false);
        }
    }

    private void PopulateSpellResearch(TieredSpellData data) {
        // While researching, the research button and duration are hidden, and the rush button and
        // cancel-countdown controls swap according to the countdown; the rush cost is not computed
        // while the countdown shows.
        if(m_isResearching) { 
            ResearchDuration.gameObject.SetActive(false);
            ResearchButton.gameObject.SetActive(false);

            bool isRushCancelTimerShowing = IsRushCancelTimerShowing;
            RushButton.gameObject.SetActive(!isRushCancelTimerShowing);

            RushCancelButton.SetActive(isRushCancelTimerShowing);
            RushCancelSlider.transform.parent.gameObject.SetActive(isRushCancelTimerShowing);

            if(isRushCancelTimerShowing) return;

            // The rush cost comes from the start time and research length; the rush button is
            // shown only when the player has enough gems, overriding the visibility set above.
            uint rushCost = JobManager.RushGemsM(
                GameManager.CurrentPlayer.research_spell_start_time,
                data.research_time_m
            );
            bool playerCanAffordRush = rushCost <= GameManager.CurrentPlayer.gems;

            RushButton.SetActive(playerCanAffordRush);
            if(playerCanAffordRush) {
                RushCost.SetResource(ResourceMeter.Resource.Gems, (int)rushCost);
            }
        }
        else if(!m_isKnown && m_meetsRequirements) {
            ResearchDuration.gameObject.SetActive(true);
            ResearchButton.gameObject.SetActive(true);
            RushButton.gameObject.SetActive(false);

            RushCancelButton.SetActive(false);
            RushCancelSlider.transform.parent.gameObject.SetActive(false);

            bool playerCanAffordGold  = data.research_gold_cost  <= GameManager.CurrentPlayer.gold;
            bool playerCanAffordStone = data.research_stone_cost <= GameManager.CurrentPlayer.stone;

            ResearchCost.SetResource(ResourceMeter.Resource.Gold,  (int)data.research_gold_cost);
            ResearchCost.SetResourceTextColor(ResourceMeter.Resource.Gold, playerCanAffordGold ? 
                UIResourceDisplay.AffordableColor : UIResourceDisplay.UnaffordableColor);
            
            ResearchCost.SetResource(ResourceMeter.Resource.Stone, (int)data.research_stone_cost);
            ResearchCost.SetResourceTextColor(ResourceMeter.Resource.Stone, playerCanAffordStone ? 
                UIResourceDisplay.AffordableColor : UIResourceDisplay.UnaffordableColor);

            // Research time is stored in minutes and formatted here as seconds.
            ResearchDuration.text = StringTables.Ui["SPELLBOOK_RESEARCH_TIME",
                                        DkUtil.FormatTimerTextS(data.research_time_m * 60, true)
                                    ];
        }
        else {
            ResearchDuration.gameObject.SetActive(false);
            ResearchButton.gameObject.SetActive(false);
            RushButton.gameObject.SetActive(false);

            RushCancelButton.SetActive(false);
            RushCancelSlider.transform.parent.gameObject.SetActive(false);
        }
    }

    private void PopulateSpellStats(TieredSpellData spellData, SpellData tierData) {
        bool populated = false;

        // The stats table is hidden when the parsed stats are null or empty, and laid out only
        // when it has rows.
        Dictionary<string, string> stats = DkUtil.ParseUiData(spellData, tierData);
        if(stats != null) {
            DkUtil.PopulateGrid<KeyValuePair<string,string>, LibraryWindowSpellStat>(
                StatsTable.transform,
                Prefabs.Stat,
                stats,
                PopulateSpellStat
            );

            populated = (stats.Count > 0);
        }
        StatsTable.gameObject.SetActive(populated);
        if(populated) {
            StatsTable.Reposition();
        }
    }

    private void PopulateSpellStat(LibraryWindowSpellStat stat, KeyValuePair<string,string> data, int index) {
        stat.SetText(data.Key, data.Value);
        // Even indices get a background, so rows 0, 2, 4 are shaded and rows alternate.
        stat.ShowBackground(index % 2 == 0);
    }

    private void PopulateSpellFlavorText(TieredSpellData data) {
        string flavorText = DkUtil.GetSpellFlavorText(data.spell_name);
        // Max clamps an unknown spell's tier of -1 to 0, so the first tier's flavor is used.
        int    tier       = Math.Max(0, GameManager.CurrentPlayer.GetSpellTier(data.spell_name));
        int    maxTier    = data.tiers.Count - 1;
        SpellData tierData = data.GetTier(tier);

        // Extra flavor for the owned tier follows a blank line; below the top tier the next tier's
        // flavor follows on a new line and is given the current tier's text.
        string currentTierFlavor = tierData.UIExtraFlavorText(SpellData.FlavorTextUse.OwnedTier);
        if(currentTierFlavor != null) {
            flavorText = flavorText + "\n\n" + currentTierFlavor;
        }

        if(tier != maxTier) {
            SpellData nextTierData = data.GetTier(Math.Min(tier + 1, maxTier));
            string nextTierFlavor = nextTierData.UIExtraFlavorText(SpellData.FlavorTextUse.NextTier, currentTierFlavor);
            if(nextTierFlavor != null) {
                flavorText = flavorText + "\n" + nextTierFlavor;
            }
        }

        FlavorText.text = flavorText;
        // Line width follows the right panel's clip width minus a 5 unit margin.
        FlavorText.lineWidth = Mathf.RoundToInt(RightPagePanel.clipRange.z - 5f);
    }

    private void RefreshBolsterStatus() {
        if(null != BolsterButton) {
            // The bolster button shows only when the library has at least one bolstered imp, and
            // is skipped if not assigned.
            if(GameManager.Layout.GetNumBolsteredImps("library") > 0) {
                BolsterButton.SetActive(true);
            }
            else {
                BolsterButton.SetActive(false);
            }
        }
    }

    // ----------------------

    private void OnBackButtonClicked() {
        BackKeyController.GoBack();
    }

    private void OnListItemClicked(LibraryWindowListItem item) {
        // The old item is unhighlighted; switching to a different item stops a running countdown,
        // which refreshes the old selection before m_selection changes.
        if(m_selection != null) {
            m_selection.Selected = false;
            if(m_selection != item && IsRushCancelTimerShowing) {
                StopRushCancelTimer();
            }
        }
        m_selection = item;
        if(m_selection != null) {
            m_selection.Selected = true;
        }
        SelectSpell(item.Data, item.DisplayTier);
    }

    private void OnResearchClicked() {
        if(m_selection != null) {
            // Returns early when either notice is shown; the purchase notice gets a callback to
            // this method so the same checks run again if it is invoked.
            if(DkUtil.NotifyInsufficientResourceCapacity(
                   m_selection.Data.research_gold_cost, m_selection.Data.research_stone_cost, false))
                return;
            
            Action callback = () => OnResearchClicked();
            if (DkUtil.NotifyPurchaseMoreResources(m_selection.Data.GetResearchCost(), callback))
                return;

            // Research starts at the current synced time, then the page is refreshed so the
            // research controls switch to the rush state.
            GameManager.CurrentPlayer.ResearchSpell(m_selection.Data.spell_name, SyncClock.Current);
            SelectSpell(m_selection.Data, m_selection.DisplayTier);
            AudioController.PostEvent(m_selection.Data.research_begin_audio);
        }
    }

    private void OnRushClicked() {
        if(m_selection != null && m_isResearching) {
            uint rushCost = JobManager.RushGemsM(
                    GameManager.CurrentPlayer.research_spell_start_time,
                    m_selection.Data.research_time_m
                );
            // Too few gems shows the gems prompt; a cost at or above the rush timer minimum with
            // gem notifications on starts the cancel countdown; anything else rushes at once.
            if(GameManager.CurrentPlayer.gems < rushCost) {
                DialogWindow.ShowGemsPrompt();
            }
            else if(rushCost >= GameManager.CoreData.rush_timer_min_gems && GameSettingsWindow.GemNotifications)
            {
                StartRushCancelTimer();
            }
            else {
                GameManager.CurrentPlayer.FinishSpellResearch(true);
                SelectSpell(m_selection.Data, m_selection.DisplayTier);
            }
        }
    }

    private void OnCancelClicked() {
        if(m_selection != null && m_isResearching) {
            // TryCancelResearch runs through the refund notice before CancelResearch cancels the
            // research.
            DkUtil.NotifyCancelJob(TryCancelResearch, DkUtil.CanceledJobType.RESEARCH);
        }
    }

    private void OnRushCancelClicked() {
        StopRushCancelTimer();
    }

    private void OnRequirementClicked() {
        string spellDisplayName = DkUtil.GetSpellDisplayName(m_selection.Data.spell_name);
        DkUtil.NotifyRequirementsNotMet(m_selection.Data.requirements, spellDisplayName, true);
    }

    private void CurrentPlayer_ResearchSpellEnded() {
        // m_isResearching still holds the state from the last SelectSpell, so the right page is
        // refreshed only if it was showing the finished research; the list is rebuilt so tiers and
        // locks update.
        if(m_isResearching) {
            SelectSpell(m_selection.Data, m_selection.DisplayTier);
        }
        PopulateSpellList();
    }

    private void CurrentPlayer_MaxManaChanged(uint maxMana) {
        // The mana value is not used; each item's display tier is recomputed, and the setter
        // refreshes its lock and level display.
        for(int i = 0; i < LeftPageGrid.transform.childCount; ++i) {
            LibraryWindowListItem item = GetSpellListItem(i);
            item.DisplayTier = (uint)(GameManager.CurrentPlayer.GetSpellTier(item.Data.spell_name) + 1);
        }
    }

    private void CurrentPlayer_AchievementUnlocked(string key, uint rank) {
        AchievementsData.Achievement achievement = GameManager.CoreData.Achievements.GetAchievement(key);
        if(achievement == null) {
            return;
        }
        // The list is rebuilt for research or upgrade achievements tied to a spell, or any
        // achievement whose first parameter is "library".
        if(achievement.type == AchievementEvent.AE_SPELL_RESEARCH_BY_SPELL ||
           achievement.type == AchievementEvent.AE_SPELL_UPGRADE_BY_SPELL ||
           (!string.IsNullOrEmpty(achievement.param1) && achievement.param1.Equals("library"))) {
            PopulateSpellList();
        }
    }

    // ----------------------
    
    private void RegisterForEvents(bool register) {
        // Both branches act on the current player; registering records it so Update can detect a
        // change of player.
        if(register) {
            if(GameManager.CurrentPlayer != null) {
                GameManager.CurrentPlayer.ResearchSpellEnded += CurrentPlayer_ResearchSpellEnded;
                GameManager.CurrentPlayer.MaxManaChanged     += CurrentPlayer_MaxManaChanged;
                GameManager.CurrentPlayer.AchievementUnlocked += CurrentPlayer_AchievementUnlocked;
                m_eventsPlayer = GameManager.CurrentPlayer;
            }
        }
        else {
            if(GameManager.CurrentPlayer != null) {
                GameManager.CurrentPlayer.ResearchSpellEnded -= CurrentPlayer_ResearchSpellEnded;
                GameManager.CurrentPlayer.MaxManaChanged     -= CurrentPlayer_MaxManaChanged;
                GameManager.CurrentPlayer.AchievementUnlocked -= CurrentPlayer_AchievementUnlocked;
                m_eventsPlayer = null;
            }
        }
    }

    private bool IsRushCancelTimerShowing {
        get { return m_rushCancelTimer > 0f; }
    }

    private void StartRushCancelTimer() {
        // Starting at rush_timer_s makes IsRushCancelTimerShowing true; the refresh swaps the rush
        // button for the cancel controls.
        m_rushCancelTimer = GameManager.CoreData.rush_timer_s;
        SelectSpell(m_selection.Data, m_selection.DisplayTier);
    }

    private void StopRushCancelTimer() {
        m_rushCancelTimer = 0f;
        SelectSpell(m_selection.Data, m_selection.DisplayTier);
    }

    private void TryCancelResearch()
    {
        // The refund check is given CancelResearch as the action to run.
        DkUtil.NotifyRefundExceedsCapacity(CancelResearch, m_selection.Data);
    }
    
    private void CancelResearch()
    {
        GameManager.CurrentPlayer.CancelSpellResearch();
        SelectSpell(m_selection.Data, m_selection.DisplayTier);
    }
}
