/*
 * Full-screen replay list with tabs for defends, attacks and notifications, chosen by comparing
 * tab labels with localized strings. Enabling turns off multi-touch, starts a revenge hint if any
 * incoming summary allows revenge, and forces the defends tab. Disabling restores multi-touch and
 * raises WindowClosed. Choosing a raid tab records in CameFromDefenseMenu whether the defends list
 * was the last one filled, then fills the grid with rows tied to the drag panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ReplayWindow : FullScreenUIWindow
{
	public ReplayScoreboardWindow ListItemPrefab;
	public UIDraggablePanel DragPanel;
	public UIGrid Grid;
	public UILabel NoSummariesLabel;
	public GameObject NotificationPanel;
	public GameObject ReplayPanel;
	public ReplayTabSelector[] Selectors;
	public int HeaderAbsoluteHeight;
	public float HeaderRelativeHeight;
	public int NormalScreenHeight;

	private string currentSelection = string.Empty;
	private RaidType m_type;

	/// <summary>
	/// Static so it keeps its value across window instances; it is set each time a raid list is
	/// filled.
	/// </summary>
	private static bool m_cameFromDefenseMenu = false;

	public static bool CameFromDefenseMenu
	{
		get
		{
			return m_cameFromDefenseMenu;
		}
		set
		{
			m_cameFromDefenseMenu = value;
		}
	}

	protected override void DoStart()
	{
	}

	protected override void DoEnable()
	{
		UICamera.mainCamera.GetComponent<UICamera>().allowMultiTouch = false;

		var first_good_revenge = GameManager.CurrentPlayer.combat_summaries.Find(s => s.allow_revenge);
		if (first_good_revenge != null)
		{
			MonoSingleton<TutorialController>.Instance.StartRevengeBonusHintSequence();
		}

		// Clearing the selection lets OnSelectionChange run, since it returns early when the new
		// label equals the current one.
		currentSelection = string.Empty;
		OnSelectionChange(StringTables.Ui["REPLAY_DEFENDS"]);
	}

	protected override void DoDisable()
	{
		var cam = UICamera.mainCamera;

		if (cam != null)
		{
			var i = cam.GetComponent<UICamera>();

			if (i != null)
			{
				i.allowMultiTouch = true;
				AudioController.PostEvent(AudioController.Ui.OverlayClose, 0f);
			}
		}

		if (WindowClosed != null)
		{
			WindowClosed();
		}
	}

	public static event Action WindowClosed;

	void PopulateReplayList(RaidType type)
	{
		m_type = type;
		List<CombatSummary> summaries;

		if (m_type == RaidType.RAID_ATTACK)
		{
			m_cameFromDefenseMenu = false;
			summaries = GameManager.CurrentPlayer.outgoing_combat_summaries;
		}
		else
		{
			m_cameFromDefenseMenu = true;
			summaries = GameManager.CurrentPlayer.combat_summaries;
		}

		if (summaries == null || summaries.Count == 0)
		{
			// currentSelection was already set by OnSelectionChange, so the message names the tab
			// being shown.
			NoSummariesLabel.text = StringTables.Ui["REPLAY_NO_REPLAYS_OF_TYPE_X", currentSelection];
			NoSummariesLabel.gameObject.SetActive(true);
		}
		else
		{
			NoSummariesLabel.gameObject.SetActive(false);
		}

		// The grid is filled even when the list is empty; the label above covers that case.
		DkUtil.PopulateGrid(Grid.transform, ListItemPrefab, summaries, PopulateReplay);

		Grid.Reposition();
	}

	void PopulateReplay(ReplayScoreboardWindow item, CombatSummary data, int index)
	{
		item.SetContent(data, m_type);
		AddObjectToDraggablePanel(item);
	}

	void AddObjectToDraggablePanel(ReplayScoreboardWindow item)
	{
		item.DraggablePanel = DragPanel;
	}

	void OnSelectorClick(GameObject selectorObj)
	{
		ReplayTabSelector selector = selectorObj.GetComponent<ReplayTabSelector>();

		if (selector != null)
		{
			OnSelectionChange(selector.Label.text);
		}
	}

	void OnCloseButtonClicked()
	{
		BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
	}

	void OnSelectionChange(string newSelection)
	{
		if (currentSelection == newSelection)
		{
			return;
		}

		NotificationPanel.SetActive(false);
		ReplayPanel.SetActive(false);

		foreach (ReplayTabSelector selector in Selectors)
		{
			if (selector != null)
			{
				// Matches by visible label text. If no selector carries newSelection,
				// currentSelection keeps its old value, while the panels are still switched below.
				if (newSelection == selector.Label.text)
				{
					selector.Select();
					currentSelection = newSelection;
				}
				else
				{
					selector.Deselect();
				}
			}
		}

		// A label matching none of the three strings leaves both panels hidden.
		if (newSelection == StringTables.Ui["REPLAY_DEFENDS"])
		{
			ReplayPanel.SetActive(true);
			DragPanel.ResetPosition();
			PopulateReplayList(RaidType.RAID_DEFEND);
		}
		else if (newSelection == StringTables.Ui["REPLAY_ATTACKS"])
		{
			ReplayPanel.SetActive(true);
			DragPanel.ResetPosition();
			PopulateReplayList(RaidType.RAID_ATTACK);
		}
		else if (newSelection == StringTables.Ui["NOTIFICATION_TITLE"])
		{
			NotificationPanel.SetActive(true);
		}
	}
}
