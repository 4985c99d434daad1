/*
 * Expandable guild roster row. A click toggles an action strip, but only while the local player is
 * in a guild. ShowMoreInfo works out from both players' ranks which of Visit, Test, Kick, Promote
 * and Demote to show, places them right to left, and sizes a shadow behind them. HideMoreInfo
 * collapses the row again. Both methods notify listeners, and most button handlers pass
 * PlayerAccountId to their callback.
 */
using UnityEngine;
using System;
using dkprotocol;

public class GuildWindowRosterItem : MonoBehaviour
{
	public Action<GuildWindowRosterItem, ulong> OnKickButtonClick;
	public Action<GuildWindowRosterItem, ulong> OnPromoteButtonClick;
	public Action<GuildWindowRosterItem, ulong> OnDemoteButtonClick;
	public Action<GuildWindowRosterItem, ulong> OnTestButtonClick;

	#region variables definitions

	public UISprite Background;

	public UILabel Name;
	public UILabel RankLabel;
	public UILabel TimeStampLabel;

	public GameObject ClickedInfo;
	public UILabel MinionsDonatedLabel;
	public UILabel GoldDonatedLabel;
	public UILabel CombatScoreLabel;

	public GameObject Info;
	public UILabel EloLabel;

	public GameObject Points;
	public UILabel PointsLabel;
	public UILabel PlaceLabel;


	// colors for background
	public Color BackgroundColor1;
	public Color BackgroundColor2;

	public GameObject ButtonsShadow;
	public GameObject KickButton;
	public GameObject PromoteButton;
	public GameObject DemoteButton;
	public GameObject VisitButton;
	public GameObject TestButton;
	public Transform ItemButton;

	public UIDragPanelContents KickDragPanelContents;
	public UIDragPanelContents PromoteDragPanelContents;
	public UIDragPanelContents DemoteDragPanelContents;
	public UIDragPanelContents VisitDragPanelContents;
	public UIDragPanelContents DragPanelContents;

	public ulong PlayerAccountId;
	public GuildPlayerRecord.GuildPlayerRank Rank;

	public Vector3 ButtonExpandedScale;
	public Vector3 ButtonCollapsedScale;
	public Vector3 ButtonsShadowPosition;
	public Vector3 ButtonsShadowScale;
	public Vector2 ButtonScale;
	public Vector2 ButtonSpacing;

	#endregion

	#region public methods
	public Action<GuildWindowRosterItem> OnMoreInfoShown = null;
	public Action<GuildWindowRosterItem> OnMoreInfoHidden = null;

	/// <summary>
	/// Clearing every delegate on destroy means a destroyed row no longer holds references to its
	/// owner's handlers.
	/// </summary>
	private void OnDestroy()
	{
		OnMoreInfoShown = null;
		OnMoreInfoHidden = null;
		OnKickButtonClick = null;
		OnPromoteButtonClick = null;
		OnDemoteButtonClick = null;
		OnTestButtonClick = null;
	}

	/// <summary>
	/// Write-only: true selects BackgroundColor1 and false selects BackgroundColor2.
	/// </summary>
	public bool UseAlternateBackgroundColor
	{
		set
		{
			Background.color = value ? BackgroundColor1 : BackgroundColor2;
		}
	}

	public void HideMoreInfo()
	{
		Info.gameObject.SetActive(true);
		PromoteButton.SetActive(false);
		KickButton.SetActive(false);
		DemoteButton.SetActive(false);
		VisitButton.SetActive(false);
		TestButton.SetActive(false);
		ClickedInfo.SetActive(false);
		Info.SetActive(true);
		ButtonsShadow.SetActive(false);
		ItemButton.transform.localScale = ButtonCollapsedScale;

		if (OnMoreInfoHidden != null)
		{
			OnMoreInfoHidden(this);
		}
	}

	public void ShowMoreInfo()
	{
		bool canPromote = true;
		bool canDemote = true;
		bool canKick = true;
		bool testingEnabled = true;

		// The first matching branch wins. On your own row nothing is shown. A leader's row shows
		// only Visit and Test. A viewer who is neither leader nor lieutenant gets no rank actions,
		// and neither does a lieutenant looking at another lieutenant. Otherwise all three rank
		// actions stay on, except Demote on a plain member.
		if(PlayerAccountId == GameManager.GuildData.thisPlayer.playerAccountId)
		{
			canPromote = canKick = canDemote = testingEnabled = false;
		} else if(Rank == GuildPlayerRecord.GuildPlayerRank.LEADER)
		{
			canPromote = canDemote = canKick = false;
		} else if(GameManager.GuildData.thisPlayer.rank != GuildPlayerRecord.GuildPlayerRank.LEADER && GameManager.GuildData.thisPlayer.rank != GuildPlayerRecord.GuildPlayerRank.LIEUTENANT)
		{
			canPromote = canDemote = canKick = false;
		} else if(GameManager.GuildData.thisPlayer.rank != GuildPlayerRecord.GuildPlayerRank.LEADER && Rank == GuildPlayerRecord.GuildPlayerRank.LIEUTENANT)
		{
			canPromote = canDemote = canKick = false;
		} else if(Rank == GuildPlayerRecord.GuildPlayerRank.MEMBER)
		{
			canDemote = false;
		}

		// One flag controls both Visit and Test, and it also needs the VISIT_DUNGEON switch.
		testingEnabled &= DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.VISIT_DUNGEON);
		int numberOfButtons = 0;

		// Runs after numberOfButtons is incremented, so each new button moves left by one width
		// plus one spacing. With shadow x 0, width 40 and spacing 10, the first button lands at
		// -30 and the second at -80.
		System.Func<Vector3> calcButtonPosition = delegate ()
		{
			Vector3 newPosition = new Vector3(ButtonsShadowPosition.x, ButtonSpacing.y, 0);
			newPosition.x -= ButtonScale.x * (numberOfButtons-1);
			newPosition.x -= ButtonScale.x / 2;
			newPosition.x -= ButtonSpacing.x * (numberOfButtons);

			return newPosition;
		};
		System.Action<GameObject, bool> updateButtonInfo = delegate(GameObject button, bool show)
		{
			if(show)
			{
				numberOfButtons++;
				button.transform.localPosition = calcButtonPosition();
			}
			button.SetActive(show);
		};

		// The call order sets the layout: Visit is rightmost, then Test, Kick, Promote and Demote.
		updateButtonInfo(VisitButton, testingEnabled);
		updateButtonInfo(TestButton, testingEnabled);
		updateButtonInfo(KickButton, canKick);
		updateButtonInfo(PromoteButton, canPromote);
		updateButtonInfo(DemoteButton, canDemote);

		// If no button qualifies, the row keeps its size and gets no shadow, but ClickedInfo is
		// still shown below.
		if(numberOfButtons > 0)
		{
			ItemButton.transform.localScale = ButtonExpandedScale;
			ButtonsShadow.SetActive(true);

			Vector3 idealScale = new Vector3(ButtonsShadowScale.x, ButtonsShadowScale.y, ButtonsShadowScale.z);
			// The shadow spans n buttons, n-1 gaps and one spacing on each side. With 2 buttons,
			// width 40 and spacing 10, that is 10+20+80=110.
			idealScale.x = (numberOfButtons-1) * ButtonSpacing.x + 2 * ButtonSpacing.x + numberOfButtons * ButtonScale.x;
			ButtonsShadow.transform.localScale = idealScale;

			Vector3 idealShadowPostion = new Vector3(ButtonsShadowPosition.x, ButtonsShadowPosition.y, ButtonsShadowPosition.z);
			// The shadow is moved left by its full width from ButtonsShadowPosition.
			idealShadowPostion.x -= idealScale.x;
			ButtonsShadow.transform.localPosition = idealShadowPostion;
		}
		Info.gameObject.SetActive(false);
		ClickedInfo.SetActive(true);

		if (OnMoreInfoShown != null)
		{
			OnMoreInfoShown(this);
		}
	}

	public bool IsMoreInfoShown()
	{
		// The expanded state is read from ClickedInfo's active flag, with no separate field.
		return ClickedInfo.activeSelf;
	}
	#endregion

	#region onclick handlers
	public void OnClickKick()
	{
		if (OnKickButtonClick != null)
		{
			OnKickButtonClick(this, PlayerAccountId);
		}
	}

	public void OnClickPromote()
	{
		if (OnPromoteButtonClick != null)
		{
			OnPromoteButtonClick(this, PlayerAccountId);
		}
	}

	public void OnClickDemote()
	{
		if (OnDemoteButtonClick != null)
		{
			OnDemoteButtonClick(this, PlayerAccountId);
		}
	}

	public void OnClickItem()
	{
		AudioController.PostEvent(AudioController.Ui.GridSelect);
		// for now making a way to expand it out
		if(GameManager.GuildData.IsInGuild())
		{
			if(IsMoreInfoShown())
			{
				HideMoreInfo();
			} else
			{
				ShowMoreInfo();
			}			
		}
	}

	public void OnClickVisit()
	{
		// Unlike the other buttons, Visit changes the game state directly instead of raising a
		// callback.
		GameStateMachine.GameState = new VisitDungeonState(PlayerAccountId);
	}

	public void OnClickTest()
	{
		if (OnTestButtonClick != null)
		{
			OnTestButtonClick(this, PlayerAccountId);
		}
	}
	#endregion
}
