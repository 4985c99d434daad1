/*
 * A section header for one invite service: it shows that service's icon and reports a tap through
 * OnInviteButtonClick, with the service attached.
 */
using UnityEngine;
using System;

public class GuildWindowFriendsTitleItem : MonoBehaviour
{
	public Action<GuildWindowFriendsTitleItem, dkprotocol.GuildInviteRequest.ThirdParty> OnInviteButtonClick;

	public UILabel DisplayName;
	public UIDragPanelContents DragPanelContents;
	public UISprite Icon;

	/// <summary>
	/// Defaults to FACEBOOK until SetService is called.
	/// </summary>
	private dkprotocol.GuildInviteRequest.ThirdParty m_service = dkprotocol.GuildInviteRequest.ThirdParty.FACEBOOK;
	public dkprotocol.GuildInviteRequest.ThirdParty Service
	{
		get
		{
			return m_service;
		}
	}

	public void OnClick()
	{
		if(OnInviteButtonClick != null)
			OnInviteButtonClick(this, m_service);
	}

	/// <summary>
	/// The service is stored even if it has no case below; in that case, the icon keeps whatever
	/// state it had before.
	/// </summary>
	public void SetService(dkprotocol.GuildInviteRequest.ThirdParty service)
	{
		m_service = service;

		switch (service)
		{
			case dkprotocol.GuildInviteRequest.ThirdParty.FACEBOOK:
				Icon.spriteName = "icon_facebook";
				Icon.gameObject.SetActive(true);
				break;
			case dkprotocol.GuildInviteRequest.ThirdParty.GOOGLE_PLUS:
				Icon.spriteName = ""; // No valid Google icon
				// Hidden here; the other services reactivate the icon when a header is
				// reused after GOOGLE_PLUS.
				Icon.gameObject.SetActive(false);
				break;
			case dkprotocol.GuildInviteRequest.ThirdParty.GOOGLE_PLAY:
				Icon.spriteName = "icon_google_play";
				Icon.gameObject.SetActive(true);
				break;
		}
	}
}
