/*
 * Displays one guild's header stats and its member roster sorted by score, and turns roster-item
 * button presses into guild requests. Refresh runs PopulateHeader, PopulateRoster and PopulateIcon
 * in turn, and it runs again with GameManager.GuildData whenever GuildController raises
 * GuildClientDataLoaded, which is subscribed in Awake and removed in OnDestroy. PopulateRoster
 * computes m_totalTournamentPoints before building the grid items, and PopulateRosterItem then
 * uses it as the denominator for each member's share. m_selectedItem remembers the single roster
 * item whose extra info is open, so opening another item collapses the previous one.
 */
using System;
using System.Collections.Generic;
using dkprotocol;
using UnityEngine;

public class GuildWindowRosterView : MonoBehaviour, IGuildWindowView
{
	public UILabel WindowTitle;
	public UISprite IconSprite;
	public UISprite BannerSprite;
	public GuildWindowRosterItem RosterItemPrefab;
	public UIGrid RosterGrid;
	public UIDraggablePanel DragPanel;
	
	public UILabel MemberCount;
	public UILabel TypeLabel;
	
	public UILabel TrophiesLabel;
	public UILabel TournamentWinsLabel;
	public UILabel TournamentPointsLabel;
	public UILabel TournamentQualifiedLabel;
	public GameObject TournamentQualified;
	public GameObject TournamentPoints;
	public GameObject TournamentWins;
	public GameObject Trophies;
	public GameObject TournamentQualifiedElite;
	public GameObject TournamentQualifiedStandard;
	public GameObject Stars;
	
	public UISlider AchievementsMeter;
	public UILabel AchievementsMeterLabel;
	public UILabel GuildLevelLabel;
	public GameObject GoldDonatedParent;
	public UISlider GoldDonated;
	public UILabel GoldDonatedLabel;
	
	public RaidReadyView ReadyWindow;
	
	/// <summary>
	/// Item whose more-info panel is open. OnMoreInfoShown sets it, OnButtonHidden clears it, and
	/// Show collapses it.
	/// </summary>
	private GuildWindowRosterItem m_selectedItem;
	/// <summary>
	/// Account id stored by OnTestButton and read by OnReadyClicked. HideReadyWindow resets it to
	/// 0.
	/// </summary>
	private ulong m_testPlayerId;
	/// <summary>
	/// Sum of all members' tournament points. PopulateRoster must set it before PopulateRosterItem
	/// runs.
	/// </summary>
	private uint m_totalTournamentPoints;
	
	public Vector3 CenterHeaderPosition;
	public Vector3 LeftHeaderPosition;
	public Vector3 RightHeaderPosition;
	
	private void Awake()
	{
		GuildController.GuildClientDataLoaded += GuildController_GuildClientDataLoaded;

		// Placeholder title; PopulateHeader replaces it with the guild name on every Refresh.
		WindowTitle.text = StringTables.Guild["GUILD_TITLE"];
	}

	private void OnDestroy()
	{
		GuildController.GuildClientDataLoaded -= GuildController_GuildClientDataLoaded;
	}

	public void Refresh(GuildData data)
	{
		PopulateHeader(data);
		PopulateRoster(data);
		PopulateIcon(data);
	}
	
	public void Show()
	{
		// Collapses the previously expanded row so the roster reopens with every row collapsed.
		if(m_selectedItem != null)
		{
			m_selectedItem.HideMoreInfo();
		}
		
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	private void PopulateHeader(GuildData data)
	{
		WindowTitle.text = data.guildName;

		// A recruiting status outside the three cases leaves TypeLabel empty.
		string membershipTypeText = string.Empty;
		switch(data.recruitingStatus)
		{
			case GuildRecord.GuildRecruitingStatus.OPEN:
				membershipTypeText = StringTables.Guild["SETTINGS_BUTTON_PUBLIC"];
				break;
			case GuildRecord.GuildRecruitingStatus.INVITE_ONLY:
				membershipTypeText = StringTables.Guild["SETTINGS_BUTTON_INVITE"];
				break;
			case GuildRecord.GuildRecruitingStatus.CLOSED:
				membershipTypeText = StringTables.Guild["SETTINGS_BUTTON_CLOSED"];
				break;
		}
		
		TypeLabel.text = membershipTypeText;
		
		GuildPerkData guildPerkData = GameManager.CoreData.GuildPerks;
		uint guildLevel = data.GuildLevel;
		
		// The lookup index is the smaller of the perks level and guildLevel-1. For example, a
		// perks level of 5 and a guild level of 3 look up index 2. A zero result hides the gold
		// meter below.
		uint goldNeeded = guildPerkData.GetCumulativeGoldToUnlockNext(Mathf.Min(GameManager.CoreData.GuildPerks.GuildPerksLevel, (int)guildLevel-1));
		
		if(goldNeeded == 0)
		{
			GoldDonatedParent.SetActive(false);
		}
		else
		{
			GoldDonatedParent.SetActive(true);
			GoldDonatedLabel.text = StringTables.Ui["GENERIC_METER_FORMAT", DkUtil.FormatShortAmountText((int)data.goldDonated, false), DkUtil.FormatShortAmountText((int)goldNeeded, false)];
			// Fill fraction of the meter. For example, 3,000 donated against 12,000 needed gives
			// 0.25.
			GoldDonated.sliderValue = (float)data.goldDonated / goldNeeded;
		}
		
		uint currentAchievements = guildPerkData.GetNumAchievementsEarnedForNextLevel(guildLevel, data.AchievmentsEarned);
		uint guildAchievementsNeeded = guildPerkData.GetNumAchievementsRequiredForNextLevel(guildLevel);
		
		// The text label is always written, even when the meter below is hidden.
		AchievementsMeterLabel.text = StringTables.Ui["GENERIC_METER_FORMAT", currentAchievements, guildAchievementsNeeded];

		// Avoids dividing by zero: when no achievements are required, the meter is hidden.
		if(guildAchievementsNeeded > 0)
		{
			AchievementsMeter.gameObject.SetActive(true);
			AchievementsMeter.sliderValue = (float)currentAchievements / guildAchievementsNeeded;
		}
		else
		{
			AchievementsMeter.gameObject.SetActive(false);
		}
		
		uint guildLevelForDisplay = guildPerkData.GetGuildDisplayLevel(guildLevel);
		GuildLevelLabel.text = guildLevelForDisplay.ToString();
		
		Stars.SetActive(data.HasTournamentData());
		
		if(data.HasTournamentData())
		{
			// During an active tournament the qualified badge is shown in its elite or standard
			// variant. Otherwise the point total is shown.
			if(data.tournamentStatus.state == TournamentState.TOURNAMENT_ACTIVE)
			{
				TournamentPoints.SetActive(false);
				TournamentQualified.SetActive(true);
				TournamentQualifiedLabel.text = StringTables.Tournament["GUILD_SCREEN_QUALIFIED"];
			
				if(TournamentUtil.GetBracketType(data.tournamentStatus.bracket) == GuildTournamentData.BracketType.ELITE)
				{
					TournamentQualifiedElite.SetActive(true);
					TournamentQualifiedStandard.SetActive(false);
				}
				else
				{
					TournamentQualifiedElite.SetActive(false);
					TournamentQualifiedStandard.SetActive(true);
				}
			}
			else
			{
				TournamentPoints.SetActive(true);
				TournamentQualified.SetActive(false);
				TournamentPointsLabel.text = DkUtil.FormatShortAmountText(data.tournamentStatus.points);
			}
		}
		else
		{
			TournamentPoints.SetActive(false);
			TournamentQualified.SetActive(false);
		}
		
		// Reads tournamentStatus even when HasTournamentData is false; wins are shown only when
		// the count is nonzero.
		TournamentWins.SetActive(data.tournamentStatus.totalWins != 0);

		// Keeps the visible header items packed together. With wins shown, trophies sit in the
		// centre and points or qualified sit on the right. Without wins, trophies move left and
		// points or qualified move to the centre.
		if(TournamentWins.activeSelf)
		{
			TournamentWinsLabel.text = data.tournamentStatus.totalWins.ToString();
			
			Trophies.transform.localPosition = CenterHeaderPosition;
			TournamentPoints.transform.localPosition = RightHeaderPosition;
			TournamentQualified.transform.localPosition = RightHeaderPosition;
		}
		else
		{
			Trophies.transform.localPosition = LeftHeaderPosition;
			TournamentPoints.transform.localPosition = CenterHeaderPosition;
			TournamentQualified.transform.localPosition = CenterHeaderPosition;
		}
	}
	
	private void PopulateIcon(GuildData data)
	{
		// The icon is set up only once guild client data exists.
		if(GameManager.GuildClientData != null)
		{
			DkUtil.SetupGuildIcon(data.guildIcon, IconSprite, BannerSprite);
		}
	}
	
	private void PopulateRoster(GuildData data)
	{
		// Builds the list as leader, then lieutenants, then members; sorting below replaces this
		// order.
		List<GuildData.GuildMember> memberList = new List<GuildData.GuildMember>();
		
		//add in all the members of the guild
		memberList.Add(data.leader);
		memberList.AddRange(data.lieutenants);
		memberList.AddRange(data.members);
		
		uint totalTrophies = 0;
		// Reset on every refresh so totals from earlier refreshes do not accumulate.
		m_totalTournamentPoints = 0;
		//count the total trophies
		for(int i = 0; i < memberList.Count; i++)
		{
			GuildData.GuildMember member = memberList[i];
			// Points are summed only when HasTournamentPoints is true. Otherwise the total stays 0
			// and every member's percentage shows as 0.
			if(data.HasTournamentPoints()) m_totalTournamentPoints += member.tournamentPoints;
			totalTrophies += member.elo;
		}
		
		TrophiesLabel.text = DkUtil.FormatShortAmountText(totalTrophies);
		
		if(data.HasTournamentData())
		{
			//sort the list by tournament points
			memberList.Sort((GuildData.GuildMember lhs, GuildData.GuildMember rhs) => 
			{
					return rhs.tournamentPoints.CompareTo(lhs.tournamentPoints);
			});
		}
		else
		{
			//sort the list by elo
			memberList.Sort((GuildData.GuildMember lhs, GuildData.GuildMember rhs) => 
			{
					return rhs.elo.CompareTo(lhs.elo);
			});
		}
		
		// PopulateGrid calls PopulateRosterItem once for each member, passing the sorted position
		// as the index. That index drives row shading and the placement label.
		DkUtil.PopulateGrid<GuildData.GuildMember, GuildWindowRosterItem>(RosterGrid.transform, RosterItemPrefab, memberList, PopulateRosterItem);
		// Lays the grid out again after the items are filled.
		RosterGrid.Reposition();
		
		MemberCount.text = DkUtil.FormatAmountText(memberList.Count);
	}
	
	private void PopulateRosterItem(GuildWindowRosterItem item, GuildData.GuildMember data, int index)
	{
		item.Name.text = data.playerName;
		// Even indexes use the alternate background, so the first row (index 0) is shaded.
		item.UseAlternateBackgroundColor = index % 2 == 0;
		
		//if this player is me, populate with the player's pending rank
		if(data.playerAccountId == GameManager.PendingGuildData.thisPlayer.playerAccountId)
		{
			// The name has already been set from the roster entry. Only the fields read after this
			// point come from the pending record.
			data = GameManager.PendingGuildData.thisPlayer;
		}
		
		switch(data.rank)
		{
			case GuildPlayerRecord.GuildPlayerRank.LEADER:
				item.RankLabel.text = StringTables.Guild["LEADER_LABEL"];
				break;
			case GuildPlayerRecord.GuildPlayerRank.LIEUTENANT:
				item.RankLabel.text = StringTables.Guild["LIEUTENANT_LABEL"];
				break;
			default:
				item.RankLabel.text = StringTables.Guild["MEMBER_LABEL"];
				break;
		}
		
		//If player has login time and is not the current user, display time since login.
		if(data.lastLogin > 0 && data.playerAccountId != ClientNet.PlayerAccountId)
		{
			// lastLogin is scaled by 1000 before conversion; for example, 1,700,000,000 becomes
			// 1.7e12.
			double timeStampDouble = data.lastLogin * 1000d;
			DateTime dateTimeLastLogin = DkUtil.UnixTimeToDateTime(timeStampDouble);
			TimeSpan span = DateTime.UtcNow.ToLocalTime() - dateTimeLastLogin.ToLocalTime();
			
			// A login time at or after the device's current time gives a non-positive span, which
			// hides the label.
			if(span.TotalSeconds > 0)
			{
				string displayTimeStamp = DkUtil.FormatShortTimerTextS((float)span.TotalSeconds);
				item.TimeStampLabel.text = StringTables.Guild["LAST_LOGIN_TIME_LABEL", displayTimeStamp];
			}
			item.TimeStampLabel.gameObject.SetActive(span.TotalSeconds > 0);
		}
		else
		{
			item.TimeStampLabel.gameObject.SetActive(false);
		}
		
		// Every repopulated row starts collapsed.
		item.HideMoreInfo();
		
		// Assigns the roster's NGUI drag panel to each button area so that dragging on those areas
		// scrolls the roster.
		item.KickDragPanelContents.draggablePanel = DragPanel;
		item.PromoteDragPanelContents.draggablePanel = DragPanel;
		item.DemoteDragPanelContents.draggablePanel = DragPanel;
		item.DragPanelContents.draggablePanel = DragPanel;
		item.VisitDragPanelContents.draggablePanel = DragPanel;
		
		item.OnPromoteButtonClick = OnPromoteButton;
		item.OnDemoteButtonClick = OnDemoteButton;
		item.OnKickButtonClick = OnKickButton;
		item.OnTestButtonClick = OnTestButton;
		
		item.Rank = data.rank;
		item.PlayerAccountId = data.playerAccountId;
		item.MinionsDonatedLabel.text = DkUtil.FormatAmountText(data.minionsDonated);
		item.GoldDonatedLabel.text = DkUtil.FormatAmountText(data.goldDonated);
		item.EloLabel.text = DkUtil.FormatAmountText(data.elo);
		item.CombatScoreLabel.text = DkUtil.FormatAmountText(data.combatPoints);
		
		item.OnMoreInfoShown = OnMoreInfoShown;
		item.OnMoreInfoHidden = OnButtonHidden;
		
		// Placement is index+1, so the top-sorted member shows place 1.
		item.PlaceLabel.text = StringTables.Guild["PLACEMENT_ROSTER_LABEL", index + 1];
		
		// Checks GameManager.GuildData, not the data passed to Refresh.
		item.Points.SetActive(GameManager.GuildData.HasTournamentData());
		
		if(GameManager.GuildData.HasTournamentData())
		{
			// Percentage share guarded against a zero total. For example, 250 of 1,000 gives 0.25,
			// shown as 25; the int cast truncates.
			float percent = m_totalTournamentPoints > 0 ? (float)data.tournamentPoints / m_totalTournamentPoints : 0f;
			item.PointsLabel.text = StringTables.Guild["POINTS_LABEL_FORMAT", DkUtil.FormatAmountText(data.tournamentPoints), (int)(percent * 100)];
		}
	}
	
	/// <summary>
	/// Collapses any other expanded row before recording this one, and repositions the grid to lay
	/// rows out again.
	/// </summary>
	public void OnMoreInfoShown(GuildWindowRosterItem item)
	{
		if(m_selectedItem != null && m_selectedItem != item)
		{
			m_selectedItem.HideMoreInfo();
		}
		
		RosterGrid.Reposition();
		m_selectedItem = item;
	}
	
	/// <summary>
	/// Clears the selection only when the hidden row is the selected one, then repositions the
	/// grid.
	/// </summary>
	public void OnButtonHidden(GuildWindowRosterItem item)
	{
		if(item == m_selectedItem)
		{
			m_selectedItem = null;
		}
		
		RosterGrid.Reposition();
	}
	
	private void GuildController_GuildClientDataLoaded(GuildClientData guildClientData)
	{
		Refresh(GameManager.GuildData);
	}
	
	/// <summary>
	/// The banish request is sent only from the dialog's yes button. The row collapses at once,
	/// whatever the player chooses.
	/// </summary>
	private void OnKickButton(GuildWindowRosterItem item, ulong playerAccountId)
	{
		Action okay = () => 
		{
			GuildController.SendBanishGuildMember(playerAccountId);
		};
		
		string genericTitleClickYes = StringTables.Guild["DIALOG_GUILD_WARNING_TITLE"];
		string genericTextClickYes = StringTables.Guild["DIALOG_KICK_MEMBER"];
		string yesText = StringTables.Ui["DIALOG_YES"];
		string noText = StringTables.Ui["DIALOG_NO"];
		
		DialogWindow.DialogButtonParams battleLeaveButtonParams = new DialogWindow.DialogButtonParams(yesText, okay);
		DialogWindow.DialogButtonParams noButtonParams = new DialogWindow.DialogButtonParams(noText);
		
		DialogWindow.ShowModal(genericTitleClickYes, genericTextClickYes, battleLeaveButtonParams, noButtonParams);
		
		item.HideMoreInfo();
	}
	
	private void OnPromoteButton(GuildWindowRosterItem item, ulong playerAccountId)
	{
		Action okay = () => 
		{		
			// Target rank is LIEUTENANT for a member and LEADER for any other rank.
			GuildPlayerRecord.GuildPlayerRank rank = item.Rank == GuildPlayerRecord.GuildPlayerRank.MEMBER ? GuildPlayerRecord.GuildPlayerRank.LIEUTENANT : GuildPlayerRecord.GuildPlayerRank.LEADER;
			GuildController.SendPromoteDemoteGuildMember(playerAccountId, PromoteDemoteRequest.PromoteDemote.PROMOTE, rank);
		};
		
		//if promoting a lieutenant to leader, give a confirm message
		if(item.Rank == GuildPlayerRecord.GuildPlayerRank.LIEUTENANT && GameManager.GuildData.thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.LEADER)
		{
			
			string genericTitleClickYes = StringTables.Guild["DIALOG_GUILD_WARNING_TITLE"];
			string genericTextClickYes = StringTables.Guild["DIALOG_PROMOTE_LIEUTENANT_TO_LEADER"];
			string yesText = StringTables.Ui["DIALOG_YES"];
			string noText = StringTables.Ui["DIALOG_NO"];
			
			DialogWindow.DialogButtonParams battleLeaveButtonParams = new DialogWindow.DialogButtonParams(yesText, okay);
			DialogWindow.DialogButtonParams noButtonParams = new DialogWindow.DialogButtonParams(noText);
			
			DialogWindow.ShowModal(genericTitleClickYes, genericTextClickYes, battleLeaveButtonParams, noButtonParams);
		}
		else
		{
			// All other promotions are sent at once, without a dialog.
			okay();
		}
		
		item.HideMoreInfo();
	}
	
	private void OnDemoteButton(GuildWindowRosterItem item, ulong playerAccountId)
	{
		// Demotion always requests MEMBER as the new rank and shows no confirmation.
		GuildController.SendPromoteDemoteGuildMember(playerAccountId, PromoteDemoteRequest.PromoteDemote.DEMOTE, GuildPlayerRecord.GuildPlayerRank.MEMBER);
		item.HideMoreInfo();
	}
	
	private void OnTestButton(GuildWindowRosterItem item, ulong playerAccountId)
	{
		// Stores the id and starts a test-guild raid for that player immediately.
		m_testPlayerId = playerAccountId;
		ulong senderId = m_testPlayerId;
		RaidSelectUtils.StartRaid(new SelectedRaid(null, null, SelectedRaid.RaidMode.TEST_GUILD, 0), false, senderId, string.Empty, GuildInviteRequest.ThirdParty.GAMECENTER);
	}
	
	private void OnViewPerksClick()
	{
		BuildUIController.ShowGuildPerksView();
	}
	
	private void OnReadyClicked(bool startRaid)
	{
		// Captures the stored id before navigating back, then starts the raid only when startRaid
		// is true.
		ulong senderId = m_testPlayerId;
		
		BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
		
		if(startRaid)
		{
			RaidSelectUtils.StartRaid(new SelectedRaid(null, null, SelectedRaid.RaidMode.TEST_GUILD, 0), false, senderId, string.Empty, GuildInviteRequest.ThirdParty.GAMECENTER);
		}
	}
	
	private void HideReadyWindow()
	{
		// Detaches the ready callback, hides the window and clears the stored id.
		ReadyWindow.OnReadyCompleted -= OnReadyClicked;

		ReadyWindow.Hide();
		m_testPlayerId = 0;
	}
}
