/*
 * Row for one pending guild join request. The Accept, Decline, Visit and row-click handlers each
 * pass this row and AccountId to their callback, and do nothing if that callback is unassigned.
 * The Show and Hide methods switch the action buttons and background scale, and swap between the
 * Info block and the pending-request label.
 */
using UnityEngine;
using System;
using dkprotocol;

public class GuildWindowRequesterItem : GuildWindowItem 
{
	public Action<GuildWindowRequesterItem, ulong> OnVisitButtonClick;
	public Action<GuildWindowRequesterItem, ulong> OnAcceptButtonClick;
	public Action<GuildWindowRequesterItem, ulong> OnDeclineButtonClick;
	public Action<GuildWindowRequesterItem, ulong> OnButtonClicked;

	public UILabel DisplayName;
	public UILabel RequestPending;
	public UIDragPanelContents DragPanelContents;
	public UIDragPanelContents VisitDragPanelContents;
	public UIDragPanelContents AcceptDragPanelContents;
	public UIDragPanelContents DeclineDragPanelContents;

	public GameObject VisitButton;
    public GameObject AcceptButton;
    public GameObject DeclineButton;
    public GameObject ButtonShadow;
	public Transform ItemButton;

	public GameObject Info;
	public UILabel CombatScoreLabel;
	public UILabel EloLabel;

	public Vector3 BackgroundExpandedScale;
	public Vector3 BackgroundCollapsedScale;

    public void OnAcceptClick()
	{
		if (null != OnAcceptButtonClick)
		{
			OnAcceptButtonClick(this, AccountId);
		}
	}

	public void OnDeclineClick()
	{
		if (null != OnDeclineButtonClick)
		{
			OnDeclineButtonClick(this, AccountId);
		}
	}

	public void OnVisitClick()
	{
		// Visit clicks are dropped without a message while the VISIT_DUNGEON system switch is off,
		// which matches ShowVisit keeping the button hidden in that case.
		if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.VISIT_DUNGEON))
		{
			return;
		}
		if (null != OnVisitButtonClick)
		{
			OnVisitButtonClick(this, AccountId);
		}
	}

    public void OnClicked()
    {
	    if(OnButtonClicked != null)
	    {
		    OnButtonClicked(this, AccountId);
	    }
    }

	public void ShowVisit()
	{
		VisitButton.SetActive( DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.VISIT_DUNGEON) );
	}

	public void HideVisit()
	{
		VisitButton.SetActive(false);
	}

	public override void ShowButtons()
	{
		AcceptButton.SetActive(true);
		DeclineButton.SetActive(true);
		ButtonShadow.SetActive(true);

		// The expanded and collapsed scales are inspector values, and HideButtons restores
		// BackgroundCollapsedScale, so the row's size follows whichever of the two methods ran
		// last.
		ItemButton.localScale = BackgroundExpandedScale;
	}

	public override void HideButtons()
	{
		AcceptButton.SetActive(false);
		DeclineButton.SetActive(false);
		ButtonShadow.SetActive(false);

		ItemButton.localScale = BackgroundCollapsedScale;
	}

	public void ShowInfo()
	{
		Info.gameObject.SetActive(true);
		// Info and the pending label are always set to opposite states, here and in HideInfo.
		RequestPending.gameObject.SetActive(false);
	}

	public void HideInfo()
	{
		Info.gameObject.SetActive(false);
		RequestPending.gameObject.SetActive(true);
	}
}
