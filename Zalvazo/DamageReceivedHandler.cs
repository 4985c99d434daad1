/// <summary>
/// Callback for damage taken, giving the object hit, the damager and the change amount.
/// </summary>
public delegate void DamageReceivedHandler( IDungeonObject obj, IDungeonObject damager, int delta );
