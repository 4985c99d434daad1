/*
 * Base for raid buffs, holding a gem cost; ApplyBuff does nothing unless overridden.
 */
using UnityEngine;

public class RaidBuffBase
{
	public int gemCost;

	public virtual void ApplyBuff() {;}
}
