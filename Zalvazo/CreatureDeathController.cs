/*
 * Takes over a dead creature's object while its death animation plays: once the animation has
 * stopped (or MaxDeathSeconds have passed) it leaves a tombstone where the creature fell, unless
 * the creature leaves none or died as a chicken, and destroys the object.
 */
using UnityEngine;

public class CreatureDeathController : MonoBehaviour
{
    public float MaxDeathSeconds = 3.0f;

    private float m_elapsed;
    private SkinnedAnimation m_animation;
    private Creature m_creature;

    private void Start()
    {
        m_animation = GetComponentInChildren<SkinnedAnimation>();
        CreatureController controller = GetComponent<CreatureController>();
        m_creature = controller != null ? controller.Creature : null;
    }

    private void Update()
    {
        m_elapsed += Time.deltaTime;
        if (m_animation != null && m_animation.IsPlaying && m_elapsed < MaxDeathSeconds)
        {
            return;
        }

        if (m_creature != null && m_creature.DropTombstoneOnDeath && !m_creature.Stats.StatusFlags[StatusFlag.STATUS_CHICKEN])
        {
            DungeonTombstoneController.CreateTombstone(m_creature);
        }
        Destroy(gameObject);
    }
}
