/*
 * Shows the guild's pending invites and join requests in two grids and turns row button clicks
 * into GuildController requests. When the player is not in a guild, the grids instead show one row
 * for the player's own pending request or invite, labelled with the guild name. Refresh runs each
 * time guild client data loads. It rebuilds the rows and restores the selected row by account id,
 * because the item objects may change. Response handlers show a modal dialog when a request fails.
 * Event handlers are added in Start and removed in OnDestroy.
 */
using UnityEngine;
using System;
using dkprotocol;

public class GuildWindowNotificationsView : MonoBehaviour, IGuildWindowView
{
	[SerializeField] public UILabel WindowTitle;
	[SerializeField] public UIGrid InviteesGrid;
	[SerializeField] public UIDraggablePanel InviteesDragPanel;
	[SerializeField] public GuildWindowInviteeItem InviteesPrefab;
	[SerializeField] public UILabel InviteeNoPendingRequestsLabel;	

	[SerializeField] public UIGrid RequestersGrid;
	[SerializeField] public UIDraggablePanel RequestersDragPanel;
	[SerializeField] public GuildWindowRequesterItem RequestersPrefab;
	[SerializeField] public UILabel RequesterNoPendingRequestsLabel;
	
	/// <summary>
	/// Only one row per grid shows its buttons at a time. The account id is stored with the item so
	/// the selection can be matched to a new item after the grid is repopulated.
	/// </summary>
	private GuildWindowItem m_selectedInviteeItem;
	private UInt64 m_selectedInviteeAccountId;
	private GuildWindowItem m_selectedRequesterItem;
	private UInt64 m_selectedRequesterAccountId;

	#region IGuildWindowView implementation

	public void Refresh(GuildData data)
	{
		// Fills in one requester row. Rows that are not the selected item have their buttons
		// hidden, and a new item whose account id matches the stored selection is selected again.
		Action<GuildWindowRequesterItem, GuildData.GuildMember, int> populateRequesterAction = delegate(	GuildWindowRequesterItem item,
		                                                                                                 GuildData.GuildMember member,
		                                                                                                 int index)
		{
			item.DisplayName.text = member.playerName;

			item.OnAcceptButtonClick = OnRequesterAcceptButtonClick;
			item.OnDeclineButtonClick = OnRequesterDeclineButtonClick;
			item.OnVisitButtonClick = OnRequesterVisitButtonClick;
			item.OnButtonClicked = this.OnRequesterItemClicked;

			item.AcceptDragPanelContents.draggablePanel = RequestersDragPanel;
			item.DeclineDragPanelContents.draggablePanel = RequestersDragPanel;
			item.VisitDragPanelContents.draggablePanel = RequestersDragPanel;
			item.DragPanelContents.draggablePanel = RequestersDragPanel;

			item.EloLabel.text = member.elo.ToString();
			item.CombatScoreLabel.text = member.combatPoints.ToString();

			item.AccountId = member.playerAccountId;

			// The item differs from the stored one but has the same account id, so the selection
			// moves to this item.
			if (m_selectedRequesterItem != null && m_selectedRequesterAccountId == item.AccountId && item != m_selectedRequesterItem)
			{
				SetSelectedRequester(item);
			}
			else if (item != m_selectedRequesterItem)
			{
				item.HideButtons();
			}

			// Info is shown to leaders and lieutenants of the guild, and to a player who has been
			// invited and is not in a guild.
			if (this.CanShowRequesterButtons())
			{
				item.ShowInfo();
			}
			else
			{
				item.HideInfo();
			}

			// When the local player is an invitee, the row stands for the inviting guild, so the
			// visit button is hidden.
			if (GameManager.GuildData.IsGuildInvitee() == false)
			{
				item.ShowVisit();
			}
			else
			{
				item.HideVisit();
			}
		};

		// Fills in one invitee row, restoring or clearing the selection the same way as the
		// requester rows.
		Action<GuildWindowInviteeItem, GuildData.GuildMember, int> populateInviteeAction = delegate(	GuildWindowInviteeItem item,
		                                                                                             GuildData.GuildMember member,
		                                                                                             int index)
		{
			item.DisplayName.text = member.playerName;

			item.CancelDragPanelContents.draggablePanel = InviteesDragPanel;

			item.AccountId = member.playerAccountId;

			item.OnCancelButtonClick = OnInviteeCancelButtonClick;
			item.OnButtonClicked = this.OnInviteeItemClicked;

			if (m_selectedInviteeItem != null && m_selectedInviteeAccountId == item.AccountId && item != m_selectedInviteeItem)
			{
				SetSelectedInvitee(item);
			}
			else if (item != m_selectedInviteeItem)
			{
				item.HideButtons();
			}
		};

		if (data.IsInGuild())
		{
			DkUtil.PopulateGrid<GuildData.GuildMember, GuildWindowInviteeItem>(InviteesGrid.transform, InviteesPrefab, data.invitees, populateInviteeAction);
			InviteesGrid.Reposition();

			DkUtil.PopulateGrid<GuildData.GuildMember, GuildWindowRequesterItem>(RequestersGrid.transform, RequestersPrefab, data.requestors, populateRequesterAction);
			RequestersGrid.Reposition();

			InviteeNoPendingRequestsLabel.gameObject.SetActive(data.invitees.Count == 0);
			RequesterNoPendingRequestsLabel.gameObject.SetActive(data.requestors.Count == 0);
		}
		else
		{
			// The player's own record is shown only when it belongs to the local account;
			// otherwise both grids are emptied.
			if (data.thisPlayer.playerAccountId == ClientNet.PlayerAccountId)
			{
				GuildData.GuildMember[] mems = new GuildData.GuildMember[] {data.thisPlayer};
				// The single row shows the guild's name in place of a player name.
				mems[0].playerName = data.guildName;

				// A requestor's own request goes in the invitee grid, where its cancel button
				// sends a quit request. An invitee's invite goes in the requester grid, where
				// accept and decline answer the invite.
				if (data.thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.REQUESTOR)
				{
					DkUtil.PopulateGrid<GuildData.GuildMember, GuildWindowInviteeItem>(InviteesGrid.transform, InviteesPrefab, mems, populateInviteeAction);
					InviteesGrid.Reposition();
					InviteeNoPendingRequestsLabel.gameObject.SetActive(false);
					RequesterNoPendingRequestsLabel.gameObject.SetActive(true);
				}
				else if (data.thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.INVITEE)
				{
					DkUtil.PopulateGrid<GuildData.GuildMember, GuildWindowRequesterItem>(RequestersGrid.transform, RequestersPrefab, mems, populateRequesterAction);
					RequestersGrid.Reposition();
					RequesterNoPendingRequestsLabel.gameObject.SetActive(false);
					InviteeNoPendingRequestsLabel.gameObject.SetActive(true);
				}
			}
			else
			{
				GuildData.GuildMember[] mems = new GuildData.GuildMember[0];
				DkUtil.PopulateGrid<GuildData.GuildMember, GuildWindowInviteeItem>(InviteesGrid.transform, InviteesPrefab, mems, populateInviteeAction);
				InviteesGrid.Reposition();
				DkUtil.PopulateGrid<GuildData.GuildMember, GuildWindowRequesterItem>(RequestersGrid.transform, RequestersPrefab, mems, populateRequesterAction);
				RequestersGrid.Reposition();
				RequesterNoPendingRequestsLabel.gameObject.SetActive(true);
				InviteeNoPendingRequestsLabel.gameObject.SetActive(true);
			}
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		WindowTitle.text = StringTables.Guild["NOTIFICATION_TITLE"];
	}

	#endregion

	public void OnRequesterAcceptButtonClick(GuildWindowRequesterItem item, UInt64 accountId)
	{
		// In a guild, the click accepts another player's join request for accountId. Outside a
		// guild, it accepts the player's own invite, and accountId is not sent.
		if (GameManager.GuildData.IsInGuild())
		{
			GuildController.SendProcessJoinRequest(accountId, true);
		}
		else
		{
			GuildController.SendGuildInviteAcceptDecline(GuildInviteAcceptDeclineMsg.AcceptDecline.ACCEPT);
		}
		item.HideButtons();
	}

	public void OnRequesterDeclineButtonClick(GuildWindowRequesterItem item, UInt64 accountId)
	{
		// Declines in the same two ways as the accept handler.
		if (GameManager.GuildData.IsInGuild())
		{
			GuildController.SendProcessJoinRequest(accountId, false);
		}
		else
		{
			GuildController.SendGuildInviteAcceptDecline(GuildInviteAcceptDeclineMsg.AcceptDecline.DECLINE);
		}
		item.HideButtons();
	}

	public void OnRequesterVisitButtonClick(GuildWindowRequesterItem item, UInt64 accountId)
	{
		// Does nothing while the dungeon visit system is switched off.
		if (DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.VISIT_DUNGEON) == false)
			return;

		GameStateMachine.GameState = new VisitDungeonState(accountId);
	}

	public void OnRequesterItemClicked(GuildWindowRequesterItem item, UInt64 accountId)
	{
		SetSelectedRequester(item);
		// Lays out the grid again after the selection changes which row shows its buttons.
		RequestersGrid.Reposition();
	}

	public void OnInviteeCancelButtonClick(GuildWindowInviteeItem item, UInt64 accountId)
	{
		// In a guild, the click withdraws the invite sent to accountId. Outside a guild, the row
		// is the player's own request, and a quit request is sent instead.
		if (GameManager.GuildData.IsInGuild())
		{
			GuildController.SendCancelInviteRequest(accountId);
		}
		else
		{
			GuildController.SendGuildPlayerQuitRequest();
		}
		item.HideButtons();
	}

	public void OnInviteeItemClicked(GuildWindowInviteeItem item, UInt64 accountId)
	{
		SetSelectedInvitee(item);
	}

	private void GuildController_GuildClientDataLoaded(GuildClientData guildClientData)
	{
		Refresh(GameManager.GuildData);
	}

	private void GuildController_GuildInviteAcceptDeclineResponseReceived(GuildInviteAcceptDeclineResponse msg)
	{
		// Success needs no action; any other status shows an error dialog with a single confirm
		// button.
		if (msg.status == GuildInviteAcceptDeclineResponse.ResponseStatus.SUCCESS)
		{
			return;
		}
		else
		{
			string titleText = string.Empty;
			string bodyText = string.Empty;

			switch (msg.status)
			{
			// These statuses share the not-in-guild message, and any other failure uses the
			// general guild error.
			case GuildInviteAcceptDeclineResponse.ResponseStatus.INVITER_NOT_IN_GUILD:
			case GuildInviteAcceptDeclineResponse.ResponseStatus.INVITEE_NOT_IN_GUILD:
			case GuildInviteAcceptDeclineResponse.ResponseStatus.INVITEE_GUILD_ACCEPT_BLOCKED:
				bodyText = StringTables.Guild["DIALOG_NOT_IN_GUILD"];
				break;
			default:
				bodyText = StringTables.Guild["DIALOG_GENERAL_GUILD_ERROR"];
				break;
			}

			titleText = StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"];

			DialogWindow.ShowModal(titleText,
			                       bodyText,
			                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
		}
	}

	private void GuildController_ProcessJoinResponseReceived(ProcessJoinResponse msg)
	{
		// On success only a guild join is logged, because the grids refresh when the next guild
		// data arrives.
		if (msg.result == ProcessJoinResponse.ResponseStatus.SUCCESS)
		{
			// Data is udpated via update.

			TelemetryManager.LogGuildJoinLeave(true);
		}
		else
		{
			string titleText = string.Empty;
			string bodyText = string.Empty;

			switch (msg.result)
			{
			// Each failure reason has its own message, and unlisted reasons use the general error.
			case ProcessJoinResponse.ResponseStatus.FAILED_HANDLER_INSUFFICIENT_RANK:
				bodyText = StringTables.Guild["DIALOG_INVITER_NOT_HIGH_ENOUGH_RANK"];
				break;
			case ProcessJoinResponse.ResponseStatus.FAILED_GUILD_NOT_FOUND:
			case ProcessJoinResponse.ResponseStatus.FAILED_HANDLER_NOT_GUILD_MEMBER:
				bodyText = StringTables.Guild["DIALOG_NOT_IN_GUILD"];
				break;
			case ProcessJoinResponse.ResponseStatus.FAILED_REQUEST_ALREADY_PROCESSED:
				bodyText = StringTables.Guild["DIALOG_REQUEST_ALREADY_PROCESSED"];
				break;
			default:
				bodyText = StringTables.Guild["DIALOG_GENERAL_GUILD_ERROR"];
				break;
			}

			titleText = StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"];

			DialogWindow.ShowModal(titleText,
			                       bodyText,
			                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
		}
	}

	private void GuildController_CancelInviteResponseReceived(CancelGuildInviteResponse msg)
	{
	}

	private void Start()
	{
		GuildController.GuildClientDataLoaded += this.GuildController_GuildClientDataLoaded;
		GuildController.ProcessJoinResponseReceived += this.GuildController_ProcessJoinResponseReceived;
		GuildController.GuildInviteAcceptDeclineResponseReceived += this.GuildController_GuildInviteAcceptDeclineResponseReceived;
		GuildController.GuildCancelInviteResponseReceived += this.GuildController_CancelInviteResponseReceived;
	}

	private void OnDestroy()
	{
		GuildController.GuildClientDataLoaded -= this.GuildController_GuildClientDataLoaded;
		GuildController.ProcessJoinResponseReceived -= this.GuildController_ProcessJoinResponseReceived;
		GuildController.GuildInviteAcceptDeclineResponseReceived -= this.GuildController_GuildInviteAcceptDeclineResponseReceived;
		GuildController.GuildCancelInviteResponseReceived -= this.GuildController_CancelInviteResponseReceived;
	}

	private void SetSelectedRequester(GuildWindowRequesterItem requester)
	{
		this.SetSelectedItem(requester, this.CanShowRequesterButtons(), ref m_selectedRequesterAccountId, ref m_selectedRequesterItem);
	}

	private void SetSelectedInvitee(GuildWindowInviteeItem invitee)
	{
		GuildData data = GameManager.GuildData;

		// The && binds tighter than the ||, so buttons show for a leader or lieutenant in a guild,
		// or for a player whose own join request is pending.
		bool canShowButtons = data.IsInGuild() &&
				(data.thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.LEADER || data.thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.LIEUTENANT) ||
				data.IsGuildRequestor();

		this.SetSelectedItem(invitee, canShowButtons, ref m_selectedInviteeAccountId, ref m_selectedInviteeItem);
	}

	private void SetSelectedItem(GuildWindowItem clicked, bool canShowButtons, ref UInt64 accountId, ref GuildWindowItem selected)
	{
		// The previous selection always loses its buttons before the new choice is applied.
		if (selected != null)
		{
			selected.HideButtons();
		}

		// Clicking the selected row again clears the selection, so it works as a toggle. The
		// selection is also cleared when the player may not use the buttons; in both cases the
		// stored account id is reset to 0.
		if (clicked != null && canShowButtons && selected != clicked)
		{
			selected = clicked;
			selected.ShowButtons();
			accountId = selected.AccountId;
		}
		else
		{
			selected = null;
			accountId = 0;
		}
	}

	public bool CanShowRequesterButtons()
	{
		GuildData data = GameManager.GuildData;
		// The && binds tighter than the ||, so this is true for a leader or lieutenant in a guild,
		// or for a player with a pending invite.
		return data.IsInGuild() && (data.thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.LEADER ||
				data.thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.LIEUTENANT) ||
				data.IsGuildInvitee();
	}
}
