/*
 * Guild search screen that lists results, keeps at most one result selected, sends join requests
 * and reports join and leave outcomes in ResponseLabel. Enabling the screen clears the search box
 * and sends a search with a null query. SetSearchResults rebuilds the rows and registers each one
 * in m_searchResultItems with Pressed and JoinPressed handlers. Those handlers are detached before
 * a rebuild and on disable. m_pendingGuildData holds the guild of the last join request until its
 * response picks the message to show.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using dkprotocol;

public class GuildWindowSearchView : MonoBehaviour, IGuildWindowView
{
	public UIInput SearchBox;
	public GuildWindowSearchItem GuildListItemPrefab;
	public UIDraggablePanel DragPanel;
	public UIGrid GuildListGrid;
	public UILabel CenterTextLabel;
	public UILabel WindowTitle;
	public UILabel ResponseLabel;
	public GameObject StartGuildAnchor;
	public GameObject LeaveGuildAnchor;
	
	public Action OnGuildJoined;
	
	/// <summary>
	/// Rows whose handlers are attached; UnregisterSearchItems detaches them before the list is
	/// cleared.
	/// </summary>
	private readonly List<GuildWindowSearchItem> m_searchResultItems = new List<GuildWindowSearchItem>();
	/// <summary>
	/// Guild from the last join request; cleared after any join response.
	/// </summary>
	private GuildSearchData m_pendingGuildData = null;
	
	private void Awake()
	{
		GuildController.JoinGuildRequestSent += GuildController_JoinGuildRequestSent;
		GuildController.JoinGuildResponseReceived += GuildController_JoinGuildResponseReceived;
		GuildController.GuildPlayerQuitResponse += GuildController_GuildPlayerQuitResponse;
	}
	
	private void OnEnable()
	{
        SearchBox.defaultText = StringTables.Guild["SEARCH_FIELD_DEFAULT_TEXT"];
		SearchBox.text = null;
		
		// Requests results immediately with a null query whenever the view is enabled.
		GuildController.SendGuildSearchRequest(GuildSearchRequest.SearchType.BY_NAME_SUBSTR_MATCH, null);
	}
	
	private void OnDisable()
	{
		// Detaches handlers before clearing so that no row keeps calling into this view.
		UnregisterSearchItems();
		m_searchResultItems.Clear();
	}
	
	private void OnDestroy()
	{
		GuildController.JoinGuildRequestSent -= GuildController_JoinGuildRequestSent;
		GuildController.JoinGuildResponseReceived -= GuildController_JoinGuildResponseReceived;
		GuildController.GuildPlayerQuitResponse -= GuildController_GuildPlayerQuitResponse;
	}
	
	public void SetSearchResults(List<GuildSearchData> results)
	{
		UnregisterSearchItems();
		m_searchResultItems.Clear();
		
		DkUtil.PopulateGrid<GuildSearchData, GuildWindowSearchItem>(GuildListGrid.transform, GuildListItemPrefab, results, InitializeSearchResultItem);
		// NGUI lays the grid out on its next update rather than immediately.
		GuildListGrid.repositionNow = true;

        if (results.Count == 0)
        {
            CenterTextLabel.text = StringTables.Guild["SEARCH_NO_RESULTS"];
			CenterTextLabel.gameObject.SetActive(true);
        }
        else
        {
			CenterTextLabel.gameObject.SetActive(false);
        }
	}
	
	protected virtual void InitializeSearchResultItem(GuildWindowSearchItem searchItem, GuildSearchData data, int index)
	{
		// Cleared before SetData so the Refresh inside SetData draws the unselected layout.
		searchItem.IsSelected = false;
		searchItem.SetData(data);
		searchItem.DragPanelContents.draggablePanel = DragPanel;
		searchItem.Pressed += OnSearchItemPressed;
		searchItem.JoinPressed += OnSearchItemJoinPressed;
		m_searchResultItems.Add(searchItem);
	}
	
	private void SearchGuildsClicked()
	{
		// An empty query shows an error dialog and sends no request.
		if(string.IsNullOrEmpty(SearchBox.text))
		{
			DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"], StringTables.Guild["DIALOG_EMPTY_SEARCH_REQUEST"], new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
			AudioController.PostEvent(AudioController.VoiceError.ErrorGeneric);
			return;
		}
		
		GuildController.SendGuildSearchRequest(GuildSearchRequest.SearchType.BY_NAME_SUBSTR_MATCH, SearchBox.text);
		
		ResponseLabel.gameObject.SetActive(false);
		CenterTextLabel.gameObject.SetActive(false);
	}
	
	private void UnregisterSearchItems()
	{
		for(int i = 0; i < m_searchResultItems.Count; i++)
		{
			GuildWindowSearchItem searchItem = m_searchResultItems[i];
			searchItem.Pressed -= OnSearchItemPressed;
			searchItem.JoinPressed -= OnSearchItemJoinPressed;
		}
	}
	
	private void GuildController_JoinGuildRequestSent(JoinGuildRequest msg)
	{
		// Hides both start and leave controls while a join request is outstanding.
		StartGuildAnchor.SetActive(false);
		LeaveGuildAnchor.SetActive(false);
	}
	
	private void GuildController_JoinGuildResponseReceived(JoinGuildResponse response)
	{
		if(response.status == JoinGuildResponse.ResponseStatus.JOIN_SUCCESS)
		{
			// A success with no recorded guild returns early and leaves ResponseLabel unchanged.
			if(m_pendingGuildData == null)
			{
				return;
			}

			// An invite-only guild gets a request-sent message. Any other guild gets a joined
			// message in green, plus sounds.
			if(m_pendingGuildData.recruiting_status == GuildRecord.GuildRecruitingStatus.INVITE_ONLY) 
			{
                ResponseLabel.text = StringTables.Guild["JOIN_GUILD_REQUEST_SUCCESS"];
			}
			else
			{
				ResponseLabel.text = DkUtil.EncodeTextWithColor(StringTables.Guild.GetValue("CENTER_JOINED", m_pendingGuildData.name), "7CDD00");
				
				AudioController.PostEvent(AudioController.Voice.GuildWelcome, 0.75f);
				AudioController.PostEvent(AudioController.Ui.GuildJoin);
			}
			
			if(OnGuildJoined != null) OnGuildJoined();
		}
		else
		{
            ResponseLabel.text = StringTables.Guild["JOIN_GUILD_REQUEST_ERROR"];
			
			// On failure, redraws the anchors and rows from GameManager.GuildData.
			Refresh(GameManager.GuildData);
		}

		ResponseLabel.gameObject.SetActive(true);
		
		m_pendingGuildData = null;
	}
	
	private void GuildController_GuildPlayerQuitResponse(GuildPlayerQuitResponse.ResponseStatus status)
	{
		if(status == GuildPlayerQuitResponse.ResponseStatus.SUCCESS)
		{
            ResponseLabel.text = StringTables.Guild["LEAVE_GUILD_SUCCESS"];
			
			AudioController.PostEvent(AudioController.Ui.GuildLeave);
		}
		else
		{
            ResponseLabel.text = StringTables.Guild["LEAVE_GUILD_ERROR"];
		}
		
		ResponseLabel.gameObject.SetActive(true);
	}
	
	private void OnSearchItemPressed(GuildWindowSearchItem pressedSearchItem)
	{
		// Selecting a row deselects and refreshes every other row; deselecting a row leaves the
		// others unchanged.
		if(pressedSearchItem != null && pressedSearchItem.IsSelected)
		{
			foreach(GuildWindowSearchItem searchItem in m_searchResultItems)
			{
				if(searchItem != pressedSearchItem)
				{
					searchItem.IsSelected = false;
					searchItem.Refresh();
				}
			}
		}
	}
	
	public bool IsWaitingForJoinResponse
	{
		get
		{
			// True when any row has seen a join request since its last Refresh.
			foreach(GuildWindowSearchItem searchItem in m_searchResultItems)
			{
				if(searchItem.IsWaitingForJoinResponse)
				{
					return true;
				}
			}
			
			return false;
		}
	}
	
	private void OnSearchItemJoinPressed(GuildSearchData guildData)
	{
		GuildController.SendJoinGuildRequest(GameManager.CurrentPlayer.dungeon_name, guildData.id);
		// Recorded after sending so that the response handler can word its message.
		m_pendingGuildData = guildData;
	}

	public void Refresh(GuildData data)
	{
		// Start is shown only when the player is neither in a guild nor a requestor; leave is
		// shown otherwise.
		bool inGuild = data != null && data.IsInGuild();
		bool guildPending = GameManager.GuildData != null && GameManager.GuildData.IsGuildRequestor();

		StartGuildAnchor.SetActive(!inGuild && !guildPending);
		LeaveGuildAnchor.SetActive(inGuild || guildPending);
			
		for(int i = 0; i < m_searchResultItems.Count; i++)
		{
			m_searchResultItems[i].Refresh();
		}
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		WindowTitle.text = StringTables.Guild["SEARCH_TITLE"];
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void DisableResponseLabel()
	{
		ResponseLabel.gameObject.SetActive(false);
	}
}
