/*
 * A raid buff type whose ApplyBuff override performs no action.
 */
using UnityEngine;

public class ShowAllMinions : RaidBuffBase
{
	public override void ApplyBuff()
	{
	}
}
