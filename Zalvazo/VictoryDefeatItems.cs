/*
 * Shows the spells and creatures used in the battle as items in one grid. InitDataAndPosition
 * builds ordered spell and creature lists from the combat summary. RevealWidget then runs
 * RevealSpells, which adds one spell at a time, slides the earlier items over by a cell, and fills
 * an experience bar prepared by SetupProgressBar. RevealSpells then hands off to RevealMinions,
 * which adds the creatures, waits, fades the grid out and calls OnFinished. ShowFinalContent skips
 * the timing and adds every item at once through AddAllItems, while the XP fields carry the
 * current spell's values from SetupProgressBar to the fill loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VictoryDefeatItems : VictoryDefeatWidget
{
    // Animations and gameobjects
    public ScoreboardCreatureListItem MinionListItem = null;
    public ScoreboardListItem SpellListItem = null;
    public GameObject Divider = null;
    public UITweenGroup DividerAndLabelReveal = null;
    public GameObject SpellProgress = null;
    public TweenAlpha SpellProgressReveal = null;
    public UISlider SpellXPTotal = null;
    public UISlider SpellXPProgress = null;
    public UIWidget SpellXPProgressWidget = null;
    public Color SpellLeveledUpColor = Color.white;
    public UILabel SpellXPProgressText = null;
    public UILabel SpellXPGainText = null;
    public UILabel SpellNameLabel = null;
    public UITweenGroup SpellGainTweenGroup = null;
    public UILabel HeaderLabel = null;
    public TweenAlpha HeaderLabelReveal = null;
    public UITweenGroup SpellLevelUpTween = null;
    public UIGrid ItemGrid = null;
    /// <summary>
    /// Timings in seconds: the pause after the last creature, the wait before the first spell, each
    /// slide of earlier items, the pause before the bar fills, the fill time, and the two holds
    /// that together keep each spell on screen.
    /// </summary>
    public float ViewItemsDuration = 1f;
    public float SpellRevealDelay = 0.8f;
    public float SpellSlideDelay = 0.2f;
    public float SpellProgressFillDelay = 0.1f;
    public float SpellProgressBarFillDuration = 0.5f;
    public float SpellAdvanceToNextDuration = 1f;
    public float SpellProgressBarVisibleTime = 0.5f;
    public float CreatureRevealDelay = 0.3f;
    
    /// <summary>
    /// These return zero once SkipReveal has set m_skipReveal, so any wait built from them
    /// collapses; otherwise they pass the inspector value through.
    /// </summary>
    public float AdjustedViewItemsDuration
    {
        get { return m_skipReveal ? 0f : ViewItemsDuration; }
    }
    public float AdjustedSpellProgressBarFillDuration
    {
        get { return m_skipReveal ? 0f : SpellProgressBarFillDuration; }
    }
    public float AdjustedSpellAdvanceToNextDuration
    {
        get { return m_skipReveal ? 0f : SpellAdvanceToNextDuration; }
    }
    /// <summary>
    /// Creature name to deployed count, taken from the combat manager on each InitDataAndPosition;
    /// special units are removed from it so each is listed once.
    /// </summary>
    private Dictionary<string, uint> m_creaturesDeployed = null;
    
    /// <summary>
    /// Display order for the grid, rebuilt on each InitDataAndPosition and indexed by
    /// ShowMinionItem and ShowSpellItem.
    /// </summary>
    private List<ScoreboardListItem.Data> m_orderedMinionsDeployed = null;
    
    private List<ScoreboardListItem.Data> m_orderedSpellsUsed = null;
    /// <summary>
    /// Item for the spell being revealed; SpellLevelUpFinished acts on it when the level-up tween
    /// ends.
    /// </summary>
    private ScoreboardListItem m_currentSpellItem = null;

    /// <summary>
    /// Experience values for the spell being revealed, written by SetupProgressBar and read by the
    /// fill loop in RevealSpells.
    /// </summary>
    uint m_spellStartXp = 0;
    uint m_spellEndXp = 0;
    uint m_spellMaxXp = 0;
    uint m_spellXpGain = 0;
    bool m_spellLeveledUp = false;

    void Start()
    {
      SpellProgress.SetActive(false);
    }

    /// <summary>
    /// Only stores the summary and clears the skip flag; the item lists are built later by
    /// RevealWidget or ShowFinalContent.
    /// </summary>
    public override void SetContent(CombatSummary summary)
    {
      m_combatSummary = summary;

      if ( m_combatSummary != null )
      {
        m_skipReveal = false;
        RegisterForEvents(true);
      }
    }

    public override void ShowFinalContent(CombatSummary summary)
    {
      m_combatSummary = summary;

      if (m_combatSummary != null)
      {
        // Earlier grid items are cleared first so the full list appears once, then the data is
        // rebuilt and the header fade replayed.
        HideWidget();
        InitDataAndPosition();
        Divider.SetActive(true);
        HeaderLabel.gameObject.SetActive(true);        
        DividerAndLabelReveal.Play();
        HeaderLabelReveal.Reset();
        HeaderLabelReveal.Play(true);

        AddAllItems();

      }
    }

    public override void HideWidget()
    {
      Divider.SetActive(false);
      HeaderLabel.gameObject.SetActive(false);
      DeactivateGridChildren( ItemGrid );
      SpellProgress.SetActive(false);
    }
    public override void SkipReveal()
    {
      // The flag is set before coroutines stop so that the Adjusted durations read zero for
      // anything that runs afterwards.
      m_skipReveal = true;
      StopAllCoroutines();
    }

    public override void RevealWidget()
    {
      // The ordered lists must exist before RevealSpells indexes into them.
      InitDataAndPosition();
      Divider.SetActive(true);
      HeaderLabel.gameObject.SetActive(true);
      DividerAndLabelReveal.Play();

      StartCoroutine( RevealSpells() );
    }

    private void InitDataAndPosition()
    {
      m_creaturesDeployed = GameManager.CombatManager.GetMinionsDeployed();

      uint spellsInUse = 0;
      uint minionsInUse = 0;

      // The grid is centred for one item here and again, further down, for the final count of
      // spells and creatures once they are known.
      DkUtil.CenterGridHorizontally(ItemGrid, 1);

      m_orderedSpellsUsed = new List<ScoreboardListItem.Data>();
      m_orderedMinionsDeployed = new List<ScoreboardListItem.Data>();
      
      // Spells follow the order of the game's spell list and only those present in the summary are
      // kept; the summary value becomes the item's count.
      foreach (string spell in GameManager.CoreData.spells)
      {
        if (m_combatSummary.spells.ContainsKey(spell))
        {
          m_orderedSpellsUsed.Add(new ScoreboardListItem.Data(m_combatSummary.spells[spell], spell));
          spellsInUse++;
        }
      }


      // The active immortal, the captured immortal and the guild banner are removed from the
      // deployed-creature map and added with a count of 1 and their own minion type, so they are
      // not listed again as ordinary minions below.
      if (m_combatSummary.UsedActiveImmortal())
      {
        m_creaturesDeployed.Remove(m_combatSummary.active_immortal_used);
        m_orderedMinionsDeployed.Add(new ScoreboardListItem.Data(1, m_combatSummary.active_immortal_used, MinionType.MT_ACTIVE_IMMORTAL));
        minionsInUse++;
      }

      if (m_combatSummary.UsedCapturedImmortal())
      {
        m_creaturesDeployed.Remove(m_combatSummary.captured_immortal_used);
        m_orderedMinionsDeployed.Add(new ScoreboardListItem.Data(1, m_combatSummary.captured_immortal_used, MinionType.MT_CAPTURED_IMMORTAL));
        minionsInUse++;
      }

      if (m_combatSummary.UsedGuildBanner())
      {
        m_creaturesDeployed.Remove("skeleton_banner");
        // The banner item also carries the attacker's guild icon.
        m_orderedMinionsDeployed.Add(new ScoreboardListItem.Data(1, "skeleton_banner", MinionType.MT_GUILD_BANNER_HOLDER, m_combatSummary.attacker_guild_icon));
        minionsInUse++;
      }

      // Add all creatures to show.
      foreach (KeyValuePair<string, uint> entry in m_creaturesDeployed)
      { 
        m_orderedMinionsDeployed.Add(new ScoreboardListItem.Data(entry.Value, entry.Key, MinionType.MT_MINION));
        minionsInUse++;
      }
      
      DkUtil.CenterGridHorizontally(ItemGrid, (int)(spellsInUse + minionsInUse));

      // Sort followed by Reverse leaves both lists in descending order of the item data's
      // comparison.
      m_orderedMinionsDeployed.Sort();
      m_orderedMinionsDeployed.Reverse();
      m_orderedSpellsUsed.Sort();
      m_orderedSpellsUsed.Reverse();
    }

    private IEnumerator RevealMinions()
    {
      // The header fade is replayed before creatures start appearing.
      yield return new WaitForSeconds( CreatureRevealDelay );
      HeaderLabel.gameObject.SetActive(true);
      HeaderLabelReveal.Reset();
      HeaderLabelReveal.Play(true);

      // Add items and display them as we go.
      int numMinionTypes = m_orderedMinionsDeployed.Count;

      // Each creature waits for its own tween-in before the next is added, so three creatures take
      // three tween-in durations to fill the grid.
      for (int i = 0; i < numMinionTypes; i++)
      {
        float waitTime = ShowMinionItem(i, ItemGrid, i);
        yield return new WaitForSeconds(waitTime);
      }

      // Wait a moment after all minions are displayed.
      yield return new WaitForSeconds(ViewItemsDuration);

      // After the pause, every list item plays its tween out and the widget reports completion.
      FadeOutScoreboardListItemGrid(ItemGrid);
      this.OnFinished();
    }

    /// <summary>
    /// Sort callback for the grid: it negates the item data comparison so items that compare higher
    /// are placed first.
    /// </summary>
    public static int SortByOrderValue(Transform a, Transform b)
    {
      ScoreboardListItem boardItemA = a.GetComponent<ScoreboardListItem>();
      ScoreboardListItem boardItemB = b.GetComponent<ScoreboardListItem>();

      return -boardItemA.ItemData.CompareTo(boardItemB.ItemData, true);
    }

    private bool IsImmortal(ScoreboardListItem.Data data)
    {
      if (data.type == MinionType.MT_ACTIVE_IMMORTAL || data.type == MinionType.MT_CAPTURED_IMMORTAL)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Copies the creature template under the grid with unit scale and zero local position, names
    /// it after its list index and fills it. It then re-sorts the grid and returns the tween-in
    /// duration for the caller to wait on.
    /// </summary>
    private float ShowMinionItem(int index, UIGrid grid, int indexInGrid)
    {
      ScoreboardCreatureListItem gridItemData = MinionListItem;

      ScoreboardCreatureListItem newItem = (ScoreboardCreatureListItem)Instantiate(gridItemData);
      Transform tran = newItem.transform;
      tran.parent = grid.transform;
      tran.localScale = Vector3.one;
      tran.localPosition = Vector3.zero;
      tran.name = "Creature" + index;
      newItem.gameObject.SetActive(true);
      float waitTime = PopulateMinionDeployed(newItem, m_orderedMinionsDeployed[index], index);      

      //Sort for queued animation.
      grid.SortFunction = SortByOrderValue;
      grid.Reposition();

      AudioController.PostEvent(AudioController.Ui.MinionIcon);

      return waitTime;
    }

    /// <summary>
    /// Sets the creature data, starts the tween-in and returns its duration in seconds.
    /// </summary>
    private float PopulateMinionDeployed(ScoreboardCreatureListItem item, ScoreboardListItem.Data data, int index)
    {
      item.SetDataAsCreature(data);
      item.PlayTweenIn();
      return item.TweenIn.duration;
    }

    /// <summary>
    /// Same set-up as ShowMinionItem but for a spell. It returns the new item so RevealSpells can
    /// play its level-up tween and show its tier.
    /// </summary>
    private ScoreboardListItem ShowSpellItem(int index, UIGrid grid, int indexInGrid)
    {
      ScoreboardListItem gridItemData = SpellListItem;

      ScoreboardListItem newItem = (ScoreboardListItem)Instantiate(gridItemData);
      Transform tran = newItem.transform;
      tran.parent = grid.transform;
      tran.localScale = Vector3.one;
      tran.localPosition = Vector3.zero;
      tran.name = "Spell" + index;
      newItem.gameObject.SetActive(true);
      PopulateSpellUsed(newItem, m_orderedSpellsUsed[index], index);

      AudioController.PostEvent(AudioController.Ui.SpellIcon);
      
      //Sort for queued animation.
      grid.SortFunction = SortByOrderValue;
      grid.Reposition();

      // Force a play, because it doesn't play on the first frame it's activated.
      newItem.TweenIn.Reset();
      newItem.TweenIn.Play(true);

      return newItem;
    }

    private void PopulateSpellUsed(ScoreboardListItem item, ScoreboardListItem.Data data, int index)
    {
      item.SetDataAsSpell(data);
      item.PlayTweenIn();
    }

    private bool ShowSpellProgress()
    {
      // Don't show spell progress in main tutorial, in test combats, and during PvP replays.
      return !DkUtil.InMainTutorial && !GameManager.IsCombatTypeTest() && !DkUtil.IsCurrentGameState<PvpReplayState>();
    }
    /// <summary>
    /// For example, 0 becomes 0.000001 while 0.4 passes through unchanged; values above 1 are not
    /// clamped here.
    /// </summary>
    private void SetSliderValue(UISlider slider, float value)
    {
        // ** Sliders will round the visual amount filled if you provide a value of 0.
        // ** Instead of setting the slider value to 0, set it to a negligible value 
        // ** to prevent this.
        value = Mathf.Max(value, 0.000001f);

        slider.sliderValue = value;
    }

    private IEnumerator RevealSpells()
    {
      yield return new WaitForSeconds(SpellRevealDelay);

      // Old grid children are deactivated before the first spell so only this reveal's items are
      // visible.
      UIGrid grid = ItemGrid;
      grid.gameObject.SetActive(true);
      DeactivateGridChildren(grid);
      
      int numSpellTypes = m_orderedSpellsUsed.Count;
      int index = 0;
      float waitTime = AdjustedSpellAdvanceToNextDuration;

      while (index < numSpellTypes)
      {
        if ( m_skipReveal )
        {
          yield break;
        }

        // From the second spell on, existing items first slide one cell to the right, and the loop
        // waits out that slide before adding the new spell.
        if (index > 0)
        {
          float shiftTime = ShiftGridChildren(grid);
          yield return new WaitForSeconds(shiftTime);
        }
        waitTime = AdjustedSpellAdvanceToNextDuration;
        m_currentSpellItem = ShowSpellItem(index, grid, index);

        if (ShowSpellProgress())
        {
          SpellXPProgressText.text = string.Empty;
          // SetupProgressBar returns 0 when nothing should be animated. The fill loop below is
          // then skipped and the bar is set straight to its final value.
          float progressBarTime = SetupProgressBar(m_orderedSpellsUsed[index].itemName);
          
          HeaderLabel.gameObject.SetActive(false);
          SpellProgress.SetActive(true);
          SpellProgressReveal.Reset();
          SpellProgressReveal.Play(true);
          SpellNameLabel.text = StringTables.Spell.GetValue("SPELL_" + m_orderedSpellsUsed[index].itemName);

          yield return new WaitForSeconds(SpellProgressFillDelay);

          float timeElapsed = 0f;

          // Linear fill from start to end XP over progressBarTime: with start 40, end 70, max 100
          // and t = 0.5, the text shows 55/100 and the slider 0.55. Elapsed time is added after
          // the yield, so each frame draws before time advances.
          while (timeElapsed < progressBarTime)
          {
            float t = Mathf.Clamp01(timeElapsed / progressBarTime);
            float currentXp = (float)m_spellStartXp + (float)(m_spellEndXp - m_spellStartXp) * t;
            SpellXPProgressText.text = StringTables.Ui["GENERIC_METER_FORMAT", Mathf.RoundToInt(currentXp), m_spellMaxXp];
            SetSliderValue(SpellXPProgress, currentXp / m_spellMaxXp);
            yield return null;
            timeElapsed += Time.deltaTime;
          }

          SpellXPProgressText.text = StringTables.Ui["GENERIC_METER_FORMAT", m_spellEndXp, m_spellMaxXp];
          SetSliderValue(SpellXPProgress, ((float)m_spellEndXp / m_spellMaxXp));
          // Hold time per spell is the advance duration plus the visible time, 1 + 0.5 = 1.5
          // seconds with the defaults. The level-up tween's duration is added when the spell
          // tiered up.
          waitTime += SpellProgressBarVisibleTime;

          if (m_spellLeveledUp)
          {
            if (m_currentSpellItem != null)
            {
              // The field is replaced by the current item's own level-up tween, whose Finished
              // callback shows the raised tier and hides the count once it ends.
              SpellLevelUpTween = m_currentSpellItem.LevelUpTween;
              m_currentSpellItem.IncreaseItemTier(1);
            }

            if (SpellLevelUpTween != null)
            {
              SpellLevelUpTween.enabled = true;
              SpellLevelUpTween.Reset();
              SpellLevelUpTween.Play();
              SpellLevelUpTween.Finished = SpellLevelUpFinished;
              waitTime += SpellLevelUpTween.Duration;
            }
          }

        }

        yield return new WaitForSeconds(waitTime);
        index++;
      }

      // After the last spell, the progress panel fades out and the creature reveal begins, which
      // in turn ends the widget.
      SpellProgressReveal.Play(false);
      StartCoroutine(RevealMinions());
    }
    
    /// <summary>
    /// Computes the XP animation for one spell and returns how long the fill should take, or 0 when
    /// there is nothing to animate. Gain is uses × exp_per_use for the current tier, the end is the
    /// player's stored experience, and the start is end minus gain. The cap is exp_to_next_tier
    /// adjusted by the spell-experience perk. Example: 3 uses at 10 each with 70 stored gives start
    /// 40 and end 70; with a cap of 60 the end is clamped to 60 and the spell counts as leveled up.
    /// </summary>
    private float SetupProgressBar(string spell)
    {
      m_spellLeveledUp = false;
      m_spellStartXp = 0;
      m_spellEndXp = 0;
      m_spellXpGain = 0;
      m_spellMaxXp = 1;
      if (GameManager.CoreData == null || GameManager.CurrentPlayer == null)
      {
        return 0f;
      }
      SpellXPGainText.text = string.Empty;
      TieredSpellData spellData = GameManager.CoreData.GetTieredSpellData(spell);
      if (spellData == null)
      {
        return 0f;
      }

      int tier = GameManager.CurrentPlayer.GetSpellTier(spell);
      // A negative tier from the player data is treated as tier 0.
      tier = Mathf.Max(0, tier);
      SpellData tierData = spellData.GetTier(tier);
      if (tierData == null)
      {
        return 0f;
      }

      PlayerData.SpellTier tierInfo = GameManager.CurrentPlayer.GetSpellTierProgress(spell);
      if (tierInfo == null)
      {
        return 0f;
      }

      m_spellXpGain = m_combatSummary.spells[spell] * tierData.exp_per_use;
      m_spellEndXp = tierInfo.experience;
      m_spellStartXp = m_spellEndXp - m_spellXpGain;
      
      m_spellMaxXp = GameManager.CurrentPlayer.CalcPerkUint32(PerkType.PT_SPELL_EXPERIENCE, tierData.exp_to_next_tier); 
      m_spellLeveledUp = false;
      
      if (m_spellEndXp >= m_spellMaxXp)
      {
        m_spellLeveledUp = true;
        m_spellEndXp = m_spellMaxXp;
      }

      // No rise to show, for example a zero gain or a start already at the cap: the bar is shown
      // full, no level-up plays and no fill time is returned.
      if (m_spellStartXp >= m_spellEndXp)
      {
        m_spellLeveledUp = false;
        SpellXPProgress.sliderValue = 1f;
        return 0f;
      }

      // To prevent divide by 0 warnings.
      if (m_spellMaxXp == 0)
      {
        m_spellMaxXp = 1;
      }

      // The total slider shows the end point at once, while the progress slider starts from the
      // start point and is filled by RevealSpells.
      SetSliderValue(SpellXPTotal, (float)m_spellEndXp / m_spellMaxXp);
      SpellXPGainText.text = StringTables.Ui["GENERIC_PLUS_FORMAT", m_spellXpGain];
      SpellGainTweenGroup.Play();

      float spellXpStartRounddown = (float)m_spellStartXp;
      SpellXPProgressText.text = StringTables.Ui["GENERIC_METER_FORMAT", Mathf.RoundToInt(spellXpStartRounddown), m_spellMaxXp];
      SetSliderValue(SpellXPProgress, spellXpStartRounddown / m_spellMaxXp);

      return SpellProgressBarFillDuration;
    }

    /// <summary>
    /// Callback for the level-up tween, set in RevealSpells.
    /// </summary>
    private void SpellLevelUpFinished()
    {
      m_currentSpellItem.ShowItemTier();
      m_currentSpellItem.HideItemCount();
    }

    /// <summary>
    /// Children are deactivated rather than destroyed, so items from earlier reveals remain under
    /// the grid but hidden.
    /// </summary>
    private void DeactivateGridChildren(UIGrid grid)
    {
      int numChildren = grid.transform.childCount;

      for (int i = 0; i < numChildren; i++)
      {
        Transform item = grid.transform.GetChild(i);
        item.gameObject.SetActive(false);
      }
    }

    /// <summary>
    /// Tweens every list item from its current local position to one cellWidth further right, e.g.
    /// x 0 to 100 with a 100 cell width. It returns SpellSlideDelay so the caller waits for the
    /// slide.
    /// </summary>
    private float ShiftGridChildren(UIGrid grid)
    {
      int numChildren = grid.transform.childCount;

      for (int i = 0; i < numChildren; i++)
      {
        Transform child = grid.transform.GetChild(i);
        ScoreboardListItem childItem = child.GetComponent<ScoreboardListItem>();

        if (childItem != null)
        {
          TweenPosition tweenPos = childItem.GetComponent<TweenPosition>();

          if (tweenPos != null)
          {
            Vector3 spawn = child.localPosition;

            tweenPos.duration = SpellSlideDelay;
            tweenPos.from = spawn;
            spawn.x += grid.cellWidth;
            tweenPos.to = spawn;
            tweenPos.Reset();
            tweenPos.Play(true);
          }
        }
      }
      return SpellSlideDelay;
    }

    /// <summary>
    /// Children without a ScoreboardListItem are left as they are.
    /// </summary>
    private void FadeOutScoreboardListItemGrid(UIGrid grid)
    {
      foreach (Transform child in grid.transform)
      {
        ScoreboardListItem item = child.gameObject.GetComponent<ScoreboardListItem>();

        if (item != null)
        {
          item.PlayTweenOut();
        }
      }
    }

    /// <summary>
    /// Adds every creature and then every spell with no waits; the durations returned by
    /// ShowMinionItem are not used here.
    /// </summary>
    private void AddAllItems()
    {
      DeactivateGridChildren(ItemGrid);
      HeaderLabel.gameObject.SetActive(true);
      Divider.SetActive(true);
      HeaderLabel.gameObject.SetActive(true);
      DividerAndLabelReveal.Play();

      ItemGrid.gameObject.SetActive(true);

      // Add items and display them as we go.
      int numMinionTypes = m_orderedMinionsDeployed.Count;

      for (int i = 0; i < numMinionTypes; i++)
      {
        ShowMinionItem(i, ItemGrid, i);
      }

      int numSpellTypes = m_orderedSpellsUsed.Count;

      for (int i = 0; i < numSpellTypes; i++)
      {
        ShowSpellItem(i, ItemGrid, i);
      }
    }
}
