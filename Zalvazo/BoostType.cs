/// <summary>
/// Boost kinds as single-bit flags, so several can be combined with bitwise OR.
/// </summary>
public enum BoostType
{
	BT_NONE				= 0,
	BT_CAVE_IN			= (1 << 0), //1
	BT_FORTIFICATION	= (1 << 1), //2
	BT_FIRST_STRIKE		= (1 << 2), //4
	BT_SCOUT			= (1 << 3), //8
	BT_ABUNDANT_GROWTH	= (1 << 4), //16
	BT_DIVINE_FOCUS		= (1 << 5), //32
	BT_GEM_BOOST		= (1 << 6), //64
	BT_BUNDLE			= (1 << 7), //128
}
