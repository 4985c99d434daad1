using System;
using UnityEngine;

/// <summary>
/// Creature button of the guild troop dialogs: besides the creature it shows how many are queued
/// for the transaction and how many are left, and has a cancel button that takes one off the queue.
/// </summary>
public class GuildCreatureGridButton : CreatureGridButton
{
    public GameObject CancelButton;
    public UILabel QueueCountText;
    public UILabel BottomCountText;

    public Action<GuildCreatureGridButton> CancelClicked;

    /// <summary>
    /// A count of 0 hides the queue label.
    /// </summary>
    public void SetCreatureCountInQueue(uint count)
    {
        if (QueueCountText != null)
        {
            QueueCountText.text = String.Format("x{0}", count);
            QueueCountText.gameObject.SetActive(count > 0);
        }
    }

    public void SetCreatureCountBottomLabel(uint count)
    {
        if (BottomCountText != null)
        {
            BottomCountText.text = DkUtil.FormatAmountText(count);
        }
    }

    /// <summary>
    /// Shows the count in the bottom label, leaving the level shown.
    /// </summary>
    public void SetCreatureCount(uint count)
    {
        SetCreatureCountBottomLabel(count);
    }

    void OnCancelClick()
    {
        if (CancelClicked != null)
        {
            CancelClicked(this);
        }
    }
}
