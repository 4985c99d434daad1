public class BolsterJob : Job
{
	/// <summary>
	/// Priority of this job.  Build jobs are top priority.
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
		get { return global::CreatureState.Bolster; }
	}

	public Building Building
	{ get; set; }

    /// <summary>
    /// Flat rush cost, not derived from remaining time.
    /// </summary>
    public override uint RushGems()
    {
        return 100000;
    }

	protected override void OnStart()
	{
	}

	protected override void OnFinish()
	{
	}

	public override bool IsTimerShown()
	{
		return false;
	}

	public override bool IsComplete()
	{
		// Never completes on its own; a bolster job ends only when RemoveBolsterJob takes it out.
		return false;
	}
}
