/*
 * Shows one friend row whose tap expands or collapses a strip of action buttons. The strip can
 * hold invite, visit and test buttons. ShowButtons picks which of them to show from the player's
 * guild rank and a system switch, places them right to left, and sizes a shadow behind them.
 * Clicks are passed on through callbacks that carry the row and its FriendIndex. Whether the
 * buttons are showing is read from the shadow's active state.
 */
using UnityEngine;
using System;

public class GuildWindowFriendItem : MonoBehaviour
{
	public Action<GuildWindowFriendItem, int> OnInviteButtonClick;
	public Action<GuildWindowFriendItem, int> OnTestButtonClick;
	public Action<GuildWindowFriendItem, int> OnVisitButtonClick;
	public Action<GuildWindowFriendItem, int> OnButtonsShown;
	public Action<GuildWindowFriendItem, int> OnButtonsHidden;

	public UILabel DisplayName;
	public UIDragPanelContents DragPanelContents;
	public GameObject InviteButton;
	public UIDragPanelContents InviteDragPanelContents;
	public UIDragPanelContents VisitDragPanelContents;
	public GameObject VisitButton;
	public UIDragPanelContents TestDragPanelContents;
	public GameObject TestButton;
	public GameObject ButtonsShadow;
	public Transform ItemButton;
	public int FriendIndex = 0;
	public Vector3 ButtonExpandedScale;
	public Vector3 ButtonCollapsedScale;
	public Vector3 ButtonsShadowPosition;
	public Vector3 ButtonsShadowScale;
	public Vector2 ButtonScale;
	public Vector2 ButtonSpacing;

	public dkprotocol.GuildInviteRequest.ThirdParty Service = dkprotocol.GuildInviteRequest.ThirdParty.FACEBOOK;

	void OnDestroy()
	{
		// Only the three click callbacks are released here; the shown and hidden callbacks are
		// kept.
		OnInviteButtonClick = null;
		OnTestButtonClick = null;
		OnVisitButtonClick = null;
	}

	public void OnClick()
	{
		if (AreButtonsShowing())
			HideButtons();
		else
			ShowButtons();
	}

	public void OnClickInvite()
	{
		if(OnInviteButtonClick != null)
			OnInviteButtonClick(this, FriendIndex);
	}

	public void OnClickTest()
	{
		if(OnTestButtonClick != null)
			OnTestButtonClick(this, FriendIndex);
	}

	public void OnClickVisit()
	{
		if(OnVisitButtonClick != null)
			OnVisitButtonClick(this, FriendIndex);
	}

	public void HideButtons()
	{
		InviteButton.SetActive(false);
		VisitButton.SetActive(false);
		TestButton.SetActive(false);
		ButtonsShadow.SetActive(false);

		// The row returns to its collapsed scale whenever the buttons are hidden.
		ItemButton.transform.localScale = ButtonCollapsedScale;

		if(OnButtonsHidden != null)
			OnButtonsHidden(this, FriendIndex);
	}

	public void ShowButtons()
	{
		// Invite is shown only to a guild leader or lieutenant, test is always shown, and visit
		// depends on the VISIT_DUNGEON switch.
		bool showInviteGuildButton = false;
		bool showVisitButton = true;
		bool showTestButton = true;

		if (GameManager.GuildData.IsInGuild())
		{
			if (GameManager.GuildData.thisPlayer.rank == dkprotocol.GuildPlayerRecord.GuildPlayerRank.LEADER ||
			    GameManager.GuildData.thisPlayer.rank == dkprotocol.GuildPlayerRecord.GuildPlayerRank.LIEUTENANT)
			{
				showInviteGuildButton = true;
			}
		}

		showVisitButton &= DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.VISIT_DUNGEON);

		int numberOfButtons = 0;
		// Buttons are placed leftward from the shadow anchor. With ButtonScale.x 100,
		// ButtonSpacing.x 10 and anchor x 0, the first button sits at -60 and the second at -170.
		Func<Vector3> calcButtonPosition = () =>
		{
			Vector3 position = new Vector3(ButtonsShadowPosition.x, ButtonSpacing.y, 0);
			position.x -= ButtonScale.x * (numberOfButtons - 1);
			position.x -= ButtonScale.x / 2;
			position.x -= ButtonSpacing.x * numberOfButtons;
			return position;
		};

		Action<GameObject, bool> toggleButtonActive = (GameObject button, bool show) => 
		{
			if(show)
			{
				// The count is raised before the position is computed, so the first shown button
				// uses a count of 1.
				numberOfButtons++;
				button.transform.localPosition = calcButtonPosition();
			}
			button.SetActive(show);
		};

		toggleButtonActive(InviteButton, showInviteGuildButton);
		toggleButtonActive(VisitButton, showVisitButton);
		toggleButtonActive(TestButton, showTestButton);

		if (numberOfButtons > 0)
		{
			ItemButton.transform.localScale = ButtonExpandedScale;

			ButtonsShadow.SetActive(true);
			Vector3 shadowScale = new Vector3(ButtonsShadowScale.x, ButtonsShadowScale.y, ButtonsShadowScale.z);
			// The shadow width covers every button plus one spacing between each pair and one at
			// each end; two buttons of 100 with spacing 10 give 230.
			shadowScale.x = ((numberOfButtons - 1) * ButtonSpacing.x) + (2 * ButtonSpacing.x) + (numberOfButtons * ButtonScale.x);
			ButtonsShadow.transform.localScale = shadowScale;
			
			Vector3 shadowPos = new Vector3(ButtonsShadowPosition.x, ButtonsShadowPosition.y, ButtonsShadowPosition.z);
			// The shadow's x is moved left by its own width, so its right edge stays at the
			// anchor.
			shadowPos.x -= shadowScale.x;
			ButtonsShadow.transform.localPosition = shadowPos;
		}
		else
		{
			ItemButton.transform.localScale = ButtonCollapsedScale;
			ButtonsShadow.SetActive(false);
		}

		if(OnButtonsShown != null)
			OnButtonsShown(this, FriendIndex);
	}

	public bool AreButtonsShowing()
	{
		// Depends on ShowButtons and HideButtons keeping the shadow active exactly while the
		// buttons are showing.
		return ButtonsShadow.activeSelf;
	}
}
