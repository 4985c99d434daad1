/*
 * Moves this object every frame to the centre of its job's footprint at height 1, matching where
 * JobController first placed it.
 */
using UnityEngine;

public class JobPositionController : MonoBehaviour {

    public Job Job { get; set; }

    void Update () {
        if (Job != null) {
            transform.position = new Vector3(Job.Position.x + (float)Job.Footprint.x * 0.5f, 
                                                1,
                                                Job.Position.y + (float)Job.Footprint.y * 0.5f);
        }
    }

}
