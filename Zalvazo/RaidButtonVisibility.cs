/*
 * Shows the raid button only while the player can afford a raid and has troops and at least one
 * trap. Visibility is recomputed at Start and whenever gold changes, a creature spawns or a
 * building is added. The handlers are attached in Start and removed in OnDestroy.
 */
using System.Linq;
using UnityEngine;

public class RaidButtonVisibility : MonoBehaviour {

    public GameObject RaidButton;

    void Start() {
        RegisterForEvents(true);
        UpdateVisibility();
    }

    void OnDestroy() {
        RegisterForEvents(false);
    }

    void CurrentPlayer_GoldChanged(uint gold) {
        UpdateVisibility();
    }

    void CreatureManager_OnCreatureSpawned(Creature creature, SpawnType spawnType, bool audio, bool vfx, Building spawnAtBuilding) {
            UpdateVisibility();
    }

    void DungeonLayout_OnBuildingAdded(Building building) {
        UpdateVisibility();
    }

    /// <summary>
    /// Each subscription is skipped when its source is null, both when adding and when removing.
    /// </summary>
    void RegisterForEvents(bool register) {
        if (register) {
            if (GameManager.CreatureManager != null) {
                GameManager.CreatureManager.CreatureSpawned += CreatureManager_OnCreatureSpawned;
            }

            if (GameManager.Layout != null) {
                GameManager.Layout.BuildingAdded += DungeonLayout_OnBuildingAdded;
            }

            if (GameManager.CurrentPlayer != null) {
                GameManager.CurrentPlayer.GoldChanged += CurrentPlayer_GoldChanged;
            }
        }
        else {
            if (GameManager.CreatureManager != null) {
                GameManager.CreatureManager.CreatureSpawned -= CreatureManager_OnCreatureSpawned;
            }

            if (GameManager.Layout != null) {
                GameManager.Layout.BuildingAdded -= DungeonLayout_OnBuildingAdded;
            }

            if (GameManager.CurrentPlayer != null) {
                GameManager.CurrentPlayer.GoldChanged -= CurrentPlayer_GoldChanged;
            }
        }
    }

    // This looks bad but cleans up reduntant code
    void UpdateVisibility() {
        int dungeonHeartTier = GameManager.DungeonData.GetDungeonHeart().tier;
        // The && chain short-circuits, so the length check guards the index. With tier 2 and three
        // costs, cost[2] is compared with gold; with tier 3 the button is hidden.
        var isVisible = GameManager.CurrentPlayer != null &&
                        GameManager.CoreData.matchmaking_gold_cost.Length > dungeonHeartTier &&
                        GameManager.CurrentPlayer.gold >= GameManager.CoreData.matchmaking_gold_cost[dungeonHeartTier] &&
                        GameManager.CurrentPlayer.army.HasAvailableTroops(ArmyType.ARMY_BOTH) &&
                        GameManager.DungeonData.buildings.Any(b => Building.IsTrapByName(b.type));

        RaidButton.SetActive(isVisible);
    }
}
