/// <summary>
/// Common type of the data-driven behaviours in building, creature, spell and status data, which
/// BehaviorBaseConverter reads from JSON into their concrete BehaviorBase subclasses.
/// </summary>
public interface IBehaviorHack
{
}
