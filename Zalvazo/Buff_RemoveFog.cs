/*
 * A raid buff type whose ApplyBuff override performs no action.
 */
using UnityEngine;

public class Buff_RemoveFog : RaidBuffBase
{
	public override void ApplyBuff()
	{
	}
}
