/// <summary>
/// States a creature can be in, numbered implicitly from None (0).
/// </summary>
public enum CreatureState
{
	None,
	Idle,
	Walk,
	Run,
	Attack,
	Dig,
	Build,
	Death,
	Convert,
	Raise,
	Daze,
	Captured,
	Bolster,
}
