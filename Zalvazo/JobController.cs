/*
 * Creates the global JobManager and gives each started job a child object that follows its
 * position and carries a countdown timer. Awake installs the manager before Start calls OnStart on
 * it, and the static job-started hook is removed again in OnDestroy.
 */
using System;
using System.Linq;
using UnityEngine;

public class JobController : MonoBehaviour {

    private void Awake() {
        GameManager.JobManager = new JobManager();

        transform.position = Vector3.zero;

        Job.OnAnyJobStartedDelegate += OnJobStart;
    }

    private void Start() {
        GameManager.JobManager.OnStart();
    }

    private void OnDestroy() {
        Job.OnAnyJobStartedDelegate -= OnJobStart;
    }

    private void OnJobStart(Job job) {

        GameObject jobObj = new GameObject("job");
        jobObj.transform.parent = this.transform;

        // Centres the object on the job's footprint; e.g. position (2, 3) with footprint (2, 2)
        // gives (3, 1, 4).
        jobObj.transform.position = new Vector3(job.Position.x + (float)job.Footprint.x * 0.5f, 
                                            1,
                                            job.Position.y + (float)job.Footprint.y * 0.5f);

        JobPositionController controller = jobObj.AddComponent<JobPositionController>();
        controller.Job = job;

        long xRemaining = job.JobLengthMS;
        // For a job that is already running, remaining time is length minus elapsed, clamped at
        // zero; e.g. a 60000 ms job started 20000 ms ago leaves 40000.
        if (job.TimeStarted > 0) {
            long diff = SyncClock.Current - job.TimeStarted;
            xRemaining = Math.Max(0, job.JobLengthMS - diff);
        }

        Timer timer = Timer.AddToGameObject(jobObj, job,
                        job.JobLengthMS, xRemaining,
                        () => {
                            job.Accelerate();
                        },
                        job.IsTimerShown);

        if (job.AcceleratedData != null) {
            job.Timer = timer;
        }

        // The job's object lives until the job ends.
        job.OnJobEndDelegate += () => {
            Destroy(jobObj);
        };

    }

    public void ClearAll() {
        // Destroy is deferred by Unity, so destroying children while iterating over them does not
        // disturb the loop.
        foreach (Transform child in transform) {
            Destroy(child.gameObject);
        }
    }

}
