/*
 * Shows the offer to resupply an army after combat. SetResupplyData picks a title from the combat
 * type, turns the resupply data into icon entries, sorts them, fills the grid and shows the gem
 * cost with its discount. A coroutine then waits for the frame to end before centring the scroll
 * panel. Confirming checks the player's gems against the cost before continuing the raid.
 * Disabling the window destroys the grid items, so the next fill starts empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using dkprotocol;

public class ResupplyWindow : MonoBehaviour
{
    public UIGrid Grid;
    public UIDraggablePanel DragPanel;
    public GameObject Content;
    public ScoreboardListItem IconPrefab;
    public UILabel Title;
    public UILabel InfoLabel;
    public UIResourceDisplay Cost;
    /// <summary>
    /// Kept from SetResupplyData so that OnConfirmClicked can compare the gem cost.
    /// </summary>
    private ResupplyData m_resupplyData;

    private static string m_manaIcon = "icon_mana";

    private void OnDisable()
    {
        DkUtil.DestroyAllChildren(Grid.transform);
    }

    private void OnConfirmClicked()
    {
        // The window is dismissed through the back key first, so it closes whether the gem check
        // passes or fails.
        BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);

        if (GameManager.CurrentPlayer.gems < m_resupplyData.gem_cost)
        {
            DialogWindow.ShowGemsError();
            return;
        }

        RaidUIController.ResupplyAndContinueClicked();
    }

    private void OnClosedClicked()
    {
        BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
    }

    public void SetResupplyData(CombatSummary combatSummary, ResupplyData resupplyData)
    {
        m_resupplyData = resupplyData;

        // If no branch matches, Title keeps whatever text it had before.
        if (GameManager.CombatType == CombatType.PVP_RAID)
        {
            Title.text = StringTables.Ui["RESUPPLY_PVP"];
        }
        else if (GameManager.DailyRaid != null)
        {
            Title.text = StringTables.Ui["RESUPPLY_EXCLUSIVE_WIN"];
        }
        else if (GameManager.CombatType == CombatType.PVE_ATTACK || GameManager.CombatType == CombatType.PVE_DEFENSE)
        {
            Title.text = StringTables.Ui["RESUPPLY_PVE"];
        }

        // All guild creature types collapse into one banner entry; for example, counts of 3 and 2
        // give a single entry of 5.
        uint guildCreatures = 0;
        foreach (KeyValuePair<string, uint> item in m_resupplyData.guild_creatures)
        {
            guildCreatures += item.Value;
        }

        var data = new List<ScoreboardListItem.Data>();

        if (m_resupplyData.mana > 0)
        {
            data.Add(new ScoreboardListItem.Data(m_resupplyData.mana, m_manaIcon));
        }

        if (!string.IsNullOrEmpty(m_resupplyData.active_immortal))
        {
            data.Add(new ScoreboardListItem.Data(1, m_resupplyData.active_immortal, MinionType.MT_ACTIVE_IMMORTAL));
        }
        
        if (m_resupplyData.captured_immortal != null && !string.IsNullOrEmpty(m_resupplyData.captured_immortal.immortal_type))
        {
            data.Add(new ScoreboardListItem.Data(1, m_resupplyData.captured_immortal.immortal_type, MinionType.MT_CAPTURED_IMMORTAL));
        }

        if (guildCreatures > 0)
        {
            data.Add(new ScoreboardListItem.Data(guildCreatures, "skeleton_banner", MinionType.MT_GUILD_BANNER_HOLDER, GameManager.CurrentPlayer.guild_icon));
        }

        foreach (KeyValuePair<string, uint> item in m_resupplyData.army_creatures)
        {
            data.Add(new ScoreboardListItem.Data(item.Value, item.Key, MinionType.MT_MINION));
        }

        // Ordering comes from ScoreboardListItem.Data's own comparison, so the display order need
        // not match the order entries were added.
        data.Sort();

        Cost.SetResource(ResourceMeter.Resource.Gems, (int)m_resupplyData.gem_cost, (int)resupplyData.gem_discount);

        DkUtil.PopulateGrid(Grid.transform, IconPrefab, data, InitIcon);

        Grid.Reposition();

        StartCoroutine(Layout());
    }

    private void InitIcon(ScoreboardListItem icon, ScoreboardListItem.Data iconData, int index)
    {
        // Entries that are not creatures are set up as mana.
        if (iconData.isCreature)
        {
            icon.SetDataAsCreature(iconData);
        }
        else
        {
            icon.SetDataAsMana(iconData);
        }
    }

    private IEnumerator Layout()
    {
        // We need to call this at the end of the frame
        // so that UIGrid is done moving, then update
        // the Draggable Panel bounds.
        yield return new WaitForEndOfFrame();

        // A relative position of 0.5 on both axes centres the content when ResetPosition runs.
        DragPanel.relativePositionOnReset = new Vector2(0.5f, 0.5f);
        DragPanel.ResetPosition();
    }
}
