/*
 * Drives a post-battle results panel as a chain of reveal stages, each started when the previous
 * stage's tween or coroutine ends. OnEnable pulls the combat summary and deployed-minion counts
 * from the combat manager, and ShowWindow sets the heading, sound and effect. The background tween
 * then leads through BackgroundInFinished, HeadingTweenFinished, MinionsHeadingFinished,
 * SpellsHeadingFinished and ResourcesHeadingFinished, and the coroutines RevealMinions,
 * RevealSpells and RevealResources fill pooled grid items one at a time. The summary, the ordered
 * minion and spell lists and the spell XP fields are written by one stage and read by later ones,
 * so the stages must run in this order. FinishReveal restores item alpha at the end, and OnClose
 * updates rating-prompt preferences.
 */
using System.Collections;
using System.Collections.Generic;
using dkprotocol;
using UnityEngine;

public class ScoreboardWindow : MonoBehaviour
{
	public ScoreboardCreatureListItem MinionListItem;
	public ScoreboardListItem SpellListItem;
	public GameObject Background;
	public GameObject Heading;
	public UILabel VictoryDefeatLabel;
	public GameObject DamageStarsWaves;
	public UILabel DamageLabel;
	public GameObject IconAttack;
	public GameObject IconDefend;
	public GameObject StarsParent;
	public UISprite[] Stars;
	public GameObject WavesParent;
	public UILabel WavesLabel;
	public GameObject Minions;
	public UILabel MinionsLabel;
	/// <summary>
	/// Minion items fill these grids in array order, each up to its maxPerLine; minion types beyond
	/// the last grid's capacity are never shown.
	/// </summary>
	public UIGrid[] MinionGrids;
	public GameObject Spells;
	public GameObject SpellsProgress;
	public UILabel SpellsLabel;
	public UIGrid[] SpellGrids;
	public UISlider SpellXPTotal;
	public UISlider SpellXPProgress;
	public UIWidget SpellXPProgressWidget;
	public Color SpellLeveledUpColor;
	public UILabel SpellXPProgressText;
	public UILabel SpellXPGainText;
	public UITweenGroup SpellGainTweenGroup;
	public UITweener SpellLevelUpTween;
	public float SpellProgressBarFillTime;
	/// <summary>
	/// Extra seconds added to each spell's dwell time whenever the XP bar is shown, on top of
	/// SpellAdvanceToNextTime.
	/// </summary>
	public float SpellProgressBarVisibleTime = 0.25f;
	public float SpellAdvanceToNextTime;
	public GameObject VictoryVFX;
	public GameObject DefeatVFX;
	public GameObject Resources;
	public UILabel ResourcesLabel;
	public UIResourceDisplay GoldResourceDisplay;
	public UIResourceDisplay StoneResourceDisplay;
	public UIResourceDisplay BattlePointsResourceDisplay;
	public UIResourceDisplay BonusGoldResourceDisplay;
	public UIResourceDisplay BonusStoneResourceDisplay;
	public UIResourceDisplay BonusBattlePointsResourceDisplay;
	public UIResourceDisplay BonusGemResourceDisplay;
	public UIResourceDisplay BonusEvilResourceDisplay;
	public UIResourceDisplay ELODeltaResourceDisplay;
	public UIResourceDisplay GemsResourceDisplay;
	public UIGrid ResourcesGrid;
	public UIGrid BonusResourcesGrid;
	public GameObject BonusResourcesIcon;
	public float ResourcesAdvanceToNextTime;
	/// <summary>
	/// Alpha given to whichever resource column is not the effective one: the base column while a
	/// resource boost is active, or the bonus column while it is not.
	/// </summary>
	public float InactiveResourceAlpha = 0.55f;
	/// <summary>
	/// Pause after the last minion or resource item appears, before the next stage begins or the
	/// final alpha reset runs.
	/// </summary>
	public float ViewItemsDuration;
	public UILabel ReturnButtonLabel;

	CombatSummary m_combatSummary;
	/// <summary>
	/// Minion name to count deployed. RevealMinionsHeader removes immortal entries from this
	/// dictionary before building the display list.
	/// </summary>
	Dictionary<string, uint> m_creaturesDeployed;
	/// <summary>
	/// Spell XP values written by SetupProgressBar for the current spell and read by the bar
	/// animation in RevealSpells; each setup first resets them, so a setup that bails out leaves no
	/// earlier spell's values.
	/// </summary>
	uint m_spellStartXp;
	uint m_spellEndXp;
	uint m_spellMaxXp;
	uint m_spellXpGain;
	bool m_spellLeveledUp;
	/// <summary>
	/// Alpha each spell item drops to once the next spell takes focus; FinishReveal puts every item
	/// back to 1.
	/// </summary>
	float m_fadedItemAlphaValue = 0.5f;
	/// <summary>
	/// Filled from the widget in Start so SetupProgressBar can undo the level-up color before each
	/// spell.
	/// </summary>
	Color m_spellProgressNormalColor = new Color();
	List<ScoreboardCreatureListItem.Data> m_orderedMinionsDeployed;
	List<string> m_orderedSpellsUsed;
	/// <summary>
	/// Set on the first close press so the back navigation runs only once per scoreboard instance.
	/// </summary>
	bool m_scoreboardClosed = false;

	private void OnEnable()
	{
		// Without a combat manager nothing is set up and the window stays as it was.
		if (GameManager.CombatManager != null)
		{
			CombatSummary combatSummary = GameManager.CombatManager.GetCombatSummary();
			// Read together with the summary so the minion stage has counts even though it runs
			// several tweens later.
			m_creaturesDeployed = GameManager.CombatManager.GetMinionsDeployed();
			if (combatSummary != null)
			{
				// Stores the summary and starts the reveal chain; everything after this depends on
				// m_combatSummary being non-null.
				SetContent(combatSummary);

				// Set the text key based on whether or not we are a scouting scoreboard in a tutorial
				if(ReturnButtonLabel != null)
				{
					if(MonoSingleton<TutorialController>.Instance.ScoutingTutorialDungeon)
					{
						ReturnButtonLabel.text = StringTables.Tutorial["CLAIM_HEART"];
					}
					else
					{
						ReturnButtonLabel.text = StringTables.Ui["SCOREBOARD_RETURN_TO_DUNGEON"];
					}
				}
			}
			else
			{
				//This can happen if we exit out of a raid (after it's already been completed)
				//Resurrect for an example of this
				//We can't determine if we won or lost because the dungeon heart is already dead
				//So let's just silently close this window instead of trying to show scoreboard
				BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
				// Disabling here stops the reveal chain before it starts, since ShowWindow was
				// never called.
				gameObject.SetActive(false);
			}
		}
	}

	private void Start()
	{
		// Start runs after the first OnEnable, but the color is only read in SetupProgressBar,
		// which runs stages later.
		m_spellProgressNormalColor = SpellXPProgressWidget.color;

		ResourcesLabel.text = StringTables.Ui["REPLAY_RESOURCES"];
	}

	private void SetContent(CombatSummary summary)
	{
		m_combatSummary = summary;
		ShowWindow();
	}

	private void ShowWindow()
	{
		// Every section is hidden first so each can be switched on by its own stage as the chain
		// reaches it.
		Heading.SetActive(false);
		DamageStarsWaves.SetActive(false);
		Resources.SetActive(false);
		Minions.SetActive(false);
		Spells.SetActive(false);
		Background.SetActive(true);
		TweenHelper.StartTweens(Background, false);   // This triggers BackgroundInFinished at end.
	
		// The heading text picks scheduled raid first, then test dungeon, then the generic key,
		// for both win and loss.
		if (m_combatSummary.victory)
		{
			AudioController.PostEvent(AudioController.Voice.RaidWin);
			EffectController.Play(VictoryVFX, this.gameObject);
			if ( GameManager.DefenseRaid != null && GameManager.DefenseRaid.IsScheduleRaid )
			{
				VictoryDefeatLabel.text = StringTables.Ui["SCOREBOARD_HEADING_SCHEDULED_RAID_WIN"];
			}
			//Test Dungeon Win
			else if(GameManager.IsCombatTypeTest())
			{
				VictoryDefeatLabel.text = StringTables.Ui["SCOREBOARD_HEADING_TEST_DUNGEON_WIN"];
			}
			else
			{
				VictoryDefeatLabel.text = StringTables.Ui["SCOREBOARD_HEADING_WIN"];
			}
		}
		else
		{
			// sandbag mode determined by either the dungeon having less than 10%
			// damage in raids, or on defense by the player completing
			// no waves out of more than four
			if ( m_combatSummary.damage_percent < 10 && GameManager.CombatType != CombatType.PVE_DEFENSE )
			{
				AudioController.PostEvent(AudioController.Voice.RaidSandbag);
			} else if (GameManager.CombatType == CombatType.PVE_DEFENSE
					&& GameManager.DefenseRaid.NumWavesCompleted < 1 && GameManager.DefenseRaid.waves.Count > 4)
			{
				AudioController.PostEvent(AudioController.Voice.RaidSandbag);
			} else
			{
				AudioController.PostEvent(AudioController.Voice.RaidFail);
			}
			EffectController.Play(DefeatVFX, this.gameObject);
			if ( GameManager.DefenseRaid != null && GameManager.DefenseRaid.IsScheduleRaid )
			{
				VictoryDefeatLabel.text = StringTables.Ui["SCOREBOARD_HEADING_SCHEDULED_RAID_LOSS"];
			}
			//Test Dungeon Loss
			else if(GameManager.IsCombatTypeTest())
			{
				VictoryDefeatLabel.text = StringTables.Ui["SCOREBOARD_HEADING_TEST_DUNGEON_LOSS"];
			}
			else
			{
				VictoryDefeatLabel.text = StringTables.Ui["SCOREBOARD_HEADING_LOSS"];
			}
		}
	}

	private void BackgroundInFinished()
	{
		Heading.SetActive(true);
		TweenHelper.StartTweens(Heading, false);  // This triggers HeadingTweenFinished at end.

		// In the scouting tutorial the damage and stars row stays hidden, and RevealMinionsHeader
		// also returns early, so the chain ends after the heading.
		if(!MonoSingleton<TutorialController>.Instance.ScoutingTutorialDungeon)
		{
			ShowDamagePercentAndStars();
		}
	}

	private void ShowDamagePercentAndStars()
	{
		DamageStarsWaves.SetActive(true);

		// A non-null defense raid selects the defend layout: heart health and waves instead of
		// damage and stars.
		if(GameManager.DefenseRaid != null)
		{
			// For a defense the percentage shown is the heart's remaining health, not damage
			// dealt.
			Building heart = GameManager.Layout.GetDungeonHeart();
			int percent = 100;
			if(heart != null) {
				var hpPercent = 0f;
				if(heart.MaxHitPoints > 0) {
					// Example: 350 of 1000 hit points gives 0.35, rounded to 35%. A missing heart
					// shows 100%, and a zero maximum shows 0%.
					hpPercent = ((float)heart.HitPoints / (float)heart.MaxHitPoints);
				}
				percent = (int)Mathf.Round(hpPercent * 100f);
			}
			DamageLabel.text = StringTables.Ui["GENERIC_PERCENT_FORMAT", percent];

			//calculate the waves defeated
			if ( GameManager.DefenseRaid != null && GameManager.DefenseRaid.IsScheduleRaid )
			{
				WavesLabel.text = StringTables.Ui.GetValue("WAVES_SURVIVED_SCHEDULED_RAID_COUNT", GameManager.DefenseRaid.NumWavesCompleted, GameManager.DefenseRaid.waves.Count);
			}
			else
			{
				WavesLabel.text = StringTables.Ui.GetValue("WAVES_SURVIVED_COUNT", GameManager.DefenseRaid.NumWavesCompleted, GameManager.DefenseRaid.waves.Count);
			}
			WavesParent.SetActive(true);
			StarsParent.SetActive(false);

			//Different Icon state
			IconAttack.SetActive(false);
			IconDefend.SetActive(true);
		}
		else
		{
			// The damage percent is truncated to an int for the label, while CalculateStars
			// receives the untruncated value.
			DamageLabel.text = StringTables.Ui["GENERIC_PERCENT_FORMAT", (int)m_combatSummary.damage_percent];

			//Determine star count based on the percentage and destroyed heart values
			int numStars = DkUtil.CalculateStars(m_combatSummary.damage_percent, m_combatSummary.destroyed_heart);

			//Star count
			for (int i = 0; i < Stars.Length; i++)
			{
				// Fills stars from the left; with three sprites and numStars 2 the result is
				// filled, filled, empty.
				Stars[i].spriteName = (i < numStars) ? "icon_raid_star" : "icon_raid_star_empty";
			}

			WavesParent.SetActive(false);
			StarsParent.SetActive(true);

			//Different Icon state
			IconAttack.SetActive(true);
			IconDefend.SetActive(false);
		}

		TweenHelper.StartTweens(DamageStarsWaves, false);
	}

	private void HeadingTweenFinished(UITweener tween)
	{
		RevealMinionsHeader();
	}

	private void RevealMinionsHeader()
	{
		// Ending here leaves minions, spells and resources unrevealed in the scouting tutorial.
		if( MonoSingleton<TutorialController>.Instance.ScoutingTutorialDungeon)
		{
			return;
		}

		Minions.SetActive(true);

		// Must activate the grids before we message them or else ResetPosition doesn't work.
		foreach (UIGrid grid in MinionGrids)
		{
			grid.gameObject.SetActive(true);
		}

		// Hey we need to calculate the total number of minions deployed to show to player.
		uint totalMinionsDeployed = 0;
		m_orderedMinionsDeployed = new List<ScoreboardCreatureListItem.Data>();
		// Each immortal counts as one unit and is removed from the dictionary so it is not listed
		// a second time as an ordinary minion.
		if (m_combatSummary.UsedActiveImmortal())
		{
			m_creaturesDeployed.Remove(m_combatSummary.active_immortal_used);
			m_orderedMinionsDeployed.Add(new ScoreboardCreatureListItem.Data(1, m_combatSummary.active_immortal_used, MinionType.MT_ACTIVE_IMMORTAL));
			totalMinionsDeployed++;
		}
		if (m_combatSummary.UsedCapturedImmortal())
		{
			m_creaturesDeployed.Remove(m_combatSummary.captured_immortal_used);
			m_orderedMinionsDeployed.Add(new ScoreboardCreatureListItem.Data(1, m_combatSummary.captured_immortal_used, MinionType.MT_CAPTURED_IMMORTAL));
			totalMinionsDeployed++;
		}
		foreach (KeyValuePair<string, uint> pair in m_creaturesDeployed)
		{
			m_orderedMinionsDeployed.Add(new ScoreboardCreatureListItem.Data(pair.Value, pair.Key, MinionType.MT_MINION));
			// Example: one active immortal plus 3 of one minion and 2 of another gives a total of
			// 6 across three rows.
			totalMinionsDeployed += pair.Value;
		}
		m_orderedMinionsDeployed.Sort();   // Use the IComparable interface to order the list.

		MinionsLabel.text = StringTables.Ui["SCOREBOARD_ROW_MINIONS_USED_LABEL", totalMinionsDeployed];
		TweenHelper.StartTweens(MinionsLabel.gameObject, false);       // This triggers MinionsHeadingFinished at end.
	}

	private void MinionsHeadingFinished()
	{
		StartCoroutine(RevealMinions());
	}

	private IEnumerator RevealMinions()
	{
		// Deactivate all items from each grid if there are any.
		foreach (UIGrid grid in MinionGrids)
		{
			// Hides pooled items left from an earlier showing so only this battle's entries are
			// visible.
			DeactivateGridChildren(grid);
		}

		int numMinionTypes = m_orderedMinionsDeployed.Count;
		int index = 0;
		int gridIndex = 0;
		int indexInGrid = 0;
		while (index < numMinionTypes)
		{
			// Running out of grids ends the reveal early; remaining minion types are skipped.
			if (gridIndex >= MinionGrids.Length)
			{
				break;
			}

			UIGrid grid = MinionGrids[gridIndex];
			grid.gameObject.SetActive(true);
			// The item's tween-in duration paces the reveal, so the next minion appears when this
			// one finishes animating.
			float waitTime = ShowMinionItem(index, grid, indexInGrid);
			yield return new WaitForSeconds(waitTime);

			index++;
			indexInGrid++;
			// Example: with maxPerLine 5 and seven minion types, items 0 to 4 go in the first grid
			// and 5 and 6 in the second, where indexInGrid restarts at 0.
			if (indexInGrid >= grid.maxPerLine)
			{
				indexInGrid = 0;
				gridIndex++;
			}
		}

		yield return new WaitForSeconds(ViewItemsDuration);

		//Fade out minions
		foreach (UIGrid grid in MinionGrids)
		{
			FadeOutScoreboardListItemGrid(grid);
		}

		RevealSpellsHeader();
	}

	float ShowMinionItem(int index, UIGrid grid, int indexInGrid)
	{
		ScoreboardCreatureListItem newItem;
		Transform newTransform;

		// Make a new list item.
		if (indexInGrid >= grid.transform.childCount)
		{
			newItem = (ScoreboardCreatureListItem) Instantiate(MinionListItem);
			newTransform = newItem.transform;
			newTransform.parent = grid.transform;
			newTransform.localScale = Vector3.one;
			newTransform.localPosition = Vector3.zero;
			newTransform.name = index.ToString();
		}
		else
		{
			// Or reactivate an old one.
			newTransform = grid.transform.GetChild(indexInGrid);
			newItem = newTransform.GetComponent<ScoreboardCreatureListItem>();
		}
		newItem.gameObject.SetActive(true);

		// Set up the item's appearance.
		float waitTime = PopulateMinionDeployed(newItem, m_orderedMinionsDeployed[index], index);

		// Center the grid for the number of children it currently has.
		DkUtil.CenterGridHorizontally(grid, indexInGrid + 1);

		// Play appearance sound.
		AudioController.PostEvent(AudioController.Ui.MinionIcon);

		return waitTime;
	}

	float PopulateMinionDeployed(ScoreboardCreatureListItem item, ScoreboardCreatureListItem.Data data, int index)
	{
		item.SetData(data);
		item.PlayTweenIn(0f);

		// The caller waits for this duration before revealing the next item.
		return item.TweenIn.duration;
	}

	void DeactivateGridChildren(UIGrid grid)
	{
		int num = grid.transform.childCount;
		for (int i = 0; i < num; i++)
		{
			Transform transform = grid.transform.GetChild(i);
			transform.gameObject.SetActive(false);
		}
	}

	void FadeOutScoreboardListItemGrid(UIGrid grid)
	{
		// Children without a ScoreboardListItem component are skipped.
		foreach(Transform child in grid.transform)
		{
			var item = child.gameObject.GetComponent<ScoreboardListItem>();
			if (item != null) {
				item.PlayTweenOut();
			}
		}
	}

	/// <summary>
	/// Undoes the fading that SetGridItemAlpha applies during the spell reveal, for every child
	/// whether active or not.
	/// </summary>
	void UnAlphaGrid(UIGrid grid)
	{
		for (int i = 0; i < grid.transform.childCount; ++i)
		{
			SetGridItemAlpha(grid, i, 1f);
		}
	}

	private void RevealSpellsHeader()
	{
		Spells.SetActive(true);

		foreach (UIGrid grid in SpellGrids)
		{
			grid.gameObject.SetActive(false);
		}

		SpellsProgress.SetActive(false);

		uint totalSpellsUsed = 0;
		m_orderedSpellsUsed = new List<string>();
		// Enforce the order of the spells as the player sees it in their spellbook.
		foreach (string spellName in GameManager.CoreData.spells)
		{
			if (m_combatSummary.spells.ContainsKey(spellName))
			{
				m_orderedSpellsUsed.Add(spellName);
				totalSpellsUsed += m_combatSummary.spells[spellName];
			}
		}

		// If we're in a tutorial, don't award the spell XP because they were cast against fake monsters.
		if(!ShowSpellProgress())
		{
			// Only the label is zeroed; the ordered list is still filled, so spell items are still
			// shown.
			totalSpellsUsed = 0;
		}

		SpellsLabel.text = StringTables.Ui["SCOREBOARD_ROW_SPELLS_USED_LABEL", totalSpellsUsed];
		TweenHelper.StartTweens(SpellsLabel.gameObject, false);        // This triggers SpellsHeadingFinished at end.
	}

	private void SpellsHeadingFinished()
	{
		StartCoroutine(RevealSpells());
	}

	bool ShowSpellProgress() {
		// The XP bar is shown only outside tutorials, test dungeons and PvP replays;
		// RevealSpellsHeader and RevealSpells both rely on this check.
		return !DkUtil.IsInTutorial && !GameManager.IsCombatTypeTest() && !DkUtil.IsCurrentGameState<PvpReplayState>();
	}

	private IEnumerator RevealSpells()
	{
		// Deactivate all items from each grid if there are any.
		foreach (UIGrid grid in SpellGrids)
		{
			grid.gameObject.SetActive(true);
			DeactivateGridChildren(grid);
		}
		if(ShowSpellProgress()) {
			SpellsProgress.SetActive(true);
		} else {
			SpellsProgress.SetActive(false);
		}

		int numSpellTypes = m_orderedSpellsUsed.Count;
		int index = 0;
		int gridIndex = 0;
		int indexInGrid = 0;
		// Reset for each spell inside the loop because the bar and level-up time are added on top
		// of it.
		float waitTime = SpellAdvanceToNextTime;
		while (index < numSpellTypes)
		{
			if (gridIndex >= SpellGrids.Length)
			{
				break;
			}

			UIGrid grid = SpellGrids[gridIndex];
			grid.gameObject.SetActive(true);
			waitTime = SpellAdvanceToNextTime;
			ShowSpellItem(index, grid, indexInGrid);

			//Spell XP Progress
			if (ShowSpellProgress())
			{
				// A return of 0 means setup bailed out or the spell is already maxed; the fill
				// loop is then skipped and the bar is set straight to the end value below.
				float fillDuration = SetupProgressBar(m_orderedSpellsUsed[index]);

				float timeElapsed = 0f;
				while(timeElapsed < fillDuration) {
					var t = Mathf.Clamp01(timeElapsed / fillDuration);
					// Linear fill driven by elapsed frame time; example: start 90, end 150 at t
					// 0.5 shows 120 of the maximum.
					float currentXp = m_spellStartXp + (m_spellEndXp - m_spellStartXp)* t;
					SpellXPProgressText.text = StringTables.Ui["GENERIC_METER_FORMAT", Mathf.RoundToInt(currentXp), m_spellMaxXp];
					SetSliderValue(SpellXPProgress, currentXp / m_spellMaxXp);

					yield return null;
					timeElapsed += Time.deltaTime;
				}

				// The final write after the loop guarantees the bar ends exactly at the end value,
				// since the loop stops before t reaches 1.
				SpellXPProgressText.text = StringTables.Ui["GENERIC_METER_FORMAT", m_spellEndXp, m_spellMaxXp];
				SetSliderValue(SpellXPProgress, (float)m_spellEndXp/ m_spellMaxXp);

				waitTime += SpellProgressBarVisibleTime;
				// On a level-up the widget color changes and the level-up tween plays; its
				// duration is added so the next spell waits for it to finish.
				if(m_spellLeveledUp) {
					SpellXPProgressWidget.color = SpellLeveledUpColor;
					SpellLevelUpTween.enabled = true;
					SpellLevelUpTween.Reset();
					SpellLevelUpTween.Play(true);

					waitTime += SpellLevelUpTween.duration;

					if(StringTables.Ui.HasValue("SCOREBOARD_SPELL_LEVEL_UP")) {
						SpellXPProgressText.text = StringTables.Ui.GetValue("SCOREBOARD_SPELL_LEVEL_UP");
					}
				}
			}

			yield return new WaitForSeconds(waitTime);
			// Dims the finished spell so the one shown next stands out; FinishReveal restores full
			// alpha.
			SetGridItemAlpha(grid, indexInGrid, m_fadedItemAlphaValue);

			index++;
			indexInGrid++;
			if (indexInGrid >= grid.maxPerLine)
			{
				indexInGrid = 0;
				gridIndex++;
			}
		}

		// The progress bar is hidden once all spells are shown, before the resource stage starts.
		SpellsProgress.SetActive(false);

		RevealResourcesHeader();
	}

	void ShowSpellItem(int index, UIGrid grid, int indexInGrid)
	{
		ScoreboardListItem newItem;
		Transform newTransform;

		// Make a new list item.
		if (indexInGrid >= grid.transform.childCount)
		{
			newItem = (ScoreboardListItem) Instantiate(SpellListItem);
			newTransform = newItem.transform;
			newTransform.parent = grid.transform;
			newTransform.localScale = Vector3.one;
			newTransform.localPosition = Vector3.zero;
			newTransform.name = index.ToString();
		}
		else
		{
			// Or activate an old one.
			newTransform = grid.transform.GetChild(indexInGrid);
			newItem = newTransform.GetComponent<ScoreboardListItem>();
		}
		newItem.gameObject.SetActive(true);

		// Set up the item's appearance.

		PopulateSpellUsed(newItem, m_orderedSpellsUsed[index], index);

		// Play the appearance sound.
		// Center the grid for the number of children it currently has.
		AudioController.PostEvent(AudioController.Ui.SpellIcon);
		DkUtil.CenterGridHorizontally(grid, indexInGrid + 1);
	}

	/// <summary>
	/// Alpha is applied through a UIPanel on the child; children without one are unchanged.
	/// </summary>
	void SetGridItemAlpha(UIGrid grid, int index, float alpha) {
		Transform transform = grid.transform.GetChild(index);
		var panel = transform.gameObject.GetComponent<UIPanel>();
		if(panel != null) {
			panel.alpha = alpha;
		}
	}

	float SetupProgressBar(string spell)
	{
		//ensure proper start state
		SpellXPProgressWidget.color = m_spellProgressNormalColor;
		SpellXPGainText.text = string.Empty;
		m_spellLeveledUp = false;
		m_spellStartXp = 0;
		m_spellEndXp = 0;
		m_spellMaxXp = 1;

		//incase we clear out before tween is finished
		if(GameManager.CoreData == null || GameManager.CurrentPlayer == null)
		{
			return 0f;
		}

		//get spell info
		TieredSpellData spellData = GameManager.CoreData.GetTieredSpellData(spell);
		if(spellData == null)
		{
			return 0f;
		}

		//get player's spell info
		int playerSpellTier = GameManager.CurrentPlayer.GetSpellTier(spell);
		// A negative tier from the player data is clamped to 0 before the tier lookup.
		playerSpellTier = Mathf.Max(0, playerSpellTier);
		SpellData tierData = spellData.GetTier(playerSpellTier);

		if(tierData == null)
		{
			return 0f;
		}

		PlayerData.SpellTier playerTier = GameManager.CurrentPlayer.GetSpellTierProgress(spell);
		if(playerTier == null)
		{
			return 0f;
		}

		//determine current/next value
		m_spellXpGain = (uint)(m_combatSummary.spells[spell]) * tierData.exp_per_use;
		m_spellEndXp = playerTier.experience;
		// If experience is below the gain, the unsigned subtraction wraps to a large value and the
		// start >= end check below takes the max-level path.
		m_spellStartXp = m_spellEndXp - m_spellXpGain;
		m_spellMaxXp = GameManager.CurrentPlayer.CalcPerkUint32(PerkType.PT_SPELL_EXPERIENCE, tierData.exp_to_next_tier);
		m_spellLeveledUp = false;

		// Example: experience 230 against a maximum of 200 marks a level-up and shows the bar full
		// at 200.
		if(m_spellEndXp > m_spellMaxXp)
		{
			m_spellLeveledUp = true;

			//display at only the max
			m_spellEndXp = m_spellMaxXp;
		}

		//in the case of the player already being at max level
		if(m_spellStartXp >= m_spellEndXp) {
			m_spellLeveledUp = false;
			SpellXPProgress.sliderValue = 1f;
			return 0f;
		}

		//We haven't gotten server data yet, default to "is level 1 with no xp"
		if(m_spellMaxXp == 0)
		{
			m_spellMaxXp = 1;
		}

		// The total slider jumps to the end value while the progress slider animates toward it,
		// showing the gain as the gap between them.
		SetSliderValue(SpellXPTotal, (float)m_spellEndXp / m_spellMaxXp);
		SpellXPGainText.text = StringTables.Ui["GENERIC_PLUS_FORMAT", m_spellXpGain];

		SpellGainTweenGroup.Play(0f);

		return SpellProgressBarFillTime;
	}

	void PopulateSpellUsed(ScoreboardListItem item, string spellName, int index)
	{
		string spriteName = DkUtil.GetSpellSpriteName(spellName);
		// Reads the cast count from the summary by name; every name in m_orderedSpellsUsed came
		// from the summary's keys, so the lookup is present.
		uint times = m_combatSummary.spells[spellName];

		item.SetData(spriteName, times);
		item.PlayTweenIn(0f);
	}

	void SetSliderValue(UISlider slider, float value) {
		// Zero and negative values become 0.000001, so the slider never receives exactly zero.
		slider.sliderValue = Mathf.Max(value, 0.000001f);
	}

	void HideResources() {
		DeactivateGridChildren(ResourcesGrid);
		DeactivateGridChildren(BonusResourcesGrid);
	}

	private void RevealResourcesHeader()
	{
		Resources.SetActive(true);
		TweenHelper.StartTweens(ResourcesLabel.gameObject, false);   // This triggers ResourcesHeadingFinished at end.

		// Resource items are hidden right after the header tween starts, so the coroutine can
		// switch them on one at a time.
		HideResources();
	}
	
	IEnumerator RevealResources() {
		if (GameManager.CurrentPlayer == null)
		{
			yield break;
		}

		List<UIResourceDisplay> visibleResourceDisplays = new List<UIResourceDisplay>();
		List<ResourceDisplayVisibility> bonusResourceDisplays = new List<ResourceDisplayVisibility>();

		// Bonus columns are hidden when replaying a defend raid and in any tutorial.
		var showBonusResourceDisplays = !(DkUtil.IsCurrentGameState<PvpReplayState>() &&
		                              m_combatSummary.raid_type ==
		                              RaidType.RAID_DEFEND);
		showBonusResourceDisplays &= !DkUtil.IsInTutorial;

		//check boost status
		var hasResourceBoost = GameManager.CurrentPlayer.IsBoostActive(BoostType.BT_ABUNDANT_GROWTH);

		//Show or hide bonus icon
		BonusResourcesIcon.gameObject.SetActive(showBonusResourceDisplays);
		// The bonus icon is shown grey while no abundant growth boost is active.
		BonusResourcesIcon.GetComponent<UISprite>().grayscale = !hasResourceBoost;

		GoldResourceDisplay.SetResource(ResourceMeter.Resource.Gold, m_combatSummary.gold);
		// With the boost active the bonus column holds the real amount, so the base value is
		// dimmed; otherwise the bonus column is dimmed. Example: gold 1000 with bonus_gold 250
		// shows 1000 and 1250.
		GoldResourceDisplay.GetComponent<TweenAlpha>().to = showBonusResourceDisplays && hasResourceBoost ? InactiveResourceAlpha : 1f;
		visibleResourceDisplays.Add(GoldResourceDisplay);

		if(showBonusResourceDisplays) {
			BonusGoldResourceDisplay.SetResource(
				ResourceMeter.Resource.Gold,
				m_combatSummary.gold + m_combatSummary.bonus_gold);

			BonusGoldResourceDisplay.GetComponent<TweenAlpha>().to = hasResourceBoost ? 1f : InactiveResourceAlpha;
		}
		// Added whether or not it is shown, so bonus entries keep the same list index as their
		// base entries.
		bonusResourceDisplays.Add(new ResourceDisplayVisibility(BonusGoldResourceDisplay, showBonusResourceDisplays));

		StoneResourceDisplay.SetResource(ResourceMeter.Resource.Stone, m_combatSummary.stone);
		StoneResourceDisplay.GetComponent<TweenAlpha>().to = showBonusResourceDisplays && hasResourceBoost ? InactiveResourceAlpha : 1f;
		visibleResourceDisplays.Add(StoneResourceDisplay);

		if(showBonusResourceDisplays) {
			BonusStoneResourceDisplay.SetResource(ResourceMeter.Resource.Stone, m_combatSummary.stone + m_combatSummary.bonus_stone);
			BonusStoneResourceDisplay.GetComponent<TweenAlpha>().to = hasResourceBoost ? 1f : InactiveResourceAlpha;
		}
		bonusResourceDisplays.Add(new ResourceDisplayVisibility(BonusStoneResourceDisplay, showBonusResourceDisplays));

		if (GameManager.CombatType == CombatType.PVP_RAID)
		{
			BattlePointsResourceDisplay.SetResource(ResourceMeter.Resource.Battle, (int)m_combatSummary.battle_points_delta);
			BattlePointsResourceDisplay.GetComponent<TweenAlpha>().to = showBonusResourceDisplays && hasResourceBoost ? InactiveResourceAlpha : 1f;
			visibleResourceDisplays.Add(BattlePointsResourceDisplay);

			BonusBattlePointsResourceDisplay.SetResource(
				ResourceMeter.Resource.Battle,
				(int)m_combatSummary.battle_points_delta + m_combatSummary.bonus_bp);
			// Battle points always get a bonus entry marked visible, even when other bonus columns
			// are hidden.
			bonusResourceDisplays.Add(new ResourceDisplayVisibility(BonusBattlePointsResourceDisplay, true));

			ELODeltaResourceDisplay.SetResource(ResourceMeter.Resource.ELORating, m_combatSummary.elo_delta);
			ELODeltaResourceDisplay.GetComponent<TweenAlpha>().to = showBonusResourceDisplays && hasResourceBoost ? InactiveResourceAlpha : 1f;
			visibleResourceDisplays.Add(ELODeltaResourceDisplay);

			BonusEvilResourceDisplay.SetResource(
				ResourceMeter.Resource.ELORating,
				m_combatSummary.elo_delta); //Yes this shows the same value, there is no bonus for this resource
			bonusResourceDisplays.Add(new ResourceDisplayVisibility(BonusEvilResourceDisplay, showBonusResourceDisplays));
		}
		else if (GameManager.DefenseRaid != null && GameManager.DefenseRaid.IsScheduleRaid)
		{
			GemsResourceDisplay.SetResource(ResourceMeter.Resource.Gems, (int)m_combatSummary.gems);
			GemsResourceDisplay.GetComponent<TweenAlpha>().to = showBonusResourceDisplays && hasResourceBoost ? InactiveResourceAlpha : 1f;
			visibleResourceDisplays.Add(GemsResourceDisplay);

			if(showBonusResourceDisplays) {
				BonusGemResourceDisplay.SetResource(ResourceMeter.Resource.Gems, (int)m_combatSummary.gems + m_combatSummary.bonus_gems);

				BonusGemResourceDisplay.GetComponent<TweenAlpha>().to = hasResourceBoost ? 1f : InactiveResourceAlpha;
				// Added only when bonus columns are shown, so in that case the bonus list is
				// shorter than the visible list.
				bonusResourceDisplays.Add(new ResourceDisplayVisibility(BonusGemResourceDisplay, true));
			}
		}

		int index = 0;
		if(showBonusResourceDisplays)
		{
			TweenHelper.StartTweens(BonusResourcesIcon, false);
		}

		while(index < visibleResourceDisplays.Count) {
			Transform resourceDisplayTransform = visibleResourceDisplays[index].transform;
			resourceDisplayTransform.parent.gameObject.SetActive(true);
			TweenHelper.StartTweens(resourceDisplayTransform.gameObject, false);

			// Bonus entries are paired with base entries by index; the bounds check covers a
			// shorter bonus list.
			if(index < bonusResourceDisplays.Count) {
				Transform bonusResourceDisplayTransform = bonusResourceDisplays[index].m_resourceDisplay.transform;
				bonusResourceDisplayTransform.parent.gameObject.SetActive(true);
				// The parent is always activated to hold the grid slot, while the display itself
				// follows the visibility flag.
				bonusResourceDisplayTransform.gameObject.SetActive(bonusResourceDisplays[index].m_shouldShow);
				TweenHelper.StartTweens(bonusResourceDisplayTransform.gameObject, false);
			}

			// Both grids are recentered for index + 1 items so base and bonus columns stay aligned
			// as they grow.
			DkUtil.CenterGridHorizontally(ResourcesGrid, index + 1);
			DkUtil.CenterGridHorizontally(BonusResourcesGrid, index + 1);
			AudioController.PostEvent(AudioController.Ui.ResourceIcon);

			yield return new WaitForSeconds(ResourcesAdvanceToNextTime);
			index++;
		}

		yield return new WaitForSeconds(ViewItemsDuration);
		FinishReveal();
	}

	private void ResourcesHeadingFinished()
	{
		StartCoroutine(RevealResources());
	}

	void FinishReveal()
	{
		// Returns every minion and spell item to full alpha once the last resource has been shown.
		foreach (UIGrid grid in MinionGrids)
		{
			UnAlphaGrid(grid);
		}

		foreach (UIGrid grid in SpellGrids)
		{
			UnAlphaGrid(grid);
		}
	}

	void OnCloseScoreboardPressed()
	{
		if (!m_scoreboardClosed)
		{
			m_scoreboardClosed = true;
			BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
		}
	}

	public void OnClose()
	{
		var DidWin = m_combatSummary != null && m_combatSummary.victory && !GameManager.IsCombatTypeTest() && !DkUtil.IsInTutorial;

		// Runs only on a real win outside test dungeons and tutorials; the key makes it happen
		// once, and zeroing the suppress counter allows the rating check on the next opportunity.
		if(DidWin && RateAppWindow.DelayHasPassed() && !PlayerPrefs.HasKey("has_won_raid_after_delay"))
		{
			PlayerPrefs.SetInt("has_won_raid_after_delay", 1);
			//force check next time
			PlayerPrefs.SetInt("rate_app_suppress_counter", 0);
		}
	}

	/// <summary>
	/// Container for defining visibility state of the resource display objects.
	/// </summary>
	private class ResourceDisplayVisibility {
		/// <summary>
		/// m_shouldShow is passed to SetActive on the display in RevealResources; a false entry
		/// keeps its parent slot active but hides the display.
		/// </summary>
		public UIResourceDisplay m_resourceDisplay;
		public bool m_shouldShow;

		public ResourceDisplayVisibility(UIResourceDisplay resourceDisplay, bool shouldShow) {
			m_resourceDisplay = resourceDisplay;
			m_shouldShow = shouldShow;
		}
	}
}
