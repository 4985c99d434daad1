/*
 * Spawns the imp model from ImpPrefabs[WorkerIndex] as a child of this object, then keeps one
 * looping clip playing that matches the stored creature state. Update and SetCreatureState feed
 * UpdateAnimation, which only picks a new clip once the current one has stopped. The animation
 * component and the slap flag come from the base class.
 */
using UnityEngine;

/// <summary>
/// Behaves similar to a normal impController, acts as a wrapper for the imp UI
/// </summary>
public class UIImpController : ImpController {
    public GameObject[] ImpPrefabs;
    [HideInInspector] public int WorkerIndex = -1;
    CreatureState m_creatureState;

    protected override void Start()
    {
        // WorkerIndex must be set to a valid ImpPrefabs index before Start runs.
        GameObject newImp = GameObject.Instantiate(ImpPrefabs[WorkerIndex]) as GameObject;
        newImp.transform.parent = gameObject.transform;
        newImp.transform.localPosition = new Vector3(0, -85, -150);
        // Each axis is 130 times the prefab's own scale, so a prefab scaled 0.01 ends up at 1.3.
        newImp.transform.localScale = new Vector3((100*1.3f) * (ImpPrefabs[WorkerIndex].transform.localScale.x),
                                                  (100*1.3f) * (ImpPrefabs[WorkerIndex].transform.localScale.y),
                                                  (100*1.3f) * (ImpPrefabs[WorkerIndex].transform.localScale.z));
        newImp.transform.localEulerAngles = new Vector3(0, 180, 0);
        newImp.SetActive(true);

        base.Start();
        UpdateAnimation();
    }

    void Update()
    {
        UpdateAnimation();
    }

    public void SetCreatureState(CreatureState state)
    {
        // Stopping the current clip forces UpdateAnimation to switch right away. While a slap
        // plays, only the state is stored, and it is picked up once the slap finishes.
        if (m_isSlapPlaying == false && m_creatureState != state && m_anim)
        {
            m_anim.Stop();
            m_creatureState = state;
            UpdateAnimation();
        }
        else
        {
            m_creatureState = state;
        }
    }

    void UpdateAnimation()
    {
        // A new clip is only chosen once nothing is playing, so calling this every frame does not
        // restart a running clip.
        if (m_anim.isPlaying == false)
        {
            m_isSlapPlaying = false;
            string idleDesc = "Idle_24FPS";

            switch (m_creatureState)
            {
                case CreatureState.Build:
                    idleDesc = "Build_24FPS";
                    break;
                case CreatureState.Dig:
                    idleDesc = "Dig_24FPS";
                    break;
                case CreatureState.Bolster:
                    idleDesc = "Build_24FPS";
                    break;
                default:
                    break;
            }

            m_anim[idleDesc].time = Random.Range(0, m_anim[idleDesc].length); // start at different frame
            m_anim.Play(idleDesc);
        }
    }
}
