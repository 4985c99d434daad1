/*
 * Builds the achievements screen as three collapsible lists (unclaimed, incomplete and completed)
 * inside one draggable, clipped panel. EnumerateAchievements combines the static achievement
 * definitions with the player's records and turns them into AchievementEntry objects held in three
 * lists. PopulateLists then lays each list out in its table's grid through PopulateListItem. Both
 * steps run together in Start, in OnEnable, and through PullPlayerRecord whenever the current
 * player raises an unlock or claim event. Toggling a table scrolls the panel so that table sits at
 * the top, then clamps the panel back inside its bounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsWindow : MonoBehaviour {
	public enum EnumerateType {
		INITIAL,
		REFRESH
	}

	/// <summary>
	/// Data for one row: the achievement, the rank shown, progress toward that rank, and whether a
	/// claim button should appear.
	/// </summary>
	public class AchievementEntry {
		public AchievementsData.Achievement achievement;
		public AchievementsData.Rank rank;
		public int value;
		public int progress;
		public int maxProgress;
		public bool claimable;

		/// <summary>
		/// List items use this to pick their tints and to decide whether to show the claimed check
		/// icon.
		/// </summary>
		public bool Complete { get { return (progress >= maxProgress); } }

		/// <summary>
		/// Looks up the target rank's definition and lets DkUtil derive progress and maxProgress
		/// from rankProgress. value copies maxProgress, and the row's objective text is built from
		/// it.
		/// </summary>
		public void Refresh(AchievementsData.Achievement achievementData, int rankProgress, int targetRank) {
			this.achievement = achievementData;
			this.rank = achievement.GetRank((uint)targetRank);
			DkUtil.GetAchievementProgress(achievement, rank, rankProgress, out progress, out maxProgress);
			value = maxProgress;
		}
	}

	public AchievementsWindowListItem AchievementPrefab;
	public UIDraggablePanel DraggablePanel;
	public UIScrollBar Scrollbar;
	/// <summary>
	/// Subtracted from the panel's clip width to get each row's width.
	/// </summary>
	public float ScrollbarSpace;

	/// <summary>
	/// Vertical gap between rows, since each row sits at index * -(row height + Spacing).
	/// </summary>
	public float Spacing = 7;
	/// <summary>
	/// Added to the table's y when MoveTableToTop scrolls a toggled table to the top.
	/// </summary>
	public float TableResetOffset = 57;
	public CollapsibleTable UnclaimedTable;
	public CollapsibleTable IncompleteTable;
	public CollapsibleTable CompletedTable;
	public UILabel TitleLabel;

	/// <summary>
	/// Found under each table in Awake, and PopulateLists skips any grid that is null.
	/// </summary>
	private UIGrid m_unclaimedGrid;
	private UIGrid m_incompleteGrid;
	private UIGrid m_completedGrid;
	/// <summary>
	/// Each list holds at most one entry per achievement key, because EnumerateAchievements looks
	/// an entry up by key before adding one.
	/// </summary>
	private readonly List<AchievementEntry> m_unclaimedAchievements = new List<AchievementEntry>();
	private readonly List<AchievementEntry> m_incompleteAchievements = new List<AchievementEntry>();
	private readonly List<AchievementEntry> m_completedAchievements = new List<AchievementEntry>();
	
	void Awake() {
		// Each table's Toggled event is wired here, so expanding or collapsing any table scrolls
		// it to the top.
		m_unclaimedGrid = UnclaimedTable.GetComponentInChildren<UIGrid>();
		m_completedGrid = CompletedTable.GetComponentInChildren<UIGrid>();
		m_incompleteGrid = IncompleteTable.GetComponentInChildren<UIGrid>();
		UnclaimedTable.Toggled += UnclaimedTableToggled;
		CompletedTable.Toggled += CompletedTableToggled;
		IncompleteTable.Toggled += IncompleteTableToggled;
	}

	void Start() {
		EnumerateAchievements(GameManager.CoreData.Achievements.achievements, GameManager.CurrentPlayer.achievements, EnumerateType.INITIAL);
		PopulateLists();
		// On a Japanese system language the title label is lowered by 10 units.
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			Vector3 pos = TitleLabel.gameObject.transform.localPosition;
			TitleLabel.gameObject.transform.localPosition = new Vector3(pos.x, pos.y - 10, pos.z);
		}
	}

	void OnEnable() {
		// Subscribes to the player's unlock and claim events while the window is enabled, so
		// changes show while it is open.
		RegisterForEvents(true);

		// An INITIAL pass rebuilds every list on each enable, which also drops unclaimed rows that
		// were claimed during an earlier visit.
		if (GameManager.CurrentPlayer != null) {
          EnumerateAchievements(GameManager.CoreData.Achievements.achievements, GameManager.CurrentPlayer.achievements, EnumerateType.INITIAL);
          PopulateLists();
        }
        
        UnclaimedTable.Expand();
        IncompleteTable.Expand();
		
		// Completed is expanded and then collapsed, so it is left collapsed while the other two
		// tables are open.
		CompletedTable.Expand();
		CompletedTable.Collapse();
		
		// Returns the scroll position to its start after the tables have changed size.
		DraggablePanel.ResetPosition();
	}

	void OnDisable() {
		RegisterForEvents(false);
		// The achievement button's badge is switched off only when no unclaimed entry is still
		// claimable.
		if (m_unclaimedAchievements.FindAll(a => a.claimable).Count == 0) {
			BadgeController.DisableBadge("achievement_button");
        }
        
        BadgeController.ClearDisableCache();
    }
    
	private void OnBackButtonClicked() {
		BackKeyController.GoBack();
	}

	private void UnclaimedTableToggled() {
		// Each handler passes its own table's local y, so MoveTableToTop knows how far to scroll.
		MoveTableToTop(UnclaimedTable.transform.localPosition.y);
	}
	
	private void IncompleteTableToggled() {
		MoveTableToTop(IncompleteTable.transform.localPosition.y);
	}
	
	private void CompletedTableToggled() {
		MoveTableToTop(CompletedTable.transform.localPosition.y);
	}

	/// <summary>
	/// Unlock and claim events both run a REFRESH pass, which keeps the unclaimed and completed
	/// rows already shown.
	/// </summary>
	private void CurrentPlayer_AchievementUnlocked(string key, uint rank) {
		PullPlayerRecord();
	}

	private void CurrentPlayer_AchievementClaimed(string key, uint rank) {
		PullPlayerRecord();
	}

	/// <summary>
	/// Sorts each visible achievement into up to three lists. The record's rank is treated as the
	/// first rank not yet reached, and rank_to_be_claimed as the first rank not yet claimed. Ranks
	/// below rank_to_be_claimed count as completed, and ranks from there up to rank count as
	/// unclaimed.
	/// </summary>
	private void EnumerateAchievements(List<AchievementsData.Achievement> achievements, List<PlayerData.AchievementRecord> records, EnumerateType enumerateType) {
		// INITIAL empties all three lists. REFRESH keeps the unclaimed and completed entries,
		// while the incomplete list is always rebuilt.
		if (enumerateType == EnumerateType.INITIAL) {
			m_unclaimedAchievements.Clear();
			m_completedAchievements.Clear();
		}
		m_incompleteAchievements.Clear();

		// Records are indexed by key, and if a key appears twice the later record wins.
		Dictionary<string, PlayerData.AchievementRecord> map = new Dictionary<string, PlayerData.AchievementRecord>();
		
		foreach (PlayerData.AchievementRecord record in records) {
			map[record.key] = record;
      	}
        
		foreach (AchievementsData.Achievement achievement in achievements) {
			// An achievement with no visible ranks is left out of every list.
			if (achievement.NumVisibleRanks == 0) {
				continue;
			}
			int highestRank = achievement.ranks.Count - 1; 
			PlayerData.AchievementRecord record = null;
        	map.TryGetValue(achievement.key, out record);
			// With no record both ranks are 0. Nothing is then completed or unclaimed, and rank 0
			// is the first incomplete rank.
			int claimedRank = (record != null) ? (int)record.rank : 0;
			int claimableRank = (record != null) ? (int)record.rank_to_be_claimed : 0;
			int lastCompletedRank = -1;
			
			int firstUnclaimedRank = -1;
			
			int firstIncompleteRank = -1;
			// When every rank is visible, the three ranks follow directly from the record. With
			// five ranks, rank 3 and rank_to_be_claimed 1, the results are last completed 0, first
			// unclaimed 1 and first incomplete 3. A rank of 5, past the highest rank 4, leaves
			// nothing incomplete.
			bool skipChecks = (achievement.NumVisibleRanks >= achievement.ranks.Count);
			if (skipChecks) {
				lastCompletedRank = (claimableRank - 1);
				firstIncompleteRank = (claimedRank <= highestRank) ? claimedRank : -1;
				firstUnclaimedRank = (claimableRank < claimedRank) ? claimableRank : -1;
			} else {
				// Otherwise, ranks flagged skip_achievement_window are passed over, and the last
				// completed rank is the highest unflagged rank below rank_to_be_claimed.
				for (int i = claimableRank - 1; i >= 0; --i) {
					if (! achievement.ranks[i].skip_achievement_window) {
						lastCompletedRank = i;
						break;
					}
				}
				
				// Walking up from rank_to_be_claimed, the first unflagged rank below rank becomes
				// the unclaimed one. The first unflagged rank at or above rank becomes the
				// incomplete one and ends the walk. If every remaining rank is flagged, both
				// results stay -1.
				for (int i = claimableRank; i <= highestRank; ++i) {
					if (! achievement.ranks[i].skip_achievement_window) {
						if ((i < claimedRank) && (firstUnclaimedRank == -1)) {
							firstUnclaimedRank = i;
						}
						
						if (i >= claimedRank) {
							firstIncompleteRank = i;
							break;
						}
					}
				}
      		}

			if (lastCompletedRank != -1) { 
				AchievementEntry completeEntry = m_completedAchievements.Find(entry => entry.achievement.key == achievement.key);
				if (completeEntry == null) {
	              	completeEntry = new AchievementEntry();
	              	m_completedAchievements.Add(completeEntry);
            	}
            	// Completed and unclaimed rows pass int.MaxValue as progress, while incomplete
            	// rows use the record's value.
            	completeEntry.Refresh(achievement, int.MaxValue, lastCompletedRank);
			}
			
			AchievementEntry unclaimedEntry = m_unclaimedAchievements.Find(entry => entry.achievement.key == achievement.key);
			if (firstUnclaimedRank != -1) {
				if (unclaimedEntry == null) {
	              	unclaimedEntry = new AchievementEntry();
	              	m_unclaimedAchievements.Add(unclaimedEntry);
            	}
            		unclaimedEntry.Refresh(achievement, int.MaxValue, firstUnclaimedRank);
					unclaimedEntry.claimable = true;
			} else if(unclaimedEntry != null) {
				unclaimedEntry.claimable = false;
			}
			
			AchievementEntry incompleteEntry = m_incompleteAchievements.Find(entry => entry.achievement.key == achievement.key);
			if (firstIncompleteRank != -1) {
				if (incompleteEntry == null) {
	              	incompleteEntry = new AchievementEntry();
	              	m_incompleteAchievements.Add(incompleteEntry);
            	}
            	// Progress toward the incomplete rank comes from the record's value, or is 0 when
            	// there is no record.
            	int rankProgress = (record == null) ? 0 : (int)record.value;
            	incompleteEntry.Refresh(achievement, rankProgress, firstIncompleteRank);
			} else if (incompleteEntry != null) {
				m_incompleteAchievements.Remove(incompleteEntry);
			}
		}
	}

	private void PullPlayerRecord() {
		EnumerateAchievements(GameManager.CoreData.Achievements.achievements, GameManager.CurrentPlayer.achievements, EnumerateType.REFRESH);
		PopulateLists();
	}

	private void PopulateLists() {
        if (m_unclaimedGrid != null) {
	        // With no unclaimed entries, the whole unclaimed table is hidden instead of being
	        // shown empty.
	        if (m_unclaimedAchievements.Count > 0) {
	            DkUtil.PopulateGrid<AchievementEntry, AchievementsWindowListItem>(m_unclaimedGrid.transform, AchievementPrefab, m_unclaimedAchievements, PopulateListItem);
	            UnclaimedTable.gameObject.SetActive(true);
				UnclaimedTable.MarkAsChanged(CollapsibleTable.ResetType.NO_RESET);
	        }
	        else {
	            UnclaimedTable.gameObject.SetActive(false); // hide unclaimed area if there are no unclaimed achievements for the player
				UnclaimedTable.MarkAsChanged(CollapsibleTable.ResetType.NO_RESET);
	        }
        }

        if (m_completedGrid != null) {
            // The completed and incomplete grids are repopulated whatever their count.
            DkUtil.PopulateGrid<AchievementEntry, AchievementsWindowListItem>(m_completedGrid.transform, AchievementPrefab, m_completedAchievements, PopulateListItem);
			CompletedTable.MarkAsChanged(CollapsibleTable.ResetType.NO_RESET);
        }
        
        if (m_incompleteGrid != null) {
            DkUtil.PopulateGrid<AchievementEntry, AchievementsWindowListItem>(m_incompleteGrid.transform, AchievementPrefab, m_incompleteAchievements, PopulateListItem);
			IncompleteTable.MarkAsChanged(CollapsibleTable.ResetType.NO_RESET);
        }
		
		// After the lists change size, the panel is clamped back inside its content bounds.
		RestrictAchievementsPanel();
	}

	private void PopulateListItem(AchievementsWindowListItem item, AchievementEntry data, int index) {
			// Rows stack downward: with Height 100 and Spacing 7, index 2 sits at y = -214.
			item.transform.localPosition = new Vector3(0, index * -(AchievementPrefab.Height + Spacing), 0);
			item.SetData(data);
			// Width is set after SetData and equals the panel's clip width minus ScrollbarSpace.
			item.ContainerWidth = DraggablePanel.panel.clipRange.z - ScrollbarSpace;
	}
	
	private void MoveTableToTop(float tableYPosition) {
		Vector3 panelOffset = new Vector3();
		// The offset cancels the panel's current y and the table's y, plus TableResetOffset. For
		// example, a panel at y 0, a table at y -300 and an offset of 57 move the panel up by 243.
		panelOffset.y = -(DraggablePanel.transform.localPosition.y + tableYPosition + TableResetOffset);
		DraggablePanel.MoveRelative(panelOffset);
		// Restricting is deferred through Invoke instead of running right after the move.
		Invoke("RestrictAchievementsPanel", 0.001f);
	}
	
	private void RestrictAchievementsPanel() {
		DraggablePanel.RestrictWithinBounds(true);
	}

	/// <summary>
	/// Both subscribing and unsubscribing do nothing when there is no current player.
	/// </summary>
	private void RegisterForEvents(bool register) {
		if (register) {
			if (GameManager.CurrentPlayer != null) {
				GameManager.CurrentPlayer.AchievementUnlocked += CurrentPlayer_AchievementUnlocked;
				GameManager.CurrentPlayer.AchievementClaimed += CurrentPlayer_AchievementClaimed;
          	}
		} else if (GameManager.CurrentPlayer != null) {
			GameManager.CurrentPlayer.AchievementUnlocked -= CurrentPlayer_AchievementUnlocked;
			GameManager.CurrentPlayer.AchievementClaimed -= CurrentPlayer_AchievementClaimed;
		} 
	}
}
