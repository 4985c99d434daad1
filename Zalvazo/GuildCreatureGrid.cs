using System;
using UnityEngine;

/// <summary>
/// Creature grid of the guild troop dialogs: its buttons are GuildCreatureGridButtons, whose
/// cancel taps are forwarded as CreatureCancelClicked.
/// </summary>
public class GuildCreatureGrid : CreatureGrid
{
    public Action<GuildCreatureGridButton> CreatureCancelClicked;

    protected override void InitializeButtons()
    {
        base.InitializeButtons();

        foreach (CreatureGridButton button in m_buttons)
        {
            GuildCreatureGridButton guildButton = button as GuildCreatureGridButton;
            if (guildButton != null)
            {
                guildButton.CancelClicked = OnCreatureCancelClicked;
            }
        }
    }

    void OnCreatureCancelClicked(GuildCreatureGridButton button)
    {
        if (CreatureCancelClicked != null)
        {
            CreatureCancelClicked(button);
        }
    }
}
