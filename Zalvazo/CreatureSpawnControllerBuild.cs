/*
 * Brings the creatures of a dungeon scene to life. It makes GameManager.CreatureManager when it
 * wakes and gives every creature the manager spawns a view: the creature's prefab from the creature
 * bundle (a blank object when the bundle has none) with its CreatureController, parented here. In
 * build mode Start (and Reinit, for a new session in the loaded scene) also spawns the player's
 * imps, army and active immortal, and puts the saved portal summons, immortal revivals and dig tags
 * back in the job queue; in a raid Start spawns the defender's available active immortal at its
 * guard post. Teardown removes every creature and its view.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreatureSpawnControllerBuild : MonoBehaviour
{
    private readonly List<GameObject> m_views = new List<GameObject>();

    private void Awake()
    {
        GameManager.CreatureManager = new CreatureManager();
        GameManager.CreatureManager.CreatureSpawned += OnCreatureSpawned;
    }

    private void Start()
    {
        if (DkUtil.IsCurrentGameState<BuildModeState>())
        {
            SpawnPlayerCreatures();
        }
        else if (DkUtil.IsCurrentGameState<PvpRaidState>() && GameManager.PvpPlayer != null && GameManager.PvpPlayer.army.HasAvailableActiveImmortal())
        {
            // The defender's immortal stands at its guard post.
            GameManager.CreatureManager.SpawnCreature(GameManager.PvpPlayer.army.active_immortal, SpawnType.ST_INIT, "guard_post", Creature.TeamType.Defensive, -1, MinionType.MT_ACTIVE_IMMORTAL);
        }
    }

    private void OnDestroy()
    {
        if (GameManager.CreatureManager != null)
        {
            GameManager.CreatureManager.CreatureSpawned -= OnCreatureSpawned;
        }
    }

    /// <summary>
    /// A new session in the loaded build scene: the old creatures go and the current player's are
    /// spawned.
    /// </summary>
    public void Reinit()
    {
        Teardown();
        SpawnPlayerCreatures();
    }

    /// <summary>
    /// Removes every creature from the manager and destroys the views.
    /// </summary>
    public void Teardown()
    {
        foreach (GameObject view in m_views)
        {
            if (view != null)
            {
                Destroy(view);
            }
        }
        m_views.Clear();
        if (GameManager.CreatureManager != null)
        {
            GameManager.CreatureManager.ClearAll();
        }
    }

    private void SpawnPlayerCreatures()
    {
        PlayerData player = GameManager.CurrentPlayer;
        CreatureManager manager = GameManager.CreatureManager;
        if (player == null || manager == null || GameManager.Layout == null)
        {
            return;
        }

        manager.OnStart();

        for (int i = 0; i < player.num_imps; i++)
        {
            manager.SpawnCreature("imp", SpawnType.ST_INIT, Creature.TeamType.Defensive);
        }

        foreach (ArmyData.ArmyCreature armyCreature in player.army.army_list)
        {
            for (uint i = 0; i < armyCreature.count; i++)
            {
                manager.SpawnCreature(armyCreature.creature, SpawnType.ST_INIT, Creature.TeamType.Defensive);
            }
        }

        if (player.army.HasAvailableActiveImmortal())
        {
            manager.SpawnCreature(player.army.active_immortal, SpawnType.ST_INIT, Creature.TeamType.Defensive, -1, MinionType.MT_ACTIVE_IMMORTAL);
        }

        manager.InitPortals();
        manager.InitReviveJobs();

        // Digs queued in an earlier session resume where they were.
        if (GameManager.JobManager != null)
        {
            foreach (DungeonData.DigTag digTag in new List<DungeonData.DigTag>(player.Dungeon.dig_tags))
            {
                GameManager.JobManager.AddDigJob(digTag.position, digTag, 0, false);
            }
        }
    }

    private void OnCreatureSpawned(Creature creature, SpawnType spawnType, bool audio, bool vfx, Building spawnAtBuilding)
    {
        GameObject prefab = BundleManager.LoadCreature(creature.StrippedType);
        GameObject view = prefab != null ? Instantiate(prefab) as GameObject : new GameObject(creature.Type);
        view.name = creature.Type;
        view.transform.parent = transform;

        CreatureController controller = view.GetComponent<CreatureController>();
        if (controller == null)
        {
            controller = view.AddComponent<CreatureController>();
        }
        controller.SetCreature(creature);
        controller.PlaySpawnEffects(audio, vfx);
        m_views.Add(view);
    }
}
