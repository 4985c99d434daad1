/// <summary>
/// Revive job to represent reviving Immortals.  A spawn animation should be played when finished.
/// </summary>
public class ReviveJob : Job
{
	public ReviveJob ()
		: base()
	{
	}

	public string ImmortalType		// All values currently defined and set in enum ArmyData.ImmortalType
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
		// Returns 0 when there is no player, no army, or this immortal isn't owned.
		if( (null == GameManager.CurrentPlayer) 
		    || (null == GameManager.CurrentPlayer.army) 
			|| (null == GameManager.CurrentPlayer.army.GetOwnedImmortal(ImmortalType) )
		)
			return 0;
		// Cost is based on the immortal's remaining cooldown in milliseconds.
		return GameManager.CoreData.GetRushGems( (uint)(GameManager.CurrentPlayer.army.GetOwnedImmortal(ImmortalType).CooldownTimeLeftMS) );
	}
	
	protected override void OnFinish()
	{
		if (GameManager.CreatureManager == null)
			return;
		GameManager.CreatureManager.ReviveImmortal(ImmortalType, Rushed);
	}
}
