/// <summary>
/// Manages work for the Imps to complete.
/// </summary>
using UnityEngine;
using System.Collections.Generic;

public class JobManager
{
    // A job was added or removed or a worker was added or removed.
    public System.Action<int> AvailableWorkersChanged;

    #region Public
	public int Count
	{
		get { return CountUnassigned + CountAssigned; }
	}

	public int CountUnassigned
	{
		get { return m_jobs.Count; }
	}

	public int CountAssigned
	{
		get { return m_jobsAssigned.Count; }
	}

	public int TotalWorkers
	{
		get { return m_workers.Count; }
	}

	public int CountFreeWorkers
	{
		// Can go negative, because unassigned jobs are also subtracted from the worker count.
		get { return m_workers.Count - Count; }
	}

	//
	//Doesn't iterate through every creature to find if it has a job, it auto assigns from a list
	public Job AssignJobForIdleWorker( Creature worker )
	{
		if( CountUnassigned == 0 )
			return null;
		// On a worker's first idle check, it only tries to resume the job stored under its worker
		// index. It returns null without scanning the queue, even when nothing was stored.
		if( worker.WorkerCheckedCachedJobs == false )
		{

			worker.WorkerCheckedCachedJobs = true;
			IntVector2? jobPos = GetWorkersOldJobPosition(worker); 
			if( jobPos.HasValue == true )
			{
				Job job = GetJobAt(jobPos.Value);
				if( job != null )
				{
					// Another worker already holds this job; the scan runs on a later call, since
					// the flag is already set.
					if( job.Assigned != null )
						return null; //this job was already taken so just return null
					List<IntVector2> cachedPath = worker.GetPathTo(job.Position, job.Footprint.x, job.Footprint.y, !job.PathToLastNode, CombatPath.Allowed);
					// If there is no direct path, the worker heads toward the nearest reachable
					// assigned job of the same type.
					if( cachedPath == null ) cachedPath = GetPathToProxyJob(worker, job.Position, job.GetType());
					worker.FollowPath(cachedPath);
					AssignJob(job, worker);
					return job;
				}
			}
			return null;
		}
		int nextId = 0;
		Job pathFromJob = null;
		List<IntVector2> path = null;
		// Iterate through each job of highest priority.
		int jobPriority = m_jobs[nextId].Priority;


		
		// m_jobs is sorted by ascending Priority, so only the leading jobs that share the first
		// job's priority are considered. Among them, the one with the shortest path wins.
		for( ; nextId < m_jobs.Count && (jobPriority == m_jobs[nextId].Priority); ++nextId )
		{
			Job job = m_jobs[nextId];
			List<IntVector2> jobPath = worker.GetPathTo( job.Position, job.Footprint.x, job.Footprint.y, !job.PathToLastNode, CombatPath.Allowed );
			if (jobPath != null && ( (path == null) || (jobPath.Count < path.Count))) // path will be null if no path exists to job
			{
				// We have very likely found a job 
				path = jobPath;
				pathFromJob = job;
			}
		}
		// The fallback picks the closest job by Manhattan distance even when none can be reached.
		// The job is assigned anyway, and the worker only moves if a proxy path exists.
		if( pathFromJob == null ) // if we didnt find a pathable job at this priority level, choose the nearest job instead
		{
			nextId = 0;
			int distance = int.MaxValue;
			// Iterate through each job of highest priority.
			for( ; nextId < m_jobs.Count && (jobPriority == m_jobs[nextId].Priority); ++nextId )
			{
				Job job = m_jobs[nextId];
				int d = IntVector2.ManhattanDistance(job.Position, worker.Tile);
				if( d < distance )
				{
                    distance = d;
                    pathFromJob = job;
				}
			}
			if( pathFromJob != null )
				path = GetPathToProxyJob(worker, pathFromJob.Position,pathFromJob.GetType());
		}
		if( pathFromJob != null )
		{
			AssignJob(pathFromJob, worker);
			if( path != null )
			{
				worker.FollowPath(path);
			}
			return pathFromJob;
		}
		return null;
	}


	public bool HasJobAtPosition(IntVector2 position)
	{
		return m_jobPositions.ContainsKey(position);
	}

    public bool HasJobAtPosition<T>(IntVector2 position)
    {
        Job job;
        if(m_jobPositions.TryGetValue(position, out job))
        {
            // Exact type match; subclasses of T don't count.
            if (job.GetType() == typeof(T)) return true;
        }

        return false;
    }

	public void AccelerateJob(IntVector2 position)
	{
		if( HasJobAtPosition(position) )
		{
			Job job = m_jobPositions[position];
			job.Accelerate();
		}
	}

	public void CancelJob(IntVector2 position)
	{
		if( HasJobAtPosition(position) )
		{
			Job job = m_jobPositions[position];
			job.Cancel();
		}
	}

	public bool AddDigJob( IntVector2 position, DungeonData.DigTag tag, uint durationMS, bool userInput = true )
    {
        
		// Should never be able to dig a flat or a tile that already has a job on it.
        if (!GameManager.Layout[position].IsFlat && !HasJobAtPosition(position))
        {
            // Heart-tier gates apply only to player-issued digs. Respawned digs (userInput false)
            // skip them, and so do the tutorial hint and the center message.
            if (userInput && (GameManager.Layout[position].TileType == DungeonTileType.DTT_ALT_ROCK) &&
                (GameManager.CoreData.heart_req_alt_rock > GameManager.CurrentPlayer.GetDungeonHeart().tier))
            {
                if (!TutorialController.StartDigGateHintSequence(GameManager.Layout[position]))
                {
                    CenterScreenMessage.QueueCenterMessage(StringTables.CenterScreenMessage["REQUIREMENTS_NOT_MET_DIG_ROCK", GameManager.CoreData.heart_req_alt_rock], false);
                }
                return false;
            }

            if (userInput && (GameManager.Layout[position].TileType == DungeonTileType.DTT_HARD_ROCK) &&
                (GameManager.CoreData.heart_req_hard_rock > GameManager.CurrentPlayer.GetDungeonHeart().tier))
            {
                if (!TutorialController.StartDigGateHintSequence(GameManager.Layout[position]))
                {
                    CenterScreenMessage.QueueCenterMessage(StringTables.CenterScreenMessage["REQUIREMENTS_NOT_MET_DIG_ROCK", GameManager.CoreData.heart_req_hard_rock], false);
                }
                return false;
            }
		
			DigJob job = new DigJob();
			job.Position = position;
			job.Footprint = IntVector2.One;
			job.PathToLastNode = false;
			// A new dig with no tag gets one, and that tag is added to the saved dungeon. An
			// existing tag brings back its start time, so progress continues.
			if( tag == null )
			{
				tag = new DungeonData.DigTag();
				tag.position = position;
				GameManager.CurrentPlayer.Dungeon.dig_tags.Add(tag);
			}
			else
			{
				// In the case of respawned mining jobs, we want to resume the job at the tween it was previously at, so we fake a start time that would result in this job
				job.TimeStarted = tag.time_started_digging; // we must do this to have the job renderer pick up this job as partially complete.
			}
			job.AcceleratedData = tag;
			// A duration of 0 means the rock's mine time for this tile type, adjusted by the dig
			// perk.
			if( durationMS == 0 )
			{
				job.JobLengthMS = GameManager.CurrentPlayer.CalcPerkUint32(PerkType.PT_IMP_DIG, GameManager.CoreData.GetRockMineTimeMS(GameManager.Layout[position].TileType));
			}
			else
			{
				job.JobLengthMS = durationMS;
			}
			AddJob(job);
			return true;
		}
        return false;
	}
		
	public bool AddBuildJob( Building building )
	{
		BuildJob job = new BuildJob();
		job.Position = building.Tile;
		job.Building = building;

		job.JobLengthMS = building.TotalBuildDurationMS;
		job.TimeStarted = building.BuildStartTime;
		job.Footprint = building.TileFootprint;
		// Passable floors let the worker path onto the building's own tile.
		job.PathToLastNode = (building.FloorType == BuildingFloorType.BFT_PASSABLE || building.FloorType == BuildingFloorType.BFT_BORDER_PASSABLE);
		job.AcceleratedData = building;
		
		AddJob(job);
		return true;
	}
	
	/// <summary>
	/// Adds numImps separate jobs on the same tile. They aren't put in m_jobPositions, because that
	/// map holds only one job per tile, so no position lookup ever finds them.
	/// </summary>
	public void AddBolsterJob( Building building, int numImps )
	{
		for( int i = 0; i < numImps; i++ )
		{
			BolsterJob job = new BolsterJob();
			job.Position = building.Tile;
			job.Building = building;

			job.Footprint = building.TileFootprint;
			job.PathToLastNode = (building.FloorType == BuildingFloorType.BFT_PASSABLE || building.FloorType == BuildingFloorType.BFT_BORDER_PASSABLE);
		
			// Insert sorted.
			int i2 = 0;
			for( ; i2 < m_jobs.Count; ++i2 )
			{
				if( m_jobs[i2].Priority > job.Priority )
					break;
			}
			m_jobs.Insert(i2, job);
			job.Valid = true;
		}
	}

	public void RemoveBolsterJob( Building building, int numImps )
	{
		// Searches queued bolster jobs first, then assigned ones, so queued jobs are removed
		// first.
		List<BolsterJob> jobs = FindBolsterJobsByBuilding(building);
		if( jobs.Count == 0 )
			return;

		for( int i = 0; i < numImps && ( jobs.Count != 0 ); ++i )
		{
			Job job = jobs[0];
			m_jobs.Remove(job);
			m_jobsAssigned.Remove(job);
			job.Removed();
			jobs.RemoveAt(0);
		}
		OnAvailableWorkersChanged();
	}
	
	public void MoveBolsterJobs( Building building )
	{
		List<BolsterJob> jobs = FindBolsterJobsByBuilding(building);
		foreach( BolsterJob job in jobs )
		{
			// Queued and assigned bolster jobs both move to the building's tile.
			job.Position = building.Tile;
		}
	}
	
	public void AddSummonJob( int portalIndex, AdjustableTimer summonTimer )
	{
		if(GameManager.Layout == null)
			return;
		
		SummonJob job = new SummonJob();
		job.PortalIndex = portalIndex;
		job.Footprint = new IntVector2(1, 1);
		
		// determine where to put the job based on portal index
		Building dungeonHeart = GameManager.Layout.GetDungeonHeart();
		IntVector2 jobPos = dungeonHeart.Tile;
		// Each portal sits at a fixed offset from the heart's tile; for example, portal 0 is
		// +2,+3.
		switch( portalIndex )
		{
		case 0:
			jobPos.x += 2;
			jobPos.y += 3;
			break;
		case 1:
			jobPos.x += 3;
			jobPos.y += 2;
			break;
		case 2:
			jobPos.x += 2;
			jobPos.y += 1;
			break;
		case 3:
			jobPos.x += 1;
			jobPos.y += 2;
			break;
		default:
			return;
			
		}
		
		job.Position = jobPos;
		job.AdjustableTimer = summonTimer;
		GameManager.CreatureManager.SummonJobs.Add(job);
		// Throws if another job already holds this tile, because Dictionary.Add rejects duplicate
		// keys.
		m_jobPositions.Add(job.Position, job);
		job.Valid = true;
		job.Start();
	}

	public void AddReviveJob( string immortalType )
	{
		if( (null == GameManager.CurrentPlayer ) 
		    || (null == GameManager.CurrentPlayer.army ) 
		    || (null == GameManager.CreatureManager ) 
		)
			return;
		ReviveJob job = new ReviveJob();
		job.ImmortalType = immortalType;
		ArmyData.OwnedImmortal owned = GameManager.CurrentPlayer.army.GetOwnedImmortal(immortalType);
		if( owned == null ) return;
		job.AdjustableTimer = owned.knockdown_timer;
		// A knockdown timer that has already elapsed means there is nothing to revive, so no job
		// is added.
		if( job.AdjustableTimer.HasElapsed ) // Ok to revive
			return;
		GameManager.CreatureManager.ReviveJobs.Add(job);
		job.Valid = true;
		job.Start();
	}

	public void AddRaidSpawnJob(string creatureType, int tier, Building building, long spawnStartMS, uint spawnLengthMS,
		Creature.TeamType team = Creature.TeamType.Defensive, RaidSpawnJob.RaidSpawnJobFinished onFinished = null, RaidSpawnJob.GetRaidEntrance onWantRaidEntrace = null, int entranceIndex = -1, int wave = -1 )
	{
		RaidSpawnJob job = new RaidSpawnJob();
		job.creatureType = creatureType;
		job.building = building;
		job.team = team;
		job.tier = tier;
		job.wave = wave;
		
		job.Footprint = new IntVector2(1, 1);
		// Raid spawns don't use a tile and are not put in m_jobPositions; RemoveJob handles them
		// first for that reason.
		job.Position = IntVector2.Zero;

		job.TimeStarted = spawnStartMS;
		job.JobLengthMS = spawnLengthMS;
		
		job.OnRaidSpawnJobFinished += onFinished;
		job.OnWantRaidEntrance += onWantRaidEntrace;
		job.entranceIndex = entranceIndex;
		
		GameManager.CreatureManager.SpawnJobs.Add(job);
		job.Valid = true;
		job.Start();
	}
	
	public void MoveJob(IntVector2 from, IntVector2 to)
	{
		if(from == to)
			return;
		
		Job job;
		if(m_jobPositions.TryGetValue(from, out job))
		{
			job.Position = to;
			// Throws if the destination tile already has a job; use SwapJobs for occupied targets.
			m_jobPositions.Add(to, m_jobPositions[from]);
			m_jobPositions.Remove(from);
		}	
	}
	
	public void SwapJobs(IntVector2 pos1, IntVector2 pos2)
	{
		if(pos1 == pos2)
			return;
		
		Job job1;
		Job job2;
		// Does nothing unless both tiles have jobs.
		if(m_jobPositions.TryGetValue(pos1, out job1) && m_jobPositions.TryGetValue(pos2, out job2))
		{
			job1.Position = pos2;
			m_jobPositions[pos2] = job1;
			
			job2.Position = pos1;
			m_jobPositions[pos1] = job2;
		}		
	}

	public void RemoveJob(Job job)
	{
		RaidSpawnJob rsj = job as RaidSpawnJob;
		// Raid spawn jobs live only in the spawn list, so they return before the position lookup
		// and never get Removed().
		if( rsj != null )
		{
			GameManager.CreatureManager.SpawnJobs.Remove(rsj);
			return;
		}
		// A job with no position entry is not removed at all; this includes bolster jobs and jobs
		// whose Position changed without a MoveJob.
		if (!m_jobPositions.ContainsKey(job.Position))
        {
            return;
        }

		m_jobPositions.Remove(job.Position);
		SummonJob summonJob = job as SummonJob;
		if(summonJob != null)
		{
			GameManager.CreatureManager.SummonJobs.Remove(summonJob);
		}
		else
		{
			m_jobs.Remove(job);
			m_jobsAssigned.Remove(job);
			OnAvailableWorkersChanged();
		}
		
		job.Removed();
	}

	public Job FindJobByCreature( Creature creature )
	{
		for( int i = 0; i < m_jobsAssigned.Count; ++i )
		{
			Job job = m_jobsAssigned[i];
			if( job.Assigned == creature )
				return job;
		}
		return null;
	}

	public List<BolsterJob> FindBolsterJobsByBuilding( Building building )
	{
		List<BolsterJob> jobs = new List<BolsterJob>();
		List<Job> allJobs = new List<Job>(m_jobs);
		allJobs.AddRange(m_jobsAssigned);
		foreach( Job job in allJobs )
		{
			BolsterJob bolsterJob = job as BolsterJob;
			if( bolsterJob == null )
				continue;
			if( bolsterJob.Building == building )
				jobs.Add(bolsterJob);
		}
		return jobs;
	}

	public Job GetAssignedJobByWorkerIndex( int workerIndex )
	{
		return m_workers[workerIndex].Job;
	}

	public int GetWorkerIndex( Creature worker )
	{
		int index = 0;
		foreach( Creature creature in m_workers )
		{
			if( creature == worker )
				return index;
			++index;
		}
		return -1;
	}

	public Job GetJobAt( IntVector2 position )
	{
		if( HasJobAtPosition( position ) == false )
			return null;
		return m_jobPositions[position];
	}
	#endregion
	
	// Called when a job is added or removed or a worker is added or removed.
	public void OnAvailableWorkersChanged()
	{
		if( AvailableWorkersChanged != null )
			AvailableWorkersChanged(CountFreeWorkers);
	}

	/// <summary>
	/// Rush the next most rushable job in the list of active jobs
	/// </summary>
	public Job GetCheapestRushJob()
	{
		Job cheapestJob = null;
		foreach( Job activeJob in m_jobsAssigned )
		{
			// Ties keep the earlier job; RushGems is evaluated again on every comparison.
			if( cheapestJob == null || activeJob.RushGems() < cheapestJob.RushGems() )
			{
				cheapestJob = activeJob;
			}
		}
		return cheapestJob;
	}

	/// <summary>
	/// When the creature spawns, if it's a worker, add him to the job handling list
	/// </summary>
	/// <param name="creature"></param>
	/// <param name="spawnType"></param>
	/// <param name="audio"></param>
	/// <param name="vfx"></param>
	private void OnCreatureSpawned( Creature creature, SpawnType spawnType, bool audio, bool vfx, Building spawnAtBuilding = null)
	{
		if( IsCreatureWorker( creature ) )
		{
            // Worker numbering is used only when no event model overrides the imp.
            if (BundleManager.CurrentEventForCreatureModels == null || !BundleManager.CurrentEventForCreatureModels.creature_models.ContainsKey("imp"))
            {
                // create number based on current worker count
                creature.DisplayTier = m_workers.Count;
            }

			m_workers.Add(creature);
			OnAvailableWorkersChanged();
		}
	}
	
	/// <summary>
	/// Repaths every worker that has a job when a cube changes state.
	/// </summary>
	/// <param name="cube"></param>
	private void OnCubeStateChanged( DungeonCube cube )
	{
        foreach (Creature worker in m_workers)
        {
            Job job = (Job)worker.Job;

            if (null == job)
                continue;

            // A direct path is tried first and a same-type proxy path second; a worker with no
            // path at all keeps following its current route.
            List<IntVector2> path = worker.GetPathTo(job.Position, job.Footprint.x, job.Footprint.y, !job.PathToLastNode, CombatPath.Allowed);
            if (path == null) path = GetPathToProxyJob(worker, job.Position, job.GetType());
            if (path != null)
            {
                worker.FollowPath(path);
            }
                
        }
	}
	#region Imp Slap Helpers
	public static long GetAccelerationEndTime()
	{
		if( GameManager.CurrentPlayer == null )
			return 0;
		// Stored slap start plus its duration, in milliseconds.
		return GameManager.CurrentPlayer.imp_slap_time + GameManager.CurrentPlayer.imp_slap_duration_ms;
	}

	public static uint GetCurrentAccelerationMS( long startTime )
	{
		if (GameManager.CurrentPlayer == null || SyncClock.Current < startTime )
			return 0;
		
		// We are ignoring the 'now' acceleration since we store these to banks when we get into combat.
		uint efficiency = DkUtil.ImpEfficiency;
		long impSlapEndTime = GameManager.CurrentPlayer.imp_slap_time + GameManager.CurrentPlayer.imp_slap_duration_ms;
		// Clamped to now, so only acceleration that has already happened is banked.
		impSlapEndTime = System.Math.Min(impSlapEndTime, SyncClock.Current); // Bank all acceleration if serve time is current.
		// If still no accel and the job is completed during imp slap we have no more accel.
		if (impSlapEndTime <= startTime)
			return 0;
		// if the imp slap overlaps with (some of) the job.
		long accTimeStart = System.Math.Max(GameManager.CurrentPlayer.imp_slap_time, startTime); // Where the acceleration starts.
		long accTimeRange = impSlapEndTime - accTimeStart; // How long it lasted.
		// For example, a 10000 ms overlap at efficiency 3 banks 20000 ms. If efficiency is 0, the
		// unsigned subtraction wraps around.
		long bankableAccel = accTimeRange * (efficiency - 1);
		return (uint)bankableAccel;
	}

	public static uint GetPredictedAccelerationMS( long startTime, uint acceleratedDurationMS )
	{
		if (GameManager.CurrentPlayer == null )
			return 0;
		long accOriginalEndTime = GameManager.CurrentPlayer.imp_slap_time + GameManager.CurrentPlayer.imp_slap_duration_ms;
		if (accOriginalEndTime <= startTime)
			return 0;
		
		long endTime = startTime + acceleratedDurationMS;
		long accTimeStart = GameManager.CurrentPlayer.imp_slap_time; // Where the acceleration starts.
		if (accTimeStart < startTime)
			accTimeStart = startTime;
		long accEndTime = accOriginalEndTime;
		if (accOriginalEndTime > endTime)
			accEndTime = endTime;
		// Overlap between the slap window and the predicted job span.
		uint currentAcceleartion = (uint)(accEndTime - accTimeStart);
		long extraDuration = endTime - currentAcceleartion;
		if (extraDuration < accEndTime)
			return currentAcceleartion / 2;
		return currentAcceleartion;
	}

	public static uint RushGemsMS( long startTime, uint durationMS )
	{
		long endTime = startTime + durationMS;
		uint remainingDurationMS;
		// A startTime of 0 treats durationMS as the remaining time. Otherwise the remaining time
		// is end minus now, floored at 0.
		if (startTime != 0) // Check for Player state rather than job state when startTime is not relevant.
		{
            endTime = SyncClock.Current > endTime ? SyncClock.Current : endTime;
            remainingDurationMS = (uint)(endTime - SyncClock.Current);
		}
		else
		{
            remainingDurationMS = (uint)endTime;
		}
		return GameManager.CoreData.GetRushGems( remainingDurationMS );
	}

	public static uint RushGemsMS( long startTime, uint durationMS, uint bankedAccelerationMS )
	{
		// Reduce the acceleration down by our current and banked accelerations.
		uint bankedAccel = bankedAccelerationMS + GetCurrentAccelerationMS(startTime);
		// Banked acceleration is capped at the duration, so the unsigned value never wraps; for
		// example, 5000 - min(5000, 7000) gives 0.
		uint rushDurationMS = durationMS - (durationMS < bankedAccel ? durationMS : bankedAccel);
		return RushGemsMS( startTime, rushDurationMS );
	}

	public static uint RushGemsS( long startTime, uint durationS )
	{
		// The unit products are uint and can overflow; hours wrap above about 1193.
		return RushGemsMS( startTime, durationS * 1000 );
	}

	public static uint RushGemsM( long startTime, uint durationM )
	{
		return RushGemsMS( startTime, durationM * 60 * 1000 );
	}

	public static uint RushGemsH( long startTime, uint durationH )
	{
		return RushGemsMS( startTime, durationH * 60 * 60 * 1000 );
	}
	#endregion

	#region Private
	private void AssignJob( Job job, Creature worker )
	{
		job.Assigned = worker;
		m_jobsAssigned.Add(job);
		// Moving the job out of m_jobs frees it from the idle queue; it stays in m_jobPositions.
		m_jobs.Remove(job);

		// Stores the job tile as "x_y" under the worker's index so the worker can resume it after
		// a restart.
		PlayerPrefs.SetString(CreateWorkerKey(worker), CreateJobKey(job));
	}

	private void AddJob( Job job )
	{
		int i = 0;
		for( ; i < m_jobs.Count; ++i )
		{
			if( m_jobs[i].Priority > job.Priority )
				break;
		}
		m_jobs.Insert(i, job);
		// Throws on a duplicate tile, which is why AddDigJob checks HasJobAtPosition first.
		m_jobPositions.Add(job.Position, job);
		
		job.Valid = true;
	}
	
	private bool IsCreatureWorker( Creature creature )
	{
		if( creature == null || creature.Behaviors == null )
			return false;
		// A creature is a worker only if one of its behaviours has func exactly "worker".
		return creature.Behaviors.Exists(x => x.func.CompareTo("worker") == 0);
	}

    private List<IntVector2> GetPathToProxyJob(Creature worker, IntVector2 idealJobPosition, System.Type jobType )
    {
        int distance = int.MaxValue;
        List<IntVector2> foundPath = null;
        foreach( Job job in m_jobsAssigned)
        {
            if( job.GetType() == jobType )
            {
                // Uses a 1x1 footprint that stops short, for any job of that type.
                List<IntVector2> path = worker.GetPathTo(job.Position, 1, 1, true, CombatPath.Allowed); 
                if( path != null )
                {
                    int d = IntVector2.ManhattanDistance(idealJobPosition, job.Position);
                    if( d < distance )
                    {
                        distance = d;
                        foundPath = path;
                    }
                }
            }
        }
        return foundPath;
    }
	#endregion

    #region PlayerPrefs Helpers
    private readonly List<Job> m_jobs = new List<Job>();	// Jobs that don't have a worker assigned to them.
    private readonly List<Job> m_jobsAssigned = new List<Job>();	// Jobs that have a worker assigned to them.
    private readonly Dictionary<IntVector2, Job> m_jobPositions = new Dictionary<IntVector2, Job>();
    private List<Creature> m_workers = new List<Creature>();

    // Remove all jobs
    public void ClearAll()
    {
        m_jobs.Clear();
        m_jobsAssigned.Clear();
        m_jobPositions.Clear();
        m_workers.Clear();
        OnAvailableWorkersChanged();
    }

    public void OnStart()
    {
        // Subscribes without any matching unsubscribe here, so calling it twice subscribes twice.
        GameManager.Layout.CubeStateChanged += this.OnCubeStateChanged;
        GameManager.CreatureManager.CreatureSpawned += this.OnCreatureSpawned;

        // gracefully handle creatures that exist on start
        foreach (Creature c in GameManager.CreatureManager.Creatures)
            OnCreatureSpawned(c, SpawnType.ST_INIT, false, false);
    }

    public void OnDestroy()
    {
        PlayerPrefs.Save();
    }

    private string CreateWorkerKey(Creature worker)
    {
        // Keyed by list index, so the stored jobs move around if the order of m_workers changes;
        // an unknown worker maps to index -1.
        return string.Format("JobForWorker_{0}", GetWorkerIndex(worker));
    }

    private string CreateJobKey(Job job)
    {
        string keyStr = string.Format("{0}_{1}", job.Position.x, job.Position.y);
        return keyStr;
    }

    private IntVector2? GetWorkersOldJobPosition(Creature worker)
    {
        string key = CreateWorkerKey(worker);
        if (PlayerPrefs.HasKey(key))
        {
            string jobStr = PlayerPrefs.GetString(key);
            string[] splitJob = jobStr.Split('_');
            if (splitJob.Length > 1)
            {
                int x = -1;
                int.TryParse(splitJob[0], out x);
                int y = -1;
                int.TryParse(splitJob[1], out y);
                // Negative or unparsable coordinates mean no saved job.
                if (x >= 0 && y >= 0)
                {
                    return new IntVector2(x, y);
                }
            }
        }
        return null;
    }
	#endregion
}
