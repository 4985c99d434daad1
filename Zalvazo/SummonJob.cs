/// <summary>
/// Summon job to represent summoning creatures.  A spawn animation should be played when finished.
/// </summary>
public class SummonJob : Job
{
	public SummonJob()
		: base()
	{
	}

	/// <summary>
	/// Must be 0 to 3; AddSummonJob drops any other index without creating a job.
	/// </summary>
	public int PortalIndex	// index into creature_portals which the Imp should spawn a creature at once the job is complete
	{ get; set; }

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

	public override uint RushGems()
	{	
		if (GameManager.CreatureManager == null)
			return 0;
		// Cost is the creature manager's pending summon cost, not the remaining timer; it is 0
		// while there is no creature manager.
		return (uint)GameManager.CreatureManager.GetPendingSummonCost();
	}

	protected override void OnFinish()
	{
		if (GameManager.CreatureManager == null)
			return;
		GameManager.CreatureManager.SpawnPortal(PortalIndex, Rushed);
	}
}
