/*
 * One row in the guild search results, showing a guild's name, icon, level, elo and member count.
 * When the row is selected by a player who is in no guild, it shows either a join button or a
 * status reason: pending request, full or closed. Clicking the row toggles IsSelected, refreshes
 * it and notifies Pressed listeners. The join button fires JoinPressed unless a join request has
 * been sent since the last Refresh. That flag is set by GuildController's JoinGuildRequestSent
 * event and cleared at the end of every Refresh.
 */
using System;
using UnityEngine;
using dkprotocol;

public class GuildWindowSearchItem : MonoBehaviour
{
	public UILabel GuildNameLabel;
	public UISprite IconSprite;
	public UISprite BannerSprite;
	public UIAnchor InfoAnchor;
	public UILabel LevelLabel;
	public UILabel ELOLabel;
	public UIAnchor StatusLabelAnchor;
	public UILabel StatusLabel;
	public UIAnchor JoinButtonAnchor;
	public UIDragPanelContents DragPanelContents;
	public Color StatusFullColor;
	public Color StatusClosedColor;
	public Color StatusPendingColor;
	public UILabel MembersCountLabel;
	
	public Action<GuildWindowSearchItem> Pressed;
	public Action<GuildSearchData> JoinPressed;
	
	public bool IsSelected { get; set; }
	
	private GuildSearchData m_guildData = null;
	private bool m_waitingForJoinResponse = false;
	
	private void Awake()
	{
		GuildController.JoinGuildRequestSent += GuildController_JoinGuildRequestSent;
	}

	private void OnDestroy()
	{
		GuildController.JoinGuildRequestSent -= GuildController_JoinGuildRequestSent;
	}
	
	public void SetData(GuildSearchData data)
	{
		m_guildData = data;
		// Sanitizes the name on the passed object itself, so the caller's data also holds the
		// cleaned name.
		m_guildData.name = DkUtil.SanitizePlayerInput(m_guildData.name);
		Refresh();
	}
	
	public void Refresh()
	{
		// Calling Refresh before SetData does nothing.
		if(m_guildData == null)
		{
			return;
		}
		
		GuildNameLabel.text = m_guildData.name;
		DkUtil.SetupGuildIcon(m_guildData.icon, IconSprite, BannerSprite);
		LevelLabel.text = m_guildData.level.ToString();
		ELOLabel.text = DkUtil.FormatShortAmountText((int)m_guildData.elo, false);
		// 50 is the member cap, the same value used for the full check and in IsGuildJoinable.
		MembersCountLabel.text = StringTables.Guild.GetValue("MEMBERS_COUNT", m_guildData.num_members, 50u);
		
		// The info block is hidden while the row is selected.
		InfoAnchor.gameObject.SetActive(!IsSelected);
		
		if(GameManager.GuildData != null)
		{
			// Pending means the player is either invited to a guild or has requested to join one.
			bool pending = GameManager.GuildData.IsGuildInvitee() || GameManager.GuildData.IsGuildRequestor();
			
			if(IsSelected && !GameManager.GuildData.IsInGuild())
			{
				bool requestPending = false;
			
				// Matches the pending guild by name. The checks run in order, so pending takes
				// priority over full, and full over closed.
				if(GameManager.GuildData.guildName == m_guildData.name && pending)
				{
					StatusLabel.text = StringTables.Guild["REQUEST_PENDING"];
					StatusLabel.color = StatusPendingColor;
					requestPending = true;
				}
				else if(m_guildData.num_members == 50u)
				{
					StatusLabel.text = StringTables.Guild["GUILD_FULL"];
					StatusLabel.color = StatusFullColor;
					requestPending = true;
				}
				else if(!IsGuildJoinable())
				{
					StatusLabel.text = StringTables.Guild["GUILD_CLOSED"];
					StatusLabel.color = StatusClosedColor;
					requestPending = true;
				}
				else
				{
					requestPending = false;
				}
			
				StatusLabelAnchor.gameObject.SetActive(requestPending);
				JoinButtonAnchor.gameObject.SetActive(!requestPending);
			}
			else
			{
				StatusLabelAnchor.gameObject.SetActive(false);
				JoinButtonAnchor.gameObject.SetActive(false);
			}
		}
		
		// Every Refresh clears the waiting flag, which re-enables the join button.
		m_waitingForJoinResponse = false;
	}
	
	private void OnThisClicked()
	{
		// Rows can be toggled only by players who are in no guild.
		if(!GameManager.GuildData.IsInGuild())
		{
			IsSelected = !IsSelected;
			Refresh();
			OnPressed(this);
			
			AudioController.PostEvent(AudioController.Ui.Clicked);
		}
	}
	
	private void OnJoinGuildClicked()
	{
		if(!m_waitingForJoinResponse && GameManager.CurrentPlayer != null)
		{
			OnJoinPressed(m_guildData);
		}
	}
	
	public bool IsWaitingForJoinResponse
	{
		get
		{
			return m_waitingForJoinResponse;
		}
	}
	
	private void GuildController_JoinGuildRequestSent(JoinGuildRequest msg)
	{
		// Every row subscribes to this event, so any sent request marks every row as waiting.
		m_waitingForJoinResponse = true;
	}
	
	private void OnPressed(GuildWindowSearchItem searchItem)
	{
		if(Pressed != null) Pressed(searchItem);
	}
	
	private void OnJoinPressed(GuildSearchData guildData)
	{
		if(JoinPressed != null) JoinPressed(guildData);
	}
	
	private bool IsGuildJoinable()
	{
		// Joinable means fewer than 50 members and a status other than CLOSED, so invite-only
		// guilds count as joinable.
		return m_guildData != null && m_guildData.num_members < 50u && !(m_guildData.recruiting_status == GuildRecord.GuildRecruitingStatus.CLOSED);
	}
}
