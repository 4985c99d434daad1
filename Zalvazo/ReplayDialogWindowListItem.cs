/*
 * Fills one row of the attacked dialog's list from a combat summary: attacker name, signed trophy
 * change, time since the attack, and a victory or defeat background color. A null summary hides
 * the row.
 */
using UnityEngine;

public class ReplayDialogWindowListItem : MonoBehaviour
{
	[SerializeField]
	UIDragPanelContents DragPanelContents;
	[SerializeField]
	UIStretch Border;
	[SerializeField]
	UISprite Background;
	[SerializeField]
	UILabel Player;
	[SerializeField]
	UILabel Trophies;
	[SerializeField]
	UILabel Timestamp;
	[SerializeField]
	Color VictoryColor;
	[SerializeField]
	Color DefeatColor;

	public void SetData(CombatSummary summary)
	{
		// Links the row to the draggable panel above its parent, so it scrolls and its border
		// stretches to that panel; the row must already be parented.
		DragPanelContents.draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(transform.parent.gameObject);
		Border.panelContainer = DragPanelContents.draggablePanel.panel;

		gameObject.SetActive(summary != null);

		if (summary != null)
		{
			Player.text = summary.player_name;

			Trophies.text = DkUtil.FormatAmountText(summary.elo_delta, showSign: true);

			// The timestamp is left empty when attack_time is at or after the current clock.
			long time_diff = SyncClock.Current - summary.attack_time;

			Timestamp.text = (time_diff > 0)
				? StringTables.Ui["DIALOG_YOU_WERE_ATTACKED_TIMESTAMP", DkUtil.FormatShortTimerTextMS(time_diff)]
				: string.Empty;

			Background.color = summary.victory ? VictoryColor : DefeatColor;
		}
	}
}
