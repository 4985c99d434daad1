/*
 * Creates health bars from prefabs that are loaded from Resources on first use and cached in
 * static fields. Each bar is bound to a creature or a building and parented under the singleton
 * panel instance. Both attach methods return null when no panel instance exists, so callers must
 * handle a missing bar. Building bars are also marked Immobile and stored on the
 * BuildingController.
 */
using UnityEngine;

public class HealthBarPanelController : MonoSingleton<HealthBarPanelController>
{
    private static GameObject s_buildingBarPrefab   = null;
    private static GameObject s_creatureBarPrefab   = null;

    public UIPanel Panel = null;

    public static HealthBarController AttachToCreature(CreatureController creature)
    {
        if (MonoSingleton<HealthBarPanelController>.Instance == null)
        {
            return null;
        }

        if (s_creatureBarPrefab == null)
        {
            s_creatureBarPrefab = Resources.Load("UI/Health Bars/Creature Health Bar") as GameObject;
        }

        HealthBarController healthBar = ((GameObject)Instantiate(s_creatureBarPrefab)).GetComponent<HealthBarController>();

        InitHealthBar(healthBar, creature.gameObject, creature.Creature);

        return healthBar;
    }

    public static HealthBarController AttachToBuilding( BuildingController building )
    {
        if (MonoSingleton<HealthBarPanelController>.Instance == null)
        {
            return null;
        }

        if (s_buildingBarPrefab == null)
        {
            s_buildingBarPrefab = Resources.Load("UI/Health Bars/Building Health Bar") as GameObject;
        }

        HealthBarController healthBar = ((GameObject)Instantiate(s_buildingBarPrefab)).GetComponent<HealthBarController>();
        // Set before InitHealthBar, so the UpdatePosition call inside SetOwner already sees the
        // bar as immobile.
        healthBar.FloatingController.Immobile = true;

        InitHealthBar(healthBar, building.gameObject, building.Building);

        building.HealthBar = healthBar;

        return healthBar;
    }

    private static void InitHealthBar(HealthBarController healthBar, GameObject attachedObject, IDungeonObject owner)
    {
        // The attached object must be set before SetOwner, because SetOwner positions the bar
        // through the floating controller.
        healthBar.FloatingController.AttachedObject = attachedObject;

        healthBar.SetOwner(owner);

        healthBar.transform.parent = MonoSingleton<HealthBarPanelController>.Instance.gameObject.transform;

        // Activated last, after the owner and the parent are in place.
        healthBar.gameObject.SetActive(true);
    }
}
