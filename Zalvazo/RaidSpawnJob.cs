/// <summary>
/// Raid spawn job which spawns a raid creature when finished.
/// </summary>
public class RaidSpawnJob : Job
{
	public RaidSpawnJob() 
		: base()
	{
	}

	/// <summary>
	/// Raised only when a spawn location was found, and creature may still be null.
	/// </summary>
	public delegate void RaidSpawnJobFinished( string type, Creature.TeamType team, Creature creature, Building building, int wave );
	public event RaidSpawnJobFinished OnRaidSpawnJobFinished;

	/// <summary>
	/// Maps entranceIndex to the building where an offensive creature enters.
	/// </summary>
	public delegate Building GetRaidEntrance( int index );
	public event GetRaidEntrance OnWantRaidEntrance;

	/// <summary>
	/// Priority of this job.
	/// </summary>
	public override int Priority
	{
		get { return 1; }
	}

	/// <summary>
	/// State of the creature while performing this job.
	/// </summary>
	public override CreatureState CreatureState
	{
		get { return global::CreatureState.None; }
	}

	public string creatureType
	{ get; set; }

	public Building building
	{ get; set; }

	public Creature.TeamType team
	{ get; set; }

	public int entranceIndex
	{ get; set; }

	public int tier	
	{ get; set; }

	public int wave
	{ get; set; }

	protected override void OnFinish()
	{
		Building spawnLocation = null;
		Creature creature = null;
		// spawn in the defensive creature beside the objective
		if( GameManager.CreatureManager != null )
		{
			// find the defensive spawn location and create
			if( ( team == Creature.TeamType.Defensive) && (building.State == Building.BuildingState.Built || building.State == Building.BuildingState.Built) )
			{
				spawnLocation = building;
				// A zero-length job spawns at once instead of with the defensive spawn.
				SpawnType spawnType = (JobLengthMS == 0) ? SpawnType.ST_INIT : SpawnType.ST_DEFENDER;
				creature = GameManager.CreatureManager.SpawnCreature( creatureType, spawnType, spawnLocation, team, tier, MinionType.MT_MINION );

				// should the creature want to idle around the objective regardless of job?, set it up
				if( creature != null )
				{
					creature.WanderBuilding = building;
					// Keeps the creature wandering around the objective tile whatever job it gets.
					creature.WanderTile = building.Tile;
				}
			}
			// find the offense spawn location and create
			else if( (team == Creature.TeamType.Offensive ) && GameManager.CombatManager != null)
			{
                // With no entrance handler, spawnLocation stays null and the finish event is
                // skipped, even though a creature is still spawned.
                if (OnWantRaidEntrance != null)
                {
                    spawnLocation = OnWantRaidEntrance.Invoke(entranceIndex);
                }
				creature = GameManager.CreatureManager.SpawnCreature( creatureType, (SpawnType.ST_ATTACKER_DEPLOY), spawnLocation, team, tier, MinionType.MT_MINION ); 
			}
		}
		// if didnt create anything
		if( spawnLocation == null )
			return;

		// No subscriber means nothing is notified and nothing else happens.
		if (OnRaidSpawnJobFinished != null)
			OnRaidSpawnJobFinished(creatureType, team, creature, spawnLocation, wave);
	}
}
