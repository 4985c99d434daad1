/*
 * A list row for a pending guild invitee, identified by AccountId. Selecting it swaps the pending
 * label for a cancel button, and taps on the row or on cancel are passed to listeners.
 */
using System;
using UnityEngine;

public class GuildWindowInviteeItem : GuildWindowItem
{
    public Action<GuildWindowInviteeItem, ulong> OnCancelButtonClick;
    public Action<GuildWindowInviteeItem, ulong> OnButtonClicked;

    public UILabel DisplayName;
    public UILabel PendingLabel;
    public GameObject CancelButton;

    public UIDragPanelContents CancelDragPanelContents;

    /// <summary>
    /// Passes the row's AccountId so the listener knows which invite to cancel.
    /// </summary>
    private void OnCancelClick()
    {
        if (OnCancelButtonClick != null)
            OnCancelButtonClick(this, AccountId);
    }


    /// <summary>
    /// The row itself was tapped: the listener selects it, showing its cancel button.
    /// </summary>
    public void OnClicked()
    {
        if (OnButtonClicked != null)
            OnButtonClicked(this, AccountId);
    }

    public override void ShowButtons()
    {
        PendingLabel.gameObject.SetActive(false);
        CancelButton.gameObject.SetActive(true);
    }

    public override void HideButtons()
    {
        PendingLabel.gameObject.SetActive(true);
        CancelButton.gameObject.SetActive(false);
    }
}
