/// <summary>
/// Whether a creature has been revived: None (0) or Revived (1).
/// </summary>
public enum CreatureReviveState
{
    None,
    Revived
}
