/*
 * Handles the button callbacks of a popup attached to a building. Every action first selects the
 * popup's building through that building's build controller. Upgrade-or-claim also cancels any
 * building move in progress, and opens the upgrade window for a claimable building at tier 0. On
 * enable, a voice line plays for the dungeon heart when the current player has at least two imps.
 */
using UnityEngine;
using System;

public class BuildingPopup : MonoBehaviour
{
    public BuildingController building { get; set; }

    void SelectBuilding()
    {
        if (building != null && building.BuildController != null)
        {
            building.BuildController.SelectBuilding(building.Building);
        }
    }

    void OnUpgradeOrClaim()
    {
        if (building != null && building.BuildController != null)
        {
            //cheap fix for clicking building popup while moving
            if ((GameManager.BuildManager.BuildCursor.MovingBuilding != null) && GameManager.BuildManager.BuildCursor.MovingBuilding.IsMoving)
            {
                // The move is cancelled before SelectBuilding runs, so the selection happens with
                // no building still attached to the build cursor.
                GameManager.BuildManager.CursorCancelClicked();
            }

            SelectBuilding();
            // Only unclaimed (tier 0) claimable buildings open the upgrade window here; other
            // buildings are just selected.
            if (building.Building.IsTypeClaimable && building.Building.Tier == 0)
            {
                BuildUIController.OpenUpgradeWindowClicked(building.Building);
            }
        }
    }

    void OnTrain()
    {
        SelectBuilding();
    }

    void OnResearch()
    {
        SelectBuilding();
    }

    void OnWithdrawTroops()
    {
        SelectBuilding();
    }

    void OnCapturedImmortal()
    {
        SelectBuilding();
    }

    void OnEnable()
    {
        // This reads building.Building without checking building first, so the building property
        // must be assigned before the popup is enabled.
        if(building.Building != null &&
           building.Building.Type == "dungeon_heart" &&
           GameManager.CurrentPlayer != null &&
           GameManager.CurrentPlayer.num_imps >= 2)
        {
            AudioController.PostEvent(AudioController.Voice.HeartUpgradeable);
        }
    }
}
