/*
 * Drives the guild tournament screen. On enable it checks the server switch, hides every panel and
 * starts a state timer. Each status the timer's TournamentStateReceived event delivers is stored
 * and fanned out to the nested heading, winners, leaderboard and details views. Each sub-view is a
 * serializable bundle of inspector-wired widgets with SetActive and Refresh, and its Refresh turns
 * its own root on. Every frame, Update ticks the heading countdown from the stored status, and the
 * first frame that has a status posts the voice line that Heading.Refresh last chose. A disabled
 * switch or a null status shows a localized error in place of the panels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using dkprotocol;

public class GuildTournamentViewController : MonoBehaviour
{
	#region Data

	[SerializeField]
	private HeadingView Heading;

	[SerializeField]
	private WinnersView Winners;

	[SerializeField]
	private DetailsView Details;

	[SerializeField]
	private LeaderboardView Leaderboard;

	[SerializeField]
	private TournamentStateTimer StateTimer;

	[SerializeField]
	private GameObject ErrorMessageParent;

	[SerializeField]
	private UILabel ErrorMessage;

	/// <summary>
	/// Set once and never cleared in this class, so the tournament voice line is posted at most
	/// once per component instance, not once per enable.
	/// </summary>
	private bool audioPlayed = false;

	/// <summary>
	/// Latest status from the timer; it stays null until the first event, which keeps Update from
	/// touching the heading before any data exists.
	/// </summary>
	private GuildTournamentData.Status m_data;
	#endregion

	#region Unity Methods

	private void OnEnable()
	{
		// Subscribing happens whether or not the feature is enabled, so the unsubscribe in
		// OnDisable always pairs with it; subscribing before Begin also lets a status raised at
		// once by Begin reach the handler.
		RegisterForEvents(true);
		if(DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILD_TOURNAMENTS))
		{
			// Every panel starts hidden, and Refresh shows the right ones once the timer delivers
			// a status.
			Reset();
			StateTimer.Begin();
		}
		else
		{
			ShowErrorMessage();
		}
	}

	private void OnDisable()
	{
		// Leaving the screen clears the tournament badge, so it does not stay lit after the player
		// has seen it.
		if(BadgeController.IsBadgeEnabled("tournament"))
		{
			BadgeController.DisableBadge("tournament");
		}
		RegisterForEvents(false);
	}

	private void Update()
	{
		if(m_data != null)
		{
			// Only the countdown label is rewritten each frame; the rest of the heading changes
			// only when a new status arrives.
			Heading.Update(m_data);
			if(!audioPlayed)
			{
				// Posts whatever voice Heading.Refresh stored in TournamentHolder. That value
				// comes from the Refresh run by the event, which always happens before m_data is
				// non-null here.
				AudioController.PostEvent(AudioController.Voice.TournamentHolder);
				audioPlayed = true;
			}
		}
	}


	#endregion

	#region Events

	private void TournamentStateTimer_HandleTournamentStateReceived(GuildTournamentData.Status data)
	{
		m_data = data;
		// The stored copy feeds the per-frame countdown, while Refresh rebuilds every panel from
		// this status.
		Refresh(data);
	}

	private void OnShowDetails()
	{
		// Registering OnHideDetails with the back-key stack makes the back key close the details
		// panel instead of leaving the screen.
		BackKeyController.PushNavigationCallback(OnHideDetails);
		Details.SetActive(true);
	}

	private void OnHideDetails()
	{
		Details.SetActive(false);

		// Removes the last back-key entries that target this controller, so the callback pushed in
		// OnShowDetails does not linger once the panel closes by other means.
		BackKeyController.RemoveAllLastWithTarget(this);
	}

	#endregion

	#region Buttons

	/// <summary>
	/// Both steps go through shared controllers: GoBack unwinds the top back-key entry before the
	/// guild screen is opened on top.
	/// </summary>
	private void OnJoinGuild()
	{
		// First close the details panel
		BackKeyController.GoBack();

		// Then, directly open the create/join guild screen
		BuildUIController.OpenGuildClicked();
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// One method handles both directions, so the handler added and the handler removed are always
	/// the same delegate.
	/// </summary>
	private void RegisterForEvents(bool register)
	{
		if(register)
		{
			StateTimer.TournamentStateReceived += TournamentStateTimer_HandleTournamentStateReceived;
		}
		else
		{
			StateTimer.TournamentStateReceived -= TournamentStateTimer_HandleTournamentStateReceived;
		}
	}

	private void Reset()
	{
		Heading.SetActive(false);
		Winners.SetActive(false);
		Leaderboard.SetActive(false);
		ErrorMessageParent.SetActive(false);
		Details.SetActive(false);
	}

	/// <summary>
	/// Leaves Details alone. On the enable path, Reset is not called, so the details panel keeps
	/// whatever active state it had.
	/// </summary>
	private void ShowErrorMessage()
	{
		Heading.SetActive(false);
		Winners.SetActive(false);
		Leaderboard.SetActive(false);

		// Looks up the switch status from the login manifest. A null status with the switch still
		// enabled falls through to the default case and shows the same unavailable text as
		// UNAVAILABLE.
		switch(LoginController.CompletedManifest.server_switches[ManifestData.SystemSwitchType.GUILD_TOURNAMENTS])
		{
			case ManifestData.SystemSwitchStatus.UNAVAILABLE:
				ErrorMessage.text = StringTables.Tournament["ERROR_UNAVAILABLE"];
				break;

			case ManifestData.SystemSwitchStatus.MAINTENANCE:
				ErrorMessage.text = StringTables.Tournament["ERROR_MAINTENANCE"];
				break;

			case ManifestData.SystemSwitchStatus.APP_RESTART_REQUIRED:
				ErrorMessage.text = StringTables.Tournament["ERROR_RESTART"];
				break;

			case ManifestData.SystemSwitchStatus.APP_UPDATE_REQUIRED:
				ErrorMessage.text = StringTables.Tournament["ERROR_UPDATE"];
				break;

			default:
				ErrorMessage.text = StringTables.Tournament["ERROR_UNAVAILABLE"];
				break;
		}

		ErrorMessageParent.SetActive(true);
	}

	private void Refresh(GuildTournamentData.Status data)
	{
		// A null status is treated like a switched-off feature: the panels are hidden and the
		// error text comes from the switch state.
		if(data == null)
		{
			ShowErrorMessage();
			return;
		}

		ErrorMessageParent.SetActive(false);

		// Always show the heading
		switch(data.state)
		{
			case TournamentState.TOURNAMENT_QUALIFYING:
			case TournamentState.TOURNAMENT_QUALIFIED:
			case TournamentState.TOURNAMENT_CLOSED:
			case TournamentState.TOURNAMENT_NONE:
			// Unknown states share the pre-tournament layout with QUALIFYING, QUALIFIED, CLOSED
			// and NO_TOURNAMENT.
			default:

				Heading.SetActive(true);
				Heading.Refresh(data);

				Winners.SetActive(true);
				Winners.Refresh(data);

				Leaderboard.SetActive(false);

				Details.Refresh(data);
				break;
			case TournamentState.TOURNAMENT_ACTIVE:
				Heading.SetActive(true);
				Heading.Refresh(data);

				Leaderboard.Refresh(data);

				Winners.SetActive(false);

				Details.Refresh(data);
				break;
		}

		// Runs on every refresh, not just the first; the tutorial controller is left to decide
		// whether the hint sequence actually plays.
		TutorialController.StartFirstTournamentHintSequence();
	}

	#endregion

	#region Sub Views

	[Serializable]
	private class HeadingView
	{
		[SerializeField]
		private GameObject Parent;

		[SerializeField]
		GuildIcon PlayerGuildIcon;

		[SerializeField]
		private GameObject NoTournamentIcon;

		[SerializeField]
		private GameObject QualifyingIcon;

		[SerializeField]
		private GameObject QualifiedIcon;

		[SerializeField]
		private GameObject ClosedIcon;

		[SerializeField]
		private GameObject ActiveIcon;

		[SerializeField]
		private GameObject RemainingTimeParent;

		[SerializeField]
		private UILabel RemainingTime;

		[SerializeField]
		private GameObject RemainingSeatsParent;

		[SerializeField]
		private UILabel RemainingSeats;

		[SerializeField]
		private GameObject ProgressParent;

		[SerializeField]
		private UILabel Progress;

		[SerializeField]
		private UILabel Title;

		[SerializeField]
		private UILabel Description;

		[SerializeField]
		private GameObject DetailsBadgeParent;

		public void SetActive(bool active)
		{
			Parent.SetActive(active);
		}

		public void Update(GuildTournamentData.Status data)
		{
			// Called each frame, so the countdown advances between status events without a full
			// refresh.
			RemainingTime.text = DkUtil.FormatTimerTextMS(data.StateTimeRemainingMS, true);
		}

		public void Refresh(GuildTournamentData.Status data)
		{
			RemainingTime.text = DkUtil.FormatTimerTextMS(data.StateTimeRemainingMS, true);
			RemainingSeats.text = StringTables.Tournament["GUILD_TOURNAMENT_SEATS_REMAINING", data.seatsRemaining];
			// Shows the guild's tournament points against the qualifying threshold, e.g. 1200 of
			// 2000.
			Progress.text = StringTables.Ui["GENERIC_METER_FORMAT", data.tournamentPoints, data.qualifierThreshold];

			PlayerGuildIcon.Set(GameManager.GuildData.guildIcon);

			// The details badge shows only for players without a guild, pointing them to the join
			// option in the details panel.
			DetailsBadgeParent.SetActive(!GameManager.GuildData.IsInGuild());

			switch(data.state)
			{
				case TournamentState.TOURNAMENT_QUALIFYING:
					Title.text = StringTables.Tournament["GUILD_TOURNAMENT_HEADING_QUALIFYING"];

					// Players without a guild get a join prompt instead of qualification rules,
					// and seats and progress are hidden, since they have no points to track.
					if(GameManager.GuildData.IsInGuild())
					{
						Description.text = StringTables.Tournament["GUILD_TOURNAMENT_DESCRIPTION_QUALIFYING", data.qualifierThreshold, data.eliteAutoQualifyCount, data.EliteBracketOpenSeats];
						RemainingSeatsParent.SetActive(true);
						ProgressParent.SetActive(true);

						// The voice holder is assigned only in some branches. When a branch skips
						// it, such as QUALIFYING without a guild, the previously stored voice
						// remains.
						AudioController.Voice.TournamentHolder = AudioController.Voice.TournamentShow;
					}
					else
					{
						Description.text = StringTables.Tournament["GUILD_TOURNAMENT_NO_GUILD"];
						RemainingSeatsParent.SetActive(false);
						ProgressParent.SetActive(false);
					}

					Select(QualifyingIcon, QualifiedIcon, ClosedIcon, ActiveIcon, NoTournamentIcon);
					RemainingTimeParent.SetActive(true);
					break;

				case TournamentState.TOURNAMENT_QUALIFIED:
					// Uses the player's own guild name, since the QUALIFIED state reports that
					// this guild has qualified.
					Title.text = StringTables.Tournament["GUILD_TOURNAMENT_HEADING_QUALIFIED", GameManager.GuildData.guildName];
					Description.text = StringTables.Tournament["GUILD_TOURNAMENT_DESCRIPTION_QUALIFIED"];
					Select(QualifiedIcon, QualifyingIcon, ClosedIcon, ActiveIcon, NoTournamentIcon);
					RemainingSeatsParent.SetActive(true);
					RemainingTimeParent.SetActive(true);
					ProgressParent.SetActive(false);

					AudioController.Voice.TournamentHolder = AudioController.Voice.TournamentShow;
					break;

				case TournamentState.TOURNAMENT_CLOSED:
					Title.text = StringTables.Tournament["GUILD_TOURNAMENT_HEADING_CLOSED"];
					if(GameManager.GuildData.IsInGuild())
					{
						Description.text = StringTables.Tournament["GUILD_TOURNAMENT_DESCRIPTION_CLOSED"];
						AudioController.Voice.TournamentHolder = AudioController.Voice.TournFailedShow;
					}
					else
					{
						Description.text = StringTables.Tournament["GUILD_TOURNAMENT_NO_GUILD"];
					}

					Select(ClosedIcon, QualifyingIcon, QualifiedIcon, ActiveIcon, NoTournamentIcon);
					RemainingSeatsParent.SetActive(false);
					ProgressParent.SetActive(false);
					RemainingTimeParent.SetActive(true);
					break;

				case TournamentState.TOURNAMENT_ACTIVE:
					// The bracket id decides between elite and standard wording. Both branches
					// pick the same start voice.
					bool isElite = TournamentUtil.GetBracketType(data.bracketId) == GuildTournamentData.BracketType.ELITE;
					if(isElite)
					{
						Title.text = StringTables.Tournament["GUILD_TOURNAMENT_HEADING_ACTIVE_ELITE"];
						Description.text = StringTables.Tournament["GUILD_TOURNAMENT_DESCRIPTION_ACTIVE_ELITE"];

						AudioController.Voice.TournamentHolder = AudioController.Voice.TournamentStart;
					}
					else
					{
						Title.text = StringTables.Tournament["GUILD_TOURNAMENT_HEADING_ACTIVE_STANDARD"];
						Description.text = StringTables.Tournament["GUILD_TOURNAMENT_DESCRIPTION_ACTIVE_STANDARD"];

						AudioController.Voice.TournamentHolder = AudioController.Voice.TournamentStart;
					}

					Select(ActiveIcon, QualifyingIcon, QualifiedIcon, ClosedIcon, NoTournamentIcon);
					RemainingSeatsParent.SetActive(false);
					RemainingTimeParent.SetActive(true);
					ProgressParent.SetActive(false);
					break;

				case TournamentState.TOURNAMENT_NONE:
				default:
					// The first tournament gets its own introductory text and does not assign the
					// voice holder.
					if(TournamentUtil.IsFirstTournament(data.tournamentId))
					{
						Title.text = StringTables.Tournament["GUILD_TOURNAMENT_HEADING_NO_TOURNAMENT_FIRST"];
						Description.text = StringTables.Tournament["GUILD_TOURNAMENT_DESCRIPTION_NO_TOURNAMENT_FIRST"];
					}
					else
					{
						Title.text = StringTables.Tournament["GUILD_TOURNAMENT_HEADING_NO_TOURNAMENT"];
						Description.text = StringTables.Tournament["GUILD_TOURNAMENT_DESCRIPTION_NO_TOURNAMENT"];

						AudioController.Voice.TournamentHolder = AudioController.Voice.TournamentShow;
					}

					Select(NoTournamentIcon, QualifyingIcon, QualifiedIcon, ClosedIcon, ActiveIcon);
					RemainingSeatsParent.SetActive(false);
					ProgressParent.SetActive(false);

					// Converts the lead time from hours to milliseconds, e.g. 24 h × 3,600,000 =
					// 86,400,000 ms. The long cast is applied to the hours value before the
					// multiply.
					var hoursOut = (long)GameManager.CoreData.tournament_start_lead_time_h * 3600000;
					// The countdown appears only once the next tournament is within the lead time.
					// With a 24 h lead time, 30 h remaining keeps it hidden and 10 h remaining
					// shows it.
					bool eventStarting = (data.StateTimeRemainingMS <= hoursOut);
					RemainingTimeParent.SetActive(eventStarting);
					break;
			}

			SetActive(true);
		}

		/// <summary>
		/// Exactly one phase icon stays visible. The identity check means that passing the selected
		/// icon among the others does not hide it again.
		/// </summary>
		private static void Select(GameObject selected, params GameObject[] others)
		{
			selected.SetActive(true);

			foreach(var icon in others)
			{
				if(icon != selected)
				{
					icon.SetActive(false);
				}
			}
		}
	}

	[Serializable]
	public class WinnersView
	{
		[SerializeField]
		private GameObject Parent;

		[SerializeField]
		private UIDraggablePanel Panel;

		[SerializeField]
		private UITable Layout;

		[SerializeField]
		private LeaderboardListItem WinnerPrefab;

		[SerializeField]
		private UILabel PreviousWinnersHeading;
		[SerializeField]
		private GameObject PreviousWinnersParent;

		[SerializeField]
		private UILabel LotteryWinnerHeading;
		[SerializeField]
		private GameObject LotteryWinnerParent;

		[SerializeField]
		private string IconSpriteFirst;

		[SerializeField]
		private string IconSpriteSecond;

		[SerializeField]
		private string IconSpriteThird;

		[SerializeField]
		private float ItemSpacing;

		[SerializeField]
		private Color BackgroundColor;

		[SerializeField]
		private Color AlternateBackgroundColor;

		[SerializeField]
		private Color YourBackgroundColor;

		public void SetActive(bool active)
		{
			Parent.SetActive(active);
		}

		public void Refresh(GuildTournamentData.Status data)
		{
			Panel.ResetPosition();

			List<GuildTournamentData.Entry> guildWinners = new List<GuildTournamentData.Entry>();
			// With no previous elite results, one placeholder per elite payout tier is built
			// instead. The rank is the list position plus one, so tier index 0 becomes rank 1 and
			// gets the first-place styling.
			if(data.previousEliteWinners != null && data.previousEliteWinners.Count > 0)
			{
				guildWinners.AddRange(data.previousEliteWinners);
				PreviousWinnersHeading.text = StringTables.Tournament["GUILD_TOURNAMENT_TOP_WINNERS_HEADING"];
			}
			else
			{
				var payouts = data.elitePayout;
				for(int i = 0; payouts != null && i < payouts.Count; ++i)
				{
					uint rank = (uint)(i+1);
					guildWinners.Add(CreatePlaceholderEntry(rank, payouts[i].gems, payouts[i].dreadstones));
				}

				PreviousWinnersHeading.text = StringTables.Tournament["GUILD_TOURNAMENT_TOP_WINNERS_HEADING_NONE"];
			}
			
			if(guildWinners.Count > 0)
			{
				DkUtil.PopulateGrid(PreviousWinnersParent.transform, WinnerPrefab, guildWinners, PopulateWinnerItem);
			}

			// This list always ends up with exactly one entry, either the real lottery winner or a
			// placeholder with standing 0 carrying the lottery prize.
			List<GuildTournamentData.Entry> lotteryWinners = new List<GuildTournamentData.Entry>();
			if(data.lotteryWinner != null)
			{
				lotteryWinners.Add(data.lotteryWinner);
				LotteryWinnerHeading.text = StringTables.Tournament["GUILD_TOURNAMENT_LOTTERY_WINNER_HEADING"];
			}
			else
			{
				lotteryWinners.Add(CreatePlaceholderEntry(0u, data.lotteryPayout.gems, data.lotteryPayout.dreadstones));
				LotteryWinnerHeading.text = StringTables.Tournament["GUILD_TOURNAMENT_LOTTERY_WINNER_HEADING_NONE"];
			}

			if(lotteryWinners.Count > 0)
			{
				DkUtil.PopulateGrid(LotteryWinnerParent.transform, WinnerPrefab, lotteryWinners, PopulateLotteryItem);
			}

			// The table is repositioned only after both grids are filled, so it lays out their
			// final sizes. The panel is reset again to scroll back to its start.
			Layout.Reposition();
			Panel.ResetPosition();

			SetActive(true);
		}

		/// <summary>
		/// Only one lottery row is ever built, so it sits at y = 0, and its standing label is
		/// replaced by the lottery caption.
		/// </summary>
		private void PopulateLotteryItem(LeaderboardListItem item, GuildTournamentData.Entry data, int index)
		{
			LeaderboardListItem.ViewData viewData = CreateViewData(data, index);
			viewData.StandingText = StringTables.Tournament["GUILD_TOURNAMENT_ITEM_LOTTERY_WINNER"];

			item.SetData(viewData);

			Vector3 position = item.transform.localPosition;
			position.x = ItemSpacing;
			position.y = 0.0f;
			item.transform.localPosition = position;

			item.DraggablePanel = Panel;

			item.Width = Panel.panel.clipRange.z - (2.0f * ItemSpacing);
		}

		public void PopulateWinnerItem(LeaderboardListItem item, GuildTournamentData.Entry data, int index)
		{
			LeaderboardListItem.ViewData viewData = CreateViewData(data, index);

			switch(data.standing)
			{
				case 1:
					viewData.RankIconName = IconSpriteFirst;
					viewData.StandingText = StringTables.Ui["LEADERBOARD_STANDING_FIRST"];
					// Only first place gets a ring payout of 1; every other standing keeps the 0
					// set in CreateViewData.
					viewData.RingPayout = 1;
					break;

				case 2:
					viewData.RankIconName = IconSpriteSecond;
					viewData.StandingText = StringTables.Ui["LEADERBOARD_STANDING_SECOND"];
					break;

				case 3:
					viewData.RankIconName = IconSpriteThird;
					viewData.StandingText = StringTables.Ui["LEADERBOARD_STANDING_THIRD"];
					break;

				default:
					viewData.RankIconName = string.Empty;
					viewData.StandingText = string.Empty;
					break;
			}

			item.SetData(viewData);

			Vector3 position = item.transform.localPosition;
			position.x = ItemSpacing;
			// Rows stack downward by one row height plus spacing. With a background scale of 80
			// and spacing of 4, index 2 lands at y = -168.
			position.y = (float)index * -(WinnerPrefab.Background.transform.localScale.y + ItemSpacing);
			item.transform.localPosition = position;

			item.DraggablePanel = Panel;

			// The row width is the panel's clip width minus the inset on both sides, e.g. 600 − 2
			// × 10 = 580.
			item.Width = Panel.panel.clipRange.z - (2.0f * ItemSpacing);
		}

		private LeaderboardListItem.ViewData CreateViewData(GuildTournamentData.Entry data, int index)
		{
			LeaderboardListItem.ViewData viewData = new LeaderboardListItem.ViewData();
			viewData.Id = data.guildId;
			viewData.Name = data.guildName;
			viewData.Rank = data.standing;
			viewData.RingPayout = 0;
			viewData.GemPayout = data.gemPayout;
			viewData.DreadstonePayout = data.dreadstonePayout;
			viewData.Score = data.score;
			viewData.RingCount = data.tournamentWins;
			// The member-count text is left blank when the count is 0, which is always the case
			// for placeholder entries.
			viewData.InfoText = data.guildMemberCount > 0 ? StringTables.Ui["LEADERBOARD_GUILD_MEMBER_COUNT", data.guildMemberCount] : string.Empty;
			viewData.GuildIconId = data.guildIcon;
			viewData.ScoreType = ScoreType.TOURNAMENT_POINTS;
			viewData.ActionEnabled = false;
			viewData.BackgroundColor = GetItemBackgroundColor(data, index);

			return viewData;
		}

		private Color GetItemBackgroundColor(GuildTournamentData.Entry data, int index)
		{
			// The player's own guild is matched by name, not id, and only while in a guild. Other
			// rows alternate by index: even indexes use BackgroundColor and odd ones use
			// AlternateBackgroundColor.
			if(GameManager.GuildData.IsInGuild() && data.guildName == GameManager.GuildData.guildName)
			{
				return YourBackgroundColor;
			}
			else
			{
				return (index % 2 == 0) ? BackgroundColor : AlternateBackgroundColor;
			}
		}

		/// <summary>
		/// Builds a prize-only row with the placeholder name and zero id, members and wins. The
		/// icon and score are set to uint.MaxValue and long.MinValue instead of zero.
		/// </summary>
		private static GuildTournamentData.Entry CreatePlaceholderEntry(uint standing, uint gemPayout, uint dreadstonePayout)
		{
			GuildTournamentData.Entry entry = new GuildTournamentData.Entry();
			entry.guildIcon = uint.MaxValue;
			entry.guildId = 0;
			entry.guildMemberCount = 0;
			entry.guildName = StringTables.Ui["LEADERBOARD_NAME_PLACEHOLDER"];
			entry.gemPayout = gemPayout;
			entry.dreadstonePayout = dreadstonePayout;
			entry.score = long.MinValue;
			entry.standing = standing;
			entry.tournamentWins = 0;

			return entry;
		}
	}

	[Serializable]
	private class LeaderboardView
	{
		[SerializeField]
		private GameObject Parent;

		[SerializeField]
		private LeaderboardController Leaderboard;

		public void SetActive(bool active)
		{
			Parent.SetActive(active);
		}

		public void Refresh(GuildTournamentData.Status data)
		{
			Leaderboard.LeaderboardType = LeaderboardType.TOURNAMENT_GUILD;
			Leaderboard.ScoreType = ScoreType.TOURNAMENT_POINTS;
			Leaderboard.BracketId = data.bracketId;
			Leaderboard.GemPayouts = new List<uint>();
			Leaderboard.DreadstonePayouts = new List<uint>();

			// The bracket id picks the prize table: elite brackets use the elite payouts and all
			// others use the standard ones.
			List<ScheduledTournamentData.ScheduledTournament.Payout> payouts
				= TournamentUtil.GetBracketType(data.bracketId) ==
				  GuildTournamentData.BracketType.ELITE ? data.elitePayout : data.payout;

			foreach(var payout in payouts)
			{
				// Expands each tier into one entry per rank, so the prize lists run one per rank
				// in tier order. A tier from rank 4 to 6 adds three identical entries, and a tier
				// whose end is below its start adds none.
				for(int rank = (int)payout.rank_start; rank <= (int)payout.rank_end; rank++)
				{
					Leaderboard.GemPayouts.Add(payout.gems);
					Leaderboard.DreadstonePayouts.Add(payout.dreadstones);
				}
			}

			SetActive(true);
		}
	}

	[Serializable]
	private class DetailsView
	{
		/// <summary>
		/// Two vertical anchor offsets for the payout content, 20 units apart, chosen by whether
		/// the status block is shown.
		/// </summary>
		private const int c_SHOW_STATUS_OFFSET = -185;
		private const int c_HIDE_STATUS_OFFSET = -165;

		[SerializeField]
		private GameObject Parent;

		[SerializeField]
		private GameObject Status;

		[SerializeField]
		private UIAnchor PayoutContentAnchor;

		[SerializeField]
		private UILabel EliteDescription;

		[SerializeField]
		private UILabel StandardDescription;

		[SerializeField]
		private PayoutItem PayoutPrefab;

		[SerializeField]
		private UIGrid ElitePayouts;

		[SerializeField]
		private UIGrid StandardPayouts;

		[SerializeField]
		private GameObject NoGuildParent;

		[SerializeField]
		private GameObject JoinParent;

		[SerializeField]
		private GameObject NoGuildLairParent;

		public void SetActive(bool active)
		{
			Parent.SetActive(active);
		}

		public void Refresh(GuildTournamentData.Status data)
		{
			// The status block shows only while no scheduled tournament is active.
			ShowStatus(!GameManager.CoreData.ScheduledTournaments.IsTournamentActive());

			if(data.elitePayout != null)
			{
				// A grid is rebuilt only when its payout list is non-null; a null list leaves that
				// grid as it was last filled.
				DkUtil.PopulateGrid(ElitePayouts.transform, PayoutPrefab, data.elitePayout, InitializeElitePayout);
			}

			if(data.payout != null)
			{
				DkUtil.PopulateGrid(StandardPayouts.transform, PayoutPrefab, data.payout, InitializePayout);
			}

			// When the elite bracket has no open seats, the alternate wording mentions only the
			// auto-qualify count.
			if(data.EliteBracketOpenSeats > 0)
			{
				EliteDescription.text = StringTables.Tournament["GUILD_TOURNAMENT_DETAILS_ELITE_DESCRIPTION", data.EliteBracketOpenSeats, data.eliteAutoQualifyCount];
			}
			else
			{
				EliteDescription.text = StringTables.Tournament["GUILD_TOURNAMENT_DETAILS_ELITE_DESCRIPTION_NO_CHALLENGERS", data.eliteAutoQualifyCount];
			}

			StandardDescription.text = StringTables.Tournament["GUILD_TOURNAMENT_DETAILS_STANDARD_DESCRIPTION", data.bracketSize];

			bool noGuild = !GameManager.GuildData.IsInGuild();
			NoGuildParent.SetActive(noGuild);

			if(noGuild)
			{
				// Players without a guild see the join option only once a guild lair building is
				// complete; otherwise they are shown the lair prompt instead.
				bool hasLair = GameManager.CurrentPlayer.Dungeon.HasCompletedBuildingOfType("guild_lair");
				JoinParent.SetActive(hasLair);
				NoGuildLairParent.SetActive(!hasLair);
			}
		}

		private void ShowStatus(bool show)
		{
			Status.SetActive(show);
			// Assigns the anchor's y offset directly; the anchor's own update is left to apply it.
			PayoutContentAnchor.absoluteOffset.y = show? c_SHOW_STATUS_OFFSET : c_HIDE_STATUS_OFFSET;
		}

		private void InitializeElitePayout(PayoutItem item, ScheduledTournamentData.ScheduledTournament.Payout payout, int index)
		{
			item.Set(true, GetRank(payout.rank_start), payout);
		}

		private void InitializePayout(PayoutItem item, ScheduledTournamentData.ScheduledTournament.Payout payout, int index)
		{
			item.Set(false, GetRank(payout.rank_start), payout);
		}

		/// <summary>
		/// Maps a tier's starting rank to a medal rank: 1, 2 and 3 map to their places, and any
		/// other value, including 0, maps to FOURTH_PLUS.
		/// </summary>
		GuildTournamentWinners.Rank GetRank(uint rank)
		{
			if(rank == 1)
			{
				return GuildTournamentWinners.Rank.FIRST;
			}
			else if(rank == 2)
			{
				return GuildTournamentWinners.Rank.SECOND;
			}
			else if(rank == 3)
			{
				return GuildTournamentWinners.Rank.THIRD;
			}
			else
			{
				return GuildTournamentWinners.Rank.FOURTH_PLUS;
			}
		}
	}
	#endregion
}
