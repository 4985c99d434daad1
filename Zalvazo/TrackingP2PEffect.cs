/*
 * Each frame, re-aims and stretches a child particle system from Origin to a target that may move,
 * working the same way as PlayP2P's one-off setup. Start finds the target's scene object through a
 * Building's or Creature's controller. Target must be assigned before Start runs; any other target
 * type, or a missing controller, leaves the object unset, and then Update does nothing.
 */
using UnityEngine;

/// <summary>
///  Stretches a P2P effect to a target that can move over time.
/// </summary>
public class TrackingP2PEffect : MonoBehaviour 
{
    public IDungeonObject Target;
    public Vector3 Origin;
    public Vector3 Offset;

    private ParticleSystem m_particleSystem;
    private ParticleSystemRenderer m_particleRenderer;
    private GameObject m_targetObject;

    private void Start()
    {
        m_particleSystem = GetComponentInChildren<ParticleSystem>();
        m_particleRenderer = m_particleSystem.GetComponent<ParticleSystemRenderer>();
        Building b = Target as Building;
        Creature c = Target as Creature;
        if (b != null && b.BuildingController != null)
        {
            m_targetObject = b.BuildingController.gameObject;
        }
        else if (c != null && c.CreatureController != null)
        {
            m_targetObject = c.CreatureController.gameObject;
        }
    }

    void Update()
    {
        // Unity's overloaded check on m_targetObject turns false once that object is destroyed, so
        // tracking stops then.
        if (m_particleSystem != null && m_particleRenderer != null && Target != null && m_targetObject)
        {
            Vector3 dest = m_targetObject.transform.position + Offset;
            m_particleSystem.transform.LookAt(dest);
            m_particleSystem.transform.localRotation *= Quaternion.Euler(0, 180, 0);
            // The length is measured from Origin rather than from the particle system's own
            // position.
            float distantce = Vector3.Distance(Origin, dest);
            m_particleRenderer.lengthScale = distantce;
        }
    }
}
