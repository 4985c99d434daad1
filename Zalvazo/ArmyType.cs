/// <summary>
/// Army selection: the user's own army, the guild's, or both.
/// </summary>
public enum ArmyType
{
	ARMY_USER,
	ARMY_GUILD,
	ARMY_BOTH,
}
