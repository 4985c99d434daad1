/*
 * A raid buff type whose ApplyBuff override performs no action.
 */
using UnityEngine;

public class BBuff_ShowAllTraps : RaidBuffBase
{
	public override void ApplyBuff()
	{
	}
}
