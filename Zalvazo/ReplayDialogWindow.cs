/*
 * Shows an attacked dialog when the player has combat summaries newer than the last timestamp
 * marked seen. TryShow queues TryShowInternal on the ActionQueue. That method gathers the new
 * summaries into the static list, sums their elo deltas and opens the window. The dialog shows the
 * rank view first, then the replay list, through the back-key chain Open, Continue, Close. Close
 * saves the current clock as last seen, logs telemetry and moves the queue on unless the replay
 * window is showing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReplayDialogWindow : MonoBehaviour
{
	[SerializeField]
	GameObject Window;
	[SerializeField]
	UILabel WindowTitle;

	[SerializeField]
	RankView Rank;

	[SerializeField]
	ReplayView Replays;

	[SerializeField]
	GameObject HappyHorny;
	[SerializeField]
	GameObject ScaredHorny;

	/// <summary>
	/// Sum of elo_delta over m_summaries; static so the nested views can read it.
	/// </summary>
	static int delta_elo = 0;

	/// <summary>
	/// Shared with ReplayView and refilled only when the saved timestamp differs from the clock.
	/// </summary>
	private static readonly List<CombatSummary> m_summaries = new List<CombatSummary>();

	public static ReplayDialogWindow Instance
	{
		get;
		private set;
	}

	void Awake()
	{
		// Only the first instance registers; a later one leaves Instance unchanged.
		if (Instance == null)
		{
			Instance = this;
		}
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	void OnCloseClick()
	{
		BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
	}
	void OnContinueClick()
	{
		BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
	}
	void OnBattleReplaysClick()
	{
		BackKeyController.RemoveLast(BackKeyController.BackKeyCallbackKey.NONE);
		// OnReplayWindowClosed unsubscribes and moves the action queue on. CallNextAction in Close
		// skips that step while the replay window is showing.
		ReplayWindow.WindowClosed += OnReplayWindowClosed;
		MenuUIController.ShowReplayWindow();
		Close();
	}
	void OnRearmClick()
	{
		// OnRearmTrapsClosed unsubscribes and refreshes the rearm button, so it hides once no
		// rearm cost remains.
		RearmWindow.WindowClosed += OnRearmTrapsClosed;
		BuildUIController.OpenRearmAllWindowClicked();
	}

	public static void TryShow()
	{
		ActionQueue.QueueAction(TryShowInternal, ActionQueue.Priority.None);
	}

	public static bool IsWindowOpen
	{
		get { return Instance != null && Instance.Window.activeSelf; }
	}

	/// <summary>
	/// The return value tells ActionQueue whether to go on. True means nothing was shown: no
	/// instance, no player, no summaries or nothing new. False means the window opened, and Close
	/// will call the next action.
	/// </summary>
	static bool TryShowInternal()
	{
		if (Instance == null)
		{
			return true;
		}

		if (GameManager.CurrentPlayer != null && GameManager.CurrentPlayer.combat_summaries.Count > 0)
		{
			var timestamp = GetTimeStamp();
			var last = PlayerPrefs.GetString("last_seen_combat_summary_string");
			long lastTimestamp = 0;
			if (!string.IsNullOrEmpty(last))
			{
				// A missing or unparsable pref leaves lastTimestamp at 0, so every summary with
				// attack_time above 0 counts as new.
				long.TryParse(last, out lastTimestamp);
			}

			if (!timestamp.Equals(lastTimestamp))
			{
				// This means that a new summary exists
				m_summaries.Clear();
				delta_elo = 0;
				for (var i = 0; i < GameManager.CurrentPlayer.combat_summaries.Count; i++)
				{
					var summary = GameManager.CurrentPlayer.combat_summaries[i];
					// Keeps only attacks after the saved time. With a saved value of 1000 and
					// summaries at 900 and 1200, only the 1200 one is kept, and delta_elo equals
					// its elo_delta.
					if (summary.attack_time > lastTimestamp)
					{
						m_summaries.Add(summary);
						delta_elo += summary.elo_delta;
					}
				}

				if (m_summaries.Count > 0)
				{
					Instance.Open();
					return false;
				}
			}
		}

		return true;
	}

	static void CallNextAction()
	{
		if (MenuUIController.IsReplayWindowShowing() == false)
		{
			ActionQueue.CallNextAction();
		}
	}

	static long GetTimeStamp()
	{
		return SyncClock.Current;
	}

	void Open()
	{
		Window.SetActive(true);

		AudioController.PostEvent(AudioController.Voice.BeenAttacked, 0f);

		// Back navigation from the rank view calls Continue, which shows the replay list and
		// pushes Close as the next back step.
		BackKeyController.PushNavigationCallback(Continue);
		Replays.Active = false;
		Rank.Active = true;
	}

	void Close()
	{
		// Achievement popups come first; the tutorial hint queue starts only when none were
		// processed.
		if (BuildUIController.ProcessCachedAchievements() == false)
		{
			MonoSingleton<TutorialController>.Instance.StartHintSequenceQueue();
		}

		Window.SetActive(false);

		// Report the summaries being declared seen
		m_summaries.ForEach(summary => TelemetryManager.LogDefendDungeonStolen(summary.elo_delta, summary.gold, summary.stone));

		// Saves the clock at close rather than the newest attack_time, and saves nothing when no
		// summaries were gathered.
		if (m_summaries.Count > 0)
		{
			// Save the last seen combat summary to the player's preferences
			PlayerPrefs.SetString("last_seen_combat_summary_string", GetTimeStamp().ToString());
		}

		CallNextAction();
	}

	void Continue()
	{
		Rank.Active = false;
		Replays.Active = true;
		BackKeyController.PushNavigationCallback(Close);
	}

	void OnRearmTrapsClosed()
	{
		RearmWindow.WindowClosed -= OnRearmTrapsClosed;
		Replays.RefreshRearmButton();
	}

	void OnReplayWindowClosed()
	{
		ReplayWindow.WindowClosed -= OnReplayWindowClosed;
		ActionQueue.CallNextAction();
	}

	[System.Serializable]
	class RankView
	{
		[SerializeField]
		GameObject ViewParent;

		public bool Active
		{
			get { return ViewParent.activeSelf; }
			set { SetActive(value); }
		}

		void SetActive(bool active)
		{
			ViewParent.SetActive(active);

			if (active)
			{
				// A delta above zero shows HappyHorny; zero or below shows ScaredHorny.
				ReplayDialogWindow.Instance.HappyHorny.SetActive(delta_elo > 0);
				ReplayDialogWindow.Instance.ScaredHorny.SetActive(delta_elo <= 0);

				var playerLeague = GameManager.CurrentPlayer.league;
				if (playerLeague.was_promoted)
				{
					ReplayDialogWindow.Instance.WindowTitle.text = StringTables.Ui["SCOREBOARD_LEAGUE_RANK_UP"];
				}
				else if (playerLeague.was_demoted)
				{
					ReplayDialogWindow.Instance.WindowTitle.text = StringTables.Ui["SCOREBOARD_LEAGUE_RANK_DOWN"];
				}
				else
				{
					// With no promotion or demotion, the back step runs the pushed Continue
					// callback and skips straight to the replay list.
					BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
				}
			}
		}
	}

	[System.Serializable]
	class ReplayView
	{
		[SerializeField]
		GameObject ViewParent;
		[SerializeField]
		UIGrid Grid;
		[SerializeField]
		UIResourceDisplay Trophies;
		[SerializeField]
		GameObject ReplaysButton;
		[SerializeField]
		GameObject RearmButton;
		[SerializeField]
		Transform LeftButtonPosition;
		[SerializeField]
		Transform MiddleButtonPosition;
		[SerializeField]
		ReplayDialogWindowListItem ListItemPrefab;

		public bool Active
		{
			get { return ViewParent.activeSelf; }
			set { SetActive(value); }
		}

		void SetActive(bool active)
		{
			ViewParent.SetActive(active);

			if (active)
			{
				ReplayDialogWindow.Instance.WindowTitle.text = StringTables.Ui["DIALOG_YOU_WERE_ATTACKED_TITLE"];
				SetData(m_summaries);
			}
		}

		public void RefreshRearmButton()
		{
			var rearmTrapsEnabled = DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.REARM_TRAPS);
			// The rearm button shows only when the rearm system switch is on and the rearm cost is
			// above zero. The replays button moves to the left slot when the rearm button shows,
			// else to the middle.
			rearmTrapsEnabled &= GameManager.Layout.RearmAllTrapsCost() > 0;

			RearmButton.SetActive(rearmTrapsEnabled);

			ReplaysButton.transform.parent = RearmButton.activeSelf ? LeftButtonPosition : MiddleButtonPosition;
			ReplaysButton.transform.localPosition = Vector3.zero;
		}

		void SetData(List<CombatSummary> data)
		{
			Trophies.SetResource(ResourceMeter.Resource.ELORating, delta_elo);

			DkUtil.PopulateGrid(Grid.transform, ListItemPrefab, data,
				(item, summary, index) => { item.SetData(summary); });

			RefreshRearmButton();
		}
	}
}
