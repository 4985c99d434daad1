/*
 * Plain per-currency reward amounts plus a list of boost values.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardData
{
	public uint gold;
	public uint stone;
	public uint gems;
	public uint combat_points;
	public uint dreadstones;
	public List<uint> boosts = new List<uint>();
}
