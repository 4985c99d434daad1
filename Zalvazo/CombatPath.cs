/// <summary>
/// A two-value setting, Allowed (0) or Disallowed (1), for combat pathing.
/// </summary>
public enum CombatPath
{
	Allowed,
	Disallowed	
}
