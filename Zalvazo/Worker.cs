/*
 * Drives a worker creature through a three-state job loop whose state is kept on the creature.
 * Idle asks the job manager for a job. PathingAndWorking walks toward the job and switches to
 * Working once movement stops. Working finishes a complete job and returns to asking for another.
 * The handlers call one another, so a single MovementUpdate may pass through several states.
 * m_lastJobPosition remembers where the current path leads, so a job that has moved gets a fresh
 * path.
 */
using UnityEngine;
using Newtonsoft.Json;

public sealed class Worker : BehaviorBase
{
	/// <summary>
	/// This is compared on each update with the job's position to detect a job that has moved.
	/// </summary>
	private IntVector2 m_lastJobPosition;

	public enum WorkState
	{
		Idle = 0,
		PathingAndWorking,
		Working
	}

	public Worker()
	{
	}
	
	public Worker(Worker other) : base(other)
	{
	}

	public override BehaviorBase Clone()
	{
		return new Worker(this);
	}
	
	public override UpdateResult MovementUpdate(Creature owner, int turnDeltaMS)
	{
		UpdateResult result = UpdateResult.NoOp;

		switch (owner.WorkState)
		{
		case WorkState.Idle:
			result = TryGetNewJob(owner);
			break;

		// The worker should be trying to paths toward the job location, or is waiting there for it to finish
		case WorkState.PathingAndWorking:
			result = TryStopPathing(owner);
			break;
		case WorkState.Working:
			result = TryFinishJob(owner);
			break;
		}

		return result;
	}

	private UpdateResult TryGetNewJob(Creature owner)
	{
		// Find an idle job
		owner.WorkState = WorkState.Idle;
		// If no job is assigned, the state stays Idle and Exec is still returned, so the next
		// update asks again.
		owner.Job = GameManager.JobManager.AssignJobForIdleWorker(owner);
		if (owner.Job != null)
		{
			owner.WorkState = WorkState.PathingAndWorking;
			owner.Job.Start();
			m_lastJobPosition = owner.Job.Position;
		}

		return UpdateResult.Exec;
	}

	private UpdateResult TryStopPathing(Creature owner)
	{
		// An invalid job is dropped, movement is stopped, and a new job is requested in the same
		// update.
		if (!owner.Job.Valid)
		{
			owner.StopMoving();
			return TryGetNewJob(owner);
		}

		if (owner.Job.Position != m_lastJobPosition)
		{
			m_lastJobPosition = owner.Job.Position;
			owner.FollowPath(owner.GetPathTo(owner.Job.Position));
		}

		if (!owner.Moving)
		{
			// We got to the final location in the path
			owner.WorkState = WorkState.Working;
			owner.CreatureState = owner.Job.CreatureState;

			return TryFinishJob(owner);
		}

		// This branch is reached only while still moving. Unlike TryFinishJob, it leaves
		// CreatureState as it was.
		if (owner.Job.IsComplete())
		{
			owner.Job.Finish();
			return TryGetNewJob(owner);
		}

		return UpdateResult.Exec;
	}

	private UpdateResult TryFinishJob(Creature owner)
	{
		if (!owner.Job.Valid)
		{
			return TryGetNewJob(owner);
		}

		if (owner.Job.Position != m_lastJobPosition)
		{
			// Our job has moved
			// Head there to finish
			m_lastJobPosition = owner.Job.Position;
			owner.FollowPath(owner.GetPathTo(owner.Job.Position));
		}

		// A path just started because the job moved sends control back to pathing. There the
		// position already matches and Moving is true, so the two handlers stop calling each
		// other.
		if (owner.Moving)
		{
			owner.WorkState = WorkState.PathingAndWorking;
			return TryStopPathing(owner);
		}

		if (owner.Job.IsComplete())
		{
			owner.Job.Finish();
			owner.CreatureState = CreatureState.Idle;
			return TryGetNewJob(owner);
		}

		return UpdateResult.Exec;
	}
}
