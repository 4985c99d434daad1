/// <summary>
/// Builder job which manages the state of a building as it is built.
/// </summary>
public class BuildJob : Job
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
		get { return global::CreatureState.Build; }
	}

	public Building Building
	{ get; set; }

	protected override void OnStart()
	{
	}

	protected override void OnFinish()
	{
		// Reports whether the finish was rushed and passes this job's rush gem cost, so
		// FinishBuilding can settle the gem charge.
		GameManager.BuildManager.FinishBuilding(Position, Rushed, RushGems());
	}

	public override bool IsTimerShown()
	{
		// if building is moving, dont display timer
		return Building == null || !Building.IsMoving;
	}

	public override bool IsComplete()
	{
		// A building that is being moved never completes, even after its timer has run out.
		return base.IsComplete() && !Building.IsMoving;
	}
}
